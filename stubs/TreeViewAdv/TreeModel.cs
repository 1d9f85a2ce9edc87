// Stand-in for TreeViewAdv (Aga.Controls.Tree), not served here: the model side (Node, TreeModel, TreePath),
// written from the program's callers. A change anywhere under a TreeModel tells the views showing it.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;

namespace Aga.Controls.Tree
{
	/// <summary>Collection that reports each item put in (true) or taken out (false).</summary>
	internal class OwnedCollection<T> : Collection<T>
	{
		private readonly Action<T, bool> _attach;

		public OwnedCollection(Action<T, bool> attach) { _attach = attach; }

		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); _attach(item, true); }
		protected override void SetItem(int index, T item) { _attach(this[index], false); base.SetItem(index, item); _attach(item, true); }
		protected override void RemoveItem(int index) { T item = this[index]; base.RemoveItem(index); _attach(item, false); }
		protected override void ClearItems()
		{
			var items = this.ToList();
			base.ClearItems();
			foreach (T item in items) _attach(item, false);
		}
	}

	/// <summary>
	/// Has only two members here, while TreeViewAdv's ITreeModel also has IsLeaf and the
	/// NodesChanged, NodesInserted and NodesRemoved events.
	/// </summary>
	public interface ITreeModel
	{
		IEnumerable GetChildren(TreePath treePath);
		event EventHandler StructureChanged;
	}

	public class TreePath
	{
		public static readonly TreePath Empty = new TreePath(new object[0]);

		public object[] FullPath { get; }
		public object LastNode => FullPath.Length > 0 ? FullPath[FullPath.Length - 1] : null;

		public TreePath(object[] fullPath) { FullPath = fullPath; }
	}

	public class Node
	{
		private string _text;
		internal TreeModel Model;

		public Node()
		{
			Nodes = new OwnedCollection<Node>((n, added) => { n.Parent = added ? this : null; NotifyModel(); });
		}

		public Node(string text) : this() { _text = text; }

		public Collection<Node> Nodes { get; }
		public Node Parent { get; private set; }
		public int Index => Parent == null ? -1 : Parent.Nodes.IndexOf(this);

		public virtual string Text
		{
			get => _text;
			// Raises StructureChanged, so a view rebuilds its whole tree even when the text is
			// unchanged; TreeViewAdv's Node raises NodesChanged for this node instead.
			set { _text = value; NotifyModel(); }
		}

		public override string ToString() => Text;

		private void NotifyModel()
		{
			Node root = this;
			while (root.Parent != null) root = root.Parent;
			root.Model?.OnStructureChanged();
		}
	}

	public class TreeModel : ITreeModel
	{
		private readonly Node _root = new Node();

		public TreeModel() { _root.Model = this; }

		public Collection<Node> Nodes => _root.Nodes;

		public event EventHandler StructureChanged;

		internal void OnStructureChanged() => StructureChanged?.Invoke(this, EventArgs.Empty);

		public IEnumerable GetChildren(TreePath treePath) => (treePath.LastNode as Node ?? _root).Nodes;
	}
}
