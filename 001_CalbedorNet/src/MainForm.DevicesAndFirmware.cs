/*
 * Handles the main form's menu and toolbar actions for editing, controller setup and device
 * maintenance. It re-indents brace code in the active editor, copies m_CSetting into the
 * controller setup dialog, and opens tool windows, creating them again once disposed. The actions
 * that talk to the controller all go through Exchange_Inst: firmware update, FRAM clearing and
 * writing the program text. Long steps run on background tasks and report back through status
 * helpers or Invoke. The firmware path depends on the processor type the controller reports. Type
 * 1 parses a hex text file and uploads it directly; any other type writes a script and runs an
 * external scripter executable, then reads its log files.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Takes the text of the active editor or logic document and puts every brace on its own line.
    /// It then indents each line by four spaces per open brace and writes the result back to the
    /// same kind of window. If neither window type is active, the text stays empty and nothing is
    /// written back.
    /// </summary>
    private void исправитьТабуляциюlogicToolStripMenuItem_Click(object sender, EventArgs e)
    {
      string text = "";
      if (Main_DockPanel.ActiveDocumentPane.ActiveContent is Forms.TextEditorWindow textEditorWindow)
        text = textEditorWindow.TextBox.Text;
      else if (Main_DockPanel.ActiveDocumentPane.ActiveContent is Forms.LogicDoc logicDoc)
        text = logicDoc.LogicCodeTextBox.Text;

      // Converts all line ends to a bare newline first, so the brace patterns and the later split
      // only have one kind of line break to handle.
      text = text.Replace("\r\n", "\n");
      // Adds a line break before a closing brace unless only whitespace comes before it on its
      // line.
      text = Regex.Replace(text, "(?<!\\s)(.*?)}()", "$1\n}$2", RegexOptions.Compiled | RegexOptions.ECMAScript);
      // Adds a line break after a closing brace unless a newline already follows it. The next two
      // patterns do the same for opening braces, in the reverse order.
      text = Regex.Replace(text, "()}(.*?)(?!\\n)", "$1}\n$2", RegexOptions.Compiled | RegexOptions.ECMAScript);
      text = Regex.Replace(text, "(){(.*?)(?!\\n)", "$1{\n$2", RegexOptions.Compiled | RegexOptions.ECMAScript);
      text = Regex.Replace(text, "(?<!\\s)(.*?){()", "$1\n{$2", RegexOptions.Compiled | RegexOptions.ECMAScript);
      string[] array = Regex.Split(text, "\r\n|\r|\n");
      int num = 0;
      for (int i = 0; i < array.Length; i++)
      {
        string text2 = array[i];
        text2 = text2.Trim();
        // Closing braces lower the depth before padding, so a '}' line lines up with its matching
        // '{'. For example, "if (a)", "{", "x;", "}" get depths 0, 0, 1 and 0, giving "    x;" for
        // the third line.
        num -= text2.Count((char x) => x == '}');
        try
        {
          // PadLeft throws when the width is below the line length, which happens when unmatched
          // '}' drive the depth negative. The catch then leaves the original, untrimmed line in
          // place.
          array[i] = text2.PadLeft(num * 4 + text2.Length, ' ');
        }
        catch
        {
        }
        // Opening braces raise the depth only after padding, so a '{' line stays at the outer
        // level and the lines after it move in.
        num += text2.Count((char x) => x == '{');
      }

      if (Main_DockPanel.ActiveDocumentPane.ActiveContent is Forms.TextEditorWindow textEditorWindow2)
        textEditorWindow2.TextBox.Text = string.Join(Environment.NewLine, array);
      else if (Main_DockPanel.ActiveDocumentPane.ActiveContent is Forms.LogicDoc logicDoc2)
        logicDoc2.LogicCodeTextBox.Text = string.Join(Environment.NewLine, array);
    }

    /// <summary>
    /// Fills the controller setup dialog from m_CSetting. Combo indexes are taken straight from
    /// stored values, so a value outside a list's item range makes SelectedIndex throw. The timeout
    /// and speed arrays need at least five entries, and Controller_IP needs four.
    /// </summary>
    private void Update_FCsettings()
    {
      ((ListControl)m_csetup.cbPort_ET_04).SelectedIndex = (int)m_CSetting.Controller_ET_Port;
      ((ListControl)m_csetup.cbPort_PC).SelectedIndex = (int)m_CSetting.Controller_Uart_Port;
      m_csetup.nUD_Addr.Value = m_CSetting.Controller_Address;
      m_csetup.nUP_Uart_T_1.Value = m_CSetting.Controller_Uart_TimeOut[0];
      m_csetup.nUP_Uart_T_2.Value = m_CSetting.Controller_Uart_TimeOut[1];
      m_csetup.nUP_Uart_T_3.Value = m_CSetting.Controller_Uart_TimeOut[2];
      m_csetup.nUP_Uart_T_4.Value = m_CSetting.Controller_Uart_TimeOut[3];
      m_csetup.nUP_Uart_T_5.Value = m_CSetting.Controller_Uart_TimeOut[4];
      ((ListControl)m_csetup.cbSpeed_1).SelectedIndex = m_CSetting.Controller_UartSpeed[0];
      ((ListControl)m_csetup.cbSpeed_2).SelectedIndex = m_CSetting.Controller_UartSpeed[1];
      ((ListControl)m_csetup.cbSpeed_3).SelectedIndex = m_CSetting.Controller_UartSpeed[2];
      ((ListControl)m_csetup.cbSpeed_4).SelectedIndex = m_CSetting.Controller_UartSpeed[3];
      ((ListControl)m_csetup.cbSpeed_5).SelectedIndex = m_CSetting.Controller_UartSpeed[4];
      ((Control)m_csetup.tbB1).Text = Convert.ToString(m_CSetting.Controller_IP[0]);
      ((Control)m_csetup.tbB2).Text = Convert.ToString(m_CSetting.Controller_IP[1]);
      ((Control)m_csetup.tbB3).Text = Convert.ToString(m_CSetting.Controller_IP[2]);
      ((Control)m_csetup.tbB4).Text = Convert.ToString(m_CSetting.Controller_IP[3]);
      m_csetup.nUP_TCP_T.Value = m_CSetting.Controller_TCP_TimeOut;
      ((ListControl)m_csetup.cb_ET_Version).SelectedIndex = m_CSetting.ET_81Version;
      ((ListControl)m_csetup.et_04_REG_Count).SelectedIndex = m_CSetting.et_04_REG_Count;
      ((ListControl)m_csetup.doz_pause_en).SelectedIndex = m_CSetting.doz_pause_en;
      m_csetup.nUP_Exchange_ST_Addr.Value = m_CSetting.exchange_st_addr;
      m_csetup.nUP_TimeOutInput.Value = m_CSetting.TimeOutInput;
      // A main period outside 5..200 is reset to 5 in both the dialog and the stored setting. For
      // example, 250 becomes 5, while 200 is kept.
      if (m_CSetting.Main_Period < 5 || m_CSetting.Main_Period > 200)
      {
        m_csetup.nUP_Main_Period.Value = 5m;
        m_CSetting.Main_Period = 5;
      }
      else
      {
        m_csetup.nUP_Main_Period.Value = m_CSetting.Main_Period;
      }

      // Bits 0..3 of interupts_en drive the four channel boxes. For example, a value of 5 (binary
      // 0101) checks CH_1A and CH_2A only.
      if ((m_CSetting.interupts_en & 1) != 0) m_csetup.CH_1A.Checked = true;
      else m_csetup.CH_1A.Checked = false;

      if ((m_CSetting.interupts_en & 2) != 0) m_csetup.CH_1B.Checked = true;
      else m_csetup.CH_1B.Checked = false;

      if ((m_CSetting.interupts_en & 4) != 0) m_csetup.CH_2A.Checked = true;
      else m_csetup.CH_2A.Checked = false;

      if ((m_CSetting.interupts_en & 8) != 0) m_csetup.CH_2B.Checked = true;
      else m_csetup.CH_2B.Checked = false;

		// Only the exact value 1 checks the box; any other value clears it.
		if (m_CSetting.AUTO_NEGOTIATION_OFF == 1) m_csetup.AutoN_Off.Checked = true;
		else m_csetup.AutoN_Off.Checked = false;

		// A stored 0 selects index 0; any other value selects index 1. The ADC list below works
		// the same way.
		if (m_CSetting.Manual_Calc_ON == 0 || m_CSetting.Manual_Calc_ON == 0) ((ListControl)m_csetup.ManualCalcSwitch).SelectedIndex = (int)m_CSetting.Manual_Calc_ON;
      else ((ListControl)m_csetup.ManualCalcSwitch).SelectedIndex = 1;

      if (m_CSetting.ADC_ON == 0 || m_CSetting.ADC_ON == 0) ((ListControl)m_csetup.ADC_ON).SelectedIndex = (int)m_CSetting.ADC_ON;
      else ((ListControl)m_csetup.ADC_ON).SelectedIndex = 1;

      ((Control)m_csetup.ManualCalcSwitch).Enabled = false;
      ((Control)m_csetup.ADC_ON).Enabled = false;
    }

    /// <summary>
    /// Reloads the dialog from the current settings every time, right before it is shown docked.
    /// </summary>
    private void TSButton_ControllerSetup_Click(object sender, EventArgs e)
    {
      Update_FCsettings();
      m_csetup.Show(Main_DockPanel);
    }

    /// <summary>
    /// The processor type is queried before the controller kind is checked, so a non-ETXX
    /// controller still gets that request before returning. A negative type counts as a failed
    /// query.
    /// </summary>
    private void TStripButton_Firmware_Update_Click(object sender, EventArgs e)
    {
      short num = 0;
      num = (short)Exchange_Inst.Get_ProcessorType();
      if (ControllerKey != Controllers.ETXX)
      {
        return;
      }

      string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmWareUpdate");
      if (num < 0)
      {
        ProgramStatusLabel.Text = "Не удалось получить тип процессора";
        return;
      }

      // Only the non-type-1 path uses the external scripter, so its executable is required only
      // for that path.
      if (num != 1 && !File.Exists(Path.Combine(path, "BSL-Scripter.exe")))
      {
        ProgramStatusLabel.Text = "Не найден файл BSL-Scripter.exe";
        return;
      }

      if (num == 1)
      {
        if (MessageBox.Show("ВНИМАНИЕ!!!\n ПРОШИВКА БУДЕТ СТЕРТА!!!\n Прошивка возможна только в первые 60 секунд после Старта контроллера\n  \nПродолжить?", "Предупреждение", MessageBoxButtons.YesNo) != DialogResult.Yes)
        {
          return;
        }

        OpenFileDialog openFileDialog = new()
        {
          Filter = "FirmWare Name (*.bin)|*.bin",
          Title = "Выбор файла прошивки",
          InitialDirectory = path
        };
        if (!Directory.Exists(path))
        {
          Directory.CreateDirectory(path);
        }

        openFileDialog.InitialDirectory = path;
        if (openFileDialog.ShowDialog() == DialogResult.Cancel)
        {
          return;
        }

        // Sized at PSW_FirmWareUpdate.Length * 2 bytes, the same byte count that Buffer.BlockCopy
        // later copies out of that array.
        byte[] byte_to_send = new byte[PSW_FirmWareUpdate.Length * 2];
        string fileName = openFileDialog.FileName;
        Exchange_Inst.OnUploadCode += Exchange_OnUploadFirmware;
        ProgramStatusProgressBar.Value = 0;
        // Runs the whole type-1 update on a background task, so status goes through
        // Set_Status_Text instead of the label directly.
        Task.Factory.StartNew(delegate
        {
          // When the boot loader is not already running, the Calbedor program is erased first, and
          // the connection is then reopened from SettingsReader settings after a 10-second wait.
          if (!BootLoader_ON)
          {
            if (Exchange_Inst.EraseCALBEDOR())
            {
              Set_Status_Text("Программа Calbedor стерта");
            }
            else
            {
              Set_Status_Text("Ошибка удаления программы Calbedor");
              return;
            }

            if (SettingsReader.Settings?.EnableTCP ?? false)
            {
              Exchange_Inst.Close_ETXX();
            }

            Thread.Sleep(10000);
            Exchange_Inst.Init_ETXX(new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate), SettingsReader.Settings.COMAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);
            Set_Status_Text("Проверка файла прошивки");
          }
          using StreamReader streamReader = new(fileName);
          int num2 = 0;
          string text = streamReader.ReadLine();
          // The first line of the file must be exactly this marker; any other first line ends with
          // a format error after 3 seconds.
          if (text == "@08000000")
          {
            if (!BootLoader_ON)
            {
              Set_Status_Text("Запуск Boot Loader");
              // Sends the command block up to 100 times, 100 ms apart, until the reply is 1. That
              // gives roughly 10 seconds for the boot loader to answer.
              Buffer.BlockCopy(PSW_FirmWareUpdate, 0, byte_to_send, 0, PSW_FirmWareUpdate.Length * 2);
              byte b = 0;
              do
              {
                num2 = Exchange_Inst.FirmwareUpdate_ETXX(ref byte_to_send, byte_to_send.Length);
                Thread.Sleep(100);
                b = (byte)(b + 1);
              }
              while (b < 100 && num2 != 1);
              if (num2 != 1)
              {
                Set_Status_Text("Не удалось запустить Boot Loader - " + num2);
                return;
              }

              Set_Status_Text("Boot Loader запущен");
              // Over TCP, the link is closed and reopened after 10 seconds once the boot loader
              // has started.
              if (SettingsReader.Settings?.EnableTCP ?? false)
              {
                Exchange_Inst.Close_ETXX();
                Thread.Sleep(10000);
                Exchange_Inst.Init_ETXX(new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate), SettingsReader.Settings.COMAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);
              }
            }
            Set_Status_Text("Загрузка файла прошивки");
            // Reads the rest of the file until a line is missing or shorter than two characters.
            // Spaces are removed and each pair of hex digits becomes one byte, so "0A FF 10"
            // yields 0x0A, 0xFF and 0x10. An odd last digit is dropped, and a non-hex pair throws,
            // which ends the task.
            byte[] firmware = new byte[1048575];
            uint num3 = 0u;
            string s = "";
            while (true)
            {
              text = streamReader.ReadLine();
              if (text == null || text.Length == 0 || text.Length < 2)
              {
                break;
              }

              text = text.Replace(" ", string.Empty);
              for (int i = 0; i < text.Length / 2; i++)
              {
                s = text.Substring(2 * i, 2);
                firmware[num3] = Convert.ToByte(s, 16);
                num3++;
              }

              if (num3 > firmware.Length - 1)
              {
                Set_Status_Text("Ошибка размера файла");
                return;
              }
            }

            Thread.Sleep(3000);
            Set_Status_Text("Удаление старой прошивки");
            // Passes only the bytes actually filled (num3). Return codes 2, 3, 7 and 8 stop with a
            // message. Code 0, and any code not listed, goes on to reconnect.
            num2 = Exchange_Inst.UploadFirmWare_ETXX(ref firmware, (int)num3);
            switch (num2)
            {
              case 0:
                Set_Status_Text("Прошивка успешно загружена");
                break;
              case 2:
                Set_Status_Text("Ошибка удаления прошивки");
                return;
              case 3:
                Set_Status_Text("Ошибка переключения на Bank 0");
                return;
              case 7:
                Set_Status_Text("Нет соединения с контроллером");
                return;
              case 8:
                Set_Status_Text("Ошибка загрузки прошивки");
                return;
            }
            // Over TCP, the link is reopened 8 seconds after the upload finishes.
            if (SettingsReader.Settings?.EnableTCP ?? false)
            {
              Exchange_Inst.Close_ETXX();
              Thread.Sleep(8000);
              Exchange_Inst.Init_ETXX(new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate), SettingsReader.Settings.COMAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);
            }
          }
          else
          {
            Thread.Sleep(3000);
            Set_Status_Text("Не правильный формат файла");
            return;
          }
          Exchange_Inst.OnUploadCode -= Exchange_OnUploadFirmware;
        });
        return;
      }
      // For other processor types, the user picks a text image and the controller is erased over
      // the existing link. The external scripter then writes the image, with up to four attempts.
      if (MessageBox.Show("ВНИМАНИЕ!!!\n ПРОШИВКА БУДЕТ СТЕРТА!!!\n Для обновления требуется подключние по Ethernet!!!\n Прошивка возможна только в первые 60 секунд после Старта контроллера\n  \nПродолжить?", "Предупреждение", MessageBoxButtons.YesNo) != DialogResult.Yes)
      {
        return;
      }

      byte[] array = new byte[PSW_FirmWareUpdate.Length * 2];
      OpenFileDialog openFileDialog2 = new()
      {
        Filter = "FirmWare Name (et02_MSP_EXP432E401Y_tirtos_ccs*.txt)|et02_MSP_EXP432E401Y_tirtos_ccs*.txt",
        Title = "Выбор файла прошивки",
        InitialDirectory = path
      };
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }

      openFileDialog2.InitialDirectory = path;
      if (openFileDialog2.ShowDialog() == DialogResult.Cancel)
      {
        return;
      }

      try
      {
        using StreamWriter streamWriter = new(Path.Combine(path, "ETXX_script.txt"), append: false);
        StringBuilder stringBuilder = new();
        stringBuilder.Append("LOG\n");
        stringBuilder.Append("MODE E4xx Ethernet MAC=70:FF:76:1C:E0:5D IPClient=192.168.80.80 IPServer=192.168.80.1\n");
        stringBuilder.Append("RX_DATA_BLOCK_32 " + openFileDialog2.FileName + "\n");
        streamWriter.WriteLine(stringBuilder.ToString());
        streamWriter.Flush();
        streamWriter.Close();
      }
      catch
      {
        return;
      }
      ProgramStatusLabel.Text = "Стираем прошивку";
      Buffer.BlockCopy(PSW_FirmWareUpdate, 0, array, 0, PSW_FirmWareUpdate.Length * 2);
      // Sends the same command block as the type-1 path. Only a reply of 1 counts as a successful
      // erase.
      if (Exchange_Inst.FirmwareUpdate_ETXX(ref array, array.Length) != 1)
      {
        ProgramStatusLabel.Text = "Не удалось стереть прошивку";
        return;
      }
      ProgramStatusLabel.Text = "Прошивка стерта";
      if (SettingsReader.Settings?.EnableTCP ?? false)
      {
        Exchange_Inst.Close_ETXX();
      }

      // Each attempt deletes earlier ETXX_script_* logs, including those in subfolders, and runs
      // the tool with a wait of up to 120 seconds. It then looks for a written speed in the new
      // logs. This all runs on the UI thread, so the form waits during each run.
      for (int j = 1; j <= 4; j++)
      {
        var array2 = new DirectoryInfo(path).GetFiles
        (
          "ETXX_script_*.*",
          SearchOption.AllDirectories
        );
        try
        {
          foreach (FileInfo fileInfo in array2)
          {
            if (Regex.IsMatch(fileInfo.Name, "ETXX_script"))
            {
              File.Delete(fileInfo.FullName);
            }
          }
        }
        catch
        {
        }
        try
        {
          Classes.Modbus.Wait_MSec(500);
          ProgramStatusLabel.Text = $"Запускаю BSL-Scripter попытка {j}";
          var process = new Process
          {
            StartInfo =
            {
              FileName = Path.Combine(path, "BSL-Scripter.exe"),
              Arguments = " ETXX_script.txt",
              WorkingDirectory = path
            }
          };
          process.Start();
          // A tool that runs longer than 120 seconds is not stopped; the loop simply moves on to
          // read whatever logs exist.
          process.WaitForExit(120000);
        }
        catch (Exception)
        {
          ProgramStatusLabel.Text = "Ошибка запуска BSL-Scripter";
          return;
        }

        var array3 = new DirectoryInfo(path).GetFiles
        (
          "ETXX_script_*.*",
          SearchOption.AllDirectories
        );
        try
        {
          FileInfo[] array4 = array3;
          foreach (FileInfo fileInfo2 in array4)
          {
            if (Regex.IsMatch(fileInfo2.Name, "ETXX_script_"))
            {
              using StreamReader streamReader2 = new(fileInfo2.FullName);
              while (!streamReader2.EndOfStream)
              {
                string text2 = streamReader2.ReadLine();
                // Matches only when the phrase is not at the start of the line. For " Speed of
                // writing data : 12.5 (...)", the text after ':' and before '(' is " 12.5 ", which
                // parses as 12.5 using invariant culture. A positive speed reports success and
                // returns.
                if (text2.IndexOf("Speed of writing data :") > 0)
                {
                  string[] array5 = text2.Split(':')[1].Split('(');
                  if (Convert.ToDouble(array5[0], CultureInfo.InvariantCulture) > 0.0)
                  {
                    ProgramStatusLabel.Text = $"Прошивка загружена {Convert.ToDouble(array5[0], CultureInfo.InvariantCulture)} kB/сек";
                    return;
                  }
                  ProgramStatusLabel.Text = "Не удалось записать прошивку";
                }
              }
              ProgramStatusLabel.Text = "Не удалось записать прошивку";
            }
          }
        }
        catch
        {
          // A log that cannot be read or parsed ends the whole update, not just this attempt.
          ProgramStatusLabel.Text = "Не удалось записать прошивку";
          return;
        }
      }
      ProgramStatusLabel.Text = "Не удалось записать прошивку";
    }

    /// <summary>
    /// Unless a restart is in progress, the user is asked about unsaved editors or text. Yes saves
    /// the files and the project, No closes without saving, and Cancel keeps the form open. With
    /// nothing unsaved, a loaded project that did not come from memory is saved silently.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      bool flag = false;
      foreach (Common.IEditorWindow editorWindow in editorWindows)
      {
        if (!editorWindow.IsSaved)
        {
          flag = true;
          break;
        }
      }
      if (!Flag_Restart_Program)
      {
        if (Program.MainForm.TextNotSaved | flag)
        {
          var dialogResult = MessageBox.Show("Остались несохраненные данные. Сохранить?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
          if (dialogResult == DialogResult.Yes)
          {
            EnsureFilesSaved();
            SaveProject();
          }
          if (dialogResult == DialogResult.Cancel)
          {
            e.Cancel = true;
          }
        }
        else if (ProjectHandler.ProjectLoaded && ProjectHandler.ProjectName != "Loaded From Memory")
        {
          SaveProject();
        }
      }
      // Only a close that goes ahead shuts the controller link and stores the dock layout next to
      // the executable.
      if (!e.Cancel)
      {
        Exchange_Inst.Close_ETXX();
        Main_DockPanel.SaveAsXml(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Main_DockPanel.config"));
      }
    }

    #region Window2_3

    /// <summary>
    /// Shows the window only if it was already created; nothing happens otherwise. The window 3
    /// handler below works the same way.
    /// </summary>
    private void окно2ToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_WatchWindow_2 != null)
        m_WatchWindow_2.Show(Main_DockPanel);
    }


    private void окно3ToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_WatchWindow_3 != null)
        m_WatchWindow_3.Show(Main_DockPanel);
    }
    #endregion

    #region blocksViewer
    /// <summary>
    /// Creates the browser on first use and calls its load handler again on every show, so its
    /// content is rebuilt each time it opens.
    /// </summary>
    private void просмотрБлоковToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (m_blocksBrowser == null)
        m_blocksBrowser = new Calbedor.Net.Forms.BlocksBrowser();
      m_blocksBrowser.Show(Main_DockPanel);
      if (m_blocksBrowser != null)
        m_blocksBrowser.BlocksBrowser_Load(null, null);
    }
    #endregion

    #region WMode

    /// <summary>
    /// Both block buttons are usable only while debug mode is on.
    /// </summary>
    public void update_bt_state()
    {
      tsBlocksBrowser.Enabled = Debug_Mode_ON;
      ts_ViewBlocks.Enabled = Debug_Mode_ON;
    }


    #endregion

    #region WMode_Handle
    /// <summary>
    /// Every mode change clears Compiler.Compile_Status, whichever mode is chosen.
    /// </summary>
    private void tsWMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (tsWMode.SelectedIndex == (int)Debug_Mode.Debug)
        Debug_Mode_ON = true;
      else
        Debug_Mode_ON = false;

      tsWMode_Update();
      Compiler.Compile_Status = false;
    }




    /// <summary>
    /// Shows the viewer only in debug mode, creating it on first use.
    /// </summary>
    private void ts_ViewBlocks_Click(object sender, EventArgs e)
    {
      if ((Debug_Mode_ON) || (tsWMode.SelectedIndex == (int)Debug_Mode.Debug))
      {
        if (m_BlocksViewer == null)
          Create_blocksViewer();
        m_BlocksViewer.Show(Main_DockPanel);
      }
    }
    #endregion

    /// <summary>
    /// A map that exists but is hidden is replaced by a new instance rather than shown again.
    /// </summary>
    private void картаПеременныхToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.variableMap == null || !this.variableMap.Visible)
      {
        this.variableMap = new Forms.VariableMap();
        this.variableMap.Show(this.Main_DockPanel);
      }
    }

    /// <summary>
    /// The same pattern is used by the device windows below. A closed, disposed window is
    /// recreated, its Parent_form is set, and it is shown undocked.
    /// </summary>
    private void диагностикаУстройствToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.DiagsExchangeWindow == null || this.DiagsExchangeWindow.IsDisposed)
      {
        this.DiagsExchangeWindow = new Forms.ExchangeWindow();
      }
      DiagsExchangeWindow.Parent_form = this;
      this.DiagsExchangeWindow.Show();
    }

    /// <summary>
    /// Clears FRAM on ETXX controllers only, after confirmation. The wait runs on a background
    /// task, and the label is updated through the status strip's invoke helper.
    /// </summary>
    private void tsB_Ram_Clean_Click(object sender, EventArgs e)
    {
      if (ControllerKey != Controllers.ETXX)
      {
        return;
      }

      if (MessageBox.Show("Fram будет очищена! Продолжить?", "Предупреждение", MessageBoxButtons.YesNo) == DialogResult.No)
      {
        return;
      }

      Task.Factory.StartNew(delegate
      {
        this.statusStrip1.InvokeIfRequired(delegate
        {
          ProgramStatusLabel.Text = "Ожидаем ответа контроллера";
        });

        if (Exchange_Inst.Fram_Clear())
        {
          this.statusStrip1.InvokeIfRequired(delegate
          {
            ProgramStatusLabel.Text = "Fram очищена!";
          });
        }
        else
        {
          this.statusStrip1.InvokeIfRequired(delegate
          {
            ProgramStatusLabel.Text = "Ошибка очистки Fram!";
          });
        }
      });
    }

    /// <summary>
    /// Sets Flag_Restart_Program so that FormClosing skips the save prompts during the restart.
    /// </summary>
    private void TStripButton_CreateProject_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show("Создать новый проект?", "Информация", MessageBoxButtons.YesNo) == DialogResult.No)
      {
        return;
      }
      Flag_Restart_Program = true;
      Application.Restart();
    }

    /// <summary>
    /// Opens the ET14TC setup window, recreating it if it has been disposed.
    /// </summary>
    private void TSM_ЕТ14TC_Click(object sender, EventArgs e)
    {
      if (this.ET14TC_SetupWindow == null || this.ET14TC_SetupWindow.IsDisposed)
      {
        this.ET14TC_SetupWindow = new Forms.ET14TC_Setup();
      }
      ET14TC_SetupWindow.Parent_form = this;
      this.ET14TC_SetupWindow.Show();
    }

    /// <summary>
    /// Opens the ET14 window, recreating it if it has been disposed.
    /// </summary>
    private void eT14ToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.ET14Window == null || this.ET14Window.IsDisposed)
      {
        this.ET14Window = new Forms.ET14();
      }
      ET14Window.Parent_form = this;
      this.ET14Window.Show();
    }

    /// <summary>
    /// Opens the ET14BR window, recreating it if it has been disposed.
    /// </summary>
    private void eT14BRToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.ET14BRWindow == null || this.ET14BRWindow.IsDisposed)
      {
        this.ET14BRWindow = new Forms.ET14BR();
      }
      ET14BRWindow.Parent_form = this;
      this.ET14BRWindow.Show();
    }

    /// <summary>
    /// Opens the ET14SE window, recreating it if it has been disposed.
    /// </summary>
    private void eT14SEToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.ET14SEWindow == null || this.ET14SEWindow.IsDisposed)
      {
        this.ET14SEWindow = new Forms.ET14_SE();
      }
      ET14SEWindow.Parent_form = this;
      this.ET14SEWindow.Show();
    }

    /// <summary>
    /// Opens the ET81M setup window, recreating it if it has been disposed.
    /// </summary>
    private void eT81MToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.ET81M_SetupWindow == null || this.ET81M_SetupWindow.IsDisposed)
      {
        this.ET81M_SetupWindow = new Forms.ET81M_Setup();
      }
      ET81M_SetupWindow.Parent_form = this;
      this.ET81M_SetupWindow.Show();
    }

    /// <summary>
    /// Can be called from any thread; the change to the button is marshalled to the UI thread.
    /// </summary>
    public void switch_state_BTWT(bool state)
    {
      this.InvokeIfRequired(delegate
      {
        this.tsBt_WriteText.Enabled = state;
        this.tsBt_WriteText.Enabled = state;
      });
    }

    /// <summary>
    /// Stops the running program, then on a background task waits 2 seconds and builds the byte
    /// code. The byte code goes into ProjectHandler.byte_to_send through SaveProject_ETXX on the UI
    /// thread, is uploaded, and the program is then started again. If the stop does not return 1,
    /// nothing else runs.
    /// </summary>
    private void tsBt_WriteText_Click(object sender, EventArgs e)
    {
      ProgramStatusProgressBar.Value = 0;
      ProgramStatusLabel.Text = "";
      switch_state_BTWT(state: false);
      set_status_text("Остановка программы");
      int ret = Exchange_Inst.Program_Start_Stop(start_stop: false);
      if (ret != 1)
      {
        set_status_text("Не удалось остановить программу");
      }
      else
        Task.Factory.StartNew(delegate
        {
          try
          {
            Thread.Sleep(2000);
            Exchange_Inst.OnUploadCode += Exchange_OnUploadProgramText;

            //Передача данных о опросной таблице. Для записи в файл
            PollTableList = Compiler.pollTableList;
            // ProjectHandler needs the poll table and settings before the save, because the saved
            // data is built from them.
            ProjectHandler.l_CSetting = m_CSetting;

            //Сохранение байт-кода в файл. для записи в контроллер
            Invoke(new Action(() =>
            {
              ProjectHandler.SaveProject_ETXX("TMP", true);
              ProgramStatusProgressBar.Value = 0;
              ProgramStatusLabel.Text = "Программа остановлена. Запись текста программы";
            }));

            Thread.Sleep(1000);

            //Запись данных в контроллер
            ret = Exchange_Inst.UploadProgram_ETXX(ref ProjectHandler.byte_to_send, ProjectHandler.byte_to_send.Length, false);

            Invoke(new Action(() =>
            {
              if (ret == 1)
              {
                // The size is shown with integer division, so 5000 bytes appears as 4 kB.
                ProgramStatusLabel.Text = $"Запись текста успешно завершена {ProjectHandler.byte_to_send.Length / 1024} kB";
                ProgramStatusProgressBar.Value = 0;
              }
              else
              {
                ProgramStatusLabel.Text = $"Запись не завершена. Ошибка ({ret})";
                ProgramStatusProgressBar.Value = 0;
              }
            }));

            Exchange_Inst.OnUploadCode -= Exchange_OnUploadProgramText;
          }
          catch (Exception ex)
          {
            Console.WriteLine(ex);
            // The exception is logged and rethrown inside the task; the finally block below still
            // runs first.
            throw;
          }
          finally
          {
            // Runs even when the upload fails or throws. It restarts the program with pauses of
            // about 1 second before and 2 seconds after, then enables the write button again.
            Thread.Sleep(1000);
            //Трогать нельзя!
            set_status_text("Запуск программы");
            Thread.Sleep(1000);
            ret = Exchange_Inst.Program_Start_Stop(start_stop: true);
            if (ret != 1)
            {
              set_status_text("Не удалось запустить программу");
            }
            else
            {
              set_status_text("Программа успешно запущена");
            }
            Thread.Sleep(2000);
            switch_state_BTWT(state: true);
          }

        });
    }

    /// <summary>
    /// Opens the ETXX control window, recreating it if it has been disposed, and points it back at
    /// this form.
    /// </summary>
    private void TS_BT_ET_XX_Control_Click(object sender, EventArgs e)
    {
      if (ETXX_ControlWindow == null || ETXX_ControlWindow.IsDisposed)
      {
        ETXX_ControlWindow = new Forms.ETXX_Control();
      }
      ETXX_ControlWindow.Parent_form = this;
      this.ETXX_ControlWindow.Show();
    }
  }
}
