namespace Calbedor.Net.Forms.ProjectForms
{
    partial class ProjectPropertiesWindow
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            ValneZo.ActualListViewItem actualListViewItem1 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem2 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem3 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem4 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem5 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem6 = new ValneZo.ActualListViewItem();
            actualListView1 = new ValneZo.ActualListView();
            tabControl1 = new System.Windows.Forms.TabControl();
            projectPropertiesTab = new System.Windows.Forms.TabPage();
            compilerPropertiesTab = new System.Windows.Forms.TabPage();
            memoryPropertiesTab = new System.Windows.Forms.TabPage();
            pointersPropertiesTab = new System.Windows.Forms.TabPage();
            Exchange_Page = new System.Windows.Forms.TabPage();
            eventsTab = new System.Windows.Forms.TabPage();
            lblMajorVer = new System.Windows.Forms.Label();
            prMajorVer = new System.Windows.Forms.NumericUpDown();
            lblMinorVer = new System.Windows.Forms.Label();
            prMinorVer = new System.Windows.Forms.NumericUpDown();
            lblPatchVer = new System.Windows.Forms.Label();
            prPatchVer = new System.Windows.Forms.NumericUpDown();
            lblBuildVer = new System.Windows.Forms.Label();
            prBuildVer = new System.Windows.Forms.NumericUpDown();
            lblVerLabel = new System.Windows.Forms.Label();
            prVerLabel = new System.Windows.Forms.TextBox();
            prBuildVerAutoincrement = new System.Windows.Forms.CheckBox();
            lblVersionCaption = new System.Windows.Forms.Label();
            lblVersionName = new System.Windows.Forms.Label();
            cbSaveOutput = new System.Windows.Forms.CheckBox();
            cbOutputVersioning = new System.Windows.Forms.CheckBox();
            lblOutputDir = new System.Windows.Forms.Label();
            tbOutputDir = new System.Windows.Forms.TextBox();
            cbOptimizeCode = new System.Windows.Forms.CheckBox();
            lblOptimizationLevel = new System.Windows.Forms.Label();
            cbOptimizationLevel = new System.Windows.Forms.ComboBox();
            cbCompressMath = new System.Windows.Forms.CheckBox();
            cbDoNotIncludeFunctions = new System.Windows.Forms.CheckBox();
            gbRam = new System.Windows.Forms.GroupBox();
            lblAvailableMemory = new System.Windows.Forms.Label();
            numAvailableMemory = new System.Windows.Forms.NumericUpDown();
            dsbRam = new ValneZo.DataSegmentBar();
            lblCharType = new System.Windows.Forms.Label();
            numCharCount = new System.Windows.Forms.NumericUpDown();
            lblCharSize = new System.Windows.Forms.Label();
            lblUCharType = new System.Windows.Forms.Label();
            numUCharCount = new System.Windows.Forms.NumericUpDown();
            lblUCharSize = new System.Windows.Forms.Label();
            lblShortType = new System.Windows.Forms.Label();
            numShortCount = new System.Windows.Forms.NumericUpDown();
            lblShortSize = new System.Windows.Forms.Label();
            lblUShortType = new System.Windows.Forms.Label();
            numUShortCount = new System.Windows.Forms.NumericUpDown();
            lblUShortSize = new System.Windows.Forms.Label();
            lblIntType = new System.Windows.Forms.Label();
            numIntCount = new System.Windows.Forms.NumericUpDown();
            lblIntSize = new System.Windows.Forms.Label();
            lblUIntType = new System.Windows.Forms.Label();
            numUIntCount = new System.Windows.Forms.NumericUpDown();
            lblUIntSize = new System.Windows.Forms.Label();
            lblLongType = new System.Windows.Forms.Label();
            numLongCount = new System.Windows.Forms.NumericUpDown();
            lblLongSize = new System.Windows.Forms.Label();
            lblULongType = new System.Windows.Forms.Label();
            numULongCount = new System.Windows.Forms.NumericUpDown();
            lblULongSize = new System.Windows.Forms.Label();
            lblFloatType = new System.Windows.Forms.Label();
            numFloatCount = new System.Windows.Forms.NumericUpDown();
            lblFloatSize = new System.Windows.Forms.Label();
            lblDoubleType = new System.Windows.Forms.Label();
            numDoubleCount = new System.Windows.Forms.NumericUpDown();
            lblDoubleSize = new System.Windows.Forms.Label();
            lblOverallRAMSize = new System.Windows.Forms.Label();
            gbFRam = new System.Windows.Forms.GroupBox();
            lblAvailableFRam = new System.Windows.Forms.Label();
            numAvailableFRam = new System.Windows.Forms.NumericUpDown();
            dsbFRam = new ValneZo.DataSegmentBar();
            lblFCharType = new System.Windows.Forms.Label();
            numFCharCount = new System.Windows.Forms.NumericUpDown();
            lblFCharSize = new System.Windows.Forms.Label();
            lblFUCharType = new System.Windows.Forms.Label();
            numFUCharCount = new System.Windows.Forms.NumericUpDown();
            lblFUCharSize = new System.Windows.Forms.Label();
            lblFShortType = new System.Windows.Forms.Label();
            numFShortCount = new System.Windows.Forms.NumericUpDown();
            lblFShortSize = new System.Windows.Forms.Label();
            lblFUShortType = new System.Windows.Forms.Label();
            numFUShortCount = new System.Windows.Forms.NumericUpDown();
            lblFUShortSize = new System.Windows.Forms.Label();
            lblFIntType = new System.Windows.Forms.Label();
            numFIntCount = new System.Windows.Forms.NumericUpDown();
            lblFIntSize = new System.Windows.Forms.Label();
            lblFUIntType = new System.Windows.Forms.Label();
            numFUIntCount = new System.Windows.Forms.NumericUpDown();
            lblFUIntSize = new System.Windows.Forms.Label();
            lblFLongType = new System.Windows.Forms.Label();
            numFLongCount = new System.Windows.Forms.NumericUpDown();
            lblFLongSize = new System.Windows.Forms.Label();
            lblFULongType = new System.Windows.Forms.Label();
            numFULongCount = new System.Windows.Forms.NumericUpDown();
            lblFULongSize = new System.Windows.Forms.Label();
            lblFFloatType = new System.Windows.Forms.Label();
            numFFloatCount = new System.Windows.Forms.NumericUpDown();
            lblFFloatSize = new System.Windows.Forms.Label();
            lblFDoubleType = new System.Windows.Forms.Label();
            numFDoubleCount = new System.Windows.Forms.NumericUpDown();
            lblFDoubleSize = new System.Windows.Forms.Label();
            lblOverallFRAMSize = new System.Windows.Forms.Label();
            cbFRamBackup = new System.Windows.Forms.CheckBox();
            lblStackCaption = new System.Windows.Forms.Label();
            dsbStack = new ValneZo.DataSegmentBar();
            lblOverallStackSize = new System.Windows.Forms.Label();
            lblMemoryEX = new System.Windows.Forms.Label();
            treeViewMemoryEX = new Aga.Controls.Tree.TreeViewAdv();
            cbMemoryEXType = new System.Windows.Forms.ComboBox();
            btnAddMemoryEX = new System.Windows.Forms.Button();
            btnRemoveMemoryEX = new System.Windows.Forms.Button();
            tcMemoryType = new Aga.Controls.Tree.TreeColumn();
            tcMemoryCount = new Aga.Controls.Tree.TreeColumn();
            tcMemorySize = new Aga.Controls.Tree.TreeColumn();
            tcMemoryRange = new Aga.Controls.Tree.TreeColumn();
            nodeMemoryType = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            nodeMemoryCount = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            nodeMemorySize = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            nodeMemoryRange = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            lblEvents = new System.Windows.Forms.Label();
            cbIn1Events = new System.Windows.Forms.CheckBox();
            textBox2 = new System.Windows.Forms.TextBox();
            button1 = new System.Windows.Forms.Button();
            cbIn2Events = new System.Windows.Forms.CheckBox();
            textBox1 = new System.Windows.Forms.TextBox();
            button2 = new System.Windows.Forms.Button();
            cbIn3Events = new System.Windows.Forms.CheckBox();
            textBox3 = new System.Windows.Forms.TextBox();
            button3 = new System.Windows.Forms.Button();
            cbIn4Events = new System.Windows.Forms.CheckBox();
            textBox4 = new System.Windows.Forms.TextBox();
            button4 = new System.Windows.Forms.Button();
            cbPSEvents = new System.Windows.Forms.CheckBox();
            textBox5 = new System.Windows.Forms.TextBox();
            button5 = new System.Windows.Forms.Button();
            cbTimersEvents = new System.Windows.Forms.CheckBox();
            textBox9 = new System.Windows.Forms.TextBox();
            btnTimerEvents = new System.Windows.Forms.Button();
            tabControl1.SuspendLayout();
            projectPropertiesTab.SuspendLayout();
            compilerPropertiesTab.SuspendLayout();
            memoryPropertiesTab.SuspendLayout();
            pointersPropertiesTab.SuspendLayout();
            Exchange_Page.SuspendLayout();
            eventsTab.SuspendLayout();
            gbRam.SuspendLayout();
            gbFRam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)prMajorVer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)prMinorVer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)prPatchVer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)prBuildVer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numAvailableMemory).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numCharCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numUCharCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numShortCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numUShortCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numIntCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numUIntCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numLongCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numULongCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFloatCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numDoubleCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numAvailableFRam).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFCharCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFUCharCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFShortCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFUShortCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFIntCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFUIntCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFLongCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFULongCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFFloatCount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFDoubleCount).BeginInit();
            SuspendLayout();
            // 
            // actualListView1
            // 
            actualListViewItem1.AdditionalInformation = "project";
            actualListViewItem1.Text = "Проект";
            actualListViewItem2.AdditionalInformation = "compiler";
            actualListViewItem2.Text = "Компилятор";
            actualListViewItem3.AdditionalInformation = "memory";
            actualListViewItem3.Text = "Память";
            actualListViewItem4.AdditionalInformation = "pointers";
            actualListViewItem4.Text = "Стек";
            actualListViewItem5.AdditionalInformation = "memory_ex";
            actualListViewItem5.Text = "Память обмена";
            actualListViewItem6.AdditionalInformation = "events";
            actualListViewItem6.Text = "События";
            actualListView1.Items.Add(actualListViewItem1);
            actualListView1.Items.Add(actualListViewItem2);
            actualListView1.Items.Add(actualListViewItem3);
            actualListView1.Items.Add(actualListViewItem4);
            actualListView1.Items.Add(actualListViewItem5);
            actualListView1.Items.Add(actualListViewItem6);
            actualListView1.Dock = System.Windows.Forms.DockStyle.Left;
            actualListView1.Location = new System.Drawing.Point(0, 0);
            actualListView1.Name = "actualListView1";
            actualListView1.Size = new System.Drawing.Size(180, 620);
            actualListView1.TabIndex = 0;
            actualListView1.SelectedItemChanged += actualListView1_SelectedItemChanged;
            actualListView1.Click += actualListView1_Click;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(projectPropertiesTab);
            tabControl1.Controls.Add(compilerPropertiesTab);
            tabControl1.Controls.Add(memoryPropertiesTab);
            tabControl1.Controls.Add(pointersPropertiesTab);
            tabControl1.Controls.Add(Exchange_Page);
            tabControl1.Controls.Add(eventsTab);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(180, 0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(720, 620);
            tabControl1.TabIndex = 1;
            // 
            // projectPropertiesTab
            // 
            projectPropertiesTab.Controls.Add(lblMajorVer);
            projectPropertiesTab.Controls.Add(prMajorVer);
            projectPropertiesTab.Controls.Add(lblMinorVer);
            projectPropertiesTab.Controls.Add(prMinorVer);
            projectPropertiesTab.Controls.Add(lblPatchVer);
            projectPropertiesTab.Controls.Add(prPatchVer);
            projectPropertiesTab.Controls.Add(lblBuildVer);
            projectPropertiesTab.Controls.Add(prBuildVer);
            projectPropertiesTab.Controls.Add(lblVerLabel);
            projectPropertiesTab.Controls.Add(prVerLabel);
            projectPropertiesTab.Controls.Add(prBuildVerAutoincrement);
            projectPropertiesTab.Controls.Add(lblVersionCaption);
            projectPropertiesTab.Controls.Add(lblVersionName);
            projectPropertiesTab.AutoScroll = true;
            projectPropertiesTab.Location = new System.Drawing.Point(4, 24);
            projectPropertiesTab.Name = "projectPropertiesTab";
            projectPropertiesTab.Padding = new System.Windows.Forms.Padding(3);
            projectPropertiesTab.Size = new System.Drawing.Size(712, 592);
            projectPropertiesTab.TabIndex = 0;
            projectPropertiesTab.Text = "Проект";
            projectPropertiesTab.UseVisualStyleBackColor = true;
            // 
            // compilerPropertiesTab
            // 
            compilerPropertiesTab.Controls.Add(cbSaveOutput);
            compilerPropertiesTab.Controls.Add(cbOutputVersioning);
            compilerPropertiesTab.Controls.Add(lblOutputDir);
            compilerPropertiesTab.Controls.Add(tbOutputDir);
            compilerPropertiesTab.Controls.Add(cbOptimizeCode);
            compilerPropertiesTab.Controls.Add(lblOptimizationLevel);
            compilerPropertiesTab.Controls.Add(cbOptimizationLevel);
            compilerPropertiesTab.Controls.Add(cbCompressMath);
            compilerPropertiesTab.Controls.Add(cbDoNotIncludeFunctions);
            compilerPropertiesTab.AutoScroll = true;
            compilerPropertiesTab.Location = new System.Drawing.Point(4, 24);
            compilerPropertiesTab.Name = "compilerPropertiesTab";
            compilerPropertiesTab.Padding = new System.Windows.Forms.Padding(3);
            compilerPropertiesTab.Size = new System.Drawing.Size(712, 592);
            compilerPropertiesTab.TabIndex = 1;
            compilerPropertiesTab.Text = "Компилятор";
            compilerPropertiesTab.UseVisualStyleBackColor = true;
            // 
            // memoryPropertiesTab
            // 
            memoryPropertiesTab.Controls.Add(gbRam);
            memoryPropertiesTab.Controls.Add(gbFRam);
            memoryPropertiesTab.AutoScroll = true;
            memoryPropertiesTab.Location = new System.Drawing.Point(4, 24);
            memoryPropertiesTab.Name = "memoryPropertiesTab";
            memoryPropertiesTab.Padding = new System.Windows.Forms.Padding(3);
            memoryPropertiesTab.Size = new System.Drawing.Size(712, 592);
            memoryPropertiesTab.TabIndex = 2;
            memoryPropertiesTab.Text = "Память";
            memoryPropertiesTab.UseVisualStyleBackColor = true;
            // 
            // pointersPropertiesTab
            // 
            pointersPropertiesTab.Controls.Add(lblStackCaption);
            pointersPropertiesTab.Controls.Add(dsbStack);
            pointersPropertiesTab.Controls.Add(lblOverallStackSize);
            pointersPropertiesTab.AutoScroll = true;
            pointersPropertiesTab.Location = new System.Drawing.Point(4, 24);
            pointersPropertiesTab.Name = "pointersPropertiesTab";
            pointersPropertiesTab.Padding = new System.Windows.Forms.Padding(3);
            pointersPropertiesTab.Size = new System.Drawing.Size(712, 592);
            pointersPropertiesTab.TabIndex = 3;
            pointersPropertiesTab.Text = "Стек";
            pointersPropertiesTab.UseVisualStyleBackColor = true;
            // 
            // Exchange_Page
            // 
            Exchange_Page.Controls.Add(lblMemoryEX);
            Exchange_Page.Controls.Add(treeViewMemoryEX);
            Exchange_Page.Controls.Add(cbMemoryEXType);
            Exchange_Page.Controls.Add(btnAddMemoryEX);
            Exchange_Page.Controls.Add(btnRemoveMemoryEX);
            Exchange_Page.AutoScroll = true;
            Exchange_Page.Location = new System.Drawing.Point(4, 24);
            Exchange_Page.Name = "Exchange_Page";
            Exchange_Page.Padding = new System.Windows.Forms.Padding(3);
            Exchange_Page.Size = new System.Drawing.Size(712, 592);
            Exchange_Page.TabIndex = 4;
            Exchange_Page.Text = "Память обмена";
            Exchange_Page.UseVisualStyleBackColor = true;
            // 
            // eventsTab
            // 
            eventsTab.Controls.Add(lblEvents);
            eventsTab.Controls.Add(cbIn1Events);
            eventsTab.Controls.Add(textBox2);
            eventsTab.Controls.Add(button1);
            eventsTab.Controls.Add(cbIn2Events);
            eventsTab.Controls.Add(textBox1);
            eventsTab.Controls.Add(button2);
            eventsTab.Controls.Add(cbIn3Events);
            eventsTab.Controls.Add(textBox3);
            eventsTab.Controls.Add(button3);
            eventsTab.Controls.Add(cbIn4Events);
            eventsTab.Controls.Add(textBox4);
            eventsTab.Controls.Add(button4);
            eventsTab.Controls.Add(cbPSEvents);
            eventsTab.Controls.Add(textBox5);
            eventsTab.Controls.Add(button5);
            eventsTab.Controls.Add(cbTimersEvents);
            eventsTab.Controls.Add(textBox9);
            eventsTab.Controls.Add(btnTimerEvents);
            eventsTab.AutoScroll = true;
            eventsTab.Location = new System.Drawing.Point(4, 24);
            eventsTab.Name = "eventsTab";
            eventsTab.Padding = new System.Windows.Forms.Padding(3);
            eventsTab.Size = new System.Drawing.Size(712, 592);
            eventsTab.TabIndex = 5;
            eventsTab.Text = "События";
            eventsTab.UseVisualStyleBackColor = true;
            // 
            // lblMajorVer
            // 
            lblMajorVer.AutoSize = true;
            lblMajorVer.Location = new System.Drawing.Point(12, 16);
            lblMajorVer.Name = "lblMajorVer";
            lblMajorVer.TabIndex = 0;
            lblMajorVer.Text = "Основная версия:";
            // 
            // prMajorVer
            // 
            prMajorVer.Location = new System.Drawing.Point(200, 12);
            prMajorVer.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            prMajorVer.Name = "prMajorVer";
            prMajorVer.Size = new System.Drawing.Size(100, 23);
            prMajorVer.TabIndex = 1;
            prMajorVer.ValueChanged += prMajorVer_ValueChanged;
            // 
            // lblMinorVer
            // 
            lblMinorVer.AutoSize = true;
            lblMinorVer.Location = new System.Drawing.Point(12, 46);
            lblMinorVer.Name = "lblMinorVer";
            lblMinorVer.TabIndex = 2;
            lblMinorVer.Text = "Дополнительная версия:";
            // 
            // prMinorVer
            // 
            prMinorVer.Location = new System.Drawing.Point(200, 42);
            prMinorVer.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            prMinorVer.Name = "prMinorVer";
            prMinorVer.Size = new System.Drawing.Size(100, 23);
            prMinorVer.TabIndex = 3;
            prMinorVer.ValueChanged += prMinorVer_ValueChanged;
            // 
            // lblPatchVer
            // 
            lblPatchVer.AutoSize = true;
            lblPatchVer.Location = new System.Drawing.Point(12, 76);
            lblPatchVer.Name = "lblPatchVer";
            lblPatchVer.TabIndex = 4;
            lblPatchVer.Text = "Исправление:";
            // 
            // prPatchVer
            // 
            prPatchVer.Location = new System.Drawing.Point(200, 72);
            prPatchVer.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            prPatchVer.Name = "prPatchVer";
            prPatchVer.Size = new System.Drawing.Size(100, 23);
            prPatchVer.TabIndex = 5;
            prPatchVer.ValueChanged += prPatchVer_ValueChanged;
            // 
            // lblBuildVer
            // 
            lblBuildVer.AutoSize = true;
            lblBuildVer.Location = new System.Drawing.Point(12, 106);
            lblBuildVer.Name = "lblBuildVer";
            lblBuildVer.TabIndex = 6;
            lblBuildVer.Text = "Сборка:";
            // 
            // prBuildVer
            // 
            prBuildVer.Location = new System.Drawing.Point(200, 102);
            prBuildVer.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            prBuildVer.Name = "prBuildVer";
            prBuildVer.Size = new System.Drawing.Size(100, 23);
            prBuildVer.TabIndex = 7;
            prBuildVer.ValueChanged += prBuildVer_ValueChanged;
            // 
            // lblVerLabel
            // 
            lblVerLabel.AutoSize = true;
            lblVerLabel.Location = new System.Drawing.Point(12, 136);
            lblVerLabel.Name = "lblVerLabel";
            lblVerLabel.TabIndex = 8;
            lblVerLabel.Text = "Метка версии:";
            // 
            // prVerLabel
            // 
            prVerLabel.Location = new System.Drawing.Point(200, 132);
            prVerLabel.Name = "prVerLabel";
            prVerLabel.Size = new System.Drawing.Size(200, 23);
            prVerLabel.TabIndex = 9;
            prVerLabel.TextChanged += prVerLabel_TextChanged;
            // 
            // prBuildVerAutoincrement
            // 
            prBuildVerAutoincrement.AutoSize = true;
            prBuildVerAutoincrement.CheckState = System.Windows.Forms.CheckState.Checked;
            prBuildVerAutoincrement.Checked = true;
            prBuildVerAutoincrement.Location = new System.Drawing.Point(12, 166);
            prBuildVerAutoincrement.Name = "prBuildVerAutoincrement";
            prBuildVerAutoincrement.TabIndex = 10;
            prBuildVerAutoincrement.Text = "Увеличивать номер сборки при каждой компиляции";
            prBuildVerAutoincrement.UseVisualStyleBackColor = true;
            prBuildVerAutoincrement.CheckedChanged += prBuildVerAutoincrement_CheckedChanged;
            // 
            // lblVersionCaption
            // 
            lblVersionCaption.AutoSize = true;
            lblVersionCaption.Location = new System.Drawing.Point(12, 200);
            lblVersionCaption.Name = "lblVersionCaption";
            lblVersionCaption.TabIndex = 11;
            lblVersionCaption.Text = "Версия проекта:";
            // 
            // lblVersionName
            // 
            lblVersionName.AutoSize = true;
            lblVersionName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblVersionName.Location = new System.Drawing.Point(200, 200);
            lblVersionName.Name = "lblVersionName";
            lblVersionName.TabIndex = 12;
            lblVersionName.Text = "v0.0.0.0";
            // 
            // cbSaveOutput
            // 
            cbSaveOutput.AutoSize = true;
            cbSaveOutput.Location = new System.Drawing.Point(12, 14);
            cbSaveOutput.Name = "cbSaveOutput";
            cbSaveOutput.TabIndex = 0;
            cbSaveOutput.Text = "Сохранять результат компиляции";
            cbSaveOutput.UseVisualStyleBackColor = true;
            cbSaveOutput.CheckedChanged += cbSaveOutput_CheckedChanged;
            // 
            // cbOutputVersioning
            // 
            cbOutputVersioning.AutoSize = true;
            cbOutputVersioning.Enabled = false;
            cbOutputVersioning.Location = new System.Drawing.Point(32, 40);
            cbOutputVersioning.Name = "cbOutputVersioning";
            cbOutputVersioning.TabIndex = 1;
            cbOutputVersioning.Text = "Добавлять версию проекта к имени файла";
            cbOutputVersioning.UseVisualStyleBackColor = true;
            // 
            // lblOutputDir
            // 
            lblOutputDir.AutoSize = true;
            lblOutputDir.Location = new System.Drawing.Point(32, 70);
            lblOutputDir.Name = "lblOutputDir";
            lblOutputDir.TabIndex = 2;
            lblOutputDir.Text = "Путь сохранения:";
            // 
            // tbOutputDir
            // 
            tbOutputDir.Enabled = false;
            tbOutputDir.Location = new System.Drawing.Point(160, 66);
            tbOutputDir.Name = "tbOutputDir";
            tbOutputDir.Size = new System.Drawing.Size(360, 23);
            tbOutputDir.TabIndex = 3;
            // 
            // cbOptimizeCode
            // 
            cbOptimizeCode.AutoSize = true;
            cbOptimizeCode.Location = new System.Drawing.Point(12, 108);
            cbOptimizeCode.Name = "cbOptimizeCode";
            cbOptimizeCode.TabIndex = 4;
            cbOptimizeCode.Text = "Оптимизировать код";
            cbOptimizeCode.UseVisualStyleBackColor = true;
            cbOptimizeCode.CheckedChanged += cbOptimizeCode_CheckedChanged;
            // 
            // lblOptimizationLevel
            // 
            lblOptimizationLevel.AutoSize = true;
            lblOptimizationLevel.Location = new System.Drawing.Point(32, 138);
            lblOptimizationLevel.Name = "lblOptimizationLevel";
            lblOptimizationLevel.TabIndex = 5;
            lblOptimizationLevel.Text = "Уровень оптимизации:";
            // 
            // cbOptimizationLevel
            // 
            cbOptimizationLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbOptimizationLevel.Enabled = false;
            cbOptimizationLevel.Items.AddRange(new object[] { "0 - без оптимизации", "1 - базовая", "2 - полная" });
            cbOptimizationLevel.Location = new System.Drawing.Point(190, 134);
            cbOptimizationLevel.Name = "cbOptimizationLevel";
            cbOptimizationLevel.Size = new System.Drawing.Size(200, 23);
            cbOptimizationLevel.TabIndex = 6;
            // 
            // cbCompressMath
            // 
            cbCompressMath.AutoSize = true;
            cbCompressMath.Enabled = false;
            cbCompressMath.Location = new System.Drawing.Point(32, 166);
            cbCompressMath.Name = "cbCompressMath";
            cbCompressMath.TabIndex = 7;
            cbCompressMath.Text = "Сжимать математические выражения";
            cbCompressMath.UseVisualStyleBackColor = true;
            // 
            // cbDoNotIncludeFunctions
            // 
            cbDoNotIncludeFunctions.AutoSize = true;
            cbDoNotIncludeFunctions.Enabled = false;
            cbDoNotIncludeFunctions.Location = new System.Drawing.Point(32, 192);
            cbDoNotIncludeFunctions.Name = "cbDoNotIncludeFunctions";
            cbDoNotIncludeFunctions.TabIndex = 8;
            cbDoNotIncludeFunctions.Text = "Не включать неиспользуемые функции";
            cbDoNotIncludeFunctions.UseVisualStyleBackColor = true;
            // 
            // gbRam
            // 
            gbRam.Controls.Add(lblAvailableMemory);
            gbRam.Controls.Add(numAvailableMemory);
            gbRam.Controls.Add(dsbRam);
            gbRam.Controls.Add(lblCharType);
            gbRam.Controls.Add(numCharCount);
            gbRam.Controls.Add(lblCharSize);
            gbRam.Controls.Add(lblUCharType);
            gbRam.Controls.Add(numUCharCount);
            gbRam.Controls.Add(lblUCharSize);
            gbRam.Controls.Add(lblShortType);
            gbRam.Controls.Add(numShortCount);
            gbRam.Controls.Add(lblShortSize);
            gbRam.Controls.Add(lblUShortType);
            gbRam.Controls.Add(numUShortCount);
            gbRam.Controls.Add(lblUShortSize);
            gbRam.Controls.Add(lblIntType);
            gbRam.Controls.Add(numIntCount);
            gbRam.Controls.Add(lblIntSize);
            gbRam.Controls.Add(lblUIntType);
            gbRam.Controls.Add(numUIntCount);
            gbRam.Controls.Add(lblUIntSize);
            gbRam.Controls.Add(lblLongType);
            gbRam.Controls.Add(numLongCount);
            gbRam.Controls.Add(lblLongSize);
            gbRam.Controls.Add(lblULongType);
            gbRam.Controls.Add(numULongCount);
            gbRam.Controls.Add(lblULongSize);
            gbRam.Controls.Add(lblFloatType);
            gbRam.Controls.Add(numFloatCount);
            gbRam.Controls.Add(lblFloatSize);
            gbRam.Controls.Add(lblDoubleType);
            gbRam.Controls.Add(numDoubleCount);
            gbRam.Controls.Add(lblDoubleSize);
            gbRam.Controls.Add(lblOverallRAMSize);
            gbRam.Location = new System.Drawing.Point(6, 6);
            gbRam.Name = "gbRam";
            gbRam.Size = new System.Drawing.Size(690, 280);
            gbRam.TabIndex = 0;
            gbRam.Text = "ОЗУ";
            // 
            // lblAvailableMemory
            // 
            lblAvailableMemory.AutoSize = true;
            lblAvailableMemory.Location = new System.Drawing.Point(10, 28);
            lblAvailableMemory.Name = "lblAvailableMemory";
            lblAvailableMemory.TabIndex = 0;
            lblAvailableMemory.Text = "Доступно, байт:";
            // 
            // numAvailableMemory
            // 
            numAvailableMemory.Location = new System.Drawing.Point(130, 24);
            numAvailableMemory.Maximum = new decimal(new int[] { 1048576, 0, 0, 0 });
            numAvailableMemory.Name = "numAvailableMemory";
            numAvailableMemory.Size = new System.Drawing.Size(90, 23);
            numAvailableMemory.TabIndex = 1;
            numAvailableMemory.Value = new decimal(new int[] { 32768, 0, 0, 0 });
            numAvailableMemory.ValueChanged += numAvailableMemory_ValueChanged;
            // 
            // dsbRam
            // 
            dsbRam.BarSize = 32768;
            dsbRam.Location = new System.Drawing.Point(10, 58);
            dsbRam.Name = "dsbRam";
            dsbRam.Size = new System.Drawing.Size(670, 26);
            dsbRam.TabIndex = 2;
            dsbRam.TextMode = ValneZo.Enums.SegmentTextMode.Percent;
            // 
            // lblCharType
            // 
            lblCharType.AutoSize = true;
            lblCharType.Location = new System.Drawing.Point(10, 100);
            lblCharType.Name = "lblCharType";
            lblCharType.TabIndex = 3;
            lblCharType.Text = "char:";
            // 
            // numCharCount
            // 
            numCharCount.Increment = new decimal(new int[] { 4, 0, 0, 0 });
            numCharCount.Location = new System.Drawing.Point(70, 96);
            numCharCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numCharCount.Name = "numCharCount";
            numCharCount.Size = new System.Drawing.Size(80, 23);
            numCharCount.TabIndex = 4;
            numCharCount.ValueChanged += numCharCount_ValueChanged;
            // 
            // lblCharSize
            // 
            lblCharSize.AutoSize = true;
            lblCharSize.Location = new System.Drawing.Point(160, 100);
            lblCharSize.Name = "lblCharSize";
            lblCharSize.TabIndex = 5;
            lblCharSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblUCharType
            // 
            lblUCharType.AutoSize = true;
            lblUCharType.Location = new System.Drawing.Point(10, 130);
            lblUCharType.Name = "lblUCharType";
            lblUCharType.TabIndex = 6;
            lblUCharType.Text = "uchar:";
            // 
            // numUCharCount
            // 
            numUCharCount.Location = new System.Drawing.Point(70, 126);
            numUCharCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numUCharCount.Name = "numUCharCount";
            numUCharCount.Size = new System.Drawing.Size(80, 23);
            numUCharCount.TabIndex = 7;
            numUCharCount.ValueChanged += numUCharCount_ValueChanged;
            // 
            // lblUCharSize
            // 
            lblUCharSize.AutoSize = true;
            lblUCharSize.Location = new System.Drawing.Point(160, 130);
            lblUCharSize.Name = "lblUCharSize";
            lblUCharSize.TabIndex = 8;
            lblUCharSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblShortType
            // 
            lblShortType.AutoSize = true;
            lblShortType.Location = new System.Drawing.Point(10, 160);
            lblShortType.Name = "lblShortType";
            lblShortType.TabIndex = 9;
            lblShortType.Text = "short:";
            // 
            // numShortCount
            // 
            numShortCount.Increment = new decimal(new int[] { 2, 0, 0, 0 });
            numShortCount.Location = new System.Drawing.Point(70, 156);
            numShortCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numShortCount.Name = "numShortCount";
            numShortCount.Size = new System.Drawing.Size(80, 23);
            numShortCount.TabIndex = 10;
            numShortCount.ValueChanged += numShortCount_ValueChanged;
            // 
            // lblShortSize
            // 
            lblShortSize.AutoSize = true;
            lblShortSize.Location = new System.Drawing.Point(160, 160);
            lblShortSize.Name = "lblShortSize";
            lblShortSize.TabIndex = 11;
            lblShortSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblUShortType
            // 
            lblUShortType.AutoSize = true;
            lblUShortType.Location = new System.Drawing.Point(10, 190);
            lblUShortType.Name = "lblUShortType";
            lblUShortType.TabIndex = 12;
            lblUShortType.Text = "ushort:";
            // 
            // numUShortCount
            // 
            numUShortCount.Increment = new decimal(new int[] { 2, 0, 0, 0 });
            numUShortCount.Location = new System.Drawing.Point(70, 186);
            numUShortCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numUShortCount.Name = "numUShortCount";
            numUShortCount.Size = new System.Drawing.Size(80, 23);
            numUShortCount.TabIndex = 13;
            numUShortCount.ValueChanged += numUShortCount_ValueChanged;
            // 
            // lblUShortSize
            // 
            lblUShortSize.AutoSize = true;
            lblUShortSize.Location = new System.Drawing.Point(160, 190);
            lblUShortSize.Name = "lblUShortSize";
            lblUShortSize.TabIndex = 14;
            lblUShortSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblIntType
            // 
            lblIntType.AutoSize = true;
            lblIntType.Location = new System.Drawing.Point(10, 220);
            lblIntType.Name = "lblIntType";
            lblIntType.TabIndex = 15;
            lblIntType.Text = "int:";
            // 
            // numIntCount
            // 
            numIntCount.Location = new System.Drawing.Point(70, 216);
            numIntCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numIntCount.Name = "numIntCount";
            numIntCount.Size = new System.Drawing.Size(80, 23);
            numIntCount.TabIndex = 16;
            numIntCount.ValueChanged += numIntCount_ValueChanged;
            // 
            // lblIntSize
            // 
            lblIntSize.AutoSize = true;
            lblIntSize.Location = new System.Drawing.Point(160, 220);
            lblIntSize.Name = "lblIntSize";
            lblIntSize.TabIndex = 17;
            lblIntSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblUIntType
            // 
            lblUIntType.AutoSize = true;
            lblUIntType.Location = new System.Drawing.Point(350, 100);
            lblUIntType.Name = "lblUIntType";
            lblUIntType.TabIndex = 18;
            lblUIntType.Text = "uint:";
            // 
            // numUIntCount
            // 
            numUIntCount.Location = new System.Drawing.Point(410, 96);
            numUIntCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numUIntCount.Name = "numUIntCount";
            numUIntCount.Size = new System.Drawing.Size(80, 23);
            numUIntCount.TabIndex = 19;
            numUIntCount.ValueChanged += numUIntCount_ValueChanged;
            // 
            // lblUIntSize
            // 
            lblUIntSize.AutoSize = true;
            lblUIntSize.Location = new System.Drawing.Point(500, 100);
            lblUIntSize.Name = "lblUIntSize";
            lblUIntSize.TabIndex = 20;
            lblUIntSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblLongType
            // 
            lblLongType.AutoSize = true;
            lblLongType.Location = new System.Drawing.Point(350, 130);
            lblLongType.Name = "lblLongType";
            lblLongType.TabIndex = 21;
            lblLongType.Text = "long:";
            // 
            // numLongCount
            // 
            numLongCount.Location = new System.Drawing.Point(410, 126);
            numLongCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numLongCount.Name = "numLongCount";
            numLongCount.Size = new System.Drawing.Size(80, 23);
            numLongCount.TabIndex = 22;
            numLongCount.ValueChanged += numLongCount_ValueChanged;
            // 
            // lblLongSize
            // 
            lblLongSize.AutoSize = true;
            lblLongSize.Location = new System.Drawing.Point(500, 130);
            lblLongSize.Name = "lblLongSize";
            lblLongSize.TabIndex = 23;
            lblLongSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblULongType
            // 
            lblULongType.AutoSize = true;
            lblULongType.Location = new System.Drawing.Point(350, 160);
            lblULongType.Name = "lblULongType";
            lblULongType.TabIndex = 24;
            lblULongType.Text = "ulong:";
            // 
            // numULongCount
            // 
            numULongCount.Location = new System.Drawing.Point(410, 156);
            numULongCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numULongCount.Name = "numULongCount";
            numULongCount.Size = new System.Drawing.Size(80, 23);
            numULongCount.TabIndex = 25;
            numULongCount.ValueChanged += numULongCount_ValueChanged;
            // 
            // lblULongSize
            // 
            lblULongSize.AutoSize = true;
            lblULongSize.Location = new System.Drawing.Point(500, 160);
            lblULongSize.Name = "lblULongSize";
            lblULongSize.TabIndex = 26;
            lblULongSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFloatType
            // 
            lblFloatType.AutoSize = true;
            lblFloatType.Location = new System.Drawing.Point(350, 190);
            lblFloatType.Name = "lblFloatType";
            lblFloatType.TabIndex = 27;
            lblFloatType.Text = "float:";
            // 
            // numFloatCount
            // 
            numFloatCount.Location = new System.Drawing.Point(410, 186);
            numFloatCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFloatCount.Name = "numFloatCount";
            numFloatCount.Size = new System.Drawing.Size(80, 23);
            numFloatCount.TabIndex = 28;
            numFloatCount.ValueChanged += numFloatCount_ValueChanged;
            // 
            // lblFloatSize
            // 
            lblFloatSize.AutoSize = true;
            lblFloatSize.Location = new System.Drawing.Point(500, 190);
            lblFloatSize.Name = "lblFloatSize";
            lblFloatSize.TabIndex = 29;
            lblFloatSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblDoubleType
            // 
            lblDoubleType.AutoSize = true;
            lblDoubleType.Location = new System.Drawing.Point(350, 220);
            lblDoubleType.Name = "lblDoubleType";
            lblDoubleType.TabIndex = 30;
            lblDoubleType.Text = "double:";
            // 
            // numDoubleCount
            // 
            numDoubleCount.Location = new System.Drawing.Point(410, 216);
            numDoubleCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numDoubleCount.Name = "numDoubleCount";
            numDoubleCount.Size = new System.Drawing.Size(80, 23);
            numDoubleCount.TabIndex = 31;
            numDoubleCount.ValueChanged += numDoubleCount_ValueChanged;
            // 
            // lblDoubleSize
            // 
            lblDoubleSize.AutoSize = true;
            lblDoubleSize.Location = new System.Drawing.Point(500, 220);
            lblDoubleSize.Name = "lblDoubleSize";
            lblDoubleSize.TabIndex = 32;
            lblDoubleSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblOverallRAMSize
            // 
            lblOverallRAMSize.AutoSize = true;
            lblOverallRAMSize.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblOverallRAMSize.Location = new System.Drawing.Point(10, 252);
            lblOverallRAMSize.Name = "lblOverallRAMSize";
            lblOverallRAMSize.TabIndex = 33;
            lblOverallRAMSize.Text = "Общий размер занимаемой памяти:";
            // 
            // gbFRam
            // 
            gbFRam.Controls.Add(lblAvailableFRam);
            gbFRam.Controls.Add(numAvailableFRam);
            gbFRam.Controls.Add(dsbFRam);
            gbFRam.Controls.Add(lblFCharType);
            gbFRam.Controls.Add(numFCharCount);
            gbFRam.Controls.Add(lblFCharSize);
            gbFRam.Controls.Add(lblFUCharType);
            gbFRam.Controls.Add(numFUCharCount);
            gbFRam.Controls.Add(lblFUCharSize);
            gbFRam.Controls.Add(lblFShortType);
            gbFRam.Controls.Add(numFShortCount);
            gbFRam.Controls.Add(lblFShortSize);
            gbFRam.Controls.Add(lblFUShortType);
            gbFRam.Controls.Add(numFUShortCount);
            gbFRam.Controls.Add(lblFUShortSize);
            gbFRam.Controls.Add(lblFIntType);
            gbFRam.Controls.Add(numFIntCount);
            gbFRam.Controls.Add(lblFIntSize);
            gbFRam.Controls.Add(lblFUIntType);
            gbFRam.Controls.Add(numFUIntCount);
            gbFRam.Controls.Add(lblFUIntSize);
            gbFRam.Controls.Add(lblFLongType);
            gbFRam.Controls.Add(numFLongCount);
            gbFRam.Controls.Add(lblFLongSize);
            gbFRam.Controls.Add(lblFULongType);
            gbFRam.Controls.Add(numFULongCount);
            gbFRam.Controls.Add(lblFULongSize);
            gbFRam.Controls.Add(lblFFloatType);
            gbFRam.Controls.Add(numFFloatCount);
            gbFRam.Controls.Add(lblFFloatSize);
            gbFRam.Controls.Add(lblFDoubleType);
            gbFRam.Controls.Add(numFDoubleCount);
            gbFRam.Controls.Add(lblFDoubleSize);
            gbFRam.Controls.Add(lblOverallFRAMSize);
            gbFRam.Controls.Add(cbFRamBackup);
            gbFRam.Location = new System.Drawing.Point(6, 292);
            gbFRam.Name = "gbFRam";
            gbFRam.Size = new System.Drawing.Size(690, 280);
            gbFRam.TabIndex = 1;
            gbFRam.Text = "FRAM (энергонезависимая память)";
            // 
            // lblAvailableFRam
            // 
            lblAvailableFRam.AutoSize = true;
            lblAvailableFRam.Location = new System.Drawing.Point(10, 28);
            lblAvailableFRam.Name = "lblAvailableFRam";
            lblAvailableFRam.TabIndex = 0;
            lblAvailableFRam.Text = "Доступно, байт:";
            // 
            // numAvailableFRam
            // 
            numAvailableFRam.Location = new System.Drawing.Point(130, 24);
            numAvailableFRam.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numAvailableFRam.Name = "numAvailableFRam";
            numAvailableFRam.Size = new System.Drawing.Size(90, 23);
            numAvailableFRam.TabIndex = 1;
            numAvailableFRam.Value = new decimal(new int[] { 1020, 0, 0, 0 });
            numAvailableFRam.ValueChanged += numAvailableFRam_ValueChanged;
            // 
            // dsbFRam
            // 
            dsbFRam.BarSize = 1020;
            dsbFRam.Location = new System.Drawing.Point(10, 58);
            dsbFRam.Name = "dsbFRam";
            dsbFRam.Size = new System.Drawing.Size(670, 26);
            dsbFRam.TabIndex = 2;
            dsbFRam.TextMode = ValneZo.Enums.SegmentTextMode.Percent;
            // 
            // lblFCharType
            // 
            lblFCharType.AutoSize = true;
            lblFCharType.Location = new System.Drawing.Point(10, 100);
            lblFCharType.Name = "lblFCharType";
            lblFCharType.TabIndex = 3;
            lblFCharType.Text = "char:";
            // 
            // numFCharCount
            // 
            numFCharCount.Increment = new decimal(new int[] { 4, 0, 0, 0 });
            numFCharCount.Location = new System.Drawing.Point(70, 96);
            numFCharCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFCharCount.Name = "numFCharCount";
            numFCharCount.Size = new System.Drawing.Size(80, 23);
            numFCharCount.TabIndex = 4;
            numFCharCount.ValueChanged += numFCharCount_ValueChanged;
            // 
            // lblFCharSize
            // 
            lblFCharSize.AutoSize = true;
            lblFCharSize.Location = new System.Drawing.Point(160, 100);
            lblFCharSize.Name = "lblFCharSize";
            lblFCharSize.TabIndex = 5;
            lblFCharSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFUCharType
            // 
            lblFUCharType.AutoSize = true;
            lblFUCharType.Location = new System.Drawing.Point(10, 130);
            lblFUCharType.Name = "lblFUCharType";
            lblFUCharType.TabIndex = 6;
            lblFUCharType.Text = "uchar:";
            // 
            // numFUCharCount
            // 
            numFUCharCount.Location = new System.Drawing.Point(70, 126);
            numFUCharCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFUCharCount.Name = "numFUCharCount";
            numFUCharCount.Size = new System.Drawing.Size(80, 23);
            numFUCharCount.TabIndex = 7;
            numFUCharCount.ValueChanged += numFUCharCount_ValueChanged;
            // 
            // lblFUCharSize
            // 
            lblFUCharSize.AutoSize = true;
            lblFUCharSize.Location = new System.Drawing.Point(160, 130);
            lblFUCharSize.Name = "lblFUCharSize";
            lblFUCharSize.TabIndex = 8;
            lblFUCharSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFShortType
            // 
            lblFShortType.AutoSize = true;
            lblFShortType.Location = new System.Drawing.Point(10, 160);
            lblFShortType.Name = "lblFShortType";
            lblFShortType.TabIndex = 9;
            lblFShortType.Text = "short:";
            // 
            // numFShortCount
            // 
            numFShortCount.Increment = new decimal(new int[] { 2, 0, 0, 0 });
            numFShortCount.Location = new System.Drawing.Point(70, 156);
            numFShortCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFShortCount.Name = "numFShortCount";
            numFShortCount.Size = new System.Drawing.Size(80, 23);
            numFShortCount.TabIndex = 10;
            numFShortCount.ValueChanged += numFShortCount_ValueChanged;
            // 
            // lblFShortSize
            // 
            lblFShortSize.AutoSize = true;
            lblFShortSize.Location = new System.Drawing.Point(160, 160);
            lblFShortSize.Name = "lblFShortSize";
            lblFShortSize.TabIndex = 11;
            lblFShortSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFUShortType
            // 
            lblFUShortType.AutoSize = true;
            lblFUShortType.Location = new System.Drawing.Point(10, 190);
            lblFUShortType.Name = "lblFUShortType";
            lblFUShortType.TabIndex = 12;
            lblFUShortType.Text = "ushort:";
            // 
            // numFUShortCount
            // 
            numFUShortCount.Increment = new decimal(new int[] { 2, 0, 0, 0 });
            numFUShortCount.Location = new System.Drawing.Point(70, 186);
            numFUShortCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFUShortCount.Name = "numFUShortCount";
            numFUShortCount.Size = new System.Drawing.Size(80, 23);
            numFUShortCount.TabIndex = 13;
            numFUShortCount.ValueChanged += numFUShortCount_ValueChanged;
            // 
            // lblFUShortSize
            // 
            lblFUShortSize.AutoSize = true;
            lblFUShortSize.Location = new System.Drawing.Point(160, 190);
            lblFUShortSize.Name = "lblFUShortSize";
            lblFUShortSize.TabIndex = 14;
            lblFUShortSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFIntType
            // 
            lblFIntType.AutoSize = true;
            lblFIntType.Location = new System.Drawing.Point(10, 220);
            lblFIntType.Name = "lblFIntType";
            lblFIntType.TabIndex = 15;
            lblFIntType.Text = "int:";
            // 
            // numFIntCount
            // 
            numFIntCount.Location = new System.Drawing.Point(70, 216);
            numFIntCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFIntCount.Name = "numFIntCount";
            numFIntCount.Size = new System.Drawing.Size(80, 23);
            numFIntCount.TabIndex = 16;
            numFIntCount.ValueChanged += numFIntCount_ValueChanged;
            // 
            // lblFIntSize
            // 
            lblFIntSize.AutoSize = true;
            lblFIntSize.Location = new System.Drawing.Point(160, 220);
            lblFIntSize.Name = "lblFIntSize";
            lblFIntSize.TabIndex = 17;
            lblFIntSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFUIntType
            // 
            lblFUIntType.AutoSize = true;
            lblFUIntType.Location = new System.Drawing.Point(350, 100);
            lblFUIntType.Name = "lblFUIntType";
            lblFUIntType.TabIndex = 18;
            lblFUIntType.Text = "uint:";
            // 
            // numFUIntCount
            // 
            numFUIntCount.Location = new System.Drawing.Point(410, 96);
            numFUIntCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFUIntCount.Name = "numFUIntCount";
            numFUIntCount.Size = new System.Drawing.Size(80, 23);
            numFUIntCount.TabIndex = 19;
            numFUIntCount.ValueChanged += numFUIntCount_ValueChanged;
            // 
            // lblFUIntSize
            // 
            lblFUIntSize.AutoSize = true;
            lblFUIntSize.Location = new System.Drawing.Point(500, 100);
            lblFUIntSize.Name = "lblFUIntSize";
            lblFUIntSize.TabIndex = 20;
            lblFUIntSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFLongType
            // 
            lblFLongType.AutoSize = true;
            lblFLongType.Location = new System.Drawing.Point(350, 130);
            lblFLongType.Name = "lblFLongType";
            lblFLongType.TabIndex = 21;
            lblFLongType.Text = "long:";
            // 
            // numFLongCount
            // 
            numFLongCount.Location = new System.Drawing.Point(410, 126);
            numFLongCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFLongCount.Name = "numFLongCount";
            numFLongCount.Size = new System.Drawing.Size(80, 23);
            numFLongCount.TabIndex = 22;
            numFLongCount.ValueChanged += numFLongCount_ValueChanged;
            // 
            // lblFLongSize
            // 
            lblFLongSize.AutoSize = true;
            lblFLongSize.Location = new System.Drawing.Point(500, 130);
            lblFLongSize.Name = "lblFLongSize";
            lblFLongSize.TabIndex = 23;
            lblFLongSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFULongType
            // 
            lblFULongType.AutoSize = true;
            lblFULongType.Location = new System.Drawing.Point(350, 160);
            lblFULongType.Name = "lblFULongType";
            lblFULongType.TabIndex = 24;
            lblFULongType.Text = "ulong:";
            // 
            // numFULongCount
            // 
            numFULongCount.Location = new System.Drawing.Point(410, 156);
            numFULongCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFULongCount.Name = "numFULongCount";
            numFULongCount.Size = new System.Drawing.Size(80, 23);
            numFULongCount.TabIndex = 25;
            numFULongCount.ValueChanged += numFULongCount_ValueChanged;
            // 
            // lblFULongSize
            // 
            lblFULongSize.AutoSize = true;
            lblFULongSize.Location = new System.Drawing.Point(500, 160);
            lblFULongSize.Name = "lblFULongSize";
            lblFULongSize.TabIndex = 26;
            lblFULongSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFFloatType
            // 
            lblFFloatType.AutoSize = true;
            lblFFloatType.Location = new System.Drawing.Point(350, 190);
            lblFFloatType.Name = "lblFFloatType";
            lblFFloatType.TabIndex = 27;
            lblFFloatType.Text = "float:";
            // 
            // numFFloatCount
            // 
            numFFloatCount.Location = new System.Drawing.Point(410, 186);
            numFFloatCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFFloatCount.Name = "numFFloatCount";
            numFFloatCount.Size = new System.Drawing.Size(80, 23);
            numFFloatCount.TabIndex = 28;
            numFFloatCount.ValueChanged += numFFloatCount_ValueChanged;
            // 
            // lblFFloatSize
            // 
            lblFFloatSize.AutoSize = true;
            lblFFloatSize.Location = new System.Drawing.Point(500, 190);
            lblFFloatSize.Name = "lblFFloatSize";
            lblFFloatSize.TabIndex = 29;
            lblFFloatSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblFDoubleType
            // 
            lblFDoubleType.AutoSize = true;
            lblFDoubleType.Location = new System.Drawing.Point(350, 220);
            lblFDoubleType.Name = "lblFDoubleType";
            lblFDoubleType.TabIndex = 30;
            lblFDoubleType.Text = "double:";
            // 
            // numFDoubleCount
            // 
            numFDoubleCount.Location = new System.Drawing.Point(410, 216);
            numFDoubleCount.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numFDoubleCount.Name = "numFDoubleCount";
            numFDoubleCount.Size = new System.Drawing.Size(80, 23);
            numFDoubleCount.TabIndex = 31;
            numFDoubleCount.ValueChanged += numFDoubleCount_ValueChanged;
            // 
            // lblFDoubleSize
            // 
            lblFDoubleSize.AutoSize = true;
            lblFDoubleSize.Location = new System.Drawing.Point(500, 220);
            lblFDoubleSize.Name = "lblFDoubleSize";
            lblFDoubleSize.TabIndex = 32;
            lblFDoubleSize.Text = "0 Байт (0,00 КБайт)";
            // 
            // lblOverallFRAMSize
            // 
            lblOverallFRAMSize.AutoSize = true;
            lblOverallFRAMSize.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblOverallFRAMSize.Location = new System.Drawing.Point(10, 252);
            lblOverallFRAMSize.Name = "lblOverallFRAMSize";
            lblOverallFRAMSize.TabIndex = 33;
            lblOverallFRAMSize.Text = "Общий размер занимаемой памяти:";
            // 
            // cbFRamBackup
            // 
            cbFRamBackup.AutoSize = true;
            cbFRamBackup.CheckState = System.Windows.Forms.CheckState.Checked;
            cbFRamBackup.Checked = true;
            cbFRamBackup.Location = new System.Drawing.Point(240, 26);
            cbFRamBackup.Name = "cbFRamBackup";
            cbFRamBackup.TabIndex = 34;
            cbFRamBackup.Text = "Резервирование FRAM";
            cbFRamBackup.UseVisualStyleBackColor = true;
            cbFRamBackup.CheckedChanged += cbFRamBackup_CheckedChanged;
            // 
            // lblStackCaption
            // 
            lblStackCaption.AutoSize = true;
            lblStackCaption.Location = new System.Drawing.Point(12, 16);
            lblStackCaption.Name = "lblStackCaption";
            lblStackCaption.TabIndex = 0;
            lblStackCaption.Text = "Стек статических переменных функций (по результатам последней компиляции):";
            // 
            // dsbStack
            // 
            dsbStack.BarSize = 8192;
            dsbStack.Location = new System.Drawing.Point(12, 42);
            dsbStack.Name = "dsbStack";
            dsbStack.Size = new System.Drawing.Size(680, 26);
            dsbStack.TabIndex = 1;
            dsbStack.TextMode = ValneZo.Enums.SegmentTextMode.Percent;
            dsbStack.ZoneColors = new System.Drawing.Color[] { System.Drawing.Color.IndianRed, System.Drawing.Color.WhiteSmoke };
            // 
            // lblOverallStackSize
            // 
            lblOverallStackSize.AutoSize = true;
            lblOverallStackSize.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblOverallStackSize.Location = new System.Drawing.Point(12, 78);
            lblOverallStackSize.Name = "lblOverallStackSize";
            lblOverallStackSize.TabIndex = 2;
            lblOverallStackSize.Text = "Общий размер занятого стэка:";
            // 
            // lblMemoryEX
            // 
            lblMemoryEX.AutoSize = true;
            lblMemoryEX.Location = new System.Drawing.Point(12, 14);
            lblMemoryEX.Name = "lblMemoryEX";
            lblMemoryEX.TabIndex = 0;
            lblMemoryEX.Text = "Области памяти, доступные внешнему мастеру Modbus (регистры 4xxxx):";
            // 
            // treeViewMemoryEX
            // 
            treeViewMemoryEX.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            treeViewMemoryEX.BackColor = System.Drawing.SystemColors.Window;
            treeViewMemoryEX.Columns.Add(tcMemoryType);
            treeViewMemoryEX.Columns.Add(tcMemoryCount);
            treeViewMemoryEX.Columns.Add(tcMemorySize);
            treeViewMemoryEX.Columns.Add(tcMemoryRange);
            treeViewMemoryEX.GridLineStyle = Aga.Controls.Tree.GridLineStyle.HorizontalAndVertical;
            treeViewMemoryEX.Location = new System.Drawing.Point(12, 40);
            treeViewMemoryEX.Model = null;
            treeViewMemoryEX.Name = "treeViewMemoryEX";
            treeViewMemoryEX.NodeControls.Add(nodeMemoryType);
            treeViewMemoryEX.NodeControls.Add(nodeMemoryCount);
            treeViewMemoryEX.NodeControls.Add(nodeMemorySize);
            treeViewMemoryEX.NodeControls.Add(nodeMemoryRange);
            treeViewMemoryEX.Size = new System.Drawing.Size(688, 500);
            treeViewMemoryEX.TabIndex = 1;
            treeViewMemoryEX.UseColumns = true;
            // 
            // cbMemoryEXType
            // 
            cbMemoryEXType.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            cbMemoryEXType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbMemoryEXType.Items.AddRange(new object[] { "Char", "Uchar", "Short", "Ushort", "Int", "Uint", "Long", "Ulong", "Float", "Double", "Register", "FChar", "FUchar", "FShort", "FUshort", "FInt", "FUint", "FLong", "FUlong", "FFloat", "FDouble" });
            cbMemoryEXType.Location = new System.Drawing.Point(12, 552);
            cbMemoryEXType.Name = "cbMemoryEXType";
            cbMemoryEXType.Size = new System.Drawing.Size(140, 23);
            cbMemoryEXType.TabIndex = 2;
            // 
            // btnAddMemoryEX
            // 
            btnAddMemoryEX.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            btnAddMemoryEX.Location = new System.Drawing.Point(160, 551);
            btnAddMemoryEX.Name = "btnAddMemoryEX";
            btnAddMemoryEX.Size = new System.Drawing.Size(100, 26);
            btnAddMemoryEX.TabIndex = 3;
            btnAddMemoryEX.Text = "Добавить";
            btnAddMemoryEX.UseVisualStyleBackColor = true;
            btnAddMemoryEX.Click += btnAddMemoryEX_Click;
            // 
            // btnRemoveMemoryEX
            // 
            btnRemoveMemoryEX.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            btnRemoveMemoryEX.Location = new System.Drawing.Point(266, 551);
            btnRemoveMemoryEX.Name = "btnRemoveMemoryEX";
            btnRemoveMemoryEX.Size = new System.Drawing.Size(100, 26);
            btnRemoveMemoryEX.TabIndex = 4;
            btnRemoveMemoryEX.Text = "Удалить";
            btnRemoveMemoryEX.UseVisualStyleBackColor = true;
            btnRemoveMemoryEX.Click += btnRemoveMemoryEX_Click;
            // 
            // tcMemoryType
            // 
            tcMemoryType.Header = "Тип";
            tcMemoryType.SortOrder = System.Windows.Forms.SortOrder.None;
            tcMemoryType.TooltipText = null;
            tcMemoryType.Width = 110;
            // 
            // tcMemoryCount
            // 
            tcMemoryCount.Header = "Количество";
            tcMemoryCount.SortOrder = System.Windows.Forms.SortOrder.None;
            tcMemoryCount.TooltipText = null;
            tcMemoryCount.Width = 100;
            // 
            // tcMemorySize
            // 
            tcMemorySize.Header = "Размер, байт";
            tcMemorySize.SortOrder = System.Windows.Forms.SortOrder.None;
            tcMemorySize.TooltipText = null;
            tcMemorySize.Width = 100;
            // 
            // tcMemoryRange
            // 
            tcMemoryRange.Header = "Регистры Modbus";
            tcMemoryRange.SortOrder = System.Windows.Forms.SortOrder.None;
            tcMemoryRange.TooltipText = null;
            tcMemoryRange.Width = 200;
            // 
            // nodeMemoryType
            // 
            nodeMemoryType.DataPropertyName = "Region_Type";
            nodeMemoryType.IncrementalSearchEnabled = true;
            nodeMemoryType.LeftMargin = 3;
            nodeMemoryType.ParentColumn = tcMemoryType;
            // 
            // nodeMemoryCount
            // 
            nodeMemoryCount.DataPropertyName = "Region_Size";
            nodeMemoryCount.EditEnabled = true;
            nodeMemoryCount.EditOnClick = true;
            nodeMemoryCount.IncrementalSearchEnabled = true;
            nodeMemoryCount.LeftMargin = 3;
            nodeMemoryCount.ParentColumn = tcMemoryCount;
            // 
            // nodeMemorySize
            // 
            nodeMemorySize.DataPropertyName = "MemorySize";
            nodeMemorySize.IncrementalSearchEnabled = true;
            nodeMemorySize.LeftMargin = 3;
            nodeMemorySize.ParentColumn = tcMemorySize;
            // 
            // nodeMemoryRange
            // 
            nodeMemoryRange.DataPropertyName = "Diapazon";
            nodeMemoryRange.IncrementalSearchEnabled = true;
            nodeMemoryRange.LeftMargin = 3;
            nodeMemoryRange.ParentColumn = tcMemoryRange;
            // 
            // lblEvents
            // 
            lblEvents.AutoSize = true;
            lblEvents.Location = new System.Drawing.Point(12, 14);
            lblEvents.Name = "lblEvents";
            lblEvents.TabIndex = 0;
            lblEvents.Text = "Функции логики, вызываемые по событиям контроллера:";
            // 
            // cbIn1Events
            // 
            cbIn1Events.AutoSize = true;
            cbIn1Events.Location = new System.Drawing.Point(12, 46);
            cbIn1Events.Name = "cbIn1Events";
            cbIn1Events.TabIndex = 1;
            cbIn1Events.Text = "Вход 1";
            cbIn1Events.UseVisualStyleBackColor = true;
            cbIn1Events.CheckedChanged += cbIn1Events_CheckedChanged;
            // 
            // textBox2
            // 
            textBox2.Enabled = false;
            textBox2.Location = new System.Drawing.Point(110, 44);
            textBox2.Name = "textBox2";
            textBox2.ReadOnly = true;
            textBox2.Size = new System.Drawing.Size(520, 23);
            textBox2.TabIndex = 2;
            // 
            // button1
            // 
            button1.Enabled = false;
            button1.Location = new System.Drawing.Point(636, 43);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(40, 25);
            button1.TabIndex = 3;
            button1.Text = "...";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // cbIn2Events
            // 
            cbIn2Events.AutoSize = true;
            cbIn2Events.Location = new System.Drawing.Point(12, 80);
            cbIn2Events.Name = "cbIn2Events";
            cbIn2Events.TabIndex = 4;
            cbIn2Events.Text = "Вход 2";
            cbIn2Events.UseVisualStyleBackColor = true;
            cbIn2Events.CheckedChanged += cbIn2Events_CheckedChanged;
            // 
            // textBox1
            // 
            textBox1.Enabled = false;
            textBox1.Location = new System.Drawing.Point(110, 78);
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            textBox1.Size = new System.Drawing.Size(520, 23);
            textBox1.TabIndex = 5;
            // 
            // button2
            // 
            button2.Enabled = false;
            button2.Location = new System.Drawing.Point(636, 77);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(40, 25);
            button2.TabIndex = 6;
            button2.Text = "...";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // cbIn3Events
            // 
            cbIn3Events.AutoSize = true;
            cbIn3Events.Location = new System.Drawing.Point(12, 114);
            cbIn3Events.Name = "cbIn3Events";
            cbIn3Events.TabIndex = 7;
            cbIn3Events.Text = "Вход 3";
            cbIn3Events.UseVisualStyleBackColor = true;
            cbIn3Events.CheckedChanged += cbIn3Events_CheckedChanged;
            // 
            // textBox3
            // 
            textBox3.Enabled = false;
            textBox3.Location = new System.Drawing.Point(110, 112);
            textBox3.Name = "textBox3";
            textBox3.ReadOnly = true;
            textBox3.Size = new System.Drawing.Size(520, 23);
            textBox3.TabIndex = 8;
            // 
            // button3
            // 
            button3.Enabled = false;
            button3.Location = new System.Drawing.Point(636, 111);
            button3.Name = "button3";
            button3.Size = new System.Drawing.Size(40, 25);
            button3.TabIndex = 9;
            button3.Text = "...";
            button3.UseVisualStyleBackColor = true;
            button3.Click += button3_Click;
            // 
            // cbIn4Events
            // 
            cbIn4Events.AutoSize = true;
            cbIn4Events.Location = new System.Drawing.Point(12, 148);
            cbIn4Events.Name = "cbIn4Events";
            cbIn4Events.TabIndex = 10;
            cbIn4Events.Text = "Вход 4";
            cbIn4Events.UseVisualStyleBackColor = true;
            cbIn4Events.CheckedChanged += cbIn4Events_CheckedChanged;
            // 
            // textBox4
            // 
            textBox4.Enabled = false;
            textBox4.Location = new System.Drawing.Point(110, 146);
            textBox4.Name = "textBox4";
            textBox4.ReadOnly = true;
            textBox4.Size = new System.Drawing.Size(520, 23);
            textBox4.TabIndex = 11;
            // 
            // button4
            // 
            button4.Enabled = false;
            button4.Location = new System.Drawing.Point(636, 145);
            button4.Name = "button4";
            button4.Size = new System.Drawing.Size(40, 25);
            button4.TabIndex = 12;
            button4.Text = "...";
            button4.UseVisualStyleBackColor = true;
            button4.Click += button4_Click;
            // 
            // cbPSEvents
            // 
            cbPSEvents.AutoSize = true;
            cbPSEvents.Location = new System.Drawing.Point(12, 182);
            cbPSEvents.Name = "cbPSEvents";
            cbPSEvents.TabIndex = 13;
            cbPSEvents.Text = "Питание";
            cbPSEvents.UseVisualStyleBackColor = true;
            cbPSEvents.CheckedChanged += cbPSEvents_CheckedChanged;
            // 
            // textBox5
            // 
            textBox5.Enabled = false;
            textBox5.Location = new System.Drawing.Point(110, 180);
            textBox5.Name = "textBox5";
            textBox5.ReadOnly = true;
            textBox5.Size = new System.Drawing.Size(520, 23);
            textBox5.TabIndex = 14;
            // 
            // button5
            // 
            button5.Enabled = false;
            button5.Location = new System.Drawing.Point(636, 179);
            button5.Name = "button5";
            button5.Size = new System.Drawing.Size(40, 25);
            button5.TabIndex = 15;
            button5.Text = "...";
            button5.UseVisualStyleBackColor = true;
            button5.Click += button5_Click;
            // 
            // cbTimersEvents
            // 
            cbTimersEvents.AutoSize = true;
            cbTimersEvents.Location = new System.Drawing.Point(12, 216);
            cbTimersEvents.Name = "cbTimersEvents";
            cbTimersEvents.TabIndex = 16;
            cbTimersEvents.Text = "Таймеры";
            cbTimersEvents.UseVisualStyleBackColor = true;
            cbTimersEvents.CheckedChanged += cbTimersEvents_CheckedChanged;
            // 
            // textBox9
            // 
            textBox9.Enabled = false;
            textBox9.Location = new System.Drawing.Point(110, 214);
            textBox9.Name = "textBox9";
            textBox9.ReadOnly = true;
            textBox9.Size = new System.Drawing.Size(520, 23);
            textBox9.TabIndex = 17;
            // 
            // btnTimerEvents
            // 
            btnTimerEvents.Enabled = false;
            btnTimerEvents.Location = new System.Drawing.Point(636, 213);
            btnTimerEvents.Name = "btnTimerEvents";
            btnTimerEvents.Size = new System.Drawing.Size(40, 25);
            btnTimerEvents.TabIndex = 18;
            btnTimerEvents.Text = "...";
            btnTimerEvents.UseVisualStyleBackColor = true;
            btnTimerEvents.Click += btnTimerEvents_Click;
            // 
            // ProjectPropertiesWindow
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(900, 620);
            DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            TabText = "Свойства проекта";
            Text = "Свойства проекта";
            Controls.Add(tabControl1);
            Controls.Add(actualListView1);
            Name = "ProjectPropertiesWindow";
            Enter += ProjectPropertiesWindow_Enter;
            ((System.ComponentModel.ISupportInitialize)prMajorVer).EndInit();
            ((System.ComponentModel.ISupportInitialize)prMinorVer).EndInit();
            ((System.ComponentModel.ISupportInitialize)prPatchVer).EndInit();
            ((System.ComponentModel.ISupportInitialize)prBuildVer).EndInit();
            ((System.ComponentModel.ISupportInitialize)numAvailableMemory).EndInit();
            ((System.ComponentModel.ISupportInitialize)numCharCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUCharCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numShortCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUShortCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numIntCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numUIntCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numLongCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numULongCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFloatCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numDoubleCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numAvailableFRam).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFCharCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFUCharCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFShortCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFUShortCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFIntCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFUIntCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFLongCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFULongCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFFloatCount).EndInit();
            ((System.ComponentModel.ISupportInitialize)numFDoubleCount).EndInit();
            tabControl1.ResumeLayout(false);
            projectPropertiesTab.ResumeLayout(false);
            projectPropertiesTab.PerformLayout();
            compilerPropertiesTab.ResumeLayout(false);
            compilerPropertiesTab.PerformLayout();
            memoryPropertiesTab.ResumeLayout(false);
            memoryPropertiesTab.PerformLayout();
            pointersPropertiesTab.ResumeLayout(false);
            pointersPropertiesTab.PerformLayout();
            Exchange_Page.ResumeLayout(false);
            Exchange_Page.PerformLayout();
            eventsTab.ResumeLayout(false);
            eventsTab.PerformLayout();
            gbRam.ResumeLayout(false);
            gbRam.PerformLayout();
            gbFRam.ResumeLayout(false);
            gbFRam.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private ValneZo.ActualListView actualListView1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage projectPropertiesTab;
        private System.Windows.Forms.TabPage compilerPropertiesTab;
        private System.Windows.Forms.TabPage memoryPropertiesTab;
        private System.Windows.Forms.TabPage pointersPropertiesTab;
        private System.Windows.Forms.TabPage Exchange_Page;
        private System.Windows.Forms.TabPage eventsTab;
        private System.Windows.Forms.Label lblMajorVer;
        private System.Windows.Forms.NumericUpDown prMajorVer;
        private System.Windows.Forms.Label lblMinorVer;
        private System.Windows.Forms.NumericUpDown prMinorVer;
        private System.Windows.Forms.Label lblPatchVer;
        private System.Windows.Forms.NumericUpDown prPatchVer;
        private System.Windows.Forms.Label lblBuildVer;
        private System.Windows.Forms.NumericUpDown prBuildVer;
        private System.Windows.Forms.Label lblVerLabel;
        private System.Windows.Forms.TextBox prVerLabel;
        private System.Windows.Forms.CheckBox prBuildVerAutoincrement;
        private System.Windows.Forms.Label lblVersionCaption;
        private System.Windows.Forms.Label lblVersionName;
        private System.Windows.Forms.CheckBox cbSaveOutput;
        private System.Windows.Forms.CheckBox cbOutputVersioning;
        private System.Windows.Forms.Label lblOutputDir;
        private System.Windows.Forms.TextBox tbOutputDir;
        private System.Windows.Forms.CheckBox cbOptimizeCode;
        private System.Windows.Forms.Label lblOptimizationLevel;
        private System.Windows.Forms.ComboBox cbOptimizationLevel;
        private System.Windows.Forms.CheckBox cbCompressMath;
        private System.Windows.Forms.CheckBox cbDoNotIncludeFunctions;
        private System.Windows.Forms.GroupBox gbRam;
        private System.Windows.Forms.Label lblAvailableMemory;
        private System.Windows.Forms.NumericUpDown numAvailableMemory;
        private ValneZo.DataSegmentBar dsbRam;
        private System.Windows.Forms.Label lblCharType;
        private System.Windows.Forms.NumericUpDown numCharCount;
        private System.Windows.Forms.Label lblCharSize;
        private System.Windows.Forms.Label lblUCharType;
        private System.Windows.Forms.NumericUpDown numUCharCount;
        private System.Windows.Forms.Label lblUCharSize;
        private System.Windows.Forms.Label lblShortType;
        private System.Windows.Forms.NumericUpDown numShortCount;
        private System.Windows.Forms.Label lblShortSize;
        private System.Windows.Forms.Label lblUShortType;
        private System.Windows.Forms.NumericUpDown numUShortCount;
        private System.Windows.Forms.Label lblUShortSize;
        private System.Windows.Forms.Label lblIntType;
        private System.Windows.Forms.NumericUpDown numIntCount;
        private System.Windows.Forms.Label lblIntSize;
        private System.Windows.Forms.Label lblUIntType;
        private System.Windows.Forms.NumericUpDown numUIntCount;
        private System.Windows.Forms.Label lblUIntSize;
        private System.Windows.Forms.Label lblLongType;
        private System.Windows.Forms.NumericUpDown numLongCount;
        private System.Windows.Forms.Label lblLongSize;
        private System.Windows.Forms.Label lblULongType;
        private System.Windows.Forms.NumericUpDown numULongCount;
        private System.Windows.Forms.Label lblULongSize;
        private System.Windows.Forms.Label lblFloatType;
        private System.Windows.Forms.NumericUpDown numFloatCount;
        private System.Windows.Forms.Label lblFloatSize;
        private System.Windows.Forms.Label lblDoubleType;
        private System.Windows.Forms.NumericUpDown numDoubleCount;
        private System.Windows.Forms.Label lblDoubleSize;
        private System.Windows.Forms.Label lblOverallRAMSize;
        private System.Windows.Forms.GroupBox gbFRam;
        private System.Windows.Forms.Label lblAvailableFRam;
        private System.Windows.Forms.NumericUpDown numAvailableFRam;
        private ValneZo.DataSegmentBar dsbFRam;
        private System.Windows.Forms.Label lblFCharType;
        private System.Windows.Forms.NumericUpDown numFCharCount;
        private System.Windows.Forms.Label lblFCharSize;
        private System.Windows.Forms.Label lblFUCharType;
        private System.Windows.Forms.NumericUpDown numFUCharCount;
        private System.Windows.Forms.Label lblFUCharSize;
        private System.Windows.Forms.Label lblFShortType;
        private System.Windows.Forms.NumericUpDown numFShortCount;
        private System.Windows.Forms.Label lblFShortSize;
        private System.Windows.Forms.Label lblFUShortType;
        private System.Windows.Forms.NumericUpDown numFUShortCount;
        private System.Windows.Forms.Label lblFUShortSize;
        private System.Windows.Forms.Label lblFIntType;
        private System.Windows.Forms.NumericUpDown numFIntCount;
        private System.Windows.Forms.Label lblFIntSize;
        private System.Windows.Forms.Label lblFUIntType;
        private System.Windows.Forms.NumericUpDown numFUIntCount;
        private System.Windows.Forms.Label lblFUIntSize;
        private System.Windows.Forms.Label lblFLongType;
        private System.Windows.Forms.NumericUpDown numFLongCount;
        private System.Windows.Forms.Label lblFLongSize;
        private System.Windows.Forms.Label lblFULongType;
        private System.Windows.Forms.NumericUpDown numFULongCount;
        private System.Windows.Forms.Label lblFULongSize;
        private System.Windows.Forms.Label lblFFloatType;
        private System.Windows.Forms.NumericUpDown numFFloatCount;
        private System.Windows.Forms.Label lblFFloatSize;
        private System.Windows.Forms.Label lblFDoubleType;
        private System.Windows.Forms.NumericUpDown numFDoubleCount;
        private System.Windows.Forms.Label lblFDoubleSize;
        private System.Windows.Forms.Label lblOverallFRAMSize;
        private System.Windows.Forms.CheckBox cbFRamBackup;
        private System.Windows.Forms.Label lblStackCaption;
        private ValneZo.DataSegmentBar dsbStack;
        private System.Windows.Forms.Label lblOverallStackSize;
        private System.Windows.Forms.Label lblMemoryEX;
        private Aga.Controls.Tree.TreeViewAdv treeViewMemoryEX;
        private System.Windows.Forms.ComboBox cbMemoryEXType;
        private System.Windows.Forms.Button btnAddMemoryEX;
        private System.Windows.Forms.Button btnRemoveMemoryEX;
        private Aga.Controls.Tree.TreeColumn tcMemoryType;
        private Aga.Controls.Tree.TreeColumn tcMemoryCount;
        private Aga.Controls.Tree.TreeColumn tcMemorySize;
        private Aga.Controls.Tree.TreeColumn tcMemoryRange;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeMemoryType;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeMemoryCount;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeMemorySize;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeMemoryRange;
        private System.Windows.Forms.Label lblEvents;
        private System.Windows.Forms.CheckBox cbIn1Events;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox cbIn2Events;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox cbIn3Events;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.CheckBox cbIn4Events;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.CheckBox cbPSEvents;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.CheckBox cbTimersEvents;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.Button btnTimerEvents;
    }
}
