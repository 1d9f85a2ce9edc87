#nullable disable
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;

namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Class <see cref="CompilerError"/> is structure representing error recieved from code compiler.
    /// Class is contains comprehensive information about occured error including error type, location, severity, as well as its code.     
    /// </summary>
    public class CompilerError
    {
        /// <summary>
        /// One list is shared by every compiler run and every instance. Entries stay until
        /// ClearErrors is called.
        /// </summary>
        private static List<CompilerError> _errors = new List<CompilerError>();

        #region : Enumeration : Error Location/Severity/Type
        /// <summary
        /// Enum <see cref="ErrorLocation"/> contains errors possible locations.
        /// </summary
        public enum ErrorLocation
        {
            Calbedor,
            Logic,
            Timers,
            Timers100,
            Counters,
            Dosers,
            Modules,
            File
        }

        /// <summary
        /// Enum <see cref="ErrorSeverity"/> contains errors severity.
        /// </summary
        public enum ErrorSeverity
        {
            Error,
            Warning,
            Notification
        }

        /// <summary
        /// Enum <see cref="ErrorType"/> contains errors types, flags.
        /// </summary
        [Flags]
        public enum ErrorType
        {
            /// <summary>
            /// These are bit flags, but GetCode matches only single values. A combined value such
            /// as SyntaxError | NameError gets the "??" type part.
            /// </summary>
            UnknownSymbol = (1 << 0), //0x001
            UnknownType = (1 << 1), //0x002
            UnknownError = (1 << 2),  //0x004
            EmptyProgram = (1 << 3),//0x0008
            SyntaxError = (1 << 4),  //0x010
            ReferenceError = (1 << 5),  //0x020
            NameError = (1 << 6),  // 0x040
            CompilerError = (1 << 7),  // 0x080
        }
        #endregion

        #region : Auto Properties
        /// <summary
        /// Type of error <see cref="ErrorType"/>
        /// </summary
        public ErrorType Type { get; set; }
        /// <summary
        /// Location of error <see cref="ErrorLocation"/>
        /// </summary
        public ErrorLocation Location { get; set; }

        /// <summary
        /// File Path in which error occured. For <see cref="ErrorLocation.Calbedor"/> is '/'.
        /// </summary
        public string FilePath { get; set; } = "/";
        /// <summary
        /// Severity of error <see cref="ErrorSeverity"/>
        /// </summary
        public ErrorSeverity Severity { get; set; }
        /// <summary
        /// Error message.
        /// </summary
        public string Message { get; set; }
        #endregion

        /// <summary
        /// Line number during which error occured <see cref="LocalCodeEditor.MemorizedIntervals"/>
        /// </summary
        public int Line = -1;

        /// <summary
        /// Returns error code based on collected info.
        /// </summary
        public string GetCode()
        {
            // The code is a location part followed by a type part. For example, Logic with
            // SyntaxError gives "L-SE", and Counters with NameError gives "CN".
            string PREFIX = "";

            // File has no case here, so its code has only the type part.
            switch (Location)
            {
                case ErrorLocation.Calbedor: PREFIX += "U-"; break;
                case ErrorLocation.Logic: PREFIX += "L-"; break;
                case ErrorLocation.Timers: PREFIX += "T-"; break;
                case ErrorLocation.Timers100: PREFIX += "T1-"; break;
                case ErrorLocation.Counters: PREFIX += "C"; break;
                case ErrorLocation.Dosers: PREFIX += "D"; break;
                case ErrorLocation.Modules: PREFIX += "M"; break;
            }
            // This compares for exact equality, so any value not listed on its own, including
            // combined flags, yields "??".
            switch (Type)
            {
                case ErrorType.UnknownSymbol: PREFIX += "S"; break;
                case ErrorType.UnknownType: PREFIX += "T"; break;
                case ErrorType.UnknownError: PREFIX += "XE"; break;
                case ErrorType.EmptyProgram: PREFIX += "DMB"; break;
                case ErrorType.SyntaxError: PREFIX += "SE"; break;
                case ErrorType.ReferenceError: PREFIX += "RF"; break;
                case ErrorType.NameError: PREFIX += "N"; break;
                case ErrorType.CompilerError: PREFIX += "CMPL"; break;
                default: PREFIX += "??"; break;
            }
            return PREFIX;
        }
        /// <summary
        /// Read-Only property of compiled errors.
        /// </summary
        public static IReadOnlyList<CompilerError> Errors => _errors.AsReadOnly();
        /// <summary
        /// Clears compiled errors.
        /// </summary
        public static void ClearErrors() => _errors.Clear();
        /// <summary
        /// Returns count of compiled errors.
        /// </summary
        public static int ErrorCount() => _errors.Count;

        /// <summary>
        /// Returns false only if List.Add throws. A null error is stored like any other entry.
        /// </summary>
        public static bool AddError(CompilerError error)
        { 
            try
            { 
                _errors.Add(error);
                return true;
            }
            catch { return false; }
        }
    }
}
