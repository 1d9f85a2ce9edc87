// Stand-in for TreeViewAdv (Aga.Controls.Tree.NodeControls), not served here: the cell controls, written from the
// program's callers. Each shows the model node's property named by DataPropertyName and edits it in place.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
	public class NodeEventArgs : EventArgs
	{
		public TreeNodeAdv Node { get; }

		public NodeEventArgs(TreeNodeAdv node) { Node = node; }
	}

	public class NodeControlValueEventArgs : NodeEventArgs
	{
		public object Value { get; set; }

		public NodeControlValueEventArgs(TreeNodeAdv node) : base(node) { }
	}

	public abstract class NodeControl : Component
	{
		private TreeColumn _parentColumn;
		private int _leftMargin;
		internal TreeViewAdv Tree;

		public TreeColumn ParentColumn { get => _parentColumn; set { _parentColumn = value; Tree?.Invalidate(); } }
		public int LeftMargin { get => _leftMargin; set { _leftMargin = value; Tree?.Invalidate(); } }

		public event EventHandler<NodeControlValueEventArgs> IsVisibleValueNeeded;

		internal bool IsVisible(TreeNodeAdv node)
		{
			var args = new NodeControlValueEventArgs(node) { Value = true };
			IsVisibleValueNeeded?.Invoke(this, args);
			return Convert.ToBoolean(args.Value);
		}

		internal abstract string GetLabel(TreeNodeAdv node);

		internal virtual HorizontalAlignment Alignment => HorizontalAlignment.Left;
	}

	public abstract class BindableControl : NodeControl
	{
		public string DataPropertyName { get; set; }
		/// <summary>
		/// Stored only, as this stub has no incremental search; in TreeViewAdv it lets typed keys
		/// find a node by this control's text.
		/// </summary>
		public bool IncrementalSearchEnabled { get; set; }

		/// <summary>
		/// Looks up only a public property named DataPropertyName, while TreeViewAdv's
		/// BindableControl also binds to a field of that name.
		/// </summary>
		private PropertyInfo Property(TreeNodeAdv node) =>
			node.Tag == null || string.IsNullOrEmpty(DataPropertyName) ? null : node.Tag.GetType().GetProperty(DataPropertyName);

		internal object GetValue(TreeNodeAdv node)
		{
			PropertyInfo pi = Property(node);
			return pi != null && pi.CanRead ? pi.GetValue(node.Tag, null) : null;
		}

		/// <summary>Converts the edited value to the property's type and stores it; false if it doesn't convert.</summary>
		internal bool SetValue(TreeNodeAdv node, object value)
		{
			PropertyInfo pi = Property(node);
			if (pi == null || !pi.CanWrite) return false;
			Type type = Nullable.GetUnderlyingType(pi.PropertyType);
			object converted;
			if (type != null && value as string == "")
				converted = null;
			else
			{
				type = type ?? pi.PropertyType;
				try
				{
					converted = type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
				}
				catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
				{
					return false;
				}
			}
			pi.SetValue(node.Tag, converted, null);
			return true;
		}
	}

	public abstract class InteractiveControl : BindableControl
	{
		public bool EditEnabled { get; set; }
	}

	public abstract class EditableControl : InteractiveControl
	{
		public bool EditOnClick { get; set; }

		internal abstract Control CreateEditor(TreeNodeAdv node);
		internal abstract object GetEditorValue(Control editor);
	}

	public abstract class BaseTextControl : EditableControl
	{
		private HorizontalAlignment _textAlign;

		public HorizontalAlignment TextAlign { get => _textAlign; set { _textAlign = value; Tree?.Invalidate(); } }

		internal override HorizontalAlignment Alignment => TextAlign;

		internal override string GetLabel(TreeNodeAdv node) => Convert.ToString(GetValue(node), CultureInfo.CurrentCulture) ?? "";

		internal override Control CreateEditor(TreeNodeAdv node) => new TextBox { Text = GetLabel(node), TextAlign = TextAlign };

		internal override object GetEditorValue(Control editor) => editor.Text;
	}

	public class NodeTextBox : BaseTextControl
	{
	}

	public class NodeIntegerTextBox : NodeTextBox
	{
		internal override Control CreateEditor(TreeNodeAdv node)
		{
			Control editor = base.CreateEditor(node);
			editor.KeyPress += (s, e) => e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-';
			return editor;
		}

		internal override object GetEditorValue(Control editor) =>
			int.TryParse(editor.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int value) ? (object)value : editor.Text;
	}

	public class NodeComboBox : BaseTextControl
	{
		public List<object> DropDownItems { get; } = new List<object>();

		internal override Control CreateEditor(TreeNodeAdv node)
		{
			var editor = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
			editor.Items.AddRange(DropDownItems.ToArray());
			string label = GetLabel(node);
			editor.SelectedIndex = DropDownItems.FindIndex(item => Convert.ToString(item, CultureInfo.CurrentCulture) == label);
			return editor;
		}

		internal override object GetEditorValue(Control editor) => ((ComboBox)editor).SelectedItem;
	}

	public class NodeNumericUpDown : BaseTextControl
	{
		public decimal Increment { get; set; } = 1;
		public decimal Minimum { get; set; }
		public decimal Maximum { get; set; } = 100;
		public int DecimalPlaces { get; set; }

		internal override Control CreateEditor(TreeNodeAdv node)
		{
			var editor = new NumericUpDown { Minimum = Minimum, Maximum = Maximum, Increment = Increment, DecimalPlaces = DecimalPlaces, TextAlign = TextAlign };
			editor.Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(GetValue(node) ?? Minimum, CultureInfo.CurrentCulture)));
			return editor;
		}

		internal override object GetEditorValue(Control editor) => ((NumericUpDown)editor).Value;
	}
}
