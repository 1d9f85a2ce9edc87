/*
 * Shows per-doser settings in a two-column tree and exchanges them with the device's Modbus
 * registers. UpdateTreeView builds one branch per doser with ten labelled rows. Each value column
 * control shows its editor only on the row whose label it matches. Read and Write first check that
 * the TCP client or serial port is up. They then loop over MainForm.doserDatas on a background
 * task, moving each field to or from registers at a fixed base plus 40 per doser, with retries and
 * a status-bar message for every field.
 */
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Newtonsoft.Json;
using System.Text;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Utils;
using WeifenLuo.WinFormsUI.Docking;
using static Calbedor.Net.Classes.Exchange.Exchange;

namespace Calbedor.Net.Forms
{
    public partial class DoserSettings : Dock.ToolWindow
    {
        /// <summary>
        /// Owner form; UpdateTreeView asks it for the number of dosers to list.
        /// </summary>
        private readonly MainForm _mainForm;

        public DoserSettings(MainForm mainForm)
        {
            // Must run first: the node controls subscribed to below are created in
            // InitializeComponent.
            InitializeComponent();
            _mainForm = mainForm;

            // Every value control sits in the same "Значение" column, so each one hides itself
            // unless the row's Tag string equals its own label. That leaves one editor per row.
            // These literals must match the labels passed to DoserSettingsTreeNode in
            // UpdateTreeView character for character, or the row shows no editor.
            nodePauOut.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Пауза выгрузки, сек";
            nodePauIn.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Пауза загрузки, сек";
            // The doser-type combo is tied to the row labelled "Настройка Дозаторов", which is
            // also the form's caption text.
            nodeDozType.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Настройка Дозаторов";


            nodeLcdDot.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Положение точки";
            nodeMd.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Масса дозатора";
            nodeVd.IsVisibleValueNeeded +=
                           (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Ёмкость дозатора";
            nodeZero.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Уход нуля, %";
            nodeEmpty.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Дозатор пустой x 0.1, %";
            nodeAdr04.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Адрес ЕТ-04";
            nodeCan04.IsVisibleValueNeeded +=
                (s, e) => e.Value =
                           e.Node.Tag.ToString() == "Канал ЕТ-04";
            // The model starts empty; UpdateTreeView fills it later, reaching it through
            // treeViewAdv1.Model.
            TreeModel model = new();

            treeViewAdv1.Model = model;

            treeViewAdv1.BeginUpdate();

            // The combo entries are the enum descriptions in enum declaration order, so position N
            // in the list matches the Nth declared value.
            foreach (var itm in Enum.GetValues(typeof(DozType)))
            {

                nodeDozType.DropDownItems.Add(((DozType)itm).GetDescription());
            }
            foreach (var itm in Enum.GetValues(typeof(LcdDot)))
            {

                nodeLcdDot.DropDownItems.Add(((LcdDot)itm).GetDescription());
            }
            treeViewAdv1.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the whole tree from scratch under one BeginUpdate/EndUpdate pair. A count of
        /// zero leaves only the "Дозаторы" root.
        /// </summary>
        public void UpdateTreeView()
        {
            treeViewAdv1.BeginUpdate();
            // Selecting everything and then clearing the selection drops every selected node
            // before the nodes are removed from the model.
            treeViewAdv1.SelectAllNodes();
            treeViewAdv1.ClearSelection();
            var model = (TreeModel)treeViewAdv1.Model;
            model.Nodes.Clear();
            Aga.Controls.Tree.Node root = new Aga.Controls.Tree.Node("Дозаторы");
            model.Nodes.Add(root);
            // The branch count comes from Get_DoserCount. The read and write handlers loop over
            // MainForm.doserDatas.Count instead.
            for (int ind = 0; ind < _mainForm.Get_DoserCount(); ind++)
            {
                // Branch captions are zero-based ("Дозатор #0"), while status messages use ind +
                // 1, so the first doser is "Дозатор 1" there.
                var des = new Aga.Controls.Tree.Node($"Дозатор #{ind}");
                // Each DoserSettingsTreeNode carries its label and doser index. The label decides
                // which editor appears, through the handlers in the constructor.
                des.Nodes.Add(new DoserSettingsTreeNode("Настройка Дозаторов", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Положение точки", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Масса дозатора", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Ёмкость дозатора", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Пауза загрузки, сек", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Пауза выгрузки, сек", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Уход нуля, %", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Дозатор пустой x 0.1, %", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Адрес ЕТ-04", ind));
                des.Nodes.Add(new DoserSettingsTreeNode("Канал ЕТ-04", ind));
                root.Nodes.Add(des);
            }
            treeViewAdv1.EndUpdate();
        }

        /// <summary>
        /// Called from the background read task, so the expand is marshalled onto the UI thread
        /// with Invoke.
        /// </summary>
        private void expand()
        {
            Invoke(new Action(() => { treeViewAdv1.ExpandAll(); }));
        }

        /// <summary>
        /// Reads seven fields per doser into MainForm.doserDatas. The order is load pause, unload
        /// pause, capacity, mass, zero drift, empty level, then decimal point.
        /// </summary>
        private void Read_BT_Click(object sender, EventArgs e)
        {
            // Over TCP the first client_status flag must be set; otherwise the serial port must be
            // open. If not, the click does nothing.
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!client_status[0])
                    return;
            }
            else
            {
                if (!Program.MainForm.Exchange_Inst.SerialPort.IsOpen)
                    return;
            }
            // Collapsed before the read starts; the finally block of the task expands it again.
            treeViewAdv1.CollapseAll();
            Task.Factory.StartNew(() =>
            {
                // attempt counts tries for the current field and is reset before each field.
                int ret, attempt = 0;
                ushort[] Buf = new ushort[1];
                try
                {


                    // Doser ind uses registers at base + 40 * ind. For example, ind = 2 reads the
                    // load pause from 3911 + 80 = 3991.
                    for (int ind = 0; ind < MainForm.doserDatas.Count; ind++)
                    {
                        attempt = 0;
                        do
                        {
                            // One 16-bit register is requested (count 1). ret == 1 is treated as
                            // success.
                            ret = Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out Buf, (ushort)(3911 + (UInt16)(40 * ind)), 1, false, true);
                            if (ret == 1)  //всё норм
                            {
                                attempt = 0;
                                byte[] word_byte = new byte[2];
                                // The ushort array is copied byte for byte. BitConverter then
                                // reads those bytes in the machine's byte order as a signed 16-bit
                                // value.
                                Buffer.BlockCopy(Buf, 0, word_byte, 0, 2);
                                MainForm.doserDatas[ind].PauIn = (decimal)BitConverter.ToInt16(word_byte, 0);
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза загрузки прочитана");
                                break;
                            }
                        } while (attempt++ <= 10); 
                        // On success attempt was set to 0 before break, so only 12 failed tries
                        // reach this message. The loop then moves on to the next field rather than
                        // stopping.
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза загрузки Ошибка");

                        attempt = 0;
                        do
                        {
                            ret = Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out Buf, (ushort)(3910 + (UInt16)(40 * ind)), 1, false, true);
                            if (ret == 1)  //всё норм
                            {
                                attempt = 0;
                                byte[] word_byte = new byte[2];
                                Buffer.BlockCopy(Buf, 0, word_byte, 0, 2);
                                MainForm.doserDatas[ind].PauOut = (decimal)BitConverter.ToInt16(word_byte, 0);
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза выгрузки прочитана");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза выгрузки Ошибка");

                        attempt = 0;
                        do
                        {
                            // Capacity spans two registers (3908 and 3909 for doser 0), read
                            // together as count 2.
                            ret = Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out Buf, (ushort)(3908 + (UInt16)(40 * ind)), 2, false, true);
                            if (ret == 1)  //всё норм
                            {
                                attempt = 0;
                                byte[] word_byte = new byte[4];
                                // The two words are joined in array order into four bytes and read
                                // as a float in machine byte order. The float is then widened to
                                // decimal.
                                Buffer.BlockCopy(Buf, 0, word_byte, 0, 4);
                                MainForm.doserDatas[ind].Vd = (decimal)BitConverter.ToSingle(word_byte, 0);
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Емкость прочитана");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Емкость Ошибка");


                        attempt = 0;
                        do
                        {
                            // Doser mass also spans two registers, 3906–3907 plus the doser
                            // offset, and is decoded as a float like capacity.
                            ret = Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out Buf, (ushort)(3906 + (UInt16)(40 * ind)), 2, false, true);
                            if (ret == 1)  //всё норм
                            {
                                attempt = 0;
                                byte[] word_byte = new byte[4];
                                Buffer.BlockCopy(Buf, 0, word_byte, 0, 4);
                                MainForm.doserDatas[ind].Md = (decimal)BitConverter.ToSingle(word_byte, 0);
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Масса дозатора прочитана");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Масса дозатора Ошибка");

                        attempt = 0;
                        do
                        {
                            ret = Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out Buf, (ushort)(3912 + (UInt16)(40 * ind)), 1, false, true);
                            if (ret == 1)  //всё норм
                            {
                                attempt = 0;
                                byte[] word_byte = new byte[2];
                                Buffer.BlockCopy(Buf, 0, word_byte, 0, 2);
                                MainForm.doserDatas[ind].Zero = (decimal)BitConverter.ToInt16(word_byte, 0);
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Уход нуля прочитан");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Уход нуля Ошибка");

                        attempt = 0;
                        do
                        {
                            ret = Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out Buf, (ushort)(3913 + (UInt16)(40 * ind)), 1, false, true);
                            if (ret == 1)  //всё норм
                            {
                                attempt = 0;
                                byte[] word_byte = new byte[2];
                                Buffer.BlockCopy(Buf, 0, word_byte, 0, 2);
                                MainForm.doserDatas[ind].Empty = (decimal)BitConverter.ToInt16(word_byte, 0);
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Дозатор пустой прочитан");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Дозатор пустой Ошибка");


                        attempt = 0;
                        do
                        {
                            // The decimal point position is one register at offset 1 of the
                            // doser's block. It is truncated to a byte when stored.
                            ret = Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out Buf, (ushort)(3901 + (UInt16)(40 * ind)), 1, false, true);
                            if (ret == 1)  //всё норм
                            {
                                attempt = 0;
                                byte[] word_byte = new byte[2];
                                Buffer.BlockCopy(Buf, 0, word_byte, 0, 2);
                                MainForm.doserDatas[ind].LCD_Dot = (byte)BitConverter.ToInt16(word_byte, 0);
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Десятичная точка прочитана");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Десятичная точка Ошибка");
                    }
                }
                catch
                {
                    return;
                }
                finally
                {
                    // Runs on success or after an exception, so the tree collapsed at the start is
                    // always reopened.
                    expand();
                }
            });

        }

        /// <summary>
        /// Sends six fields per doser from MainForm.doserDatas: decimal point, capacity, load
        /// pause, unload pause, zero drift, then empty level. It does not collapse or expand the
        /// tree.
        /// </summary>
        private void Write_Bt_Click(object sender, EventArgs e)
        {
            // Same connection check as the read handler.
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!client_status[0])
                    return;
            }
            else
            {
                if (!Program.MainForm.Exchange_Inst.SerialPort.IsOpen)
                    return;
            }
            Task.Factory.StartNew(() =>
            {
                // attempt is declared once and reset to 0 only after a successful send.
                int ret, attempt = 0;
                try
                {

                    for (int ind = 0; ind < MainForm.doserDatas.Count; ind++)
                    {
                        do
                        {
                            ushort[] Buf = new ushort[1];
                            // Convert.ToInt16 rounds the decimal to the nearest integer, with
                            // halves going to the even value. A value outside the Int16 range
                            // throws, and the catch then ends the whole write.
                            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToInt16(MainForm.doserDatas[ind].LCD_Dot)), 0, Buf, 0, 2);
                            // The register address uses the same base + 40 * ind layout as the
                            // read, so each write goes to the register its field was read from.
                            ret = Classes.Modbus.SetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, ref Buf, 0, (ushort)(3901 + ((ushort)(ind * 40))), 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Десятичная точка отправлена");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Десятичная точка Ошибка");

                        do
                        {
                            ushort[] Buf1 = new ushort[2];
                            // Capacity is narrowed from decimal to float, and its four bytes are
                            // split across two registers. This mirrors how the read joins them.
                            Buffer.BlockCopy(BitConverter.GetBytes((float)MainForm.doserDatas[ind].Vd), 0, Buf1, 0, 4);
                            ret = Classes.Modbus.SetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, ref Buf1, 0, (ushort)(3908 + ((ushort)(ind * 40))), 2, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Емкость дозатора отправлена");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Емкость дозатора Ошибка");


                        do
                        {
                            ushort[] Buf1 = new ushort[1];
                            // The load pause goes to 3911 + 40 * ind, the register the read
                            // handler takes PauIn from.
                            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToInt16(MainForm.doserDatas[ind].PauIn)), 0, Buf1, 0, 2);
                            ret = Classes.Modbus.SetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, ref Buf1, 0, (ushort)(3911 + ((ushort)(ind * 40))), 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза загруки отправлена");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза загруки Ошибка");

                        do
                        {
                            ushort[] Buf1 = new ushort[1];
                            // The unload pause goes to 3910 + 40 * ind, matching PauOut in the
                            // read.
                            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToInt16(MainForm.doserDatas[ind].PauOut)), 0, Buf1, 0, 2);
                            ret = Classes.Modbus.SetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, ref Buf1, 0, (ushort)(3910 + ((ushort)(ind * 40))), 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза выгрузки отправлена");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Пауза выгрузки Ошибка");

                        do
                        {
                            ushort[] Buf1 = new ushort[1];
                            // Zero drift goes to register 3912 + 40 * ind.
                            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToInt16(MainForm.doserDatas[ind].Zero)), 0, Buf1, 0, 2);
                            ret = Classes.Modbus.SetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, ref Buf1, 0, (ushort)(3912 + ((ushort)(ind * 40))), 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Уход нуля отправлен");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Уход нуля Ошибка");

                        do
                        {
                            ushort[] Buf1 = new ushort[1];
                            // The empty level goes to register 3913 + 40 * ind, the last field
                            // sent for each doser.
                            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToInt16(MainForm.doserDatas[ind].Empty)), 0, Buf1, 0, 2);
                            ret = Classes.Modbus.SetRegister(Program.MainForm.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, ref Buf1, 0, (ushort)(3913 + ((ushort)(ind * 40))), 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Program.MainForm.set_status_text($"Дозатор {ind + 1} Дозатор пустой отправлен");
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 10)
                            Program.MainForm.set_status_text($"Дозатор {ind + 1} Дозатор пустой Ошибка");
                    }
                }
                catch (Exception)
                {
                    return;
                }
            });
        }
        /// <summary>
        /// With no node selected, the whole tree is expanded; otherwise only the selected node and
        /// everything under it.
        /// </summary>
        private void Expand_Bt_Click(object sender, EventArgs e)
        {
            if (treeViewAdv1.SelectedNode == null)
            {
                treeViewAdv1.ExpandAll();
                return;
            }
            treeViewAdv1.SelectedNode.ExpandAll();
        }

        /// <summary>
        /// Collapses the selected node's subtree, or the whole tree when nothing is selected.
        /// </summary>
        private void Colapse_Bt_Click(object sender, EventArgs e)
        {
            if (treeViewAdv1.SelectedNode == null)
            {
                treeViewAdv1.CollapseAll();
                return;
            }
            treeViewAdv1.SelectedNode.CollapseAll();
        }
    }
}
