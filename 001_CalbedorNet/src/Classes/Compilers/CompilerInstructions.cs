namespace Calbedor.Net.Classes.Compilers
{
    // Коды байт-кода виртуальной машины контроллера.
    // VM_Commands/VM_Operators, ControlCommand.OP и OpCode - те же байты, что пишет код (Add_BitLogicalOperation: 208..212 и 0..5;
    // CompileStandartFunctionCall: 187 и 2..10); прочие значения выбраны свободными от занятых опкодов.

    /// <summary>Арифметико-логические команды (первый байт операции).</summary>
    public enum VM_Commands : byte
    {
        /// <summary>
        /// The enum values are the bytes written into the VM code, so they cannot be renumbered
        /// without changing the produced programs.
        /// </summary>
        cCmpI = 208,
        cCmpF = 209,
        cLogic = 210,
        cNot = 211,
        cCmpU = 212,
    }

    /// <summary>Операторы (второй байт операции).</summary>
    public enum VM_Operators : byte
    {
        oOr = 0,
        oAnd = 1,
        oG = 2,
        oL = 3,
        oSl = 4,
        oE = 5,
        oAdd = 6,
        oSub = 7,
        oMod = 8,
        oMul = 9,
        oDiv = 10,
        oPow = 11,
        /// <summary>
        /// oNo has the same value as oOr. A comparison of the two is true, and printing 0 gives
        /// either name.
        /// </summary>
        oNo = 0,
    }

    public static class CompilerInstructions
    {
        public enum OperationCodes : byte
        {
            /// <summary>
            /// These numbers are opcode bytes, so they must not collide with other command bytes in
            /// the same stream.
            /// </summary>
            OP_LOAD_FROM_STACK_TO_STACK_INT = 0x80,
            OP_LOAD_ADDRESS_16 = 0x81,
            OP_LOAD_FROM_STACK_INDIRECT_I = 0x82,
            OP_LOAD_ADDRESS_INDIRECT_STACK_2 = 0x83,
            OP_LOAD_VALUE_FROM_GLOBAL_ADDRESS_WITH_NEGY_ARRAY_OFFSET = 0x84,
            OP_LOAD_ARRAY_ADDRESS_GLOBAL = 0x85,
            OP_CONVERT_IMd_F = 0x90,
            OP_CONVERT_IMu_F = 0x91,
            OP_CONVERT_FI = 0x92,
            OP_CONVERT_IMu_I = 0x93,
            OP_CONVERT_FU = 0x94,
            OP_CONVERT_IMs_U = 0x95,
        }

        /// <summary>Область памяти операнда. Local/Local_Static - как признак static в ParsePartTo5Byte (0/1).</summary>
        public enum FunctionMemoryArea : byte
        {
            /// <summary>
            /// The 0 and 1 here equal StaticVariableType.Local and
            /// StaticVariableType.StaticLocalVariable, so change both together.
            /// </summary>
            Local = 0,
            Local_Static = 1,
            Variable = 2,
            Args_Byte = 3,
            Args_Short = 4,
            Args_Int = 5,
            Constant = 6,
        }
    }

    /// <summary>Команда записи результата (за ней - OpCode).</summary>
    public static class ControlCommand
    {
        /// <summary>
        /// This byte is always followed by one OpCode byte that selects the write target.
        /// </summary>
        public const byte OP = 187;
    }

    /// <summary>Куда записывается результат: 2 - локальная переменная (пишется числом), 3..10 - как в CompileStandartFunctionCall.</summary>
    public static class OpCode
    {
        public const byte SARG = 3;
        public const byte SVAR = 4;
        public const byte LOCALaGLOBAL = 5;
        public const byte LOCALaLOCAL = 6;
        public const byte LOCALaARG = 7;
        public const byte ARGaGLOBAL = 8;
        public const byte ARGaLOCAL = 9;
        public const byte ARGaARG = 10;
        /// <summary>
        /// PASVAR lies outside the 3..10 range named in the summary above.
        /// </summary>
        public const byte PASVAR = 11;
    }

    /// <summary>Тип результата выражения, как его кладёт push_stack (0 - целое, 1 - дробное) и typeFloatFlags.</summary>
    public static class Results
    {
        public const int Integer = 0;
        public const int Float = 1;
    }

    /// <summary>Типы глобальных i/r переменных для GetGlobalVariableAddress.</summary>
    public static class GlobalVarsTypes
    {
        /// <summary>
        /// These values are copied from FunctionVarTypes, so renumbering that enum changes the type
        /// bytes given to GetGlobalVariableAddress.
        /// </summary>
        public const byte Int = (byte)FunctionVarTypes.Int;
        public const byte Float = (byte)FunctionVarTypes.Float;
    }

    public static class StaticVariableType
    {
        public const byte Local = 0;
        public const byte StaticLocalVariable = 1;
    }

    public static class Tokenizer
    {
        /// <summary>
        /// Типы FunctionVariable.Type по размеру, как их читает BlocksViewer.Get_Var_type: INT - 1 байт (char, byte, uchar),
        /// BOOL - 4 байта (int), FLOAT - 2 байта (short), DOUBLE - real (float).
        /// </summary>
        public enum TokenType : ushort
        {
            /// <summary>
            /// The members take FunctionVarTypes numbers cast to ushort, so those numbers must fit
            /// in 16 bits.
            /// </summary>
            INT = (ushort)FunctionVarTypes.Char,
            FLOAT = (ushort)FunctionVarTypes.Short,
            BOOL = (ushort)FunctionVarTypes.Int,
            DOUBLE = (ushort)FunctionVarTypes.Float,
        }
    }
}
