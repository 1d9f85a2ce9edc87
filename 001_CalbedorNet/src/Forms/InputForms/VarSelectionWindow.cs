/*
 * Lists the assignable variables by name, type and description, each item's Tag holding its
 * Variable, and sets Selected from the row chosen by OK or a double-click, or to null by reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Calbedor.Net.Forms.InputForms;

/// <summary>Picks one of the assignable variables; those already used elsewhere are greyed. OK with Selected null clears the choice.</summary>
public partial class VarSelectionWindow : Form
{
  public Variable Selected { get; private set; }

  public VarSelectionWindow(List<Variable> assignable, List<Variable> used)
  {
    InitializeComponent();
    foreach (var variable in assignable)
    {
      var item = new ListViewItem(new[] { variable.Name, variable.Type ?? "", variable.Description?.Trim() ?? "" }) { Tag = variable };
      // Greyed items can still be chosen.
      if (used.Contains(variable))
        item.ForeColor = Color.Gray;
      lvVariables.Items.Add(item);
    }
  }

  private void btnOK_Click(object sender, EventArgs e)
  {
    // With no row selected, OK does nothing and the dialog stays open, since btnOK sets no
    // DialogResult of its own.
    if (lvVariables.SelectedItems.Count == 0)
      return;
    Selected = (Variable)lvVariables.SelectedItems[0].Tag;
    DialogResult = DialogResult.OK;
  }

  private void lvVariables_DoubleClick(object sender, EventArgs e) => btnOK_Click(sender, e);

  private void btnReset_Click(object sender, EventArgs e)
  {
    Selected = null;
    DialogResult = DialogResult.OK;
  }
}
