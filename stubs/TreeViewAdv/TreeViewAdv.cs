// Stand-in for TreeViewAdv (Aga.Controls.Tree), not served here: a control that draws an ITreeModel as a tree
// with columns, expands, collapses and selects nodes, and edits a cell in place through its node control.
// Written from the program's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
	public class TreeViewAdv : Control
	{
		private const int Indent = 16;
		private readonly TreeNodeAdv _root;
		private readonly List<TreeNodeAdv> _rows = new List<TreeNodeAdv>();
		private readonly VScrollBar _vScroll = new VScrollBar { Visible = false, TabStop = false };
		private readonly HScrollBar _hScroll = new HScrollBar { Visible = false, TabStop = false };
		private ITreeModel _model;
		private bool _treeDirty, _rowsDirty;
		private int _updateCount, _rowsWidth;
		private Control _editor;
		private EditableControl _editControl;
		private TreeNodeAdv _editNode;
		private string _editLabel;
		internal readonly List<TreeNodeAdv> Selection = new List<TreeNodeAdv>();

		public TreeViewAdv()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			_root = new TreeNodeAdv(this, null, null);
			Columns = new OwnedCollection<TreeColumn>((c, added) => { c.Tree = added ? this : null; Invalidate(); });
			NodeControls = new OwnedCollection<NodeControl>((c, added) => { c.Tree = added ? this : null; Invalidate(); });
			_vScroll.ValueChanged += (s, e) => { EndEdit(true, false); Invalidate(); };
			_hScroll.ValueChanged += (s, e) => { EndEdit(true, false); Invalidate(); };
			Controls.Add(_vScroll);
			Controls.Add(_hScroll);
			BackColor = SystemColors.Window;
		}

		public Collection<TreeColumn> Columns { get; }
		public Collection<NodeControl> NodeControls { get; }

		/// <summary>
		/// These six properties are stored and never read by this stub, which has no drag and drop,
		/// node tooltips, unloading on reload or content-sized rows. In TreeViewAdv they set drag
		/// auto-scroll near the top and bottom edges, the default tooltip source, the drop mark
		/// colour, whether collapsed nodes are unloaded on reload, and row heights fitted to
		/// content.
		/// </summary>
		public float BottomEdgeSensivity { get; set; }
		public float TopEdgeSensivity { get; set; }
		public IToolTipProvider DefaultToolTipProvider { get; set; }
		public Color DragDropMarkColor { get; set; }
		public bool UnloadCollapsedOnReload { get; set; }
		public bool AutoRowHeight { get; set; }

		private GridLineStyle _gridLineStyle;
		public GridLineStyle GridLineStyle { get => _gridLineStyle; set { _gridLineStyle = value; Invalidate(); } }

		private bool _hideSelection;
		public bool HideSelection { get => _hideSelection; set { _hideSelection = value; Invalidate(); } }

		private Color _lineColor = SystemColors.ControlDark;
		public Color LineColor { get => _lineColor; set { _lineColor = value; Invalidate(); } }

		private bool _useColumns;
		public bool UseColumns { get => _useColumns; set { _useColumns = value; Invalidate(); } }

		public event EventHandler<TreeNodeAdvMouseEventArgs> NodeMouseClick;
		/// <summary>
		/// Raised after the state has changed; this stub has no Expanding and Collapsing events,
		/// which TreeViewAdv raises before the change.
		/// </summary>
		public event EventHandler<TreeViewAdvEventArgs> Expanded;
		public event EventHandler<TreeViewAdvEventArgs> Collapsed;

		public ITreeModel Model
		{
			get => _model;
			set
			{
				if (_model == value) return;
				if (_model != null) _model.StructureChanged -= OnModelChanged;
				_model = value;
				if (_model != null) _model.StructureChanged += OnModelChanged;
				OnModelChanged(this, EventArgs.Empty);
			}
		}

		public TreeNodeAdv SelectedNode
		{
			get
			{
				EnsureTree();
				return Selection.Count > 0 ? Selection[0] : null;
			}
			// Changes the selection without raising an event, while TreeViewAdv raises
			// SelectionChanged here, an event this stub does not declare.
			set
			{
				Selection.Clear();
				if (value != null) Selection.Add(value);
				Invalidate();
			}
		}

		public IEnumerable<TreeNodeAdv> AllNodes
		{
			get
			{
				EnsureTree();
				return Descendants(_root);
			}
		}

		private static IEnumerable<TreeNodeAdv> Descendants(TreeNodeAdv node) =>
			node.Nodes.SelectMany(child => new[] { child }.Concat(Descendants(child)));

		public void BeginUpdate() => _updateCount++;

		public void EndUpdate()
		{
			if (_updateCount > 0 && --_updateCount == 0) Invalidate();
		}

		public void ExpandAll() { EnsureTree(); foreach (TreeNodeAdv node in _root.Nodes.ToList()) node.ExpandAll(); }
		public void CollapseAll() { EnsureTree(); foreach (TreeNodeAdv node in _root.Nodes.ToList()) node.CollapseAll(); }

		public void ClearSelection()
		{
			Selection.Clear();
			Invalidate();
		}

		public void SelectAllNodes()
		{
			Selection.Clear();
			Selection.AddRange(AllNodes);
			Invalidate();
		}

		public void ScrollTo(TreeNodeAdv node)
		{
			EnsureRows();
			UpdateScrollBars();
			int index = _rows.IndexOf(node);
			if (index < 0 || !_vScroll.Visible) return;
			if (index < _vScroll.Value)
				_vScroll.Value = index;
			else if (index >= _vScroll.Value + _vScroll.LargeChange)
				_vScroll.Value = Math.Min(index - _vScroll.LargeChange + 1, _vScroll.Maximum - _vScroll.LargeChange + 1);
		}

		public TreePath GetPath(TreeNodeAdv node)
		{
			var path = new List<object>();
			for (; node != null && node != _root; node = node.Parent) path.Insert(0, node.Tag);
			return new TreePath(path.ToArray());
		}

		internal void OnExpandedChanged(TreeNodeAdv node)
		{
			EndEdit(true, false);
			_rowsDirty = true;
			Invalidate();
			(node.IsExpanded ? Expanded : Collapsed)?.Invoke(this, new TreeViewAdvEventArgs(node));
		}

		private void OnModelChanged(object sender, EventArgs e)
		{
			_treeDirty = true;
			Invalidate();
		}

		/// <summary>Brings the view's nodes in line with the model, keeping the view node (and its state) of each model node still there.</summary>
		private void EnsureTree()
		{
			if (!_treeDirty) return;
			_treeDirty = false;
			var old = Descendants(_root).ToDictionary(n => n.Tag);
			var kept = new HashSet<TreeNodeAdv>();
			Build(_root, TreePath.Empty, old, kept);
			Selection.RemoveAll(n => !kept.Contains(n));
			if (_editNode != null && !kept.Contains(_editNode)) EndEdit(false, false);
			_rowsDirty = true;
		}

		private void Build(TreeNodeAdv parent, TreePath path, Dictionary<object, TreeNodeAdv> old, HashSet<TreeNodeAdv> kept)
		{
			parent.Nodes.Clear();
			if (_model == null) return;
			foreach (object tag in _model.GetChildren(path))
			{
				if (!old.TryGetValue(tag, out TreeNodeAdv node)) node = new TreeNodeAdv(this, parent, tag);
				node.Parent = parent;
				parent.Nodes.Add(node);
				kept.Add(node);
				Build(node, new TreePath(path.FullPath.Concat(new[] { tag }).ToArray()), old, kept);
			}
		}

		private void EnsureRows()
		{
			EnsureTree();
			if (!_rowsDirty) return;
			_rowsDirty = false;
			_rows.Clear();
			AddRows(_root);
		}

		private void AddRows(TreeNodeAdv node)
		{
			foreach (TreeNodeAdv child in node.Nodes)
			{
				_rows.Add(child);
				if (child.IsExpanded) AddRows(child);
			}
		}

		private int RowHeight => Font.Height + 8;
		private int HeaderHeight => UseColumns ? Font.Height + 8 : 0;
		private int FirstRow => _vScroll.Visible ? _vScroll.Value : 0;
		private int RowTop(int row) => HeaderHeight + (row - FirstRow) * RowHeight;

		private void UpdateScrollBars()
		{
			int sw = SystemInformation.VerticalScrollBarWidth, sh = SystemInformation.HorizontalScrollBarHeight;
			int total = UseColumns ? Columns.Where(c => c.IsVisible).Sum(c => c.Width) : 0;
			bool h = total > ClientSize.Width;
			int rowsHeight = ClientSize.Height - HeaderHeight - (h ? sh : 0);
			bool v = _rows.Count * RowHeight > rowsHeight;
			if (v && !h && total > ClientSize.Width - sw)
			{
				h = true;
				rowsHeight -= sh;
			}
			_rowsWidth = ClientSize.Width - (v ? sw : 0);
			SetScrollBar(_vScroll, v, new Rectangle(_rowsWidth, 0, sw, ClientSize.Height - (h ? sh : 0)), _rows.Count, Math.Max(1, rowsHeight / RowHeight));
			SetScrollBar(_hScroll, h, new Rectangle(0, ClientSize.Height - sh, _rowsWidth, sh), total, Math.Max(1, _rowsWidth));
		}

		private static void SetScrollBar(ScrollBar bar, bool visible, Rectangle bounds, int size, int page)
		{
			bar.Bounds = bounds;
			bar.Maximum = Math.Max(0, size - 1);
			bar.LargeChange = page;
			bar.SmallChange = 1;
			bar.Value = visible ? Math.Min(bar.Value, Math.Max(0, size - page)) : 0;
			bar.Visible = visible;
		}

		private IEnumerable<(TreeColumn Column, int X, int Width)> ColumnSpans()
		{
			int x = _hScroll.Visible ? -_hScroll.Value : 0;
			if (!UseColumns)
			{
				yield return (null, x, _rowsWidth);
				yield break;
			}
			foreach (TreeColumn column in Columns.Where(c => c.IsVisible))
			{
				yield return (column, x, column.Width);
				x += column.Width;
			}
		}

		/// <summary>The node controls shown for the node, each with its bounds in the row at y.</summary>
		private List<(NodeControl Control, Rectangle Bounds)> Parts(TreeNodeAdv node, int y)
		{
			var parts = new List<(NodeControl, Rectangle)>();
			bool first = true;
			foreach (var (column, x, width) in ColumnSpans())
			{
				int left = x + (first ? (node.Level + 1) * Indent : 0), right = x + width;
				first = false;
				var shown = NodeControls.Where(c => (!UseColumns || c.ParentColumn == column) && c.IsVisible(node)).ToList();
				for (int i = 0; i < shown.Count; i++)
				{
					left += shown[i].LeftMargin;
					int w = i == shown.Count - 1 ? right - left : TextRenderer.MeasureText(shown[i].GetLabel(node), Font).Width;
					parts.Add((shown[i], new Rectangle(left, y, Math.Max(0, Math.Min(w, right - left)), RowHeight)));
					left += w;
				}
			}
			return parts;
		}

		private static TextFormatFlags Flags(HorizontalAlignment align) =>
			TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix |
			(align == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : align == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_updateCount > 0) return;
			EnsureRows();
			UpdateScrollBars();
			Graphics g = e.Graphics;
			int rowHeight = RowHeight, headerHeight = HeaderHeight, bottom = ClientSize.Height - (_hScroll.Visible ? _hScroll.Height : 0);
			bool focused = ContainsFocus;
			var spans = ColumnSpans().ToList();
			using (var linePen = new Pen(LineColor))
			{
				for (int row = FirstRow, y = headerHeight; row < _rows.Count && y < bottom; row++, y += rowHeight)
				{
					TreeNodeAdv node = _rows[row];
					bool selected = node.IsSelected && (focused || !HideSelection);
					if (selected) g.FillRectangle(focused ? SystemBrushes.Highlight : SystemBrushes.Control, 0, y, _rowsWidth, rowHeight);
					Color fore = selected && focused ? SystemColors.HighlightText : ForeColor;
					// Draws a plus or minus box but no lines between nodes, while TreeViewAdv also
					// draws connecting lines when ShowLines is on.
					if (node.Nodes.Count > 0 && spans.Count > 0)
					{
						var box = new Rectangle(spans[0].X + node.Level * Indent + (Indent - 9) / 2, y + (rowHeight - 9) / 2, 8, 8);
						g.FillRectangle(SystemBrushes.Window, box);
						g.DrawRectangle(linePen, box);
						g.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
						if (!node.IsExpanded) g.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
					}
					foreach (var (control, bounds) in Parts(node, y))
						if (node != _editNode || control != _editControl)
							TextRenderer.DrawText(g, control.GetLabel(node), Font, bounds, fore, Flags(control.Alignment));
					if ((GridLineStyle & GridLineStyle.Horizontal) != 0) g.DrawLine(linePen, 0, y + rowHeight - 1, _rowsWidth, y + rowHeight - 1);
				}
			}
			g.FillRectangle(SystemBrushes.Control, 0, 0, _rowsWidth, headerHeight);
			foreach (var (column, x, width) in spans)
			{
				if ((GridLineStyle & GridLineStyle.Vertical) != 0) g.DrawLine(SystemPens.ControlLight, x + width - 1, headerHeight, x + width - 1, bottom);
				if (column == null) continue;
				g.DrawLine(SystemPens.ControlDark, x + width - 1, 0, x + width - 1, headerHeight - 1);
				TextRenderer.DrawText(g, column.Header, Font, new Rectangle(x + 3, 0, width - 6, headerHeight), SystemColors.ControlText, Flags(column.TextAlign));
			}
			if (headerHeight > 0) g.DrawLine(SystemPens.ControlDark, 0, headerHeight - 1, _rowsWidth, headerHeight - 1);
		}

		private int RowAt(int y)
		{
			EnsureRows();
			int row = y < HeaderHeight ? -1 : FirstRow + (y - HeaderHeight) / RowHeight;
			return row < _rows.Count ? row : -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			EndEdit(true, false);
			Focus();
			base.OnMouseDown(e);
			int row = RowAt(e.Y);
			// A click on the header gives row -1 and does nothing here, while TreeViewAdv resizes
			// columns by dragging their header edges and raises ColumnClicked.
			if (row < 0) return;
			TreeNodeAdv node = _rows[row];
			int glyph = ColumnSpans().Select(s => s.X).FirstOrDefault() + node.Level * Indent;
			if (e.Button == MouseButtons.Left && node.Nodes.Count > 0 && e.X >= glyph && e.X < glyph + Indent)
			{
				node.IsExpanded = !node.IsExpanded;
				return;
			}
			bool wasSelected = node.IsSelected;
			SelectedNode = node;
			NodeMouseClick?.Invoke(this, new TreeNodeAdvMouseEventArgs(e, node));
			if (e.Button != MouseButtons.Left) return;
			if (e.Clicks == 2)
			{
				if (node.Nodes.Count > 0) node.IsExpanded = !node.IsExpanded;
			}
			else if (Parts(node, RowTop(row)).FirstOrDefault(p => p.Bounds.Contains(e.Location)) is var (control, bounds)
				&& control is EditableControl editable && editable.EditEnabled && (editable.EditOnClick || wasSelected))
				BeginEdit(editable, node, bounds);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Moves one row per 40 units of wheel delta, so a -120 notch adds 3 to Value and a
			// delta under 40 scrolls nothing, whatever the system setting; TreeViewAdv scales each
			// 120-unit notch by SystemInformation.MouseWheelScrollLines.
			if (_vScroll.Visible)
				_vScroll.Value = Math.Max(0, Math.Min(_vScroll.Value - e.Delta / 40, _vScroll.Maximum - _vScroll.LargeChange + 1));
		}

		protected override bool IsInputKey(Keys keyData) =>
			keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			EnsureRows();
			TreeNodeAdv node = SelectedNode;
			int row = node == null ? -1 : _rows.IndexOf(node);
			// Only the arrow keys and F2 act here, and Left and Right only collapse and expand. In
			// TreeViewAdv, Left on a collapsed node moves to its parent, Right on an expanded node
			// moves into it, and Home, End, Page Up and Page Down also move the selection.
			switch (e.KeyCode)
			{
				case Keys.Down: row = Math.Min(row + 1, _rows.Count - 1); break;
				case Keys.Up: row = Math.Max(row - 1, 0); break;
				case Keys.Right when node != null: node.IsExpanded = true; return;
				case Keys.Left when node != null: node.IsExpanded = false; return;
				case Keys.F2 when row >= 0:
					ScrollTo(node);
					var part = Parts(node, RowTop(row)).FirstOrDefault(p => p.Control is EditableControl c && c.EditEnabled);
					if (part.Control != null) BeginEdit((EditableControl)part.Control, node, part.Bounds);
					return;
				default: return;
			}
			if (row < 0 || row >= _rows.Count) return;
			SelectedNode = _rows[row];
			ScrollTo(_rows[row]);
		}

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

		private void BeginEdit(EditableControl control, TreeNodeAdv node, Rectangle bounds)
		{
			_editControl = control;
			_editNode = node;
			_editLabel = control.GetLabel(node);
			_editor = control.CreateEditor(node);
			_editor.Font = Font;
			_editor.Bounds = bounds;
			_editor.KeyDown += (s, e) =>
			{
				if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape) return;
				e.SuppressKeyPress = true;
				EndEdit(e.KeyCode == Keys.Enter, true);
			};
			_editor.Leave += (s, e) => EndEdit(true, false);
			if (_editor is ComboBox combo) combo.SelectionChangeCommitted += (s, e) => BeginInvoke(new Action(() => EndEdit(true, true)));
			Controls.Add(_editor);
			_editor.Focus();
			Invalidate();
		}

		/// <summary>Closes the cell editor; with apply, stores its value in the node's property when it was changed.</summary>
		private void EndEdit(bool apply, bool refocus)
		{
			if (_editor == null) return;
			Control editor = _editor;
			_editor = null;
			object value = _editControl.GetEditorValue(editor);
			if (apply && value != null && Convert.ToString(value) != _editLabel) _editControl.SetValue(_editNode, value);
			_editNode = null;
			_editControl = null;
			Controls.Remove(editor);
			editor.Dispose();
			if (refocus) Focus();
			Invalidate();
		}
	}
}
