// Stand-in for FastColoredTextBox (FastColoredTextBoxNS), not served here: Range, Place, styles and event args,
// written from the program's callers. A Range is two places (char, line) in the text of its FastColoredTextBox.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace FastColoredTextBoxNS
{
	public struct Place
	{
		public int iChar;
		public int iLine;

		public Place(int iChar, int iLine)
		{
			this.iChar = iChar;
			this.iLine = iLine;
		}

		internal static bool Before(Place a, Place b) => a.iLine < b.iLine || (a.iLine == b.iLine && a.iChar < b.iChar);

		public override string ToString() => "(" + iChar + "," + iLine + ")";
	}

	public class Range
	{
		readonly FastColoredTextBox tb;

		public Place Start { get; }
		public Place End { get; }

		public Range(FastColoredTextBox tb, int iLine) : this(tb, 0, iLine, tb.lines[iLine].Text.Length, iLine) { }

		public Range(FastColoredTextBox tb, int iStartChar, int iStartLine, int iEndChar, int iEndLine)
			: this(tb, new Place(iStartChar, iStartLine), new Place(iEndChar, iEndLine)) { }

		public Range(FastColoredTextBox tb, Place start, Place end)
		{
			this.tb = tb;
			Start = start;
			End = end;
		}

		public int FromLine => Math.Min(Start.iLine, End.iLine);
		public int ToLine => Math.Max(Start.iLine, End.iLine);

		public virtual string Text
		{
			get
			{
				var (s, e) = Bounds();
				return string.Join(Environment.NewLine, Enumerable.Range(s.iLine, e.iLine - s.iLine + 1).Select(l => Segment(l, s, e)));
			}
		}

		/// <summary>Start and end in text order, moved inside the current text.</summary>
		internal (Place, Place) Bounds()
		{
			Place s = tb.Clamp(Start), e = tb.Clamp(End);
			return Place.Before(e, s) ? (e, s) : (s, e);
		}

		string Segment(int line, Place s, Place e)
		{
			string text = tb.lines[line].Text;
			int to = line == e.iLine ? e.iChar : text.Length;
			int from = line == s.iLine ? s.iChar : 0;
			return text.Substring(from, to - from);
		}

		public void SetStyle(Style style) => tb.ChangeStyles(this, tb.StyleMask(new[] { style }, true), true);

		public void SetStyle(Style style, string regexPattern, RegexOptions options) => SetStyle(style, new Regex(regexPattern, options));

		public void SetStyle(Style style, Regex regex)
		{
			ushort mask = tb.StyleMask(new[] { style }, true);
			tb.BeginUpdate();
			try
			{
				foreach (var r in Find(regex))
					tb.ChangeStyles(r, mask, true);
			}
			finally
			{
				tb.EndUpdate();
			}
		}

		public void ClearStyle(params Style[] styles) => tb.ChangeStyles(this, tb.StyleMask(styles, false), false);

		public void ClearStyle(StyleIndex styleIndex) => tb.ChangeStyles(this, (ushort)styleIndex, false);

		public IEnumerable<Range> GetRanges(string regexPattern) => GetRanges(regexPattern, RegexOptions.None);

		public IEnumerable<Range> GetRanges(string regexPattern, RegexOptions options) => Find(new Regex(regexPattern, options));

		/// <summary>Matches of the pattern in each line of the range, taken one line at a time.</summary>
		public IEnumerable<Range> GetRangesByLines(string regexPattern, RegexOptions options)
		{
			var regex = new Regex(regexPattern, options);
			var (s, e) = Bounds();
			var found = new List<Range>();
			for (int l = s.iLine; l <= e.iLine; l++)
			{
				int from = l == s.iLine ? s.iChar : 0;
				int to = l == e.iLine ? e.iChar : tb.lines[l].Text.Length;
				found.AddRange(new Range(tb, from, l, to, l).Find(regex));
			}
			return found;
		}

		/// <summary>Matches of the regex in the range's text, whose lines are joined with '\n'.</summary>
		List<Range> Find(Regex regex)
		{
			var (s, e) = Bounds();
			var starts = new List<int>();
			var text = new System.Text.StringBuilder();
			for (int l = s.iLine; l <= e.iLine; l++)
			{
				if (l > s.iLine)
					text.Append('\n');
				starts.Add(text.Length);
				text.Append(Segment(l, s, e));
			}
			Place At(int pos)
			{
				int k = starts.BinarySearch(pos);
				if (k < 0)
					k = ~k - 1;
				return new Place(pos - starts[k] + (k == 0 ? s.iChar : 0), s.iLine + k);
			}
			var found = new List<Range>();
			foreach (Match m in regex.Matches(text.ToString()))
				found.Add(new Range(tb, At(m.Index), At(m.Index + m.Length)));
			return found;
		}

		/// <summary>Marks the lines of the range that match the start and the end of a folding block.</summary>
		public void SetFoldingMarkers(string startFoldingPattern, string finishFoldingPattern)
		{
			var (s, e) = Bounds();
			for (int l = s.iLine; l <= e.iLine; l++)
			{
				var line = tb.lines[l];
				if (Regex.IsMatch(line.Text, startFoldingPattern))
					line.FoldingStartMarker = startFoldingPattern;
				if (Regex.IsMatch(line.Text, finishFoldingPattern))
					line.FoldingEndMarker = finishFoldingPattern;
			}
		}

		public void ClearFoldingMarkers()
		{
			var (s, e) = Bounds();
			for (int l = s.iLine; l <= e.iLine; l++)
				tb.lines[l].FoldingStartMarker = tb.lines[l].FoldingEndMarker = null;
		}

		public override string ToString() => "Start" + Start + " End" + End;
	}

	public abstract class Style
	{
	}

	public class TextStyle : Style
	{
		public Brush ForeBrush { get; set; }
		public Brush BackgroundBrush { get; set; }
		public FontStyle FontStyle { get; set; }

		public TextStyle(Brush foreBrush, Brush backgroundBrush, FontStyle fontStyle)
		{
			ForeBrush = foreBrush;
			BackgroundBrush = backgroundBrush;
			FontStyle = fontStyle;
		}
	}

	/// <summary>Bits of the styles set on a char; bit i is the i-th style of the text box.</summary>
	[Flags]
	public enum StyleIndex : ushort
	{
		None = 0,
		All = 0xffff
	}

	public enum BracketsHighlightStrategy
	{
		Strategy1
	}

	public class TextChangedEventArgs : EventArgs
	{
		public Range ChangedRange { get; set; }

		public TextChangedEventArgs(Range changedRange)
		{
			ChangedRange = changedRange;
		}
	}

	/// <summary>Set from the designer's resources; nothing in the program reads it back.</summary>
	[Serializable]
	public class ServiceColors
	{
	}
}
