/*
 * A generic tree of values. Each TreeNode owns its child list and a Parent link, and enumerating a
 * node yields its value and then its whole subtree depth first. Tree has a root with a default
 * value that only serves as a holder, and enumerating the tree skips that root.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Calbedor.Net.Classes.Utils
{
    /// <summary>
    /// Узел дерева; перечисляет своё значение и значения всех потомков (в глубину)
    /// </summary>
    public class TreeNode<T> : IEnumerable<T>
    {
        public T Value { get; set; }
        public TreeNode<T> Parent { get; set; }
        public List<TreeNode<T>> Nodes { get; } = new List<TreeNode<T>>();

        public TreeNode(T value)
        {
            Value = value;
        }

        public TreeNode<T> Add(T value)
        {
            // Parent is set here, so nodes made through Add can always walk upward.
            var node = new TreeNode<T>(value) { Parent = this };
            Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Копия поддерева (без родителя)
        /// </summary>
        public TreeNode<T> Copy()
        {
            // The structure is deep-copied, but Value is assigned, so reference-type values are
            // shared with the original.
            var copy = new TreeNode<T>(Value);
            foreach (var node in Nodes)
            {
                var child = node.Copy();
                child.Parent = copy;
                copy.Nodes.Add(child);
            }
            return copy;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Pre-order through nested iterators, so very deep trees nest that many enumerators.
            yield return Value;
            foreach (var node in Nodes)
                foreach (var value in node)
                    yield return value;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Дерево с пустым корнем; перечисляет значения всех узлов под корнем
    /// </summary>
    public class Tree<T> : IEnumerable<T>
    {
        public TreeNode<T> Root { get; } = new TreeNode<T>(default);

        /// <summary>
        /// Detached nodes keep their Parent references.
        /// </summary>
        public void Clear() => Root.Nodes.Clear();

        public IEnumerator<T> GetEnumerator() => Root.Nodes.SelectMany(n => n).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
