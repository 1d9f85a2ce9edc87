namespace Calbedor.Net.Forms.InputForms;

partial class InputTextForm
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
    tbValue = new System.Windows.Forms.TextBox();
    btnOK = new System.Windows.Forms.Button();
    btnCancel = new System.Windows.Forms.Button();
    SuspendLayout();
    // 
    // tbValue
    // 
    tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
    tbValue.Location = new System.Drawing.Point(12, 12);
    tbValue.Name = "tbValue";
    tbValue.Size = new System.Drawing.Size(360, 23);
    tbValue.TabIndex = 0;
    // 
    // btnOK
    // 
    btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
    btnOK.Location = new System.Drawing.Point(190, 46);
    btnOK.Name = "btnOK";
    btnOK.Size = new System.Drawing.Size(90, 27);
    btnOK.TabIndex = 1;
    btnOK.Text = "OK";
    btnOK.UseVisualStyleBackColor = true;
    // 
    // btnCancel
    // 
    btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    btnCancel.Location = new System.Drawing.Point(286, 46);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new System.Drawing.Size(90, 27);
    btnCancel.TabIndex = 2;
    btnCancel.Text = "Отмена";
    btnCancel.UseVisualStyleBackColor = true;
    // 
    // InputTextForm
    // 
    AcceptButton = btnOK;
    CancelButton = btnCancel;
    AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    ClientSize = new System.Drawing.Size(384, 85);
    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    ShowInTaskbar = false;
    StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    Text = "Ввод";
    Controls.Add(tbValue);
    Controls.Add(btnOK);
    Controls.Add(btnCancel);
    Name = "InputTextForm";
    Shown += InputTextForm_Shown;
    ResumeLayout(false);
    PerformLayout();
  }

  private System.Windows.Forms.TextBox tbValue;
  private System.Windows.Forms.Button btnOK;
  private System.Windows.Forms.Button btnCancel;
}
