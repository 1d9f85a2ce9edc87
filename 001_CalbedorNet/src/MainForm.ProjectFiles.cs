/*
 * Opens and saves projects for the main form, configures the serial port and keeps the module
 * grids consistent. OpenProjectFile offers to save unsaved work and asks for a file, remembering
 * its folder in settings. It then hands the form's tables to ProjectHandler, calls the loader for
 * the controller and extension, copies the loaded code, doser and poll data back into the form,
 * and opens an editor for each project file. Saving works the other way: module counts, code texts
 * and tables are copied into ProjectHandler, and the poll table is rebuilt from the ET01, ET05 and
 * ET07 grids. In those grids each column header is "#" plus a Modbus address and row 0 holds a
 * multiple of 8. ETXX projects go through SaveProject_ETXX, and the other controllers go through
 * SaveGenericProject.
 */
using Aga.Controls.Tree;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Forms;
using Calbedor.Net.Forms.ProjectForms;
using WeifenLuo.WinFormsUI.Docking;
using Calbedor.Net.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace Calbedor.Net
{
    public partial class MainForm : Form
    {
        #region Логика и события

        /// <summary>
        /// Runs the whole open sequence. Cancelling the save prompt or the file dialog leaves the
        /// current project as it is, but once a file is chosen the open editors are closed before
        /// the new project is loaded.
        /// </summary>
        private void OpenProjectFile()
        {
            // The unsaved-changes check runs only when a project is loaded, so a fresh form goes
            // straight to the file dialog.
            if (ProjectHandler.ProjectLoaded == true)
            {
                // Проверка необходимости сохранения файла
                if (editorWindows.Any(x => x.IsSaved == false) == true || Program.MainForm.TextNotSaved)
                {
                    // Yes saves the current project and then carries on loading, No drops the
                    // unsaved changes, and Cancel aborts the open.
                    DialogResult result = MessageBox.Show("Текущий проект имеет не сохранённые файлы. Выполнить сохранение перед загрузкой?", "Предупреждение", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        // Calls the Save button handler directly with null sender and arguments,
                        // so it must not rely on either.
                        buttonSaveProject_Click(null, null);
                    }
                    else if (result == DialogResult.Cancel) return;
                }
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            string defaultDir;
            // ETXX projects offer only .xml files and default to a folder beside the executable,
            // while other controllers offer .upj, .xml and .upk and default to a folder under My
            // Documents. In both cases the last project folder from settings wins if it still
            // exists.
            if (ControllerKey == Controllers.ETXX)
            {
                defaultDir = AppDomain.CurrentDomain.BaseDirectory + "Calbedor_Pojects";

                // The ?? "" turns a missing settings object or a null path into an empty string,
                // so the comparison cannot throw. Directory.Exists skips a remembered folder that
                // has since been removed.
                if ((SettingsReader.Settings?.Last_Project_Path ?? "") != "" && Directory.Exists(SettingsReader.Settings.Last_Project_Path))
                {
                    defaultDir = SettingsReader.Settings.Last_Project_Path;
                }

                openFileDialog.Filter = "Project Name(*.xml)|*.xml";
                openFileDialog.Title = "Выбор файла проекта";
                openFileDialog.InitialDirectory = defaultDir;
            }
            else
            {
                openFileDialog.Filter = "Calbedor Project Files (*.upj)|*.upj|CALBEDOR Files (*.xml)|*.xml|Logic Files (*.upk)|*.upk";
                defaultDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\Upak Pojects";
                if ((SettingsReader.Settings?.Last_Project_Path ?? "") != "" && Directory.Exists(SettingsReader.Settings.Last_Project_Path))
                {
                    defaultDir = SettingsReader.Settings.Last_Project_Path;
                }
            }

            // Creates whichever default folder was chosen, so the dialog can open inside it.
            if (!Directory.Exists(defaultDir))
            {
                Directory.CreateDirectory(defaultDir);
            }

            // Sets the start folder for both branches, which is the only place the non-ETXX branch
            // sets it.
            openFileDialog.InitialDirectory = defaultDir;

            if (openFileDialog.ShowDialog() == DialogResult.Cancel) return;
            // isLoaded stays false until one of the load branches below finishes, so an early
            // return leaves it false.
            isLoaded = false;

            // The current editor windows are closed before the new project's files are opened
            // further down.
            CloseEditors();

            // The chosen folder becomes the default for later open and save dialogs. It is written
            // to settings before loading starts, so it is kept even if the load fails.
            SettingsReader.Settings.Last_Project_Path = Path.GetDirectoryName(openFileDialog.FileName);
            SettingsReader.Save();
            Cursor = Cursors.WaitCursor;

            if (ControllerKey == Controllers.ETXX)
            {
                // Only .xml is loaded for ETXX; any other extension returns here after the editors
                // are already closed.
                if (Path.GetExtension(openFileDialog.FileName) == ".xml")
                {
                    // The form's timer, counter, watch, doser and controller-setting objects are
                    // handed to ProjectHandler before LoadETXXProject runs. The results are read
                    // back from the handler afterwards.
                    ProjectHandler.TimersTable = TimersTable;
                    ProjectHandler.TimersMsTable = TimersMsTable;
                    ProjectHandler.CountersTable = CountersTable;
                    ProjectHandler.dgvParamWatchTable_1 = dgvParamWatchTable_1;
                    ProjectHandler.dgvParamWatchTable_2 = dgvParamWatchTable_2;
                    ProjectHandler.dgvParamWatchTable_3 = dgvParamWatchTable_3;
                    ProjectHandler.DoserDatas = doserDatas;
                    ProjectHandler.l_CSetting = m_CSetting;
                    ProjectHandler.LoadETXXProject(openFileDialog.FileName, false);
                    // Clears the compiler's function list after loading.
                    Compiler.Clear_Functions();
                    
                    browser.UpdateFS();
                    browser.UpdateRootNodeText("Проект - " + ProjectHandler.ProjectName);
                    m_CalbedorDoc.Loading_Project = true;
                    m_CalbedorDoc.blocked = true;

                    CalbedorCodeTextBox.Text = ProjectHandler.CalbedorText;
                    LogicCodeTextBox.Text = ProjectHandler.LogicText;

                    // doserDatas is read back from the handler after loading, and both doser tree
                    // views are then rebuilt from it.
                    doserDatas = ProjectHandler.DoserDatas;
                    UpdateTreeViewDoser();
                    m_DoserSettingsWindow.UpdateTreeView();

                    // The compiler and the form are given the same loaded poll-table list.
                    Compiler.pollTableList = ProjectHandler.PollTableDatas_ETXX;
                    PollTableList = ProjectHandler.PollTableDatas_ETXX;

                    Update_FCsettings();
                    m_blocksBrowser.FillBlocks();
                    m_BlocksViewer.reload_blocks();
                    
                    browser.propertiesWindow.update_WP();
                }
                else
                {
                    return;
                }
                // Marks the load as complete only after the ETXX branch has filled the form.
                isLoaded = true;
            }
            else
            {
                // For the other controllers the form's tables are handed over in the same way.
                // PollTableDatas and LogicText are reset first, so anything the loader does not
                // set starts empty instead of keeping the previous project's values.
                ProjectHandler.TimersTable = TimersTable;
                ProjectHandler.TimersMsTable = TimersMsTable;
                ProjectHandler.CountersTable = CountersTable;
                ProjectHandler.Messages = Messages;
                ProjectHandler.Statuses = Statuses;
                ProjectHandler.Params = Params;
                ProjectHandler.Channels = Channels;
                ProjectHandler.Labels = Labels;
                ProjectHandler.Buttons = Buttons;
                ProjectHandler.Lamps = Lamps;
                ProjectHandler.DoserDatas = doserDatas;
                ProjectHandler.PollTableDatas = new();
                ProjectHandler.LogicText = "";
                // .upj files go to the generic loader and .xml files to the ET02 loader. Any other
                // extension, such as .upk, restores the cursor and returns with isLoaded still
                // false.
                if (Path.GetExtension(openFileDialog.FileName) == ".upj")
                    ProjectHandler.LoadGenericProject(openFileDialog.FileName);
                else if (Path.GetExtension(openFileDialog.FileName) == ".xml")
                    ProjectHandler.LoadET02Project(openFileDialog.FileName);
                else
                {
                    Cursor = Cursors.Default;
                    return;
                }
                // The loaded doser list and both code texts are copied back into the form.
                doserDatas = ProjectHandler.DoserDatas;
                CalbedorCodeTextBox.Text = ProjectHandler.CalbedorText;
                LogicCodeTextBox.Text = ProjectHandler.LogicText;
                isLoaded = true;
            }
            try
            {
                // Rebuilds the module grids from the loaded project. Any exception is swallowed so
                // the rest of the load still runs.
                PopulateModules(true);
            }
            catch { }

            Compiler.update_tables(0);

            // Creates a TextEditorWindow for each entry listed by the project's FileSystem.
            // Entries that OpenFile returns null for are skipped, and a failure to attach a window
            // to the dock panel is ignored.
            foreach (var item in FileSystem.ListEverything())
            {
                UFile fl = FileSystem.OpenFile(item);
                
                if (fl != null)
                {
                    var ed = new Calbedor.Net.Forms.TextEditorWindow(fl);
                    try
                    {
                        ed.DockPanel = Main_DockPanel;
                    }
                    catch { }
                }
                
            }
            // Clears the text flag and marks every window in editorWindows as saved, so the
            // content that was just loaded does not trigger the unsaved-changes prompt at the top
            // of this method.
            Program.MainForm.TextNotSaved = false;
            foreach (var item in editorWindows)
            {
                item.IsSaved = true;
            }
            Cursor = Cursors.Default;

            try
            {
                // Re-shows the editors recorded as open by SaveProject. "calbedor" and "logic" are
                // markers for the two fixed code documents rather than file paths, so they are
                // skipped. Paths with no matching window are ignored.
                foreach (var path in ProjectHandler.OpenedEditors)
                {
                    if (path == "calbedor" || path == "logic") continue;
                    var fileFund = editorWindows.FirstOrDefault(x => x.Path == path);
                    if (fileFund != null)
                    {
                        fileFund.Show();
                    }
                }
            }
            catch { }
        }

        private void dgvParams_RowsAdded(object sender, EventArgs e)
        {
            // Rebuilds the labels each time rows are added to the parameter grid.
            PopulateLabels();
        }

        private void файлToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void сохранитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With a loaded project this saves to its known location. Without one it falls back to
            // Save As, so the user picks a location first.
            if (ProjectHandler.ProjectLoaded == true)
            {
                SaveProject();
            }
            else
            {
                SaveProjectAs();
            }
        }

        private void сохранитьКакToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveProjectAs();
        }

        /// <summary>
        /// Asks for a location and saves the project in the format of the current controller.
        /// Cancelling any dialog returns without saving. A controller other than ETXX, ET13 or ET02
        /// matches no branch, so nothing is written.
        /// </summary>
        private void SaveProjectAs()
        {
            // The default folder for ET13 and ET02 is the remembered project folder if it exists.
            // Otherwise it is a folder under My Documents, created on demand.
            string defaultDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\Upak Pojects";
            
            if ((SettingsReader.Settings?.Last_Project_Path ?? "") != "" && Directory.Exists(SettingsReader.Settings.Last_Project_Path))
            {
                defaultDir = SettingsReader.Settings.Last_Project_Path;
            }
            else
            {
                if (!Directory.Exists(defaultDir))
                {
                    Directory.CreateDirectory(defaultDir);
                }
            }

            if (ControllerKey == Controllers.ETXX)
            {
                string projectFolder = "";

                // ETXX works out its own default instead: the remembered folder, or a folder
                // beside the executable that is created if missing.
                string startPath = AppDomain.CurrentDomain.BaseDirectory;
                if ((SettingsReader.Settings?.Last_Project_Path ?? "") == "" ||
                    !Directory.Exists(SettingsReader.Settings.Last_Project_Path))
                {
                    defaultDir = Path.Combine(startPath, "Calbedor_Pojects");
                    if (!Directory.Exists(defaultDir))
                    {
                        Directory.CreateDirectory(defaultDir);
                    }
                }
                else
                {
                    defaultDir = SettingsReader.Settings?.Last_Project_Path;
                }

                // The user picks single-file or multi-file before choosing a file, and the choice
                // is stored in IsMultifileProject before SaveProject_ETXX is called.
                ProjectTypeSelection form = new ProjectTypeSelection();

                if (form.ShowDialog() != DialogResult.OK)
                    return;

                ProjectHandler.IsMultifileProject = form.SelectedType == ProjectType.Multifile;

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Project Name(*.xml)|*.xml";
                saveFileDialog.Title = "Выбор файла проекта";
                saveFileDialog.InitialDirectory = defaultDir;

                if (saveFileDialog.ShowDialog() == DialogResult.Cancel) return;

                SettingsReader.Settings.Last_Project_Path = Path.GetDirectoryName(saveFileDialog.FileName);
                SettingsReader.Save();

                projectFolder = saveFileDialog.FileName;
                // Copies the compiler's current poll table into the form's list, and hands the
                // controller settings to the handler, before the ETXX save.
                PollTableList = Compiler.pollTableList;
                ProjectHandler.l_CSetting = m_CSetting;
                ProjectHandler.SaveProject_ETXX(projectFolder, false);
                Program.MainForm.TextNotSaved = false;
            }
            else if (ControllerKey == Controllers.ET13)
            {
                // The filter accepts any name. The name without its extension becomes the project
                // name passed to SaveGenericProject, for example "Line1.upj" gives "Line1".
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Project Name|*.*";
                saveFileDialog.Title = "Выбор папки и файла проекта";
                saveFileDialog.InitialDirectory = defaultDir;

                if (saveFileDialog.ShowDialog() == DialogResult.Cancel) return;

                SettingsReader.Settings.Last_Project_Path = Path.GetDirectoryName(saveFileDialog.FileName);
                SettingsReader.Save();

                // Module counts are read from the spinners: numericUpDown1 for ET01, 5 for ET04, 2
                // for ET05, 3 for ET07 and 4 for ET10. SaveProject uses the same mapping.
                int ET01ModulesCount = (int)numericUpDown1.Value;
                int ET04ModulesCount = (int)numericUpDown5.Value;
                int ET05ModulesCount = (int)numericUpDown2.Value;
                int ET07ModulesCount = (int)numericUpDown3.Value;
                int ET10ModulesCount = (int)numericUpDown4.Value;

                ProjectHandler.CalbedorText = CalbedorCodeTextBox.Text;
                ProjectHandler.LogicText = LogicCodeTextBox.Text;
                ProjectHandler.ET01ModulesCount = ET01ModulesCount;
                ProjectHandler.ET04ModulesCount = ET04ModulesCount;
                ProjectHandler.ET05ModulesCount = ET05ModulesCount;
                ProjectHandler.ET07ModulesCount = ET07ModulesCount;
                ProjectHandler.ET10ModulesCount = ET10ModulesCount;

                ProjectHandler.TimersTable = TimersTable;
                ProjectHandler.dgvParamWatchTable_1 = dgvParamWatchTable_1;
                ProjectHandler.dgvParamWatchTable_2 = dgvParamWatchTable_2;
                ProjectHandler.dgvParamWatchTable_3 = dgvParamWatchTable_3;

                ProjectHandler.Messages = Messages;
                ProjectHandler.Statuses = Statuses;
                ProjectHandler.Params = Params;
                ProjectHandler.Channels = Channels;
                ProjectHandler.Labels = Labels;
                ProjectHandler.Buttons = Buttons;
                ProjectHandler.Lamps = Lamps;
                ProjectHandler.ControllerType = ControllerKey;

                // Builds one poll entry per module in this order: ET01 entries (Type 0, inputs and
                // outputs), then ET05 (Type 1, outputs only), then ET07 (Type 2, inputs only).
                // ET04 and ET10 counts are stored but get no entries.
                List<Compiler.PollTable> pollTableDatas = new();

                for (int i = 0; i < ET01ModulesCount; i++)
                {
                    // Adr is the column header without its first character, so "#12" gives 12. The
                    // register counts are the row-0 values divided by 8, so a cell of 16 gives 2.
                    // Each grid needs at least as many columns as its count, and headers and cells
                    // must hold unsigned numbers, or the indexing or uint.Parse throws.
                    Compiler.PollTable pt = new Compiler.PollTable
                    {
                        Type = 0,
                        Adr = uint.Parse(ET01Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                        RegsIn = (uint.Parse(ET01Inputs.Rows[0].Cells[i].Value.ToString())) / 8,
                        RegsOut = (uint.Parse(ET01Outputs.Rows[0].Cells[i].Value.ToString())) / 8
                    };
                    pollTableDatas.Add(pt);
                }

                for (int i = 0; i < ET05ModulesCount; i++)
                {
                    Compiler.PollTable pt = new Compiler.PollTable
                    {
                        Type = 1,
                        Adr = uint.Parse(ET05Outputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                        RegsOut = (uint.Parse(ET05Outputs.Rows[0].Cells[i].Value.ToString())) / 8
                    };
                    pollTableDatas.Add(pt);
                }

                for (int i = 0; i < ET07ModulesCount; i++)
                {
                    Compiler.PollTable pt = new Compiler.PollTable
                    {
                        Type = 2,
                        Adr = uint.Parse(ET07Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                        RegsIn = (uint.Parse(ET07Inputs.Rows[0].Cells[i].Value.ToString())) / 8
                    };
                    pollTableDatas.Add(pt);
                }

                ProjectHandler.PollTableDatas = pollTableDatas;
                // The window title is updated only when SaveGenericProject reports success.
                if (ProjectHandler.SaveGenericProject(saveFileDialog.FileName, Path.GetFileNameWithoutExtension(saveFileDialog.FileName)))
                {
                    Text = $"Проект {ProjectHandler.ProjectName} ({ControllerKey})";
                }
            }
            else if (ControllerKey == Controllers.ET02)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Project Name|*.*";
                saveFileDialog.Title = "Выбор папки и файла проекта";
                saveFileDialog.InitialDirectory = defaultDir;

                if (saveFileDialog.ShowDialog() == DialogResult.Cancel) return;

                SettingsReader.Settings.Last_Project_Path = Path.GetDirectoryName(saveFileDialog.FileName);
                SettingsReader.Save();

                // ET02 uses only the ET01, ET05 and ET07 counts. It saves the Calbedor text,
                // timers, counters and doser data, but not the logic text or the message and
                // parameter tables.
                int count01 = (int)numericUpDown1.Value;
                int count05 = (int)numericUpDown2.Value;
                int count07 = (int)numericUpDown3.Value;

                ProjectHandler.CalbedorText = CalbedorCodeTextBox.Text;
                ProjectHandler.ET01ModulesCount = count01;
                ProjectHandler.ET05ModulesCount = count05;
                ProjectHandler.ET07ModulesCount = count07;

                ProjectHandler.TimersTable = TimersTable;
                ProjectHandler.CountersTable = CountersTable;
                ProjectHandler.DoserDatas = doserDatas;
                ProjectHandler.ControllerType = ControllerKey;

                // Built the same way as the ET13 table above: ET01, then ET05, then ET07 entries,
                // with headers parsed after their first character and cells divided by 8.
                List<Compiler.PollTable> table = new();

                for (int i = 0; i < count01; i++)
                {
                    Compiler.PollTable pt = new Compiler.PollTable
                    {
                        Type = 0,
                        Adr = uint.Parse(ET01Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                        RegsIn = (uint.Parse(ET01Inputs.Rows[0].Cells[i].Value.ToString())) / 8,
                        RegsOut = (uint.Parse(ET01Outputs.Rows[0].Cells[i].Value.ToString())) / 8
                    };
                    table.Add(pt);
                }

                for (int i = 0; i < count05; i++)
                {
                    Compiler.PollTable pt = new Compiler.PollTable
                    {
                        Type = 1,
                        Adr = uint.Parse(ET05Outputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                        RegsOut = (uint.Parse(ET05Outputs.Rows[0].Cells[i].Value.ToString())) / 8
                    };
                    table.Add(pt);
                }

                for (int i = 0; i < count07; i++)
                {
                    Compiler.PollTable pt = new Compiler.PollTable
                    {
                        Type = 2,
                        Adr = uint.Parse(ET07Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                        RegsIn = (uint.Parse(ET07Inputs.Rows[0].Cells[i].Value.ToString())) / 8
                    };
                    table.Add(pt);
                }

                ProjectHandler.PollTableDatas = table;
                // The title is updated and the unsaved-text flag cleared only when the generic
                // save succeeds.
                if (ProjectHandler.SaveGenericProject(saveFileDialog.FileName, Path.GetFileNameWithoutExtension(saveFileDialog.FileName)))
                {
                    Text = $"Проект {ProjectHandler.ProjectName} ({ControllerKey})";
                    Program.MainForm.TextNotSaved = false;
                }
            }
        }

        /// <summary>
        /// Saves to the project's current location and does nothing when no project is loaded. ETXX
        /// projects are handed to SaveProject_ETXX. Other controllers have their whole state
        /// collected the same way as in SaveProjectAs, except that the tables are read straight
        /// from the grids.
        /// </summary>
        private void SaveProject()
        {
            if (ProjectHandler.ProjectLoaded == false) { return; }
            // Only TextEditorWindow instances that are not hidden are recorded, by path. The
            // "calbedor" and "logic" markers are added for the two fixed code documents when they
            // are visible, and OpenProjectFile skips these markers when reopening editors.
            ProjectHandler.OpenedEditors = editorWindows.Where(x => x is Calbedor.Net.Forms.TextEditorWindow editor && editor.IsHidden == false).Select(x => x.Path).ToList();
            if (m_CalbedorDoc.Visible)
                ProjectHandler.OpenedEditors.Add("calbedor");
            if (m_LogicDoc.Visible)
                ProjectHandler.OpenedEditors.Add("logic");

            if (ControllerKey == Controllers.ETXX)
            {
                PollTableList = Compiler.pollTableList;
                ProjectHandler.l_CSetting = m_CSetting;
                // Saves ETXX projects to ProjectPath joined with ProjectName and returns, so none
                // of the generic steps below run.
                ProjectHandler.SaveProject_ETXX(Path.Combine(ProjectHandler.ProjectPath, ProjectHandler.ProjectName), false);
                return;
            }
            ProjectHandler.ControllerType = ControllerKey;

            int ET04ModulesCount = (int)numericUpDown5.Value;
            int ET01ModulesCount = (int)numericUpDown1.Value;
            int ET05ModulesCount = (int)numericUpDown2.Value;
            int ET07ModulesCount = (int)numericUpDown3.Value;
            int ET10ModulesCount = (int)numericUpDown4.Value;
            ProjectHandler.CalbedorText = CalbedorCodeTextBox.Text;
            ProjectHandler.LogicText = LogicCodeTextBox.Text;
            ProjectHandler.ET01ModulesCount = ET01ModulesCount;
            ProjectHandler.ET04ModulesCount = ET04ModulesCount;
            ProjectHandler.ET05ModulesCount = ET05ModulesCount;
            ProjectHandler.ET07ModulesCount = ET07ModulesCount;
            ProjectHandler.ET10ModulesCount = ET10ModulesCount;
            ProjectHandler.TimersTable = TimersTable;
            ProjectHandler.CountersTable = CountersTable;
            // Each table is taken fresh from its grid through AsTable, so edits made in the grids
            // since loading are saved.
            ProjectHandler.Messages = dgvMessages.AsTable();
            ProjectHandler.Statuses = dgvStatuses.AsTable();
            ProjectHandler.Params = dgvParams.AsTable();
            ProjectHandler.Channels = dgvChannels.AsTable();
            ProjectHandler.Labels = dgvFixedParams.AsTable();
            ProjectHandler.Buttons = dgvButtons.AsTable();
            ProjectHandler.Lamps = dgvLamps.AsTable();
            ProjectHandler.DoserDatas = doserDatas;
            // Same layout as in SaveProjectAs: ET01 entries with inputs and outputs, then ET05
            // outputs, then ET07 inputs, with register counts being the row-0 values divided by 8.
            List<Compiler.PollTable> pollTableDatas = new();

            for (int i = 0; i < ET01ModulesCount; i++)
            {
                Compiler.PollTable pt = new Compiler.PollTable
                {
                    Type = 0,
                    Adr = uint.Parse(ET01Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                    RegsIn = (uint.Parse(ET01Inputs.Rows[0].Cells[i].Value.ToString())) / 8,
                    RegsOut = (uint.Parse(ET01Outputs.Rows[0].Cells[i].Value.ToString())) / 8
                };
                pollTableDatas.Add(pt);
            }

            for (int i = 0; i < ET05ModulesCount; i++)
            {
                Compiler.PollTable pt = new Compiler.PollTable
                {
                    Type = 1,
                    Adr = uint.Parse(ET05Outputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                    RegsOut = (uint.Parse(ET05Outputs.Rows[0].Cells[i].Value.ToString())) / 8
                };
                pollTableDatas.Add(pt);
            }

            for (int i = 0; i < ET07ModulesCount; i++)
            {
                Compiler.PollTable pt = new Compiler.PollTable
                {
                    Type = 2,
                    Adr = uint.Parse(ET07Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1)),
                    RegsIn = (uint.Parse(ET07Inputs.Rows[0].Cells[i].Value.ToString())) / 8
                };
                pollTableDatas.Add(pt);
            }

            ProjectHandler.PollTableDatas = pollTableDatas;
            // Writes over the existing project. The title and the unsaved-text flag change only on
            // success.
            if(ProjectHandler.SaveGenericProject(ProjectHandler.ProjectPath, ProjectHandler.ProjectName))
            {
                Text = $"Проект {ProjectHandler.ProjectName} ({ControllerKey})";
                Program.MainForm.TextNotSaved = false;
            } 
        }

        /// <summary>
        /// Pre-fills the port dialog from settings. The port index is the text after the first
        /// three characters, so "COM5" gives 5, and a short, missing or non-numeric name falls back
        /// to 1. Baud rate and address fall back to 57600 and 1 if reading them throws.
        /// </summary>
        private void настройкаCOMПортаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CONSettings form = new CONSettings();

            try
            {
                form.PortIndex = int.Parse(SettingsReader.Settings.COMPort.Substring(3));
            }
            catch
            {
                form.PortIndex = 1;
            }
            form.PortName = SettingsReader.Settings.COMPort;
            try
            { form.Baudrate = SettingsReader.Settings.COMBaudRate; }
            catch
            { form.Baudrate = 57600; }
            try
            { form.NetAddress = SettingsReader.Settings.COMAddress; }
            catch
            { form.NetAddress = 1; }

            // On OK the exchange is initialised with a new SerialPort built from the dialog's
            // values. The choices are saved to settings, with the address stored as a byte.
            if (form.ShowDialog() == DialogResult.OK)
            {
                Exchange_Inst.Init(new SerialPort(form.PortName, form.Baudrate), (byte)form.NetAddress);
                SettingsReader.Settings.COMPort = form.PortName;
                SettingsReader.Settings.COMBaudRate = form.Baudrate;
                SettingsReader.Settings.COMAddress = (byte)form.NetAddress;
                SettingsReader.Save();
            }
        }

        private void ET05Outputs_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Only row 0 can be edited. The old value is kept in CellPValue so CellEndEdit can put
            // it back.
            if (e.RowIndex != 0)
            {
                e.Cancel = true;
                return;
            }
            CellPValue = Convert.ToInt32((sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        }

        private void ET05Outputs_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Rejects values that are not multiples of 8: 12 shows a message and restores the
            // previous value, while 16 is kept and the module grids are refreshed. An empty cell
            // converts to 0 and is accepted.
            if (Convert.ToInt32((sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value) % 8 != 0)
            {
                MessageBox.Show("Допустимы только числа кратные 8");
                (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CellPValue;
                return;
            }

            PopulateModules(false);
        }

        private void ET01Inputs_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int ET01Count = (int)numericUpDown1.Value;
            // A header click (RowIndex -1) on one of the first ET01Count columns opens the address
            // editor. Clicks on columns beyond the module count are ignored.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0 && e.ColumnIndex < ET01Count)
            {
                ModbusAddressEdit form = new ModbusAddressEdit(int.Parse(ET01Inputs.Columns[e.ColumnIndex].HeaderCell.Value.ToString().Substring(1)));
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Writes the new address into both ET01 grids, so a module's input and output
                    // columns keep the same header, and therefore the same Adr when the poll table
                    // is built.
                    ET01Inputs.Columns[e.ColumnIndex].HeaderCell.Value = '#' + form.ModbusAddress.ToString();
                    ET01Outputs.Columns[e.ColumnIndex].HeaderCell.Value = '#' + form.ModbusAddress.ToString();
                }
            }
        }

        private void ET01Outputs_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int ET01Count = (int)numericUpDown1.Value;
            // Mirrors ET01Inputs_CellClick: editing from the outputs grid also updates both ET01
            // headers.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0 && e.ColumnIndex < ET01Count)
            {
                ModbusAddressEdit form = new ModbusAddressEdit(int.Parse(ET01Outputs.Columns[e.ColumnIndex].HeaderCell.Value.ToString().Substring(1)));
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ET01Inputs.Columns[e.ColumnIndex].HeaderCell.Value = '#' + form.ModbusAddress.ToString();
                    ET01Outputs.Columns[e.ColumnIndex].HeaderCell.Value = '#' + form.ModbusAddress.ToString();
                }
            }
        }

        private void ET05Outputs_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int ET05Count = (int)numericUpDown2.Value;
            // ET05 modules have only an outputs grid, so only that header changes.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0 && e.ColumnIndex < ET05Count)
            {
                ModbusAddressEdit form = new ModbusAddressEdit(int.Parse(ET05Outputs.Columns[e.ColumnIndex].HeaderCell.Value.ToString().Substring(1)));
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ET05Outputs.Columns[e.ColumnIndex].HeaderCell.Value = '#' + form.ModbusAddress.ToString();
                }
            }
        }

        private void ET07Inputs_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int ET07Count = (int)numericUpDown3.Value;
            // ET07 modules have only an inputs grid, so only that header changes.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0 && e.ColumnIndex < ET07Count)
            {
                ModbusAddressEdit form = new ModbusAddressEdit(int.Parse(ET07Inputs.Columns[e.ColumnIndex].HeaderCell.Value.ToString().Substring(1)));
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ET07Inputs.Columns[e.ColumnIndex].HeaderCell.Value = '#' + form.ModbusAddress.ToString();
                }
            }
        }

        private void поискToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing happens if the search window was never created. Otherwise it is centred in
            // the screen's working area and shown floating at 386x194.
            if (m_SearchWindow != null)
            {
                Screen scr = Screen.FromControl(this);
                // For a 1920x1040 working area and a 386x194 window, the position is (960-193,
                // 520-97) = (767, 423).
                m_SearchWindow.Location = new System.Drawing.Point(scr.WorkingArea.Width / 2 - m_SearchWindow.Width / 2, scr.WorkingArea.Height / 2 - m_SearchWindow.Height / 2);
                m_SearchWindow.Show(Main_DockPanel, new System.Drawing.Rectangle(m_SearchWindow.Location, new System.Drawing.Size(386, 194)));
            }
        }

        private void цветоваяСхемаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SyntaxHighlighterSettings window = new SyntaxHighlighterSettings(this);
            // Opens the colour-scheme settings modally, passing this form to it.
            window.ShowDialog();
        }

        private void buttonOpenPort_Click(object sender, EventArgs e)
        {
            // For ETXX with TCP enabled, nothing is done while the exchange thread is running and
            // client_status[0] is false. Without TCP, nothing is done while the serial port is
            // open. Otherwise Init_ETXX gets both the serial settings and the IP address, and the
            // TCP flag is false when settings are missing.
            if(ControllerKey == Controllers.ETXX)
            {
                if (SettingsReader.Settings?.EnableTCP ?? false)
                {
                    if (Exchange.Thread_Run && !Exchange.client_status[0]) return;
                }
                else
                {
                    if (Exchange_Inst.SerialPort.IsOpen) return;
                }
                Exchange_Inst.Init_ETXX(new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate), SettingsReader.Settings.COMAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);
            }
            else
            {
                // The other controllers use the serial port only and skip initialisation when it
                // is already open.
                if (Exchange_Inst.SerialPort.IsOpen) return;
                Exchange_Inst.Init(new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate), SettingsReader.Settings.COMAddress);
            }
        }
        #endregion
    }
}
