/*
 * Adds WinForms and general helpers as extension methods: marshalling to the UI thread,
 * grid-to-table conversion, field comparison via reflection, enum descriptions, tree flattening
 * and text search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Calbedor.Net.Classes.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Выполнить действие в потоке элемента управления
        /// </summary>
        public static void InvokeIfRequired(this Control control, Action action)
        {
            // Invoke blocks the caller until the UI thread has run the action.
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        /// <summary>
        /// Таблица данных, отображаемая в сетке
        /// </summary>
        public static DataTable AsTable(this DataGridView grid)
        {
            // A bound table is returned itself, so changes reach the grid's data. Otherwise the
            // table is a fresh snapshot.
            if (grid.DataSource is DataTable bound)
                return bound;

            var table = new DataTable(grid.Name);
            foreach (DataGridViewColumn column in grid.Columns)
                table.Columns.Add(string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName, typeof(object));
            foreach (DataGridViewRow row in grid.Rows)
                if (!row.IsNewRow)
                    table.Rows.Add(row.Cells.Cast<DataGridViewCell>().Select(c => c.Value ?? DBNull.Value).ToArray());
            return table;
        }

        public class Variance
        {
            public string Prop;
            public object ValA;
            public object ValB;
        }

        /// <summary>
        /// Список открытых полей, значения которых у двух объектов различаются
        /// </summary>
        public static List<Variance> DetailedCompare<T>(this T val1, T val2)
        {
            // Only public instance fields of the static type T are compared, not properties. The
            // comparison uses object.Equals.
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => new Variance { Prop = f.Name, ValA = f.GetValue(val1), ValB = f.GetValue(val2) })
                .Where(v => !Equals(v.ValA, v.ValB))
                .ToList();
        }

        /// <summary>
        /// Добавить пустые строки в таблицу
        /// </summary>
        public static DataTable AddRows(this DataTable table, int count)
        {
            for (int i = 0; i < count; i++)
                table.Rows.Add(table.NewRow());
            return table;
        }

        /// <summary>
        /// Включить/выключить двойную буферизацию элемента управления
        /// </summary>
        public static Control DoubleBuffered(this Control control, bool enabled)
        {
            // DoubleBuffered is a protected property, so reflection is needed to set it. The
            // control is returned for chaining.
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(control, enabled, null);
            return control;
        }

        public static byte[] ToByteArray(this byte value) => new[] { value };

        /// <summary>
        /// Four bytes in machine order.
        /// </summary>
        public static byte[] ToByteArray(this int value) => BitConverter.GetBytes(value);

        /// <summary>
        /// Текст атрибута [Description] значения перечисления
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // For a combined flag value or an undefined number, ToString is not a field name, so
            // GetField returns null and the plain ToString is used.
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>
        /// Все узлы дерева в порядке обхода
        /// </summary>
        public static IEnumerable<TreeNode> FlattenTree(this TreeView tree) => Flatten(tree.Nodes);

        /// <summary>
        /// Pre-order: each node comes before its children, through nested iterators.
        /// </summary>
        private static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (var child in Flatten(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// Позиции (от начала текста) всех вхождений строки в тексте из строк
        /// </summary>
        public static IList<int> FindALlPosition(this List<string> lines, string value)
        {
            var positions = new List<int>();
            int lineStart = 0;
            foreach (var line in lines)
            {
                // Overlaps count because the search resumes at i + 1: "aa" in "aaa" gives 0 and 1.
                // An empty value gives nothing.
                for (int i = line.IndexOf(value, StringComparison.Ordinal); i >= 0 && value.Length > 0; i = line.IndexOf(value, i + 1, StringComparison.Ordinal))
                    positions.Add(lineStart + i);
                // One extra position per line accounts for the separator. For example, ["ab",
                // "cab"] searched for "ab" gives 0 and 4.
                lineStart += line.Length + 1;
            }
            return positions;
        }

        /// <summary>
        /// Копия списка (строки текста редактора перед преобразованием)
        /// </summary>
        public static List<T> Clone<T>(this IList<T> list) => new List<T>(list);
    }
}
