namespace Calbedor.Net.Forms
{
    partial class InputsOutputsWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputsOutputsWindow));
            dataGridView1 = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colTyoe = new DataGridViewTextBoxColumn();
            colDesc = new DataGridViewTextBoxColumn();
            colInvert = new DataGridViewCheckBoxColumn();
            colSource = new DataGridViewButtonColumn();
            btnRefresh = new Button();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colName, colTyoe, colDesc, colInvert, colSource });
            dataGridView1.Location = new Point(0, 28);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.Size = new Size(981, 422);
            dataGridView1.TabIndex = 1;
            dataGridView1.CellContentClick += dataGridView1_CellContentClick;
            dataGridView1.CellEndEdit += dataGridView1_CellEndEdit;
            // 
            // colName
            // 
            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            colName.HeaderText = "Имя";
            colName.Name = "colName";
            colName.Width = 56;
            // 
            // colTyoe
            // 
            colTyoe.HeaderText = "Тип";
            colTyoe.Name = "colTyoe";
            colTyoe.ReadOnly = true;
            // 
            // colDesc
            // 
            colDesc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDesc.HeaderText = "Описание";
            colDesc.Name = "colDesc";
            // 
            // colInvert
            // 
            colInvert.HeaderText = "Инверсия";
            colInvert.Name = "colInvert";
            // 
            // colSource
            // 
            colSource.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            colSource.HeaderText = "Источник";
            colSource.MinimumWidth = 220;
            colSource.Name = "colSource";
            colSource.Resizable = DataGridViewTriState.True;
            colSource.Text = "Выбрать";
            colSource.Width = 220;
            // 
            // btnRefresh
            // 
            btnRefresh.Image = Properties.Resources.Refresh_BT_16;
            btnRefresh.Location = new Point(3, 2);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(25, 25);
            btnRefresh.TabIndex = 24;
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // InputsOutputsWindow
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(981, 450);
            Controls.Add(btnRefresh);
            Controls.Add(dataGridView1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "InputsOutputsWindow";
            TabText = "Конфигурация входов/выходов";
            Text = "Конфигурация входов/выходов";
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }

        #endregion
        public DataGridView dataGridView1;
        private Button btnRefresh;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colTyoe;
        private DataGridViewTextBoxColumn colDesc;
        private DataGridViewCheckBoxColumn colInvert;
        private DataGridViewButtonColumn colSource;
    }
}
