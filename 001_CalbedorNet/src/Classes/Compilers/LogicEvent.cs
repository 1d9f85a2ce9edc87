using System.Collections.Generic;

namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Событие контроллера (входы, питание, таймеры) и функции-прерывания, которые оно вызывает
    /// </summary>
    public class LogicEvent
    {
        public int Key { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so a new event can be filled or iterated
        /// without checks.
        /// </summary>
        public List<Function> Functions { get; set; } = new List<Function>();
        public List<FunctionEventStruct> FunctionsStructs { get; set; } = new List<FunctionEventStruct>();
        public uint FunctionStructPointer { get; set; }

        /// <summary>Параметр события, для таймерных событий - период, мс</summary>
        public uint AdditionalInformation { get; set; }
    }

    /// <summary>
    /// Смещения вызова функции-прерывания в памяти контроллера
    /// </summary>
    public class FunctionEventStruct
    {
        public Function Function { get; set; }
        public int StaticOffset { get; set; }
        public int ArgsOffset { get; set; }
        public int IdentifierOffset { get; set; }
    }
}
