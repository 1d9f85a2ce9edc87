using System.Collections.Generic;

namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Типы и модификаторы функций и локальных переменных логики (те, что разбирает Function.HandleVariables)
    /// </summary>
    public static class Type
    {
        /// <summary>
        /// Order matters: functionLogic_modifiers_allowedTypes refers to these positions, so
        /// inserting or reordering shifts every allowed-type entry.
        /// </summary>
        public static List<string> types = new List<string> { "void", "char", "uchar", "byte", "short", "ushort", "int", "uint", "float" };

        /// <summary>
        /// A modifier's position selects its row of allowed types. No row contains 0, so "void" is
        /// never allowed with a modifier.
        /// </summary>
        public static List<string> modifiers = new List<string> { "static", "pointer", "unsigned" };

        /// <summary>Индексы types, допустимые для каждого из modifiers</summary>
        public static int[][] functionLogic_modifiers_allowedTypes =
        {
            new[] { 1, 2, 3, 4, 5, 6, 7, 8 },
            new[] { 1, 2, 3, 4, 5, 6, 7, 8 },
            new[] { 1, 4, 6 },
        };
    }
}
