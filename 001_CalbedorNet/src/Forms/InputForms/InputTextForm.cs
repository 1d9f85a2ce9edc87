/*
 * Dialog for one line of text, optionally masked, that opens with a given part of the text
 * selected.
 */
using System;
using System.Windows.Forms;

namespace Calbedor.Net.Forms.InputForms;

public partial class InputTextForm : Form
{
  private readonly int _selectionStart;
  private readonly int _selectionLength;

  public string InputValue => tbValue.Text;

  public InputTextForm(string text, int selectionStart, int selectionLength, bool password)
  {
    InitializeComponent();
    tbValue.Text = text ?? "";
    tbValue.UseSystemPasswordChar = password;
    // Clamps the selection into the text: for text "abc", start 5 and length 2 give start 3 and
    // length 0.
    _selectionStart = Math.Max(0, Math.Min(selectionStart, tbValue.Text.Length));
    _selectionLength = Math.Max(0, Math.Min(selectionLength, tbValue.Text.Length - _selectionStart));
  }

  private void InputTextForm_Shown(object sender, EventArgs e)
  {
    tbValue.Focus();
    tbValue.Select(_selectionStart, _selectionLength);
  }
}
