/*
 * A read runs on a background task that queries each value in turn, then refills the two-column
 * grid on the UI thread in one pass. Writes also run on a task and report through the status
 * label. Each button first checks the link: the first TCP client's status when TCP is enabled in
 * the settings, otherwise whether the serial port exists and is open.
 */
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Utils;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // Device diagnostics: the link and the controller's identity (revisions, processor, firmware date, serial number,
    // production date) read through MainForm's Exchange_Inst; the serial number and production date can be written.
    public class ExchangeWindow : Dock.ToolWindow
    {
        public MainForm Parent_form;
        private IContainer components;
        private DataGridView dgvInfo;
        private TextBox tbSerialNumber;
        private TextBox tbDatePR;
        private Button btRead;
        private Button btWriteSerial;
        private Button btWriteDate;
        private Label lStatus;

        public ExchangeWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Looked up through Parent_form on each use, so Parent_form must be set before any button
        /// is pressed.
        /// </summary>
        private Classes.Exchange.Exchange Exchange => this.Parent_form.Exchange_Inst;

        private bool LinkOk()
        {
            return SettingsReader.Settings.EnableTCP
                ? Classes.Exchange.Exchange.client_status[0]
                : this.Exchange.SerialPort != null && this.Exchange.SerialPort.IsOpen;
        }

        private void SetStatus(string text)
        {
            this.InvokeIfRequired(() => this.lStatus.Text = text);
        }

        private void btRead_Click(object sender, EventArgs e)
        {
            if (!this.LinkOk())
            {
                this.SetStatus("Нет связи с контроллером");
                return;
            }
            // Disabled until the grid is refilled, so polls cannot overlap.
            this.btRead.Enabled = false;
            this.SetStatus("Опрос устройства...");
            Task.Factory.StartNew(() =>
            {
                Classes.Exchange.Exchange ex = this.Exchange;
                // Negative getter results show as "N/A"; for example, -1 gives "N/A" and 3 gives
                // "3".
                string Number(int value) => value < 0 ? "N/A" : value.ToString();
                // The date length is asked for first. A size of zero or less skips the date read
                // and shows N/A. Trailing NUL characters of the fixed-size text fields are
                // trimmed.
                int dateSize = ex.Get_DateCompileSize();
                var rows = new List<string[]>
                {
                    new[] { "Связь", Classes.Modbus.GetExchangeStatus(ex.SerialPort, SettingsReader.Settings.EnableTCP, 0) ? "есть" : "ошибка обмена" },
                    new[] { "Ревизия ПО", Number(ex.Get_Revision()) },
                    new[] { "Ревизия платы", Number(ex.Get_Revision_Board()) },
                    new[] { "Тип процессора", Number(ex.Get_ProcessorType()) },
                    new[] { "Дата сборки ПО", dateSize > 0 ? ex.Get_DateCompile((ushort)dateSize).TrimEnd('\0') : "N/A" },
                    new[] { "Серийный номер", ex.Get_SerialNumber() },
                    new[] { "Дата производства", ex.Get_DatePR().TrimEnd('\0') },
                };
                // All rows are built off the UI thread, then the grid is cleared and filled in one
                // step.
                this.InvokeIfRequired(() =>
                {
                    this.dgvInfo.Rows.Clear();
                    foreach (string[] row in rows)
                        this.dgvInfo.Rows.Add(row);
                    this.btRead.Enabled = true;
                    this.lStatus.Text = "Опрос завершён";
                });
            });
        }

        private void Write(string what, Func<int> write)
        {
            if (!this.LinkOk())
            {
                this.SetStatus("Нет связи с контроллером");
                return;
            }
            // The write delegate runs on the task. A result of 1 counts as written, and anything
            // else as a write error.
            Task.Factory.StartNew(() => this.SetStatus(write() == 1 ? what + ": записано" : what + ": ошибка записи"));
        }

        private void btWriteSerial_Click(object sender, EventArgs e)
        {
            // The text is captured on the UI thread before the task runs.
            string serial = this.tbSerialNumber.Text;
            this.Write("Серийный номер", () => this.Exchange.Set_SerialNumber(serial));
        }

        private void btWriteDate_Click(object sender, EventArgs e)
        {
            // The date is padded with spaces to six characters, so "123" becomes "123   ".
            // MaxLength 6 keeps it at exactly six.
            string date = this.tbDatePR.Text.PadRight(6);
            this.Write("Дата производства", () => this.Exchange.Set_DatePR(date));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is read-only with no new-row line, so after a poll it holds exactly the seven
        /// rows built in btRead_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvInfo = new DataGridView();
            this.tbSerialNumber = new TextBox() { Name = "tbSerialNumber", MaxLength = 18, Location = new Point(160, 224), Width = 150 };
            this.tbDatePR = new TextBox() { Name = "tbDatePR", MaxLength = 6, Location = new Point(160, 254), Width = 150 };
            this.btRead = new Button() { Name = "btRead", Text = "Опросить", Location = new Point(8, 190), Size = new Size(110, 26) };
            this.btWriteSerial = new Button() { Name = "btWriteSerial", Text = "Записать", Location = new Point(318, 222), Size = new Size(90, 26) };
            this.btWriteDate = new Button() { Name = "btWriteDate", Text = "Записать", Location = new Point(318, 252), Size = new Size(90, 26) };
            this.lStatus = new Label() { Name = "lStatus", AutoSize = true, Location = new Point(128, 196) };
            ((ISupportInitialize)this.dgvInfo).BeginInit();
            this.SuspendLayout();
            this.dgvInfo.AllowUserToAddRows = false;
            this.dgvInfo.AllowUserToDeleteRows = false;
            this.dgvInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvInfo.ColumnCount = 2;
            this.dgvInfo.Columns[0].HeaderText = "Параметр";
            this.dgvInfo.Columns[1].HeaderText = "Значение";
            this.dgvInfo.Location = new Point(8, 8);
            this.dgvInfo.Name = "dgvInfo";
            this.dgvInfo.ReadOnly = true;
            this.dgvInfo.RowHeadersVisible = false;
            this.dgvInfo.Size = new Size(400, 176);
            this.dgvInfo.TabIndex = 0;
            this.btRead.Click += this.btRead_Click;
            this.btWriteSerial.Click += this.btWriteSerial_Click;
            this.btWriteDate.Click += this.btWriteDate_Click;
            this.ClientSize = new Size(416, 286);
            this.Controls.Add(this.dgvInfo);
            this.Controls.Add(this.btRead);
            this.Controls.Add(this.lStatus);
            this.Controls.Add(new Label() { Text = "Серийный номер", AutoSize = true, Location = new Point(8, 228) });
            this.Controls.Add(this.tbSerialNumber);
            this.Controls.Add(this.btWriteSerial);
            this.Controls.Add(new Label() { Text = "Дата производства", AutoSize = true, Location = new Point(8, 258) });
            this.Controls.Add(this.tbDatePR);
            this.Controls.Add(this.btWriteDate);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            this.Name = nameof(ExchangeWindow);
            this.ShowHint = DockState.Float;
            this.TabText = "Диагностика устройств";
            this.Text = "Диагностика устройств";
            ((ISupportInitialize)this.dgvInfo).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
