using System.Collections.Generic;

namespace Calbedor.Net.Classes.Compilers
{
    public class CallingArgumentCollection : System.ICloneable
    {
        /// <summary>
        /// If a function call comes from inside a function this is non-null
        /// </summary>
        public Function ParentFunction;
        /// <summary>
        /// The function that we are going to be calling
        /// </summary>
        public Function CallingFunction;
        public List<ArgumentRecord> Arguments { get; set; }

        public uint DynamicAddressState { get; set; }

        public uint StaticAddressState { get; set; }

        public CallingArgumentCollection()
        {
            this.Arguments = new List<ArgumentRecord>();
        }

        public object Clone()
        {
            // MemberwiseClone shares ParentFunction and CallingFunction with the original; only
            // Arguments is rebuilt below.
            CallingArgumentCollection t = (CallingArgumentCollection)this.MemberwiseClone();

            // Deep copy arguments
            t.Arguments = new List<ArgumentRecord>();

            foreach (ArgumentRecord r in this.Arguments)
            {
                // Each record is copied shallowly, so its ParentCollection still refers to the
                // collection it came from, not to t.
                t.Arguments.Add((ArgumentRecord)r.Clone());
            }

            return t;
        }

        /// <summary>
        /// Null-conditional access lets this run before either function is set; a missing name
        /// prints as empty.
        /// </summary>
        public override string ToString() => $"{ParentFunction?.Name} -> {CallingFunction?.Name} x {this.Arguments.Count} @ Static: {this.StaticAddressState}, Dynamic {this.DynamicAddressState}";

    }

    public class ArgumentRecord : System.ICloneable
    {
        public ArgumentRecord()
        {
        }

        public string Identifier { get; set; }

        /// <summary>
        /// Only set if identifier is simple i.e. not pointer syntax
        /// </summary>
        public uint Address { get; set; }

        /// <summary>
        /// Size of variable in address terms
        /// </summary>
        public uint Size { get; set; }

        /// <summary>
        /// True If the above has beed performed
        /// </summary>
        public bool AddressSet { get; set; }

        /// <summary>
        /// True if this is just the simplest case
        /// </summary>
        public bool PassThrough { get; set; }

        /// <summary>
        /// Indicates which argument to send
        /// </summary>
        public int PassIndex { get; set; }

        public CallingArgumentCollection ParentCollection { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }

}
