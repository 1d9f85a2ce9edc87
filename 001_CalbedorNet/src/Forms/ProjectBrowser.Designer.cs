namespace Calbedor.Net.Forms
{
    partial class ProjectBrowser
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
            treeView1 = new System.Windows.Forms.TreeView();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            файлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            создатьФайлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            каталогToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            создатьКаталогToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            раскрытьВсёToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            обновитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // treeView1
            // 
            treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            treeView1.Location = new System.Drawing.Point(0, 24);
            treeView1.Name = "treeView1";
            treeView1.Size = new System.Drawing.Size(800, 426);
            treeView1.TabIndex = 0;
            treeView1.NodeMouseClick += treeView1_NodeMouseClick;
            treeView1.NodeMouseDoubleClick += treeView1_NodeMouseDoubleClick;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { файлToolStripMenuItem, каталогToolStripMenuItem, обновитьToolStripMenuItem });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new System.Drawing.Size(800, 24);
            menuStrip1.TabIndex = 1;
            menuStrip1.Text = "menuStrip1";
            // 
            // файлToolStripMenuItem
            // 
            файлToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { создатьФайлToolStripMenuItem });
            файлToolStripMenuItem.Name = "файлToolStripMenuItem";
            файлToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            файлToolStripMenuItem.Text = "Файл";
            // 
            // создатьФайлToolStripMenuItem
            // 
            создатьФайлToolStripMenuItem.Name = "создатьФайлToolStripMenuItem";
            создатьФайлToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            создатьФайлToolStripMenuItem.Text = "Создать файл";
            // 
            // каталогToolStripMenuItem
            // 
            каталогToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { создатьКаталогToolStripMenuItem, раскрытьВсёToolStripMenuItem });
            каталогToolStripMenuItem.Name = "каталогToolStripMenuItem";
            каталогToolStripMenuItem.Size = new System.Drawing.Size(62, 20);
            каталогToolStripMenuItem.Text = "Каталог";
            // 
            // создатьКаталогToolStripMenuItem
            // 
            создатьКаталогToolStripMenuItem.Name = "создатьКаталогToolStripMenuItem";
            создатьКаталогToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            создатьКаталогToolStripMenuItem.Text = "Создать каталог";
            // 
            // раскрытьВсёToolStripMenuItem
            // 
            раскрытьВсёToolStripMenuItem.Name = "раскрытьВсёToolStripMenuItem";
            раскрытьВсёToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            раскрытьВсёToolStripMenuItem.Text = "Раскрыть всё";
            раскрытьВсёToolStripMenuItem.Click += раскрытьВсёToolStripMenuItem_Click;
            // 
            // обновитьToolStripMenuItem
            // 
            обновитьToolStripMenuItem.Name = "обновитьToolStripMenuItem";
            обновитьToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
            обновитьToolStripMenuItem.Text = "Обновить";
            обновитьToolStripMenuItem.Click += обновитьToolStripMenuItem_Click;
            // 
            // ProjectBrowser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Controls.Add(treeView1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "ProjectBrowser";
            Text = "ProjectBrowser";
            Load += FileSystemBrowser_Load;
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem файлToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem каталогToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem создатьФайлToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem создатьКаталогToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem обновитьToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem раскрытьВсёToolStripMenuItem;
    }
}
