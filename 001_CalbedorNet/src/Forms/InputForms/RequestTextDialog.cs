using System.Windows.Forms;

namespace Calbedor.Net.Forms.InputForms;

/// <summary>Asks for one line of text; "" when the user cancels.</summary>
public static class RequestTextDialog
{
  public static string ShowDialog(string prompt)
  {
    using var form = new InputTextForm("", 0, 0, false) { Text = prompt };
    // Cancel and an all-blank entry both return "", so callers cannot tell them apart.
    return form.ShowDialog() == DialogResult.OK ? form.InputValue.Trim() : "";
  }
}
