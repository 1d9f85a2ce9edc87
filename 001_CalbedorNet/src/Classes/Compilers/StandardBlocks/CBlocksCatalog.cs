using System.Collections.Generic;

namespace Calbedor.Net.Classes.Compilers.StandardBlocks
{
    /// <summary>
    /// Каталог стандартных C-блоков прошивки: вызов Blocks->Имя(...) компилируется в опкод 0xE0 с CBlock.Id.
    /// Исходники программы не содержат описаний блоков прошивки, поэтому каталог заполняется теми, кто их знает.
    /// </summary>
    public static class CBlocks
    {
        /// <summary>
        /// Empty until other code adds entries, so no Blocks-&gt;Name(...) call resolves before
        /// then.
        /// </summary>
        public static List<CBlock> Blocks { get; } = new List<CBlock>();
    }
}
