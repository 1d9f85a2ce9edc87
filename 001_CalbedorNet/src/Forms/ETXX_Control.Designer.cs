namespace Calbedor.Net.Forms
{
    partial class ETXX_Control
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETXX_Control));
            this.Timer_Serial = new System.Windows.Forms.Timer(this.components);
            this.LCD_1 = new System.Windows.Forms.TextBox();
            this.LCD_0 = new System.Windows.Forms.TextBox();
            this.LCD_Timer = new System.Windows.Forms.Timer(this.components);
            this.Null_BT = new System.Windows.Forms.Button();
            this.MENU_BT = new System.Windows.Forms.Button();
            this.EDIT_BT = new System.Windows.Forms.Button();
            this.Enter_BT = new System.Windows.Forms.Button();
            this.DOWN_BT = new System.Windows.Forms.Button();
            this.UP_BT = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Timer_Serial
            // 
            this.Timer_Serial.Enabled = true;
            this.Timer_Serial.Interval = 1000;
            this.Timer_Serial.Tick += new System.EventHandler(this.Timer_Serial_Tick);
            // 
            // LCD_1
            // 
            this.LCD_1.BackColor = System.Drawing.Color.PaleTurquoise;
            this.LCD_1.Enabled = false;
            this.LCD_1.Font = new System.Drawing.Font("Courier New", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.LCD_1.Location = new System.Drawing.Point(12, 57);
            this.LCD_1.Name = "LCD_1";
            this.LCD_1.Size = new System.Drawing.Size(338, 40);
            this.LCD_1.TabIndex = 136;
            // 
            // LCD_0
            // 
            this.LCD_0.BackColor = System.Drawing.Color.PaleTurquoise;
            this.LCD_0.Enabled = false;
            this.LCD_0.Font = new System.Drawing.Font("Courier New", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.LCD_0.Location = new System.Drawing.Point(12, 12);
            this.LCD_0.Name = "LCD_0";
            this.LCD_0.Size = new System.Drawing.Size(338, 40);
            this.LCD_0.TabIndex = 135;
            // 
            // LCD_Timer
            // 
            this.LCD_Timer.Enabled = true;
            this.LCD_Timer.Interval = 250;
            this.LCD_Timer.Tick += new System.EventHandler(this.LCD_Timer_Tick);
            // 
            // Null_BT
            // 
            this.Null_BT.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Null_BT.Image = global::Calbedor.Net.Properties.Resources.Stop_Button_32;
            this.Null_BT.Location = new System.Drawing.Point(128, 103);
            this.Null_BT.Name = "Null_BT";
            this.Null_BT.Size = new System.Drawing.Size(45, 45);
            this.Null_BT.TabIndex = 142;
            this.Null_BT.UseVisualStyleBackColor = true;
            this.Null_BT.Click += new System.EventHandler(this.Null_BT_Click);
            // 
            // MENU_BT
            // 
            this.MENU_BT.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MENU_BT.Image = global::Calbedor.Net.Properties.Resources.Menu_32;
            this.MENU_BT.Location = new System.Drawing.Point(12, 103);
            this.MENU_BT.Name = "MENU_BT";
            this.MENU_BT.Size = new System.Drawing.Size(45, 45);
            this.MENU_BT.TabIndex = 141;
            this.MENU_BT.UseVisualStyleBackColor = true;
            this.MENU_BT.Click += new System.EventHandler(this.MENU_BT_Click);
            // 
            // EDIT_BT
            // 
            this.EDIT_BT.Image = global::Calbedor.Net.Properties.Resources.Edit_Pen_32;
            this.EDIT_BT.Location = new System.Drawing.Point(70, 103);
            this.EDIT_BT.Name = "EDIT_BT";
            this.EDIT_BT.Size = new System.Drawing.Size(45, 45);
            this.EDIT_BT.TabIndex = 140;
            this.EDIT_BT.UseVisualStyleBackColor = true;
            this.EDIT_BT.Click += new System.EventHandler(this.EDIT_BT_Click);
            // 
            // Enter_BT
            // 
            this.Enter_BT.Font = new System.Drawing.Font("Courier New", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Enter_BT.Image = global::Calbedor.Net.Properties.Resources.Enter_Bt_32;
            this.Enter_BT.Location = new System.Drawing.Point(302, 103);
            this.Enter_BT.Name = "Enter_BT";
            this.Enter_BT.Size = new System.Drawing.Size(45, 45);
            this.Enter_BT.TabIndex = 139;
            this.Enter_BT.UseVisualStyleBackColor = true;
            this.Enter_BT.Click += new System.EventHandler(this.Enter_BT_Click);
            // 
            // DOWN_BT
            // 
            this.DOWN_BT.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DOWN_BT.Image = global::Calbedor.Net.Properties.Resources.Down_Bt_32;
            this.DOWN_BT.Location = new System.Drawing.Point(244, 103);
            this.DOWN_BT.Name = "DOWN_BT";
            this.DOWN_BT.Size = new System.Drawing.Size(45, 45);
            this.DOWN_BT.TabIndex = 138;
            this.DOWN_BT.UseVisualStyleBackColor = true;
            this.DOWN_BT.Click += new System.EventHandler(this.DOWN_BT_Click);
            // 
            // UP_BT
            // 
            this.UP_BT.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.UP_BT.Image = global::Calbedor.Net.Properties.Resources.Up_Bt_32;
            this.UP_BT.Location = new System.Drawing.Point(186, 103);
            this.UP_BT.Name = "UP_BT";
            this.UP_BT.Size = new System.Drawing.Size(45, 45);
            this.UP_BT.TabIndex = 137;
            this.UP_BT.UseVisualStyleBackColor = true;
            this.UP_BT.Click += new System.EventHandler(this.UP_BT_Click);
            // 
            // ETXX_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 160);
            this.Controls.Add(this.Null_BT);
            this.Controls.Add(this.MENU_BT);
            this.Controls.Add(this.EDIT_BT);
            this.Controls.Add(this.Enter_BT);
            this.Controls.Add(this.DOWN_BT);
            this.Controls.Add(this.UP_BT);
            this.Controls.Add(this.LCD_1);
            this.Controls.Add(this.LCD_0);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ETXX_Control";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TabText = "ET-XX";
            this.Text = "ET-XX";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer Timer_Serial;
        private System.Windows.Forms.TextBox LCD_1;
        private System.Windows.Forms.TextBox LCD_0;
        private System.Windows.Forms.Button Enter_BT;
        private System.Windows.Forms.Button DOWN_BT;
        private System.Windows.Forms.Button UP_BT;
        private System.Windows.Forms.Button EDIT_BT;
        private System.Windows.Forms.Button MENU_BT;
        private System.Windows.Forms.Button Null_BT;
        private System.Windows.Forms.Timer LCD_Timer;
    }
}
