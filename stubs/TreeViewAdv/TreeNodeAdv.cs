// Stand-in for TreeViewAdv (Aga.Controls.Tree), not served here: the view's node, its columns and event data,
// written from the program's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Aga.Controls.Tree
{
	[Flags]
	public enum GridLineStyle
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		HorizontalAndVertical = Horizontal | Vertical
	}

	/// <summary>
	/// Declares no members here, while TreeViewAdv's IToolTipProvider has GetToolTip for a node and
	/// a node control.
	/// </summary>
	public interface IToolTipProvider
	{
	}

	/// <summary>A node as the view shows it; Tag is the model's node.</summary>
	public class TreeNodeAdv
	{
		private readonly TreeViewAdv _tree;
		private bool _expanded;
		internal readonly List<TreeNodeAdv> Nodes = new List<TreeNodeAdv>();

		internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, object tag)
		{
			_tree = tree;
			Parent = parent;
			Tag = tag;
			Children = Nodes.AsReadOnly();
		}

		public object Tag { get; }
		public TreeNodeAdv Parent { get; internal set; }
		public ReadOnlyCollection<TreeNodeAdv> Children { get; }
		public int Index => Parent == null ? -1 : Parent.Nodes.IndexOf(this);
		internal int Level => Parent?.Parent == null ? 0 : Parent.Level + 1;

		public bool IsExpanded
		{
			get => _expanded;
			set
			{
				if (_expanded == value) return;
				_expanded = value;
				_tree.OnExpandedChanged(this);
			}
		}

		public bool IsSelected
		{
			get => _tree.Selection.Contains(this);
			set
			{
				if (value == IsSelected) return;
				if (value) _tree.Selection.Add(this); else _tree.Selection.Remove(this);
				_tree.Invalidate();
			}
		}

		public void ExpandAll() => SetExpandedAll(true);
		public void CollapseAll() => SetExpandedAll(false);

		private void SetExpandedAll(bool value)
		{
			IsExpanded = value;
			foreach (TreeNodeAdv child in Nodes) child.SetExpandedAll(value);
		}
	}

	public class TreeColumn : Component
	{
		private string _header;
		private int _width = 50;
		private bool _isVisible = true;
		private HorizontalAlignment _textAlign;
		internal TreeViewAdv Tree;

		public string Header { get => _header; set { _header = value; Tree?.Invalidate(); } }
		public int Width { get => _width; set { _width = Math.Max(0, value); Tree?.Invalidate(); } }
		public bool IsVisible { get => _isVisible; set { _isVisible = value; Tree?.Invalidate(); } }
		public HorizontalAlignment TextAlign { get => _textAlign; set { _textAlign = value; Tree?.Invalidate(); } }
		/// <summary>
		/// Stored only, as the header here draws no sort arrow; TreeViewAdv draws one for Ascending
		/// or Descending.
		/// </summary>
		public SortOrder SortOrder { get; set; }
		/// <summary>
		/// Never shown here, while TreeViewAdv shows it as the header's tooltip.
		/// </summary>
		public string TooltipText { get; set; }
	}

	public class TreeViewAdvEventArgs : EventArgs
	{
		public TreeNodeAdv Node { get; }

		public TreeViewAdvEventArgs(TreeNodeAdv node) { Node = node; }
	}

	public class TreeNodeAdvMouseEventArgs : MouseEventArgs
	{
		public TreeNodeAdv Node { get; }

		public TreeNodeAdvMouseEventArgs(MouseEventArgs e, TreeNodeAdv node) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { Node = node; }
	}
}
