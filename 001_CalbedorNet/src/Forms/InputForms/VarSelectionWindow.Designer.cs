namespace Calbedor.Net.Forms.InputForms;

partial class VarSelectionWindow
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
    lvVariables = new System.Windows.Forms.ListView();
    colName = new System.Windows.Forms.ColumnHeader();
    colType = new System.Windows.Forms.ColumnHeader();
    colDescription = new System.Windows.Forms.ColumnHeader();
    btnReset = new System.Windows.Forms.Button();
    btnOK = new System.Windows.Forms.Button();
    btnCancel = new System.Windows.Forms.Button();
    SuspendLayout();
    // 
    // lvVariables
    // 
    lvVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
    lvVariables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { colName, colType, colDescription });
    lvVariables.FullRowSelect = true;
    lvVariables.HideSelection = false;
    lvVariables.Location = new System.Drawing.Point(12, 12);
    lvVariables.MultiSelect = false;
    lvVariables.Name = "lvVariables";
    lvVariables.Size = new System.Drawing.Size(520, 300);
    lvVariables.TabIndex = 0;
    lvVariables.View = System.Windows.Forms.View.Details;
    lvVariables.DoubleClick += lvVariables_DoubleClick;
    // 
    // colName
    // 
    colName.Text = "Имя";
    colName.Width = 160;
    // 
    // colType
    // 
    colType.Text = "Тип";
    colType.Width = 80;
    // 
    // colDescription
    // 
    colDescription.Text = "Описание";
    colDescription.Width = 260;
    // 
    // btnReset
    // 
    btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
    btnReset.Location = new System.Drawing.Point(12, 324);
    btnReset.Name = "btnReset";
    btnReset.Size = new System.Drawing.Size(110, 27);
    btnReset.TabIndex = 1;
    btnReset.Text = "Сбросить";
    btnReset.UseVisualStyleBackColor = true;
    btnReset.Click += btnReset_Click;
    // 
    // btnOK
    // 
    btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
    btnOK.Location = new System.Drawing.Point(350, 324);
    btnOK.Name = "btnOK";
    btnOK.Size = new System.Drawing.Size(90, 27);
    btnOK.TabIndex = 2;
    btnOK.Text = "Выбрать";
    btnOK.UseVisualStyleBackColor = true;
    btnOK.Click += btnOK_Click;
    // 
    // btnCancel
    // 
    btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
    btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    btnCancel.Location = new System.Drawing.Point(446, 324);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new System.Drawing.Size(90, 27);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Отмена";
    btnCancel.UseVisualStyleBackColor = true;
    // 
    // VarSelectionWindow
    // 
    AcceptButton = btnOK;
    CancelButton = btnCancel;
    AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    ClientSize = new System.Drawing.Size(544, 363);
    FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
    MaximizeBox = false;
    MinimizeBox = false;
    ShowInTaskbar = false;
    StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    Text = "Выбор переменной";
    MinimumSize = new System.Drawing.Size(400, 250);
    Controls.Add(lvVariables);
    Controls.Add(btnReset);
    Controls.Add(btnOK);
    Controls.Add(btnCancel);
    Name = "VarSelectionWindow";
    ResumeLayout(false);
    PerformLayout();
  }

  private System.Windows.Forms.ListView lvVariables;
  private System.Windows.Forms.ColumnHeader colName;
  private System.Windows.Forms.ColumnHeader colType;
  private System.Windows.Forms.ColumnHeader colDescription;
  private System.Windows.Forms.Button btnReset;
  private System.Windows.Forms.Button btnOK;
  private System.Windows.Forms.Button btnCancel;
}
