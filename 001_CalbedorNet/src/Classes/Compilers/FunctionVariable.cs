/*
 * Describes one local variable or argument of a Function, with its size, names and a one-byte type
 * code. Every variable counts 4 bytes whatever its type. The literal name joins the owner's name
 * with ArgN or VarN by index, so it needs ParentFunc to be set.
 */
using System;

namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Переменная, определенная внутри функции. (функ. аргумент тоже считается переменной (:
    /// </summary>
    public class FunctionVariable : IVariable
    {
        public string Name { get; set; }

        public Function ParentFunc { get; set; }
        public int Index { get; set; }
        public int Size => GetSize();
        public FunctionVarTypes Type { get; set; }
        public FunctionVarModifiers Modifiers { get; set; }
        public bool IsArgument { get; set; }

        /// <summary>
        /// Получить размер переменной в байтах
        /// </summary>
        /// <returns>Размер переменной в байтах</returns>
        public int GetSize()
        {
            return 4;
        }

        public string GetName() => Name;

        public string GetLiteralName()
        {
            if(IsArgument)
            {
                return $"{ParentFunc.Name}::Arg{Index}";
            }
            return $"{ParentFunc.Name}::Var{Index}";
        }

        /// <summary>
        /// The type code sits in the low bits and the modifier flags are ORed on top. Char and Byte
        /// share code 3, and an unlisted type sets the low five bits.
        /// </summary>
        public byte GetLGCVariableType()
        {
            byte tmpOut = 0;

            switch (Type)
            {
                case FunctionVarTypes.Void:
                    tmpOut = 0b00;
                    break;
                case FunctionVarTypes.Int:
                    tmpOut = 0x1;
                    break;
                case FunctionVarTypes.Float:
                    tmpOut = 0x2;
                    break;
                case FunctionVarTypes.Char:
                    tmpOut = 0x3;

                    break;
                case FunctionVarTypes.Byte:
                    tmpOut = 0x3;
                    break;
                case FunctionVarTypes.Short:
                    tmpOut = 0x4;
                    break;
                default:
                    tmpOut = 0b00011111;
                    break;
            }

            tmpOut |= (byte)Modifiers;


            return tmpOut;

        }

        public override string ToString() => Modifiers.ToString() + " " + Type.ToString() + " " + Name + " @ " + ParentFunc.Name;
    }
}
