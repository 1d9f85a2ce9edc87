// Stand-in for FastColoredTextBox (FastColoredTextBoxNS), not served here: written from the program's callers.
// A UserControl around a RichTextBox. The text is kept as lines; each char carries the bits of the styles set on it
// through Range.SetStyle/ClearStyle, and these are shown as the RichTextBox's colours and font styles.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
	public class FastColoredTextBox : UserControl, ISupportInitialize
	{
		internal class Line
		{
			public string Text;
			public ushort[] Styles;
			public int Start; // index of the line's first char in the RichTextBox
			public string FoldingStartMarker, FoldingEndMarker;
		}

		readonly RichTextBox box;
		readonly Style[] styles = new Style[16];
		readonly Dictionary<FontStyle, Font> fonts = new();
		internal List<Line> lines = new() { new Line { Text = "", Styles = new ushort[0] } };
		readonly Stack<(int line, string[] removed, int added)> undo = new();
		bool syncing, undoing;
		int updating, dirtyFrom = int.MaxValue, dirtyTo = -1;

		public FastColoredTextBox()
		{
			box = new RichTextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, DetectUrls = false, AcceptsTab = true };
			box.TextChanged += (s, e) =>
			{
				if (!syncing)
					Sync(false);
			};
			box.KeyDown += (s, e) =>
			{
				OnKeyDown(e);
				// Only Ctrl+Z and Ctrl+V are handled here, and only after the program's own
				// KeyDown handlers had their turn. FastColoredTextBox maps many more hotkeys; the
				// RichTextBox handles any other keys its own way or not at all.
				if (!e.Handled && (e.KeyCode == Keys.Z || e.KeyCode == Keys.V) && e.Modifiers == Keys.Control)
				{
					if (e.KeyCode == Keys.Z)
						Undo();
					else
						Paste();
					e.Handled = true;
				}
			};
			// Mono's RichTextBox drops the formatting it had once its window is made: show the styles again after that.
			box.HandleCreated += (s, e) => box.BeginInvoke((Action)(() => MarkDirty(0, lines.Count - 1)));
			Controls.Add(box);
		}

		public new event EventHandler<TextChangedEventArgs> TextChanged;

		public override string Text
		{
			get => string.Join(Environment.NewLine, lines.Select(l => l.Text));
			set
			{
				syncing = true;
				try
				{
					box.Text = (value ?? "").Replace("\r\n", "\n").Replace('\r', '\n');
					box.Select(0, 0); // Mono keeps the old selection's length, and then ignores a Select of that length
				}
				finally
				{
					syncing = false;
				}
				Sync(true);
			}
		}

		public IList<string> Lines => lines.Select(l => l.Text).ToList();

		public Range Range => new Range(this, 0, 0, lines[lines.Count - 1].Text.Length, lines.Count - 1);

		public Range Selection
		{
			get => new Range(this, ToPlace(box.SelectionStart), ToPlace(box.SelectionStart + box.SelectionLength));
			set
			{
				var (s, e) = value.Bounds();
				box.Select(ToIndex(s), ToIndex(e) - ToIndex(s));
				box.ScrollToCaret();
			}
		}

		/// <summary>Caret position and selection length counted in <see cref="Text"/>.</summary>
		public int SelectionStart
		{
			get => ToPosition(ToPlace(box.SelectionStart));
			set => box.Select(ToIndex(FromPosition(value)), 0);
		}

		public int SelectionLength
		{
			get => SelectedText.Length;
			set => box.SelectionLength = ToIndex(FromPosition(SelectionStart + value)) - box.SelectionStart;
		}

		public string SelectedText => Selection.Text;

		public bool ReadOnly { get => box.ReadOnly; set => box.ReadOnly = value; }
		public bool WordWrap { get => box.WordWrap; set => box.WordWrap = value; }
		public bool ShowCaretWhenInactive { get => !box.HideSelection; set => box.HideSelection = !value; }
		public int Zoom { get => (int)Math.Round(box.ZoomFactor * 100); set => box.ZoomFactor = value / 100f; }
		public Padding Paddings { get => Padding; set => Padding = value; }

		// Kept as set; the RichTextBox measures, scrolls and draws the selection by itself.
		public bool AllowMacroRecording { get; set; }
		public char[] AutoCompleteBracketsList { get; set; }
		public bool AutoIndent { get; set; }
		public bool AutoIndentChars { get; set; }
		public string AutoIndentCharsPatterns { get; set; }
		public new Size AutoScrollMinSize { get; set; }
		public Brush BackBrush { get; set; }
		public int CharHeight { get; set; }
		public int CharWidth { get; set; }
		public int DefaultMarkerSize { get; set; }
		public Color DisabledColor { get; set; }
		public bool IsReplaceMode { get; set; }
		public virtual Color SelectionColor { get; set; }
		public ServiceColors ServiceColors { get; set; }
		public bool ShowFoldingLines { get; set; }
		public char LeftBracket { get; set; }
		public char RightBracket { get; set; }
		public char LeftBracket2 { get; set; }
		public char RightBracket2 { get; set; }
		public BracketsHighlightStrategy BracketsHighlightStrategy { get; set; }

		public string GetLineText(int iLine) => lines[iLine].Text;

		public Range GetLine(int iLine) => new Range(this, iLine);

		public IEnumerable<Range> GetRanges(string regexPattern, RegexOptions options) => Range.GetRanges(regexPattern, options);

		public List<int> FindLines(string searchPattern, RegexOptions options)
		{
			var regex = new Regex(searchPattern, options);
			return Enumerable.Range(0, lines.Count).Where(i => regex.IsMatch(lines[i].Text)).ToList();
		}

		/// <summary>Puts the caret at the start of the line (0-based) and scrolls it into view.</summary>
		public void Navigate(int iLine) => Selection = new Range(this, 0, iLine, 0, iLine);

		/// <summary>Brings the line with this number (1-based, as the program's line numbers) into view.</summary>
		public void SetSelectedLine(int line) => Navigate(Math.Max(0, Math.Min(line - 1, lines.Count - 1)));

		public virtual void InsertText(string text)
		{
			box.SelectedText = (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n');
			box.Invalidate(); // Mono draws again only the lines inserted, not those moved down
		}

		public void Copy() => box.Copy();

		/// <summary>Inserts the clipboard's text as typed text (Mono's own paste loses the last line break of the text).</summary>
		public void Paste()
		{
			if (!ReadOnly)
				InsertText(Clipboard.GetText());
		}

		/// <summary>Puts back the lines as they were before the last change (Mono's own undo loses chars).</summary>
		public void Undo()
		{
			if (undo.Count == 0)
				return;
			var (line, removed, added) = undo.Pop();
			var last = lines[line + added - 1];
			undoing = true;
			try
			{
				box.Select(lines[line].Start, last.Start + last.Text.Length - lines[line].Start);
				box.SelectedText = string.Join("\n", removed);
			}
			finally
			{
				undoing = false;
			}
		}

		public virtual void OnTextChanged() => OnTextChanged(Range);

		/// <summary>Raises TextChanged for the whole lines of the range, then shows the styles set meanwhile.</summary>
		public virtual void OnTextChanged(Range r)
		{
			var (s, e) = r.Bounds();
			BeginUpdate();
			MarkDirty(s.iLine, e.iLine);
			try
			{
				TextChanged?.Invoke(this, new TextChangedEventArgs(new Range(this, 0, s.iLine, lines[e.iLine].Text.Length, e.iLine)));
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>There is no built-in language here: the program highlights in its TextChanged handlers.</summary>
		public virtual void OnSyntaxHighlight(TextChangedEventArgs args)
		{
		}

		public int AddStyle(Style style)
		{
			int i = Array.IndexOf(styles, style);
			if (i >= 0)
				return i;
			i = Array.IndexOf(styles, null);
			if (i < 0)
				throw new InvalidOperationException("Too many styles: a text box holds 16.");
			styles[i] = style;
			return i;
		}

		/// <summary>Frees the style slots that no char of the text carries.</summary>
		public void ClearStylesBuffer()
		{
			// Unlike FastColoredTextBox, which empties every slot, this keeps the slots still
			// carried by some char. Those chars therefore keep their look, and their style bits
			// still name the same style objects.
			int used = 0;
			foreach (var line in lines)
				foreach (var m in line.Styles)
					used |= m;
			for (int i = 0; i < styles.Length; i++)
				if ((used & (1 << i)) == 0)
					styles[i] = null;
		}

		/// <summary>Shows the text again with its styles' current colours (changed by the colour scheme dialog).</summary>
		public new void Invalidate()
		{
			MarkDirty(0, lines.Count - 1);
			base.Invalidate();
		}

		public void BeginInit() => BeginUpdate();

		public void EndInit() => EndUpdate();

		internal ushort StyleMask(IEnumerable<Style> of, bool add)
		{
			int mask = 0;
			foreach (var style in of)
			{
				int i = add ? AddStyle(style) : Array.IndexOf(styles, style);
				if (i >= 0)
					mask |= 1 << i;
			}
			return (ushort)mask;
		}

		internal void ChangeStyles(Range r, ushort mask, bool set)
		{
			var (s, e) = r.Bounds();
			bool changed = false;
			for (int l = s.iLine; l <= e.iLine; l++)
			{
				var st = lines[l].Styles;
				int to = l == e.iLine ? e.iChar : st.Length;
				for (int c = l == s.iLine ? s.iChar : 0; c < to; c++)
				{
					ushort m = (ushort)(set ? st[c] | mask : st[c] & ~mask);
					changed |= m != st[c];
					st[c] = m;
				}
			}
			if (changed)
				MarkDirty(s.iLine, e.iLine);
		}

		internal void BeginUpdate() => updating++;

		internal void EndUpdate()
		{
			updating--;
			MarkDirty(0, -1);
		}

		internal Place Clamp(Place p)
		{
			int l = Math.Max(0, Math.Min(p.iLine, lines.Count - 1));
			return new Place(Math.Max(0, Math.Min(p.iChar, lines[l].Text.Length)), l);
		}

		int ToIndex(Place p)
		{
			p = Clamp(p);
			return lines[p.iLine].Start + p.iChar;
		}

		Place ToPlace(int index)
		{
			int l = lines.Count - 1;
			while (l > 0 && lines[l].Start > index)
				l--;
			return Clamp(new Place(index - lines[l].Start, l));
		}

		int ToPosition(Place p)
		{
			int pos = p.iChar;
			for (int l = 0; l < p.iLine; l++)
				pos += lines[l].Text.Length + Environment.NewLine.Length;
			return pos;
		}

		Place FromPosition(int pos)
		{
			int l = 0;
			while (l < lines.Count - 1 && pos > lines[l].Text.Length)
				pos -= lines[l++].Text.Length + Environment.NewLine.Length;
			return Clamp(new Place(pos, l));
		}

		/// <summary>Takes the RichTextBox's text into the lines, keeping the styles of the lines left unchanged.</summary>
		void Sync(bool all)
		{
			string t = box.Text;
			var fresh = new List<Line>();
			for (int i = 0, start = 0; ; i++)
			{
				if (i == t.Length || t[i] == '\n' || t[i] == '\r')
				{
					fresh.Add(new Line { Text = t.Substring(start, i - start), Start = start });
					if (i == t.Length)
						break;
					if (t[i] == '\r' && i + 1 < t.Length && t[i + 1] == '\n')
						i++;
					start = i + 1;
				}
			}
			// The changed block: lines p..Count-1-q of the old and of the new text, at least one line in each.
			var old = lines;
			int p = 0, q = 0, min = Math.Min(old.Count, fresh.Count);
			if (!all)
			{
				while (p < min - 1 && old[p].Text == fresh[p].Text)
					p++;
				if (old.Count == fresh.Count && p == min - 1 && old[p].Text == fresh[p].Text)
					return;
				while (q < min - 1 - p && old[old.Count - 1 - q].Text == fresh[fresh.Count - 1 - q].Text)
					q++;
			}
			if (!undoing)
				undo.Push((p, old.Skip(p).Take(old.Count - p - q).Select(l => l.Text).ToArray(), fresh.Count - p - q));
			for (int i = 0; i < fresh.Count; i++)
			{
				int o = i < p ? i : i >= fresh.Count - q ? old.Count - fresh.Count + i : -1;
				if (o >= 0)
				{
					old[o].Start = fresh[i].Start;
					fresh[i] = old[o];
				}
				else
					fresh[i].Styles = new ushort[fresh[i].Text.Length];
			}
			lines = fresh;
			OnTextChanged(new Range(this, 0, p, 0, fresh.Count - 1 - q));
		}

		/// <summary>Shows the styles of lines from..to now, or once the update under way ends.</summary>
		void MarkDirty(int from, int to)
		{
			if (from <= to)
			{
				dirtyFrom = Math.Min(dirtyFrom, from);
				dirtyTo = Math.Max(dirtyTo, to);
			}
			if (updating > 0 || dirtyTo < 0 || box.IsDisposed)
				return;
			from = Math.Max(0, dirtyFrom);
			to = Math.Min(dirtyTo, lines.Count - 1);
			dirtyFrom = int.MaxValue;
			dirtyTo = -1;
			if (from <= to)
				ShowStyles(from, to);
		}

		/// <summary>Gives the chars of the lines the look of their styles, in runs of equal style bits.</summary>
		void ShowStyles(int from, int to)
		{
			int selStart = box.SelectionStart, selLength = box.SelectionLength;
			bool selected = false;
			syncing = true;
			try
			{
				int runStart = lines[from].Start;
				ushort runMask = lines[from].Styles.FirstOrDefault();
				for (int l = from; l <= to; l++)
				{
					var line = lines[l];
					for (int c = 0; c < line.Styles.Length; c++)
					{
						if (line.Styles[c] != runMask)
						{
							selected |= Apply(runStart, line.Start + c, runMask);
							runStart = line.Start + c;
							runMask = line.Styles[c];
						}
					}
				}
				int end = lines[to].Start + lines[to].Text.Length;
				selected |= Apply(runStart, end, runMask);
				if (selected)
					box.Select(selStart, selLength);
				else
					MonoDocument.Update(box, lines[from].Start, end);
			}
			finally
			{
				syncing = false;
			}
		}

		/// <summary>Formats the chars start..end; true if this went through the RichTextBox's selection.</summary>
		bool Apply(int start, int end, ushort mask)
		{
			if (end <= start)
				return false;
			Color fore = box.ForeColor, back = Color.Empty;
			var fontStyle = FontStyle.Regular;
			for (int i = 0; i < styles.Length; i++)
			{
				// Only TextStyle slots count here, and only solid brushes among them. Other style
				// kinds, and other brushes, that FastColoredTextBox would draw have no effect.
				// Where several styles give a colour, the highest slot wins.
				if ((mask & (1 << i)) == 0 || !(styles[i] is TextStyle ts))
					continue;
				if (ts.ForeBrush is SolidBrush f)
					fore = f.Color;
				if (ts.BackgroundBrush is SolidBrush b)
					back = b.Color;
				fontStyle |= ts.FontStyle;
			}
			if (!fonts.TryGetValue(fontStyle, out var font))
				fonts[fontStyle] = font = new Font(box.Font, fontStyle);
			if (MonoDocument.Format(box, start, end, font, fore, back))
				return false;
			box.Select(start, end - start);
			box.SelectionColor = fore;
			box.SelectionBackColor = back.IsEmpty ? box.BackColor : back;
			box.SelectionFont = font;
			return true;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			fonts.Clear();
			MarkDirty(0, lines.Count - 1);
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			box.ContextMenuStrip = ContextMenuStrip;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			box.Focus();
		}
	}

	/// <summary>
	/// Mono's RichTextBox keeps SelectionBackColor without showing it, scrolls to every selection made to format
	/// text (slow), and leaves empty runs behind. Its document, reached by reflection, formats a run directly
	/// (background too) and tidies the lines up. Where there is no such document the public members are used.
	/// </summary>
	static class MonoDocument
	{
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		static readonly FieldInfo documentField = typeof(TextBoxBase).GetField("document", Any);
		static readonly Type documentType = documentField?.FieldType;
		static readonly MethodInfo formatText = documentType?.GetMethods(Any).FirstOrDefault(m => m.Name == "FormatText" && m.GetParameters().Length == 8);
		static readonly MethodInfo charIndexToLineTag = documentType?.GetMethod("CharIndexToLineTag", Any);
		static readonly MethodInfo updateView = documentType?.GetMethods(Any).FirstOrDefault(m => m.Name == "UpdateView" && m.GetParameters().Length == 3);
		static readonly Type lineType = charIndexToLineTag?.GetParameters()[1].ParameterType.GetElementType();
		static readonly PropertyInfo lineNo = lineType?.GetProperty("LineNo", Any);
		static readonly MethodInfo streamline = lineType?.GetMethod("Streamline", Any);
		static readonly PropertyInfo lineCount = documentType?.GetProperty("Lines", Any);
		static readonly MethodInfo getLine = documentType?.GetMethod("GetLine", Any, null, new[] { typeof(int) }, null);
		static readonly FieldInfo[] markers = documentType?.GetFields(Any).Where(f => f.FieldType.Name == "Marker").ToArray();
		static readonly MethodInfo findTag = charIndexToLineTag?.GetParameters()[2].ParameterType.GetElementType().GetMethod("FindTag", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
		static readonly bool available = formatText != null && charIndexToLineTag != null && updateView != null
			&& lineNo != null && streamline != null && lineCount != null && getLine != null && findTag != null;

		static (object line, int pos) At(object doc, int index)
		{
			var args = new object[] { index, null, null, 0 };
			charIndexToLineTag.Invoke(doc, args);
			return (args[1], (int)args[3]);
		}

		public static bool Format(RichTextBox box, int start, int end, Font font, Color fore, Color back)
		{
			if (!available)
				return false;
			object doc = documentField.GetValue(box);
			var (sl, sp) = At(doc, start);
			var (el, ep) = At(doc, end);
			var all = Enum.ToObject(formatText.GetParameters()[7].ParameterType, 2 | 4 | 8);
			formatText.Invoke(doc, new[] { sl, sp + 1, el, ep + 1, font, fore, back, all });
			return true;
		}

		/// <summary>Drops the empty runs of the lines holding chars start..end and lays them out and draws them again.</summary>
		public static void Update(RichTextBox box, int start, int end)
		{
			if (!available)
				return;
			object doc = documentField.GetValue(box);
			object first = At(doc, start).line, last = At(doc, end).line;
			int from = (int)lineNo.GetValue(first), to = (int)lineNo.GetValue(last), count = (int)lineCount.GetValue(doc);
			for (int i = from; i <= to; i++)
				streamline.Invoke(getLine.Invoke(doc, new object[] { i }), new object[] { count });
			updateView.Invoke(doc, new[] { first, to - from + 1, 0 });
			// Formatting splits and merges runs: point the caret and the selection's ends, where Mono types, at the runs now holding them.
			foreach (var marker in markers)
			{
				object m = marker.GetValue(doc), line = marker.FieldType.GetField("line", Any).GetValue(m);
				if (line == null)
					continue;
				marker.FieldType.GetField("tag", Any).SetValue(m, findTag.Invoke(null, new[] { line, marker.FieldType.GetField("pos", Any).GetValue(m) }));
				marker.SetValue(doc, m);
			}
		}
	}
}
