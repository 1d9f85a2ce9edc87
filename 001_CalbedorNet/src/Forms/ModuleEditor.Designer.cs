namespace Calbedor.Net.Forms
{
    partial class ModuleEditor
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
            lblModuleName = new System.Windows.Forms.Label();
            lblAddress = new System.Windows.Forms.Label();
            numAddress = new System.Windows.Forms.NumericUpDown();
            lblUart = new System.Windows.Forms.Label();
            numUart = new System.Windows.Forms.NumericUpDown();
            lblCommand = new System.Windows.Forms.Label();
            cbCommand = new System.Windows.Forms.ComboBox();
            gbRead = new System.Windows.Forms.GroupBox();
            lblRegionR = new System.Windows.Forms.Label();
            cbRegionR = new System.Windows.Forms.ComboBox();
            lblDataTypeR = new System.Windows.Forms.Label();
            cbDataTypeR = new System.Windows.Forms.ComboBox();
            lblAddrR = new System.Windows.Forms.Label();
            numAddrR = new System.Windows.Forms.NumericUpDown();
            lblNmrR = new System.Windows.Forms.Label();
            numNmrR = new System.Windows.Forms.NumericUpDown();
            lblNmrbR = new System.Windows.Forms.Label();
            numNmrbR = new System.Windows.Forms.NumericUpDown();
            lblStartR = new System.Windows.Forms.Label();
            numStartIn = new System.Windows.Forms.NumericUpDown();
            chkNoSwapR = new System.Windows.Forms.CheckBox();
            gbWrite = new System.Windows.Forms.GroupBox();
            lblRegionW = new System.Windows.Forms.Label();
            cbRegionW = new System.Windows.Forms.ComboBox();
            lblDataTypeW = new System.Windows.Forms.Label();
            cbDataTypeW = new System.Windows.Forms.ComboBox();
            lblAddrW = new System.Windows.Forms.Label();
            numAddrW = new System.Windows.Forms.NumericUpDown();
            lblNmrW = new System.Windows.Forms.Label();
            numNmrW = new System.Windows.Forms.NumericUpDown();
            lblNmrbW = new System.Windows.Forms.Label();
            numNmrbW = new System.Windows.Forms.NumericUpDown();
            lblStartW = new System.Windows.Forms.Label();
            numStartOut = new System.Windows.Forms.NumericUpDown();
            chkNoSwapW = new System.Windows.Forms.CheckBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            gbRead.SuspendLayout();
            gbWrite.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numAddress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numUart).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numAddrR).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numNmrR).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numNmrbR).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numStartIn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numAddrW).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numNmrW).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numNmrbW).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numStartOut).BeginInit();
            SuspendLayout();
            // 
            // lblModuleName
            // 
            lblModuleName.AutoSize = true;
            lblModuleName.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblModuleName.Location = new System.Drawing.Point(12, 9);
            lblModuleName.Name = "lblModuleName";
            lblModuleName.TabIndex = 0;
            lblModuleName.Text = "Модуль";
            // 
            // lblAddress
            // 
            lblAddress.AutoSize = true;
            lblAddress.Location = new System.Drawing.Point(12, 40);
            lblAddress.Name = "lblAddress";
            lblAddress.TabIndex = 1;
            lblAddress.Text = "Адрес в сети:";
            // 
            // numAddress
            // 
            numAddress.Location = new System.Drawing.Point(150, 36);
            numAddress.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            numAddress.Name = "numAddress";
            numAddress.Size = new System.Drawing.Size(100, 23);
            numAddress.TabIndex = 2;
            // 
            // lblUart
            // 
            lblUart.AutoSize = true;
            lblUart.Location = new System.Drawing.Point(12, 69);
            lblUart.Name = "lblUart";
            lblUart.TabIndex = 3;
            lblUart.Text = "UART:";
            // 
            // numUart
            // 
            numUart.Location = new System.Drawing.Point(150, 65);
            numUart.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            numUart.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numUart.Name = "numUart";
            numUart.Size = new System.Drawing.Size(100, 23);
            numUart.TabIndex = 4;
            numUart.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblCommand
            // 
            lblCommand.AutoSize = true;
            lblCommand.Location = new System.Drawing.Point(12, 98);
            lblCommand.Name = "lblCommand";
            lblCommand.TabIndex = 5;
            lblCommand.Text = "Команда Modbus:";
            // 
            // cbCommand
            // 
            cbCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbCommand.Items.AddRange(new object[] { "0x01", "0x02", "0x03", "0x04", "0x05", "0x06", "0x0F", "0x10", "0x17" });
            cbCommand.Location = new System.Drawing.Point(150, 94);
            cbCommand.Name = "cbCommand";
            cbCommand.Size = new System.Drawing.Size(100, 23);
            cbCommand.TabIndex = 6;
            // 
            // gbRead
            // 
            gbRead.Controls.Add(lblRegionR);
            gbRead.Controls.Add(cbRegionR);
            gbRead.Controls.Add(lblDataTypeR);
            gbRead.Controls.Add(cbDataTypeR);
            gbRead.Controls.Add(lblAddrR);
            gbRead.Controls.Add(numAddrR);
            gbRead.Controls.Add(lblNmrR);
            gbRead.Controls.Add(numNmrR);
            gbRead.Controls.Add(lblNmrbR);
            gbRead.Controls.Add(numNmrbR);
            gbRead.Controls.Add(lblStartR);
            gbRead.Controls.Add(numStartIn);
            gbRead.Controls.Add(chkNoSwapR);
            gbRead.Location = new System.Drawing.Point(12, 130);
            gbRead.Name = "gbRead";
            gbRead.Size = new System.Drawing.Size(270, 220);
            gbRead.TabIndex = 7;
            gbRead.Text = "Чтение";
            // 
            // lblRegionR
            // 
            lblRegionR.AutoSize = true;
            lblRegionR.Location = new System.Drawing.Point(8, 26);
            lblRegionR.Name = "lblRegionR";
            lblRegionR.TabIndex = 0;
            lblRegionR.Text = "Область:";
            // 
            // cbRegionR
            // 
            cbRegionR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRegionR.Items.AddRange(new object[] { "---", "RAM  Char", "RAM  UChar", "RAM  Short", "RAM  UShort", "RAM  Int", "RAM  UInt", "RAM  Long", "RAM  ULong", "RAM  Float", "RAM  Double", "RAM  Register", "FRAM  Char", "FRAM UChar", "FRAM Short", "FRAM UShort", "FRAM Int", "FRAM UInt", "FRAM Long", "FRAM ULong", "FRAM Float", "FRAM Double" });
            cbRegionR.Location = new System.Drawing.Point(110, 22);
            cbRegionR.Name = "cbRegionR";
            cbRegionR.Size = new System.Drawing.Size(150, 23);
            cbRegionR.TabIndex = 1;
            // 
            // lblDataTypeR
            // 
            lblDataTypeR.AutoSize = true;
            lblDataTypeR.Location = new System.Drawing.Point(8, 55);
            lblDataTypeR.Name = "lblDataTypeR";
            lblDataTypeR.TabIndex = 2;
            lblDataTypeR.Text = "Тип данных:";
            // 
            // cbDataTypeR
            // 
            cbDataTypeR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbDataTypeR.Items.AddRange(new object[] { "---", "Char", "UChar", "Short", "UShort", "Int", "UInt", "Long", "ULong", "Float", "Double", "Register" });
            cbDataTypeR.Location = new System.Drawing.Point(110, 51);
            cbDataTypeR.Name = "cbDataTypeR";
            cbDataTypeR.Size = new System.Drawing.Size(150, 23);
            cbDataTypeR.TabIndex = 3;
            // 
            // lblAddrR
            // 
            lblAddrR.AutoSize = true;
            lblAddrR.Location = new System.Drawing.Point(8, 84);
            lblAddrR.Name = "lblAddrR";
            lblAddrR.TabIndex = 4;
            lblAddrR.Text = "Адрес регистра:";
            // 
            // numAddrR
            // 
            numAddrR.Location = new System.Drawing.Point(110, 80);
            numAddrR.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numAddrR.Name = "numAddrR";
            numAddrR.Size = new System.Drawing.Size(100, 23);
            numAddrR.TabIndex = 5;
            // 
            // lblNmrR
            // 
            lblNmrR.AutoSize = true;
            lblNmrR.Location = new System.Drawing.Point(8, 113);
            lblNmrR.Name = "lblNmrR";
            lblNmrR.TabIndex = 6;
            lblNmrR.Text = "Регистров:";
            // 
            // numNmrR
            // 
            numNmrR.Location = new System.Drawing.Point(110, 109);
            numNmrR.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            numNmrR.Name = "numNmrR";
            numNmrR.Size = new System.Drawing.Size(100, 23);
            numNmrR.TabIndex = 7;
            // 
            // lblNmrbR
            // 
            lblNmrbR.AutoSize = true;
            lblNmrbR.Location = new System.Drawing.Point(8, 142);
            lblNmrbR.Name = "lblNmrbR";
            lblNmrbR.TabIndex = 8;
            lblNmrbR.Text = "Байт:";
            // 
            // numNmrbR
            // 
            numNmrbR.Location = new System.Drawing.Point(110, 138);
            numNmrbR.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            numNmrbR.Name = "numNmrbR";
            numNmrbR.Size = new System.Drawing.Size(100, 23);
            numNmrbR.TabIndex = 9;
            // 
            // lblStartR
            // 
            lblStartR.AutoSize = true;
            lblStartR.Location = new System.Drawing.Point(8, 171);
            lblStartR.Name = "lblStartR";
            lblStartR.TabIndex = 10;
            lblStartR.Text = "Начало:";
            // 
            // numStartIn
            // 
            numStartIn.Location = new System.Drawing.Point(110, 167);
            numStartIn.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numStartIn.Name = "numStartIn";
            numStartIn.Size = new System.Drawing.Size(100, 23);
            numStartIn.TabIndex = 11;
            // 
            // chkNoSwapR
            // 
            chkNoSwapR.AutoSize = true;
            chkNoSwapR.Location = new System.Drawing.Point(8, 196);
            chkNoSwapR.Name = "chkNoSwapR";
            chkNoSwapR.TabIndex = 12;
            chkNoSwapR.Text = "Без перестановки байт";
            chkNoSwapR.UseVisualStyleBackColor = true;
            // 
            // gbWrite
            // 
            gbWrite.Controls.Add(lblRegionW);
            gbWrite.Controls.Add(cbRegionW);
            gbWrite.Controls.Add(lblDataTypeW);
            gbWrite.Controls.Add(cbDataTypeW);
            gbWrite.Controls.Add(lblAddrW);
            gbWrite.Controls.Add(numAddrW);
            gbWrite.Controls.Add(lblNmrW);
            gbWrite.Controls.Add(numNmrW);
            gbWrite.Controls.Add(lblNmrbW);
            gbWrite.Controls.Add(numNmrbW);
            gbWrite.Controls.Add(lblStartW);
            gbWrite.Controls.Add(numStartOut);
            gbWrite.Controls.Add(chkNoSwapW);
            gbWrite.Location = new System.Drawing.Point(290, 130);
            gbWrite.Name = "gbWrite";
            gbWrite.Size = new System.Drawing.Size(270, 220);
            gbWrite.TabIndex = 8;
            gbWrite.Text = "Запись";
            // 
            // lblRegionW
            // 
            lblRegionW.AutoSize = true;
            lblRegionW.Location = new System.Drawing.Point(8, 26);
            lblRegionW.Name = "lblRegionW";
            lblRegionW.TabIndex = 0;
            lblRegionW.Text = "Область:";
            // 
            // cbRegionW
            // 
            cbRegionW.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRegionW.Items.AddRange(new object[] { "---", "RAM  Char", "RAM  UChar", "RAM  Short", "RAM  UShort", "RAM  Int", "RAM  UInt", "RAM  Long", "RAM  ULong", "RAM  Float", "RAM  Double", "RAM  Register", "FRAM  Char", "FRAM UChar", "FRAM Short", "FRAM UShort", "FRAM Int", "FRAM UInt", "FRAM Long", "FRAM ULong", "FRAM Float", "FRAM Double" });
            cbRegionW.Location = new System.Drawing.Point(110, 22);
            cbRegionW.Name = "cbRegionW";
            cbRegionW.Size = new System.Drawing.Size(150, 23);
            cbRegionW.TabIndex = 1;
            // 
            // lblDataTypeW
            // 
            lblDataTypeW.AutoSize = true;
            lblDataTypeW.Location = new System.Drawing.Point(8, 55);
            lblDataTypeW.Name = "lblDataTypeW";
            lblDataTypeW.TabIndex = 2;
            lblDataTypeW.Text = "Тип данных:";
            // 
            // cbDataTypeW
            // 
            cbDataTypeW.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbDataTypeW.Items.AddRange(new object[] { "---", "Char", "UChar", "Short", "UShort", "Int", "UInt", "Long", "ULong", "Float", "Double", "Register" });
            cbDataTypeW.Location = new System.Drawing.Point(110, 51);
            cbDataTypeW.Name = "cbDataTypeW";
            cbDataTypeW.Size = new System.Drawing.Size(150, 23);
            cbDataTypeW.TabIndex = 3;
            // 
            // lblAddrW
            // 
            lblAddrW.AutoSize = true;
            lblAddrW.Location = new System.Drawing.Point(8, 84);
            lblAddrW.Name = "lblAddrW";
            lblAddrW.TabIndex = 4;
            lblAddrW.Text = "Адрес регистра:";
            // 
            // numAddrW
            // 
            numAddrW.Location = new System.Drawing.Point(110, 80);
            numAddrW.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numAddrW.Name = "numAddrW";
            numAddrW.Size = new System.Drawing.Size(100, 23);
            numAddrW.TabIndex = 5;
            // 
            // lblNmrW
            // 
            lblNmrW.AutoSize = true;
            lblNmrW.Location = new System.Drawing.Point(8, 113);
            lblNmrW.Name = "lblNmrW";
            lblNmrW.TabIndex = 6;
            lblNmrW.Text = "Регистров:";
            // 
            // numNmrW
            // 
            numNmrW.Location = new System.Drawing.Point(110, 109);
            numNmrW.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            numNmrW.Name = "numNmrW";
            numNmrW.Size = new System.Drawing.Size(100, 23);
            numNmrW.TabIndex = 7;
            // 
            // lblNmrbW
            // 
            lblNmrbW.AutoSize = true;
            lblNmrbW.Location = new System.Drawing.Point(8, 142);
            lblNmrbW.Name = "lblNmrbW";
            lblNmrbW.TabIndex = 8;
            lblNmrbW.Text = "Байт:";
            // 
            // numNmrbW
            // 
            numNmrbW.Location = new System.Drawing.Point(110, 138);
            numNmrbW.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            numNmrbW.Name = "numNmrbW";
            numNmrbW.Size = new System.Drawing.Size(100, 23);
            numNmrbW.TabIndex = 9;
            // 
            // lblStartW
            // 
            lblStartW.AutoSize = true;
            lblStartW.Location = new System.Drawing.Point(8, 171);
            lblStartW.Name = "lblStartW";
            lblStartW.TabIndex = 10;
            lblStartW.Text = "Начало:";
            // 
            // numStartOut
            // 
            numStartOut.Location = new System.Drawing.Point(110, 167);
            numStartOut.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numStartOut.Name = "numStartOut";
            numStartOut.Size = new System.Drawing.Size(100, 23);
            numStartOut.TabIndex = 11;
            // 
            // chkNoSwapW
            // 
            chkNoSwapW.AutoSize = true;
            chkNoSwapW.Location = new System.Drawing.Point(8, 196);
            chkNoSwapW.Name = "chkNoSwapW";
            chkNoSwapW.TabIndex = 12;
            chkNoSwapW.Text = "Без перестановки байт";
            chkNoSwapW.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(376, 362);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 27);
            btnOK.TabIndex = 9;
            btnOK.Text = "Применить";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(472, 362);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 27);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "Отмена";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // ModuleEditor
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(572, 401);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Настройки модуля";
            Controls.Add(lblModuleName);
            Controls.Add(lblAddress);
            Controls.Add(numAddress);
            Controls.Add(lblUart);
            Controls.Add(numUart);
            Controls.Add(lblCommand);
            Controls.Add(cbCommand);
            Controls.Add(gbRead);
            Controls.Add(gbWrite);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "ModuleEditor";
            Load += ModuleEditor_Load;
            ((System.ComponentModel.ISupportInitialize)numAddress).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUart).EndInit();
            ((System.ComponentModel.ISupportInitialize)numAddrR).EndInit();
            ((System.ComponentModel.ISupportInitialize)numNmrR).EndInit();
            ((System.ComponentModel.ISupportInitialize)numNmrbR).EndInit();
            ((System.ComponentModel.ISupportInitialize)numStartIn).EndInit();
            ((System.ComponentModel.ISupportInitialize)numAddrW).EndInit();
            ((System.ComponentModel.ISupportInitialize)numNmrW).EndInit();
            ((System.ComponentModel.ISupportInitialize)numNmrbW).EndInit();
            ((System.ComponentModel.ISupportInitialize)numStartOut).EndInit();
            gbRead.ResumeLayout(false);
            gbRead.PerformLayout();
            gbWrite.ResumeLayout(false);
            gbWrite.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label lblModuleName;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.NumericUpDown numAddress;
        private System.Windows.Forms.Label lblUart;
        private System.Windows.Forms.NumericUpDown numUart;
        private System.Windows.Forms.Label lblCommand;
        private System.Windows.Forms.ComboBox cbCommand;
        private System.Windows.Forms.GroupBox gbRead;
        private System.Windows.Forms.Label lblRegionR;
        private System.Windows.Forms.ComboBox cbRegionR;
        private System.Windows.Forms.Label lblDataTypeR;
        private System.Windows.Forms.ComboBox cbDataTypeR;
        private System.Windows.Forms.Label lblAddrR;
        private System.Windows.Forms.NumericUpDown numAddrR;
        private System.Windows.Forms.Label lblNmrR;
        private System.Windows.Forms.NumericUpDown numNmrR;
        private System.Windows.Forms.Label lblNmrbR;
        private System.Windows.Forms.NumericUpDown numNmrbR;
        private System.Windows.Forms.Label lblStartR;
        private System.Windows.Forms.NumericUpDown numStartIn;
        private System.Windows.Forms.CheckBox chkNoSwapR;
        private System.Windows.Forms.GroupBox gbWrite;
        private System.Windows.Forms.Label lblRegionW;
        private System.Windows.Forms.ComboBox cbRegionW;
        private System.Windows.Forms.Label lblDataTypeW;
        private System.Windows.Forms.ComboBox cbDataTypeW;
        private System.Windows.Forms.Label lblAddrW;
        private System.Windows.Forms.NumericUpDown numAddrW;
        private System.Windows.Forms.Label lblNmrW;
        private System.Windows.Forms.NumericUpDown numNmrW;
        private System.Windows.Forms.Label lblNmrbW;
        private System.Windows.Forms.NumericUpDown numNmrbW;
        private System.Windows.Forms.Label lblStartW;
        private System.Windows.Forms.NumericUpDown numStartOut;
        private System.Windows.Forms.CheckBox chkNoSwapW;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
