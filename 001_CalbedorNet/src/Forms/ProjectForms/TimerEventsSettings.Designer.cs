namespace Calbedor.Net.Forms.ProjectForms
{
    partial class TimerEventsSettings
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
            lblCount = new System.Windows.Forms.Label();
            numCount = new System.Windows.Forms.NumericUpDown();
            dgvTimers = new System.Windows.Forms.DataGridView();
            colEvent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colPeriod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colFunctions = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colEdit = new System.Windows.Forms.DataGridViewButtonColumn();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)numCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvTimers).BeginInit();
            SuspendLayout();
            // 
            // lblCount
            // 
            lblCount.AutoSize = true;
            lblCount.Location = new System.Drawing.Point(12, 14);
            lblCount.Name = "lblCount";
            lblCount.TabIndex = 0;
            lblCount.Text = "Количество таймерных событий:";
            // 
            // numCount
            // 
            numCount.Location = new System.Drawing.Point(230, 10);
            numCount.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            numCount.Name = "numCount";
            numCount.Size = new System.Drawing.Size(60, 23);
            numCount.TabIndex = 1;
            numCount.ValueChanged += numCount_ValueChanged;
            // 
            // dgvTimers
            // 
            dgvTimers.AllowUserToAddRows = false;
            dgvTimers.AllowUserToDeleteRows = false;
            dgvTimers.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            dgvTimers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { colEvent, colPeriod, colFunctions, colEdit });
            dgvTimers.Location = new System.Drawing.Point(12, 42);
            dgvTimers.Name = "dgvTimers";
            dgvTimers.RowHeadersVisible = false;
            dgvTimers.Size = new System.Drawing.Size(500, 260);
            dgvTimers.TabIndex = 2;
            dgvTimers.CellContentClick += dgvTimers_CellContentClick;
            dgvTimers.CellValidating += dgvTimers_CellValidating;
            // 
            // colEvent
            // 
            colEvent.HeaderText = "Событие";
            colEvent.Name = "colEvent";
            colEvent.ReadOnly = true;
            colEvent.Width = 70;
            // 
            // colPeriod
            // 
            colPeriod.HeaderText = "Период, мс";
            colPeriod.Name = "colPeriod";
            colPeriod.Width = 90;
            // 
            // colFunctions
            // 
            colFunctions.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colFunctions.HeaderText = "Функции";
            colFunctions.Name = "colFunctions";
            colFunctions.ReadOnly = true;
            colFunctions.Width = 260;
            // 
            // colEdit
            // 
            colEdit.HeaderText = "";
            colEdit.Name = "colEdit";
            colEdit.Text = "...";
            colEdit.UseColumnTextForButtonValue = true;
            colEdit.Width = 40;
            // 
            // btnOK
            // 
            btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            btnOK.Location = new System.Drawing.Point(330, 314);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 27);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(426, 314);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 27);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Отмена";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // TimerEventsSettings
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(524, 353);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Таймерные события";
            MinimumSize = new System.Drawing.Size(400, 250);
            Controls.Add(lblCount);
            Controls.Add(numCount);
            Controls.Add(dgvTimers);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "TimerEventsSettings";
            ((System.ComponentModel.ISupportInitialize)numCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvTimers).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.NumericUpDown numCount;
        private System.Windows.Forms.DataGridView dgvTimers;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEvent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPeriod;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFunctions;
        private System.Windows.Forms.DataGridViewButtonColumn colEdit;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
