/*
 * Edits a file's flags and password: every FileFlags value is listed and checked as the file has
 * it, the password box is enabled only while PasswordProtected is checked, and OK writes the
 * combined flags back to the file.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Classes.FileSystem;

namespace Calbedor.Net.Forms.InputForms;

public partial class FileFlagsSettings : Form
{
  private readonly UFile _file;

  public FileFlagsSettings(UFile file)
  {
    InitializeComponent();
    _file = file;
    Text = $"Свойства файла {file.GetName()}";
    clbFlags.DisplayMember = nameof(DisplayFileFlag.DisplayName);
    foreach (FileFlags flag in Enum.GetValues(typeof(FileFlags)))
      clbFlags.Items.Add(new DisplayFileFlag(flag, flag.ToString()), file.HasFlag(flag));
    tbPassword.Enabled = file.HasFlag(FileFlags.PasswordProtected);
  }

  private void clbFlags_ItemCheck(object sender, ItemCheckEventArgs e)
  {
    // ItemCheck fires before the state changes, so the new state comes from e.NewValue.
    if (((DisplayFileFlag)clbFlags.Items[e.Index]).Value == FileFlags.PasswordProtected)
      tbPassword.Enabled = e.NewValue == CheckState.Checked;
  }

  private void btnOK_Click(object sender, EventArgs e)
  {
    var flags = clbFlags.CheckedItems.Cast<DisplayFileFlag>().Aggregate((FileFlags)0, (all, x) => all | x.Value);
    bool protect = flags.HasFlag(FileFlags.PasswordProtected);
    // A password must be typed only when protection is newly turned on; a file already protected
    // keeps its password if the box is left empty.
    if (protect && tbPassword.Text == "" && !_file.HasFlag(FileFlags.PasswordProtected))
    {
      MessageBox.Show("Введите пароль.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      return;
    }

    _file.SetFlags(flags);
    if (!protect)
      _file.SetPasswordHash(null);
    else if (tbPassword.Text != "")
      _file.SetPassword(tbPassword.Text);

    DialogResult = DialogResult.OK;
  }
}
