/*
 * GlobalVariable records one variable's name, type, address, definition location, modifier, source
 * position, flags and description, and derives the identifier text that names the variable in
 * generated code. LiteralName and both GetLiteralName overloads pass the instance's values to the
 * static GetPrimitive, which works only on its arguments, so the name is recomputed from the
 * current properties on every read. The two static converters turn the variable's type into a
 * FunctionVarTypes value plus a separate unsigned modifier. ToString pairs the declared name with
 * that literal name.
 */
namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Represent variable of logic (file) or of .c project or both
    /// </summary>
    public class GlobalVariable : IVariable
    {
        public string Name { get; set; }
        /// <summary>
        /// Undefined is the default; GetPrimitive has no spelling for it, so a variable left with
        /// default type and location reads as "NAME_ERROR".
        /// </summary>
        public GlobalVarType Type { get; set; } = GlobalVarType.Undefined;        
        /// <summary>
        /// Appended as a decimal suffix to the literal name, e.g. type Int, location Logic,
        /// modifier Empty and Address 5 give "global-&gt;int5".
        /// </summary>
        public int Address { get; set; } = 0;
        public DefinitionLocation DefinitionLocation { get; set; } = DefinitionLocation.Undefined;
        /// <summary>
        /// Only Float uses the full set of modifiers when the name is built; for the other numeric
        /// types only NVM changes the result.
        /// </summary>
        public GlobalModifiers Modifiers { get; set; } = GlobalModifiers.Empty;

        /// <summary>
        /// Имя переменной по умолчанию 
        /// для файла логики
        /// </summary>
        public string LiteralName { get => GetLiteralName(); }
        public string DefinitionFilePath { get; set; }
        public int DefinitionFileLine { get; set; }

        public bool input {  get; set; }
        public bool output { get; set; }
        public bool config { get; set; }
        public bool array { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Возвращает имя
        /// </summary>
        public string GetName()
        {
            return this.Name;
        }

        /// <summary>
        /// Nothing is cached, so changing Type, Modifiers, Address or DefinitionLocation changes
        /// the next LiteralName and ToString result at once.
        /// </summary>
        public string GetLiteralName()
        {
            return GetPrimitive(this.DefinitionLocation, this.Type, this.Modifiers, this.Address);
        }
        /// <summary>
        /// Uses the given location instead of the stored one, e.g. to get the Logic spelling of a
        /// variable recorded as Linked; a Register at Address 3 gives "r3" either way, but other
        /// types only resolve under Logic.
        /// </summary>
        public string GetLiteralName(DefinitionLocation DefinitionLocation)
        {
            return GetPrimitive(DefinitionLocation, this.Type, this.Modifiers, this.Address);
        }
        /// <summary>
        /// Chooses by location, then type, then modifier, and returns "NAME_ERROR" for any
        /// combination it does not know instead of throwing. Under Logic, NVM adds the "fr_" prefix
        /// for each numeric type.
        /// </summary>
        public static string GetPrimitive(DefinitionLocation DefinitionLocation, GlobalVarType Type, GlobalModifiers GlobalModifiers, int Address)
        {            
            switch (DefinitionLocation)
            {
                case DefinitionLocation.Logic:
                    switch (Type)
                    {
                        case GlobalVarType.Float:                            
                            // Analog, Signal, Parameter and Setting give short names without the
                            // "global->" prefix, e.g. Signal with Address 12 gives "s12".
                            switch (GlobalModifiers)
                            {
                                case GlobalModifiers.Empty: return $"global->float{Address}";                                    
                                case GlobalModifiers.NVM: return $"global->fr_float{Address}";                                    
                                case GlobalModifiers.Analog: return $"v{Address}";                                    
                                case GlobalModifiers.Signal: return $"s{Address}";                                    
                                case GlobalModifiers.Parameter: return $"p{Address}";                                    
                                case GlobalModifiers.Setting: return $"u{Address}";                                    
                            }
                            // Reached only when a Float has a modifier outside the six listed
                            // cases; the break falls through to the "NAME_ERROR" return after the
                            // type switch.
                            break;
                        case GlobalVarType.Double:                            
                            // Every modifier other than NVM, including Analog or Signal, gives the
                            // plain "global->" form here, e.g. Double with Signal at Address 2
                            // gives "global->double2".
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_double{Address}";
                                default: return $"global->double{Address}";                                
                            }
                        case GlobalVarType.Char:                            
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_char{Address}";
                                default: return $"global->char{Address}";                                
                            }
                        case GlobalVarType.UChar:                            
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_uchar{Address}";
                                default: return $"global->uchar{Address}";                                
                            }
                        case GlobalVarType.Short:                            
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_short{Address}";
                                default: return $"global->short{Address}";                                
                            }
                        case GlobalVarType.UShort:                            
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_ushort{Address}";
                                default: return $"global->ushort{Address}";
                            }
                        case GlobalVarType.Int:                            
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_int{Address}";
                                default: return $"global->int{Address}";                                
                            }
                        case GlobalVarType.UInt:                            
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_uint{Address}";
                                default: return $"global->uint{Address}";                                
                            }
                        case GlobalVarType.Long:                            
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_long{Address}";
                                default: return $"global->long{Address}";
                            }
                        case GlobalVarType.ULong: 
                            switch (GlobalModifiers)
                            { 
                                case GlobalModifiers.NVM: return $"global->fr_ulong{Address}";
                                default: return $"global->ulong{Address}";
                            }
                        // Registers ignore the modifier and are spelled the same way under Logic
                        // and Linked.
                        case GlobalVarType.Register: return $"r{Address}";
                        default: return "NAME_ERROR";                            
                    }
                return "NAME_ERROR";
                // A Linked location supports only registers; every other type gives "NAME_ERROR".
                case DefinitionLocation.Linked:
                    switch (Type)
                    {
                        case GlobalVarType.Register: return $"r{Address}";
                        default: return "NAME_ERROR";
                    }
                default:
                return "NAME_ERROR";
            }            
        }

        /// <summary>
        /// Starts from Int, so any type not listed, such as Undefined, maps to Int. Width and sign
        /// are reduced: Long and ULong become Int, Double becomes Float. Signedness is returned
        /// separately by ConvertToFunctionVarModifier. A null variable fails when its Type is read.
        /// </summary>
        public static FunctionVarTypes ConvertToFunctionVarType(GlobalVariable variable)
        {
            FunctionVarTypes FunctionVarTypes = FunctionVarTypes.Int;
            switch (variable.Type)
            {
                case GlobalVarType.Char: FunctionVarTypes = FunctionVarTypes.Char;  break;                
                case GlobalVarType.UChar: FunctionVarTypes = FunctionVarTypes.Char; break;                
                case GlobalVarType.Short: FunctionVarTypes = FunctionVarTypes.Short; break;
                case GlobalVarType.UShort: FunctionVarTypes = FunctionVarTypes.Short; break;
                case GlobalVarType.Int: FunctionVarTypes = FunctionVarTypes.Int; break;
                case GlobalVarType.UInt: FunctionVarTypes = FunctionVarTypes.Int; break;
                case GlobalVarType.Long: FunctionVarTypes = FunctionVarTypes.Int; break;
                case GlobalVarType.ULong: FunctionVarTypes = FunctionVarTypes.Int; break;
                case GlobalVarType.Float: FunctionVarTypes = FunctionVarTypes.Float; break;
                case GlobalVarType.Double: FunctionVarTypes = FunctionVarTypes.Float; break;
                case GlobalVarType.Register: FunctionVarTypes = FunctionVarTypes.Int; break;
            }
            return FunctionVarTypes;
        }
        /// <summary>
        /// Only the four unsigned types yield Unsigned and the rest yield Empty; combined with
        /// ConvertToFunctionVarType, UShort becomes Short with Unsigned.
        /// </summary>
        public static FunctionVarModifiers ConvertToFunctionVarModifier(GlobalVariable variable)
        {
            FunctionVarModifiers FunctionVarModifier = FunctionVarModifiers.Empty;
            switch (variable.Type)
            {                
                case GlobalVarType.UChar: FunctionVarModifier = FunctionVarModifiers.Unsigned; break;                
                case GlobalVarType.UShort: FunctionVarModifier = FunctionVarModifiers.Unsigned; break;                
                case GlobalVarType.UInt: FunctionVarModifier = FunctionVarModifiers.Unsigned; break;                
                case GlobalVarType.ULong: FunctionVarModifier = FunctionVarModifiers.Unsigned; break;                
            }
            return FunctionVarModifier;
        }

        public override string ToString()
        {
            // For example, Name "speed" with type Float, modifier Empty, location Logic and
            // Address 4 prints "speed (global->float4)"; a null Name adds nothing to the string.
            return Name+" ("+LiteralName+")";
        }
    }
}
