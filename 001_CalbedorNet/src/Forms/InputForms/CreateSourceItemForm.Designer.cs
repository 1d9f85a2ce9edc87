namespace Calbedor.Net.Forms.InputForms;

partial class CreateSourceItemForm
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
    lblType = new System.Windows.Forms.Label();
    lbType = new System.Windows.Forms.ListBox();
    lblName = new System.Windows.Forms.Label();
    tbName = new System.Windows.Forms.TextBox();
    btnOK = new System.Windows.Forms.Button();
    btnCancel = new System.Windows.Forms.Button();
    SuspendLayout();
    // 
    // lblType
    // 
    lblType.AutoSize = true;
    lblType.Location = new System.Drawing.Point(12, 9);
    lblType.Name = "lblType";
    lblType.TabIndex = 0;
    lblType.Text = "Тип файла:";
    // 
    // lbType
    // 
    lbType.IntegralHeight = false;
    lbType.Items.AddRange(new object[] { "Файл логики (*.lgc)", "Файл Calbedor (*.upk)", "Текстовый файл (*.txt)" });
    lbType.Location = new System.Drawing.Point(12, 29);
    lbType.Name = "lbType";
    lbType.Size = new System.Drawing.Size(360, 70);
    lbType.TabIndex = 1;
    // 
    // lblName
    // 
    lblName.AutoSize = true;
    lblName.Location = new System.Drawing.Point(12, 108);
    lblName.Name = "lblName";
    lblName.TabIndex = 2;
    lblName.Text = "Имя файла:";
    // 
    // tbName
    // 
    tbName.Location = new System.Drawing.Point(12, 128);
    tbName.Name = "tbName";
    tbName.Size = new System.Drawing.Size(360, 23);
    tbName.TabIndex = 3;
    // 
    // btnOK
    // 
    btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
    btnOK.Location = new System.Drawing.Point(190, 164);
    btnOK.Name = "btnOK";
    btnOK.Size = new System.Drawing.Size(90, 27);
    btnOK.TabIndex = 4;
    btnOK.Text = "OK";
    btnOK.UseVisualStyleBackColor = true;
    // 
    // btnCancel
    // 
    btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    btnCancel.Location = new System.Drawing.Point(286, 164);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new System.Drawing.Size(90, 27);
    btnCancel.TabIndex = 5;
    btnCancel.Text = "Отмена";
    btnCancel.UseVisualStyleBackColor = true;
    // 
    // CreateSourceItemForm
    // 
    AcceptButton = btnOK;
    CancelButton = btnCancel;
    AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    ClientSize = new System.Drawing.Size(384, 203);
    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    ShowInTaskbar = false;
    StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    Text = "Новый файл";
    Controls.Add(lblType);
    Controls.Add(lbType);
    Controls.Add(lblName);
    Controls.Add(tbName);
    Controls.Add(btnOK);
    Controls.Add(btnCancel);
    Name = "CreateSourceItemForm";
    ResumeLayout(false);
    PerformLayout();
  }

  private System.Windows.Forms.Label lblType;
  private System.Windows.Forms.ListBox lbType;
  private System.Windows.Forms.Label lblName;
  private System.Windows.Forms.TextBox tbName;
  private System.Windows.Forms.Button btnOK;
  private System.Windows.Forms.Button btnCancel;
}
