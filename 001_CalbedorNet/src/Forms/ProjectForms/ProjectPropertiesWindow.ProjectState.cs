/*
 * Keeps a project properties window in step with a ProjectHandler. update_WP copies the handler's
 * version numbers, output settings, RAM/FRAM counters, logic events and exchange-memory regions
 * into the controls while _updating is set, and the change handlers write edits back only while it
 * is clear. Exchange-memory regions live in the handler's Memory_EX list and are mirrored by index
 * as MemoryNodeEX nodes in MemoryTreeModelEX, and adding, removing, loading and rebuilding keep
 * both in the same order. The list is saved to and loaded from XML and packed into a ushort table
 * for upload, with each size capped by the number of declared variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Aga.Controls.Tree;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Controls;

namespace Calbedor.Net.Forms.ProjectForms
{
    // The window's state lives in the ProjectHandler; update_WP shows it, the handlers write it back.
    public partial class ProjectPropertiesWindow
    {
        /// <summary>
        /// Holds every value the window shows; update_WP and CalculateVersionName return early
        /// while it is null, but the other methods dereference it directly.
        /// </summary>
        public ProjectHandler _projectHandler;

        /// <summary>Regions of the exchange memory (ProjectHandler.Memory_EX), one MemoryNodeEX each.</summary>
        public TreeModel MemoryTreeModelEX { get; } = new TreeModel();

        /// <summary>
        /// Raised only while update_WP fills the controls, so handlers fired by those assignments
        /// (the TextChanged lambda, CalculateVersionName) do not copy the displayed values back
        /// into the handler.
        /// </summary>
        private bool _updating;

        public ProjectPropertiesWindow(ProjectHandler projectHandler)
        {
            InitializeComponent();
            _projectHandler = projectHandler;
            treeViewMemoryEX.Model = MemoryTreeModelEX;
            cbOptimizationLevel.SelectedIndex = 0;
            cbMemoryEXType.SelectedIndex = 0;
            // Output directory edits go straight into the handler, except during update_WP, which
            // sets the box from the handler's own value.
            tbOutputDir.TextChanged += (s, e) =>
            {
                if (!_updating) _projectHandler.CompilerOutputPathFormat = tbOutputDir.Text;
            };
        }

        /// <summary>
        /// Clamps into Minimum..Maximum first, because NumericUpDown.Value throws
        /// ArgumentOutOfRangeException outside that range; e.g. 300 with Maximum 255 shows 255.
        /// </summary>
        private static void SetValue(NumericUpDown num, decimal value) =>
            num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, value));

        /// <summary>
        /// Each function becomes "[Type Name(...)]", joined with commas; a null sequence gives an
        /// empty string.
        /// </summary>
        private static string FunctionsText(IEnumerable<Function> functions) =>
            string.Join(", ", (functions ?? Enumerable.Empty<Function>()).Select(x => $"[{x.Type} {x.Name}(...)]"));

        /// <summary>
        /// Outside update_WP, copies the version controls into the handler first; during update_WP
        /// the handler already holds those values, so only Version is rebuilt and shown.
        /// </summary>
        private void CalculateVersionName()
        {
            if (_projectHandler == null) return;
            if (!_updating)
            {
                _projectHandler.MajorVer = prMajorVer.Value.ToString();
                _projectHandler.MinorVer = prMinorVer.Value.ToString();
                _projectHandler.PatchVer = prPatchVer.Value.ToString();
                _projectHandler.BuildVer = prBuildVer.Value.ToString();
                _projectHandler.LabelVer = prVerLabel.Text.Trim();
                _projectHandler.BuildAutoIncrement = prBuildVerAutoincrement.Checked;
            }
            _projectHandler.UpdateVersion();
            lblVersionName.Text = _projectHandler.Version;
        }

        /// <summary>Whether memory for newCount elements instead of oldCount fits in the left bytes (shrinking always does).</summary>
        private bool CheckMemory(int left, int newCount, int oldCount, int elemSize) =>
            newCount <= oldCount || (long)(newCount - oldCount) * elemSize <= left;

        /// <summary>
        /// Bytes used by the RAM counters, weighted 1 per char, 2 per short, 4 per int, long and
        /// float, 8 per double; e.g. 3 chars, 2 ushorts and 1 double give 3 + 4 + 8 = 15.
        /// </summary>
        private int GetUsedRAMMemorySize() =>
            _projectHandler.RAMCharCount + _projectHandler.RAMUCharCount +
            (_projectHandler.RAMShortCount + _projectHandler.RAMUShortCount) * 2 +
            (_projectHandler.RAMIntCount + _projectHandler.RAMUIntCount + _projectHandler.RAMLongCount +
             _projectHandler.RAMULongCount + _projectHandler.RAMFloatCount) * 4 +
            _projectHandler.RAMDoubleCount * 8;

        /// <summary>
        /// Same weights as GetUsedRAMMemorySize, applied to the FRAM counters.
        /// </summary>
        private int GetUsedFRAMMemorySize() =>
            _projectHandler.FRAMCharCount + _projectHandler.FRAMUCharCount +
            (_projectHandler.FRAMShortCount + _projectHandler.FRAMUShortCount) * 2 +
            (_projectHandler.FRAMIntCount + _projectHandler.FRAMUIntCount + _projectHandler.FRAMLongCount +
             _projectHandler.FRAMULongCount + _projectHandler.FRAMFloatCount) * 4 +
            _projectHandler.FRAMDoubleCount * 8;

        /// <summary>
        /// Negative when the counters take more bytes than numAvailableMemory allows.
        /// </summary>
        private int GetFreeRAMMemorySize() => (int)numAvailableMemory.Value - GetUsedRAMMemorySize();

        private int GetFreeFRAMMemorySize() => (int)numAvailableFRam.Value - GetUsedFRAMMemorySize();

        /// <summary>Shows the project's properties (window properties) again.</summary>
        public void update_WP()
        {
            if (_projectHandler == null) return;
            var h = _projectHandler;
            // Raised before the first control is touched and cleared in finally, so an exception
            // part way through cannot leave the window ignoring later user edits.
            _updating = true;
            try
            {
                // Version strings that do not parse show as 0.
                SetValue(prMajorVer, decimal.TryParse(h.MajorVer, out var major) ? major : 0);
                SetValue(prMinorVer, decimal.TryParse(h.MinorVer, out var minor) ? minor : 0);
                SetValue(prPatchVer, decimal.TryParse(h.PatchVer, out var patch) ? patch : 0);
                SetValue(prBuildVer, decimal.TryParse(h.BuildVer, out var build) ? build : 0);
                prVerLabel.Text = h.LabelVer ?? "";
                prBuildVerAutoincrement.Checked = h.BuildAutoIncrement;
                CalculateVersionName();

                cbSaveOutput.Checked = h.SaveCompiledOutput;
                // Called by hand because assigning the checkbox its current value raises no
                // CheckedChanged, and the controls that depend on it would keep their old state.
                cbSaveOutput_CheckedChanged(cbSaveOutput, EventArgs.Empty);
                tbOutputDir.Text = h.CompilerOutputPathFormat;

                // Ticked whenever FRAM_Size is anything other than 2040; its handler is then run
                // directly for the same reason as cbSaveOutput's, before the RAM bar is sized.
                cbFRamBackup.Checked = h.FRAM_Size != 2040;
                cbFRamBackup_CheckedChanged(cbFRamBackup, EventArgs.Empty);
                dsbRam.SetBarSize((int)numAvailableMemory.Value);
                // Each counter is paired with its ValueChanged handler, which the loop calls after
                // the clamped set, since an unchanged Value raises no event and the handler would
                // otherwise not run.
                var counters = new (NumericUpDown Num, int Value, EventHandler Changed)[]
                {
                    (numCharCount, h.RAMCharCount, numCharCount_ValueChanged),
                    (numUCharCount, h.RAMUCharCount, numUCharCount_ValueChanged),
                    (numShortCount, h.RAMShortCount, numShortCount_ValueChanged),
                    (numUShortCount, h.RAMUShortCount, numUShortCount_ValueChanged),
                    (numIntCount, h.RAMIntCount, numIntCount_ValueChanged),
                    (numUIntCount, h.RAMUIntCount, numUIntCount_ValueChanged),
                    (numLongCount, h.RAMLongCount, numLongCount_ValueChanged),
                    (numULongCount, h.RAMULongCount, numULongCount_ValueChanged),
                    (numFloatCount, h.RAMFloatCount, numFloatCount_ValueChanged),
                    (numDoubleCount, h.RAMDoubleCount, numDoubleCount_ValueChanged),
                    (numFCharCount, h.FRAMCharCount, numFCharCount_ValueChanged),
                    (numFUCharCount, h.FRAMUCharCount, numFUCharCount_ValueChanged),
                    (numFShortCount, h.FRAMShortCount, numFShortCount_ValueChanged),
                    (numFUShortCount, h.FRAMUShortCount, numFUShortCount_ValueChanged),
                    (numFIntCount, h.FRAMIntCount, numFIntCount_ValueChanged),
                    (numFUIntCount, h.FRAMUIntCount, numFUIntCount_ValueChanged),
                    (numFLongCount, h.FRAMLongCount, numFLongCount_ValueChanged),
                    (numFULongCount, h.FRAMULongCount, numFULongCount_ValueChanged),
                    (numFFloatCount, h.FRAMFloatCount, numFFloatCount_ValueChanged),
                    (numFDoubleCount, h.FRAMDoubleCount, numFDoubleCount_ValueChanged),
                };
                foreach (var (num, value, changed) in counters)
                {
                    SetValue(num, value);
                    changed(num, EventArgs.Empty);
                }
                // Bar size is 4096 when MainForm.Revision equals 0x50, otherwise 8192.
                dsbStack.SetBarSize(MainForm.Revision == 0x50 ? 4096 : 8192);
                UpdateStacSize();

                // Array position is the LogicEvents key looked up below: the first pair shows key
                // 0, the fifth key 4.
                var inputEvents = new (CheckBox Check, TextBox Text)[]
                {
                    (cbIn1Events, textBox2), (cbIn2Events, textBox1), (cbIn3Events, textBox3), (cbIn4Events, textBox4), (cbPSEvents, textBox5)
                };
                for (int key = 0; key < inputEvents.Length; key++)
                {
                    // With no matching event, functions is null; the text becomes empty and the
                    // box unchecked, since the lifted comparison null > 0 is false.
                    var functions = h.LogicEvents.FirstOrDefault(x => x.Key == key)?.Functions;
                    inputEvents[key].Text.Text = FunctionsText(functions);
                    inputEvents[key].Check.Checked = functions?.Count > 0;
                }
                cbTimersEvents.Checked = h.timersEventCount > 0;
                // One entry per timer, keyed from TimerEventsSettings.FirstTimerEvent upward; a
                // timer without an event shows 0 ms and no functions, and a count of 0 gives an
                // empty text.
                textBox9.Text = string.Join("; ", Enumerable.Range(0, h.timersEventCount).Select(i =>
                {
                    var ev = h.LogicEvents.FirstOrDefault(x => x.Key == TimerEventsSettings.FirstTimerEvent + i);
                    return $"Таймер {i + 1} ({(ev == null ? 0 : Convert.ToInt64(ev.AdditionalInformation))} мс): {FunctionsText(ev?.Functions)}";
                }));

                RebuildMemoryEX();
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Replaces all tree nodes with one fresh node per Memory_EX region at the same index, then
        /// undoes what building them changed: region sizes and the main form's unsaved flag are
        /// both restored, so merely showing the regions does not alter or dirty the project.
        /// </summary>
        private void RebuildMemoryEX()
        {
            // MemoryNodeEX cuts each region to the variables declared now and writes that back; the project keeps its own sizes
            // and they are cut again when packed for upload.
            bool notSaved = Program.MainForm?.TextNotSaved ?? false;
            var regions = _projectHandler.Memory_EX;
            // Snapshot taken before any node is built, since construction overwrites Region_Size.
            var sizes = regions.Select(x => x.Region_Size).ToList();
            treeViewMemoryEX.BeginUpdate();
            MemoryTreeModelEX.Nodes.Clear();
            for (int i = 0; i < regions.Count; i++)
                MemoryTreeModelEX.Nodes.Add(new MemoryNodeEX(regions[i].Region_Type, regions[i].Region_Size, i, this));
            treeViewMemoryEX.EndUpdate();
            for (int i = 0; i < regions.Count; i++)
                regions[i].Region_Size = sizes[i];
            // Puts back the flag read on entry, hiding any change that node construction reported.
            if (Program.MainForm != null)
                Program.MainForm.TextNotSaved = notSaved;
        }

        /// <summary>
        /// The selected entry's index becomes the type code and ushort.MaxValue the size; the node
        /// gets the new last list index, keeping tree and list aligned.
        /// </summary>
        private void btnAddMemoryEX_Click(object sender, EventArgs e)
        {
            // -1 means no type is selected.
            if (cbMemoryEXType.SelectedIndex < 0) return;
            var type = (ushort)cbMemoryEXType.SelectedIndex;
            _projectHandler.Memory_EX.Add(new ProjectHandler.Memory_EX_C { Region_Type = type, Region_Size = ushort.MaxValue });
            MemoryTreeModelEX.Nodes.Add(new MemoryNodeEX(type, ushort.MaxValue, _projectHandler.Memory_EX.Count - 1, this));
        }

        private void btnRemoveMemoryEX_Click(object sender, EventArgs e)
        {
            // No selection, or a node index outside the list, leaves both list and tree untouched.
            int index = treeViewMemoryEX.SelectedNode?.Index ?? -1;
            if (index < 0 || index >= _projectHandler.Memory_EX.Count) return;
            _projectHandler.Memory_EX.RemoveAt(index);
            MemoryTreeModelEX.Nodes.RemoveAt(index);
            Program.MainForm.TextNotSaved = true;
        }

        /// <summary>The exchange memory table for the controller: region count, then type and size of each region.</summary>
        public void pack_memory_table_for_upload(out ushort[] mas_memory_ex)
        {
            var regions = _projectHandler.Memory_EX;
            // For two regions the table has 5 entries: [2, type0, size0, type1, size1].
            mas_memory_ex = new ushort[1 + regions.Count * 2];
            mas_memory_ex[0] = (ushort)regions.Count;
            for (int i = 0; i < regions.Count; i++)
            {
                int type = regions[i].Region_Type;
                // Types above 10 count as FRAM, and subtracting 11 gives the GlobalVarType for the
                // lookup, e.g. type 13 looks up FRAM variables of type 2.
                bool fram = type > 10;
                int declared = Namespace.GetVariableCount((GlobalVarType)(fram ? type - 11 : type), fram);
                mas_memory_ex[1 + i * 2] = (ushort)type;
                // A region added with ushort.MaxValue goes out as exactly the declared count; a
                // smaller stored size is kept.
                mas_memory_ex[2 + i * 2] = (ushort)Math.Min(regions[i].Region_Size, declared);
            }
        }

        public void Save_Memory_EX_To_File(XmlWriter writer)
        {
            writer.WriteStartElement("memory_ex");
            // The loader does not read count; it takes every region element it finds instead.
            writer.WriteAttributeString("count", _projectHandler.Memory_EX.Count.ToString());
            foreach (var region in _projectHandler.Memory_EX)
            {
                writer.WriteStartElement("region");
                writer.WriteElementString("type", region.Region_Type.ToString());
                writer.WriteElementString("size", region.Region_Size.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void Load_MemoryEX_From_File(XmlDocument document)
        {
            // Cleared first, so a document without memory_ex ends with no regions and an empty
            // tree.
            _projectHandler.Memory_EX.Clear();
            var memoryEx = document["CALBEDOR"]?["memory"]?["memory_ex"];
            // A missing CALBEDOR, memory or memory_ex element yields null and skips loading; a
            // region lacking type or size throws NullReferenceException, and text outside 0..65535
            // makes Convert throw.
            if (memoryEx != null)
                foreach (XmlElement region in memoryEx.GetElementsByTagName("region"))
                    _projectHandler.Memory_EX.Add(new ProjectHandler.Memory_EX_C
                    {
                        Region_Type = Convert.ToUInt16(region["type"].InnerText),
                        Region_Size = Convert.ToUInt16(region["size"].InnerText)
                    });
            // Rebuilds the tree from the freshly loaded list, with the stored sizes restored
            // afterwards as in RebuildMemoryEX.
            RebuildMemoryEX();
        }
    }
}
