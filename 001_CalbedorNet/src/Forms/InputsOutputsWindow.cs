/*
 * Lets the user wire program inputs to module inputs and module outputs to program outputs in a
 * grid, and saves the wiring as generated source. Reload gathers program globals and module
 * declarations from /lib/Modules.lgc into _variables, adds one section of rows per direction, then
 * restores earlier choices parsed from /lib/Blocks.lgc into _configs. Every choice made or cell
 * edited calls StoreData, which rebuilds the whole update_modules function from the grid rows and
 * overwrites /lib/Blocks.lgc. Row cells are always read by position: 0 name, 1 type, 2
 * description, 3 invert, 4 source button.
 */
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Forms.InputForms;
using System.Text.RegularExpressions;

namespace Calbedor.Net.Forms
{
    public partial class InputsOutputsWindow : Dock.ToolWindow
    {
        /// <summary>
        /// Shown when a variable has no description, and also used as a marker: StoreData writes no
        /// comment line for it, and Reload replaces it with a stored comment.
        /// </summary>
        private const string NoDescriptionLabel = "Нет описания";
        /// <summary>
        /// Needs leading whitespace, an optional "reg", a type, a name, an optional "= &amp;digits"
        /// and a semicolon; for "  reg int AIN1 = &amp;100;" type is "int" and name is "AIN1". With
        /// ECMAScript, \w matches ASCII letters, digits and underscore only.
        /// </summary>
        private readonly Regex _moduleRegex = new Regex(@"\s+(?:reg\s+)?(?<type>\w+)\s+(?<name>\w+)(?:\s+=\s+&(?<address>\d+))?;", RegexOptions.ECMAScript | RegexOptions.Compiled);
        /// <summary>
        /// For "DOUT1 = !x;" left is "DOUT1", invert matches and right is "x"; without "!" the
        /// invert group fails and right holds the whole source.
        /// </summary>
        private readonly Regex _lineRegex = new Regex(@"(?<left>.*) = (?:(?<invert>!))?(?<right>.*);", RegexOptions.ECMAScript | RegexOptions.Compiled);
        /// <summary>
        /// Header filler cells hold the value 0; gray background and transparent text hide it, even
        /// when the cell is selected.
        /// </summary>
        private DataGridViewCellStyle _emptyCellStyle = new DataGridViewCellStyle()
        {
            SelectionBackColor = Color.Gray,
            SelectionForeColor = Color.Transparent,
            BackColor = Color.Gray,
            ForeColor = Color.Transparent,
        };
        /// <summary>
        /// Program and module variables from the last Reload; source buttons take their choices
        /// from this list.
        /// </summary>
        List<Variable> _variables = new List<Variable>();
        /// <summary>
        /// Assignments parsed from /lib/Blocks.lgc, used only to restore the grid during Reload.
        /// </summary>
        List<VarConfig> _configs = new List<VarConfig>();

        public InputsOutputsWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Reacts only to clicks on source buttons of argument rows, since header rows have no
        /// SelectButtonTag.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex] is not DataGridViewButtonCell cell)
            {
                return;
            }

            if (cell.Tag is not SelectButtonTag buttonTag)
            {
                return;
            }

            // Passes the variables already picked on any row, including this one, so the dialog
            // can take them into account.
            var window = new VarSelectionWindow(buttonTag.Assignable, GetUsedVariables());
            if (window.ShowDialog() == DialogResult.OK)
            {
                // OK with no selection clears this row's source; Cancel leaves everything
                // unchanged.
                if (window.Selected == null)
                {
                    buttonTag.Selected = null;
                    cell.Value = "Выбрать";
                    StoreData();
                    return;
                }

                buttonTag.Selected = window.Selected;
                cell.Value = window.Selected.Name;
                // Copies the source's trimmed description into the description cell, keeping the
                // old text when the source has none.
                dataGridView1.Rows[e.RowIndex].Cells[2].Value = buttonTag.Selected.Description?.Trim() ?? dataGridView1.Rows[e.RowIndex].Cells[2].Value;
                StoreData();
            }
        }

        /// <summary>
        /// Any committed edit, such as a description or the invert flag, rewrites the whole
        /// generated file.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            StoreData();
        }

        /// <summary>
        /// Returns without clearing the grid when the main form reports uncompiled text. The steps
        /// must run in this order: configs and variables load before FillView, because each
        /// button's choices are taken from _variables while its row is built, and restoring needs
        /// the rows to exist.
        /// </summary>
        public void Reload()
        {
            if (Program.MainForm.TextNotCompiled)
                return;

            dataGridView1.Rows.Clear();
            dataGridView1.RowTemplate.Height = 15;
            _variables.Clear();
            _configs = LoadConfigs();
            LoadProgramVars();
            LoadModuleVars();
            FillView(
                "Входы программы", 
                _variables.Where(x => x.Source == VariableSource.Program && x.Direction == VariableDirection.Input),
                x => x.Source == VariableSource.Module && x.Direction == VariableDirection.Input);
            FillView(
                "Выходы модулей",
                _variables.Where(x => x.Source == VariableSource.Module && x.Direction == VariableDirection.Output),
                x => x.Source == VariableSource.Program && x.Direction == VariableDirection.Output);

            // Matches each argument row to a stored assignment by its trimmed name and restores
            // the invert flag, the source and, when the description is only the placeholder, the
            // stored comment.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Tag as string != "argument")
                    continue;

                if (row.Cells[3].Value != null)
                {
                    var config = _configs.FirstOrDefault(x => x.Left == (row.Cells[0].Value as string).Trim());
                    if (config != null)
                    {
                        if ((row.Cells[2].Value as string).Trim() == NoDescriptionLabel)
                        {
                            if (!string.IsNullOrWhiteSpace(config.Comment))
                            {
                                row.Cells[2].Value = config.Comment;
                            }
                        }
                        row.Cells[3].Value = config.Invert;
                        if (config.Right != null)
                        {
                            // A stored source that no longer matches any variable name leaves the
                            // button showing "Выбрать".
                            var selected = _variables.FirstOrDefault(x => x.Name == config.Right);
                            if (selected != null)
                            {
                                (row.Cells[4].Tag as SelectButtonTag).Selected = _variables.FirstOrDefault(x => x.Name == config.Right);
                                (row.Cells[4] as DataGridViewButtonCell).Value = _variables.FirstOrDefault(x => x.Name == config.Right).Name;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a read-only header row, then one editable row per variable. check picks which
        /// variables that row's source button may offer.
        /// </summary>
        private void FillView(string header, IEnumerable<Variable> vars, Func<Variable, bool> check)
        {
            var hRow = AddHeaderRow("header_block", header, true);
            for (int i = 0; i < hRow.Cells.Count; i++)
            {
                hRow.Cells[i].ReadOnly = true;
            }

            foreach (var variable in vars)
            {
                // Each row gets its own SelectButtonTag, whose Assignable list is fixed from
                // _variables when the row is built; a later Reload rebuilds it.
                int rowIndex = dataGridView1.Rows.Add(
                    new DataGridViewRow()
                    {
                        Tag = "argument",
                        Cells =
                        {
                            new DataGridViewTextBoxCell() { Value = variable.Name },
                            new DataGridViewTextBoxCell() { Value = variable.Type },
                            new DataGridViewTextBoxCell() { Value = string.IsNullOrWhiteSpace(variable.Description) ? NoDescriptionLabel : variable.Description },
                            new DataGridViewCheckBoxCell() { Value = false},
                            new DataGridViewButtonCell()
                            {
                                Value = "Выбрать",
                                Tag = new SelectButtonTag()
                                {
                                    Assignable = _variables.Where(check).ToList(),
                                    Selected = null
                                }
                            },
                        }
                    });
            }
        }

        /// <summary>
        /// Keeps only globals marked as input or output; a variable with both flags counts as an
        /// input.
        /// </summary>
        void LoadProgramVars()
        {
            var vars = Namespace.GetGlobalVariables();
            foreach (var variable in vars)
            {
                if (variable.input || variable.output)
                {
                    _variables.Add(new Variable()
                    {
                        Name = variable.Name,
                        Description = variable.Description,
                        Type = variable.Type.ToString(),
                        Source = VariableSource.Program,
                        Direction = variable.input ? VariableDirection.Input : VariableDirection.Output,
                    });
                }
            }
        }

        /// <summary>
        /// Returns without adding anything when /lib/Modules.lgc is missing; lines that do not
        /// match the regex are skipped.
        /// </summary>
        void LoadModuleVars()
        {
            var moduleFile = MainForm.FileSystem.OpenFile("/lib/Modules.lgc");
            if (moduleFile == null)
                return;

            var lines = moduleFile.GetText().Split('\n');
            foreach (var line in lines)
            {
                var match = _moduleRegex.Match(line);
                if (match.Success)
                {
                    var variable = new Variable()
                    {
                        Name = match.Groups["name"].Value,
                        Type = match.Groups["type"].Value,
                        Source = VariableSource.Module
                    };
                    // Checks run in this order, so a name containing both "AIN" and "DOUT" becomes
                    // an analog input. A name matching none is still added, with Direction and
                    // SignalType left at their defaults.
                    if (match.Groups["name"].Value.Contains("AIN"))
                    {
                        variable.Direction = VariableDirection.Input;
                        variable.SignalType = SignalType.Analog;
                    }
                    else if (match.Groups["name"].Value.Contains("AOUT"))
                    {
                        variable.Direction = VariableDirection.Output;
                        variable.SignalType = SignalType.Analog;
                    }
                    else if (match.Groups["name"].Value.Contains("DIN"))
                    {
                        variable.Direction = VariableDirection.Input;
                        variable.SignalType = SignalType.Digital;
                    }
                    else if (match.Groups["name"].Value.Contains("DOUT"))
                    {
                        variable.Direction = VariableDirection.Output;
                        variable.SignalType = SignalType.Digital;
                    }
                    _variables.Add(variable);
                }
            }
        }

        /// <summary>
        /// Adds a row whose first cell shows the label and whose other four cells are hidden
        /// fillers, makes every cell read-only and returns the row.
        /// </summary>
        private DataGridViewRow AddHeaderRow(string tag, string name, bool bold)
        {
            var row = dataGridView1.Rows.Add(
                new DataGridViewRow()
                {
                    Tag = tag,
                    Cells =
                    {
                        new DataGridViewTextBoxCell()
                        {
                            Value = name,
                            Style = { Font = bold ? new Font(dataGridView1.Font, FontStyle.Bold) : dataGridView1.Font },
                        },
                        new DataGridViewTextBoxCell()
                        {
                            Value = 0,
                            Style = _emptyCellStyle
                        },
                        new DataGridViewTextBoxCell()
                        {
                            Value = 0,
                            Style = _emptyCellStyle
                        },
                        new DataGridViewTextBoxCell()
                        {
                            Value = 0,
                            Style = _emptyCellStyle
                        },
                        new DataGridViewTextBoxCell()
                        {
                            Value = 0,
                            Style = _emptyCellStyle
                        },
                    }
                });
            // Rows.Add returns the index of the new row, so the row is fetched again by that
            // index.
            var hRow = dataGridView1.Rows[row];
            for (int i = 0; i < hRow.Cells.Count; i++)
            {
                hRow.Cells[i].ReadOnly = true;
            }

            return hRow;

        }

        /// <summary>
        /// Only rows with a chosen source are written. A row "DOUT1" with comment "Pump" and
        /// inverted source "x" gives "    # Pump" then "    DOUT1 = !x;" inside "void
        /// update_modules() {" and a closing "}".
        /// </summary>
        private void StoreData()
        {
            var programm = "void update_modules() {\n";

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Tag as string != "argument")
                    continue;

                if (row.Cells[3].Value != null)
                {
                    var name = (row.Cells[0].Value as string).Trim();
                    var type = (row.Cells[1].Value as string).Trim();
                    string comment = (row.Cells[2].Value as string)?.Trim() ?? NoDescriptionLabel;
                    // An unchecked box or a value that is not a bool counts as no inversion.
                    bool invert = (row.Cells[3].Value as bool?) == true;
                    SelectButtonTag button = row.Cells[4].Tag as SelectButtonTag;

                    if (button.Selected != null)
                    {
                        if (comment != NoDescriptionLabel)
                        {
                            programm += $"    # {comment}\n";
                        }
                        programm += $"    {name} = {(invert ? "!" : "")}{button.Selected.Name};\n";
                    }
                }
            }
            programm += "\n}";

            // Creates the file when it is missing, then replaces all its text, so hand edits are
            // overwritten; the editor is then reloaded to show the new text.
            var file = MainForm.FileSystem.OpenFile("/lib/Blocks.lgc");
            if (file == null)
            {
                file = MainForm.FileSystem.CreateFile("/lib/Blocks.lgc");
            }
            file.SetText(programm);
            Program.MainForm.ReloadEditor("/lib/Blocks.lgc");
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            Reload();
        }

        /// <summary>
        /// Reads StoreData's format back. A "# " line sets the comment for the next assignment, and
        /// each assignment ends one entry. A missing or blank file gives an empty list.
        /// </summary>
        private List<VarConfig> LoadConfigs()
        {
            var file = MainForm.FileSystem.OpenFile("/lib/Blocks.lgc");
            if (file == null)
                return new List<VarConfig>();

            var text = file.GetText();
            if (string.IsNullOrWhiteSpace(text))
                return new List<VarConfig>();

            var configs = new List<VarConfig>();
            var config = new VarConfig();
            foreach (var line in text.Split('\n'))
            {
                // Skips the function's opening and closing lines, which StoreData writes with no
                // indent.
                if (line.StartsWith("void ") || line.StartsWith("}"))
                    continue;

                var sline = line.Trim();

                if (sline.StartsWith("# "))
                {
                    // Removes the "#" and the whitespace around the text, so "    # Pump" gives
                    // "Pump".
                    config.Comment = sline.Remove(0, 1).Trim();
                }
                else
                {
                    var match = _lineRegex.Match(sline);
                    if (match.Success)
                    {
                        config.Left = match.Groups["left"].Value.Trim();
                        config.Invert = match.Groups["invert"].Success;
                        config.Right = match.Groups["right"].Value.Trim();
                        configs.Add(config);
                        // Starts a fresh entry so a comment is never carried over to a later
                        // assignment.
                        config = new VarConfig();
                    }
                }
            }

            return configs;
        }

        /// <summary>
        /// Collects the chosen sources of all argument rows, in grid order; a source chosen on two
        /// rows appears twice.
        /// </summary>
        private List<Variable> GetUsedVariables()
        {
            var variables = new List<Variable>();

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Tag as string != "argument")
                    continue;

                if (row.Cells[3].Value != null)
                {
                    var button = row.Cells[4].Tag as SelectButtonTag;
                    if (button.Selected != null)
                    {
                        variables.Add(button.Selected);
                    }
                }
            }

            return variables;
        }
    }
}
