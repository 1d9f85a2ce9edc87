using System;
using System.Windows.Forms;

namespace Calbedor.Net.Forms.InputForms;

public partial class CreateSourceItemForm : Form
{
  private static readonly string[] Extensions = { ".lgc", ".upk", ".txt" };

  /// <summary>The name typed with the extension of the chosen type; "" when no name was typed.</summary>
  public string Filename
  {
    get
    {
      var name = tbName.Text.Trim();
      if (name == "")
        return "";
      // SelectedIndex is -1 with no selection; Math.Max falls back to the first extension.
      var extension = Extensions[Math.Max(0, lbType.SelectedIndex)];
      // The check ignores case, so "a.TXT" is kept as typed.
      return name.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? name : name + extension;
    }
  }

  public CreateSourceItemForm()
  {
    InitializeComponent();
    lbType.SelectedIndex = 0;
  }
}
