namespace Calbedor.Net.Forms.InputForms;

partial class FileFlagsSettings
{
  private System.ComponentModel.IContainer components = null;

  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    clbFlags = new System.Windows.Forms.CheckedListBox();
    lblPassword = new System.Windows.Forms.Label();
    tbPassword = new System.Windows.Forms.TextBox();
    btnOK = new System.Windows.Forms.Button();
    btnCancel = new System.Windows.Forms.Button();
    SuspendLayout();
    // 
    // clbFlags
    // 
    clbFlags.CheckOnClick = true;
    clbFlags.IntegralHeight = false;
    clbFlags.Location = new System.Drawing.Point(12, 12);
    clbFlags.Name = "clbFlags";
    clbFlags.Size = new System.Drawing.Size(300, 80);
    clbFlags.TabIndex = 0;
    clbFlags.ItemCheck += clbFlags_ItemCheck;
    // 
    // lblPassword
    // 
    lblPassword.AutoSize = true;
    lblPassword.Location = new System.Drawing.Point(12, 102);
    lblPassword.Name = "lblPassword";
    lblPassword.TabIndex = 1;
    lblPassword.Text = "Пароль:";
    // 
    // tbPassword
    // 
    tbPassword.Enabled = false;
    tbPassword.Location = new System.Drawing.Point(12, 122);
    tbPassword.Name = "tbPassword";
    tbPassword.Size = new System.Drawing.Size(300, 23);
    tbPassword.TabIndex = 2;
    tbPassword.UseSystemPasswordChar = true;
    // 
    // btnOK
    // 
    btnOK.Location = new System.Drawing.Point(126, 158);
    btnOK.Name = "btnOK";
    btnOK.Size = new System.Drawing.Size(90, 27);
    btnOK.TabIndex = 3;
    btnOK.Text = "OK";
    btnOK.UseVisualStyleBackColor = true;
    btnOK.Click += btnOK_Click;
    // 
    // btnCancel
    // 
    btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    btnCancel.Location = new System.Drawing.Point(222, 158);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new System.Drawing.Size(90, 27);
    btnCancel.TabIndex = 4;
    btnCancel.Text = "Отмена";
    btnCancel.UseVisualStyleBackColor = true;
    // 
    // FileFlagsSettings
    // 
    AcceptButton = btnOK;
    CancelButton = btnCancel;
    AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    ClientSize = new System.Drawing.Size(324, 197);
    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    ShowInTaskbar = false;
    StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    Text = "Свойства файла";
    Controls.Add(clbFlags);
    Controls.Add(lblPassword);
    Controls.Add(tbPassword);
    Controls.Add(btnOK);
    Controls.Add(btnCancel);
    Name = "FileFlagsSettings";
    ResumeLayout(false);
    PerformLayout();
  }

  private System.Windows.Forms.CheckedListBox clbFlags;
  private System.Windows.Forms.Label lblPassword;
  private System.Windows.Forms.TextBox tbPassword;
  private System.Windows.Forms.Button btnOK;
  private System.Windows.Forms.Button btnCancel;
}
