/*
 * Event handlers for a docked project-properties tool window, which keep the window's controls and
 * the shared _projectHandler settings in step. Picking an entry in the side list switches the tab
 * control to a page. Each version control recomputes the version name. Each RAM and FRAM type
 * counter checks its request against the free space and writes an accepted count to
 * _projectHandler, or puts the control back to the stored count; it then refreshes the usage label
 * and one zone of the segmented bar. Event checkboxes enable their editors, and the edit buttons
 * store function lists in _projectHandler.LogicEvents under fixed keys.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using ValneZo.Enums;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms.ProjectForms
{
    public partial class ProjectPropertiesWindow : Dock.ToolWindow
    {
        /// <summary>
        /// Shows the properties page tied to the selected list item, using the string kept in the
        /// item's AdditionalInformation. With no selection the null-conditional gives null, which
        /// matches no case and falls to default.
        /// </summary>
        private void actualListView1_SelectedItemChanged(object sender, EventArgs e)
        {
            var stringToShow = actualListView1.SelectedItem?.AdditionalInformation;
            // Each key chooses one tab page. For example "memory_ex" selects Exchange_Page. Any
            // key not listed here, and a null key, clears the selected tab.
            switch (stringToShow)
            {
                case "project":
                    tabControl1.SelectedTab = projectPropertiesTab;
                    break;
                case "compiler":
                    tabControl1.SelectedTab = compilerPropertiesTab;
                    break;
                case "memory":
                    tabControl1.SelectedTab = memoryPropertiesTab;
                    break;
                case "pointers":
                    tabControl1.SelectedTab = pointersPropertiesTab;
                    break;
                case "memory_ex":
                    tabControl1.SelectedTab = Exchange_Page;
                    break;
                case "events":
                    tabControl1.SelectedTab = eventsTab;
                    break;
                default:
                    tabControl1.SelectedTab = null; break;

            }

        }

        /// <summary>
        /// This and the next five handlers (major, minor, patch and build numbers, the label text
        /// and the build autoincrement checkbox) all call the same CalculateVersionName, so a
        /// change to any version input rebuilds the name at once.
        /// </summary>
        private void prMajorVer_ValueChanged(object sender, EventArgs e)
        {
            CalculateVersionName();
        }

        private void prMinorVer_ValueChanged(object sender, EventArgs e)
        {
            CalculateVersionName();
        }

        private void prPatchVer_ValueChanged(object sender, EventArgs e)
        {
            CalculateVersionName();
        }

        private void prBuildVer_ValueChanged(object sender, EventArgs e)
        {
            CalculateVersionName();
        }

        private void prVerLabel_TextChanged(object sender, EventArgs e)
        {
            CalculateVersionName();
        }

        private void prBuildVerAutoincrement_CheckedChanged(object sender, EventArgs e)
        {
            CalculateVersionName();
        }

        /// <summary>
        /// Writes the checkbox state straight into _projectHandler.SaveCompiledOutput. It also
        /// enables or disables the versioning checkbox and the output directory box along with it,
        /// so those two can only be edited while saving output is on.
        /// </summary>
        private void cbSaveOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSaveOutput.Checked)
            {
                _projectHandler.SaveCompiledOutput = true;
                cbOutputVersioning.Enabled = true;
                tbOutputDir.Enabled = true;
            }
            else
            {
                _projectHandler.SaveCompiledOutput = false;
                cbOutputVersioning.Enabled = false;
                tbOutputDir.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the three optimization sub-options only while optimization is checked. This
        /// handler does not write to _projectHandler.
        /// </summary>
        private void cbOptimizeCode_CheckedChanged(object sender, EventArgs e)
        {

            if (cbOptimizeCode.Checked)
            {
                cbOptimizationLevel.Enabled = true;
                cbCompressMath.Enabled = true;
                cbDoNotIncludeFunctions.Enabled = true;
            }
            else
            {
                cbOptimizationLevel.Enabled = false;
                cbCompressMath.Enabled = false;
                cbDoNotIncludeFunctions.Enabled = false;
                // Unchecking also puts the optimization level back to the first entry, so the
                // level does not keep a stale choice while it is disabled.
                cbOptimizationLevel.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Resizes the RAM usage bar to the new total. The type zones set by the count handlers
        /// stay inside this bar size.
        /// </summary>
        private void numAvailableMemory_ValueChanged(object sender, EventArgs e)
        {
            dsbRam.SetBarSize((int)numAvailableMemory.Value);
        }

        /// <summary>
        /// Splits the stack bar into two zones: zone 0 is the space used up to
        /// Compiler.StaticOffset and zone 1 is the rest of BarSize. For example, an offset of 2048
        /// in a bar of 8192 gives zones 2048 and 6144, and the label reads 2.00 KB and 25%.
        /// </summary>
        public void UpdateStacSize()
        {
            dsbStack.SetZoneValue(0, Compiler.StaticOffset);
            dsbStack.SetZoneValue(1, dsbStack.BarSize - Compiler.StaticOffset);
            // Both parts are cast to double so that the KB figure keeps its fraction and the
            // percentage is not cut off by integer division. The percentage is rounded to one
            // decimal place.
            lblOverallStackSize.Text =
                $"Общий размер занятого стэка:  {((double)(Compiler.StaticOffset)) / (1024):0.00} КБайт  ({Math.Round(((double)(Compiler.StaticOffset) / (double)dsbStack.BarSize) * 100, 1)}%)";
        }

        /// <summary>
        /// Used RAM is the available total from numAvailableMemory minus GetFreeRAMMemorySize. For
        /// example, 4096 available with 1024 free shows 3.00 KB and 75%.
        /// </summary>
        public void UpdateRamSize()
        {
            // GetFreeRAMMemorySize is called twice here, once for the KB figure and once for the
            // percentage. The KB value uses decimal division by 1024, and the ratio is worked out
            // in double.
            lblOverallRAMSize.Text =
                $"Общий размер занимаемой памяти: {(numAvailableMemory.Value - GetFreeRAMMemorySize()) / 1024:0.00} КБайт ({Math.Round(((double)(numAvailableMemory.Value - GetFreeRAMMemorySize()) / (double)numAvailableMemory.Value) * 100, 1)}%)";
        }

        /// <summary>
        /// Same calculation as UpdateRamSize, but against numAvailableFRam. The free size is read
        /// once and used for both the KB figure and the percentage.
        /// </summary>
        public void UpdateFRamSize()
        {

            var freeRamMemorySize = GetFreeFRAMMemorySize();
            lblOverallFRAMSize.Text =
                $"Общий размер занимаемой памяти: {(numAvailableFRam.Value - freeRamMemorySize) / 1024:0.00} КБайт ({Math.Round(((double)(numAvailableFRam.Value - freeRamMemorySize) / (double)numAvailableFRam.Value) * 100, 1)}%)";
        }

        /// <summary>
        /// The RAM counters all follow one pattern: read the free space, check the request, then
        /// store the value or put the control back, refresh the label and set the bar zone. Zones 0
        /// to 9 hold char, uchar, short, ushort, int, uint, long, ulong, float and double.
        /// </summary>
        private void numCharCount_ValueChanged(object sender, EventArgs e)
        {
            // The free space is read before _projectHandler.RAMCharCount changes, so it is
            // measured against the counts accepted so far.
            int ramLeft = GetFreeRAMMemorySize();

            // CheckMemory receives the free space, the requested count, the stored count and the
            // element size in bytes (1 for char). The new count is only considered when it returns
            // true.
            if (CheckMemory(ramLeft, (int)numCharCount.Value, _projectHandler.RAMCharCount, 1))
            {
                // Char counts must be a multiple of 4. For example, 12 is stored, but 10 gives 10
                // % 4 = 2 and the control goes back to the stored count.
                if (((int)numCharCount.Value) % 4 == 0)
                {
                    _projectHandler.RAMCharCount = (int)numCharCount.Value;
                }
                else
                {
                    // Assigning Value raises ValueChanged again when the value differs, so the
                    // handler runs a second time with the stored count before this call continues.
                    numCharCount.Value = _projectHandler.RAMCharCount;
                }
                // numCharCount.Value is decimal, so dividing by 1024 keeps the fraction; 512 bytes
                // shows as 0.50 KB. The label uses the control's value after any revert.
                lblCharSize.Text = $"{numCharCount.Value} Байт ({numCharCount.Value / 1024:0.00} КБайт)";
            }
            else
            {
                // When CheckMemory rejects the request the control goes back to the stored count,
                // which also raises ValueChanged again.
                numCharCount.Value = _projectHandler.RAMCharCount;
            }
            // The usage label and bar zone are refreshed after both branches, so they always
            // reflect the value the control holds now.
            UpdateRamSize();
            dsbRam.SetZoneValue(0, (int)numCharCount.Value);
        }

        /// <summary>
        /// Shorts take 2 bytes each and must be an even count. For example, 6 is stored, while 5
        /// puts the control back to RAMShortCount.
        /// </summary>
        private void numShortCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numShortCount.Value, _projectHandler.RAMShortCount, 2))
            {
                if (((int)numShortCount.Value) % 2 == 0)
                {
                    _projectHandler.RAMShortCount = (int)numShortCount.Value;
                }
                else
                {
                    numShortCount.Value = _projectHandler.RAMShortCount;
                }
                // The label multiplies the count by the 2-byte size. For example, 300 shorts show
                // as 600 bytes and 0.59 KB.
                lblShortSize.Text = $"{numShortCount.Value * 2} Байт ({numShortCount.Value * 2 / 1024:0.00} КБайт)";
            }
            else
            {
                numShortCount.Value = _projectHandler.RAMShortCount;
            }

            ramLeft = GetFreeRAMMemorySize();

            UpdateRamSize();
            // The bar zone is given in bytes, so the count is multiplied by the element size
            // before it is passed to zone 2.
            dsbRam.SetZoneValue(2, (int)numShortCount.Value * 2);
        }

        /// <summary>
        /// Same as the short handler for unsigned shorts: 2 bytes each, an even count, written to
        /// RAMUShortCount and drawn in zone 3.
        /// </summary>
        private void numUShortCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numUShortCount.Value, _projectHandler.RAMUShortCount, 2))
            {
                if (((int)numUShortCount.Value) % 2 == 0)
                {
                    _projectHandler.RAMUShortCount = (int)numUShortCount.Value;
                }
                else
                {
                    numUShortCount.Value = _projectHandler.RAMUShortCount;
                }
             
                lblUShortSize.Text = $"{numUShortCount.Value * 2} Байт ({numUShortCount.Value * 2 / 1024:0.00} КБайт)";
            }
            else
            {
                numUShortCount.Value = _projectHandler.RAMUShortCount;
            }
            ramLeft = GetFreeRAMMemorySize();

            UpdateRamSize();
            dsbRam.SetZoneValue(3, (int)numUShortCount.Value * 2);
        }

        /// <summary>
        /// Int counts are checked with a size of 4 bytes and have no alignment rule. Any count that
        /// CheckMemory accepts is stored in RAMIntCount.
        /// </summary>
        private void numIntCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numIntCount.Value, _projectHandler.RAMIntCount, 4))
            {
                _projectHandler.RAMIntCount = (int)numIntCount.Value;

                lblIntSize.Text = $"{numIntCount.Value * 4} Байт ({numIntCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numIntCount.Value = _projectHandler.RAMIntCount;
            }
            ramLeft = GetFreeRAMMemorySize();

            UpdateRamSize();
            // For example, 10 ints fill 40 bytes in zone 4 of the RAM bar.
            dsbRam.SetZoneValue(4, (int)numIntCount.Value * 4);
        }

        private void numUIntCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numUIntCount.Value, _projectHandler.RAMUIntCount, 4))
            {
                _projectHandler.RAMUIntCount = (int)numUIntCount.Value;

                lblUIntSize.Text = $"{numUIntCount.Value * 4} Байт ({numUIntCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numUIntCount.Value = _projectHandler.RAMUIntCount;
            }
            ramLeft = GetFreeRAMMemorySize();

            UpdateRamSize();
            dsbRam.SetZoneValue(5, (int)numUIntCount.Value * 4);
        }

        /// <summary>
        /// The long counter is checked, labelled and drawn with a size of 4 bytes per element, in
        /// zone 6.
        /// </summary>
        private void numLongCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numLongCount.Value, _projectHandler.RAMLongCount, 4))
            {
                _projectHandler.RAMLongCount = (int)numLongCount.Value;

                lblLongSize.Text = $"{numLongCount.Value * 4} Байт ({numLongCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numLongCount.Value = _projectHandler.RAMLongCount;
            }
            UpdateRamSize();
            dsbRam.SetZoneValue(6, (int)numLongCount.Value * 4);
        }

        private void numULongCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numULongCount.Value, _projectHandler.RAMULongCount, 4))
            {
                _projectHandler.RAMULongCount = (int)numULongCount.Value;

                lblULongSize.Text = $"{numULongCount.Value * 4} Байт ({numULongCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numULongCount.Value = _projectHandler.RAMULongCount;
            }
            ramLeft = GetFreeRAMMemorySize();

            UpdateRamSize();
            dsbRam.SetZoneValue(7, (int)numULongCount.Value * 4);
        }

        private void numFloatCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numFloatCount.Value, _projectHandler.RAMFloatCount, 4))
            {
                _projectHandler.RAMFloatCount = (int)numFloatCount.Value;

                lblFloatSize.Text = $"{numFloatCount.Value * 4} Байт ({numFloatCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numFloatCount.Value = _projectHandler.RAMFloatCount;
            }
            ramLeft = GetFreeRAMMemorySize();

            UpdateRamSize();
            dsbRam.SetZoneValue(8, (int)numFloatCount.Value * 4);
        }

        /// <summary>
        /// Doubles use 8 bytes per element throughout: in the check, in the label and in zone 9. So
        /// 16 doubles fill 128 bytes.
        /// </summary>
        private void numDoubleCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numDoubleCount.Value, _projectHandler.RAMDoubleCount, 8))
            {
                _projectHandler.RAMDoubleCount = (int)numDoubleCount.Value;

                lblDoubleSize.Text = $"{numDoubleCount.Value * 8} Байт ({numDoubleCount.Value * 8 / 1024:0.00} КБайт)";
            }
            else
            {
                numDoubleCount.Value = _projectHandler.RAMDoubleCount;
            }
            ramLeft = GetFreeRAMMemorySize();
            UpdateRamSize();
            dsbRam.SetZoneValue(9, (int)numDoubleCount.Value * 8);
        }


        /// <summary>
        /// Resizes the FRAM bar. The FRAM counters below draw their zones inside it.
        /// </summary>
        private void numAvailableFRam_ValueChanged(object sender, EventArgs e)
        {
            dsbFRam.SetBarSize((int)numAvailableFRam.Value);
        }

        /// <summary>
        /// Toggling the backup option sets the FRAM size to one of two fixed values and copies it
        /// into _projectHandler.FRAM_Size. Setting numAvailableFRam.Value here also raises its
        /// ValueChanged, which resizes the FRAM bar.
        /// </summary>
        private void cbFRamBackup_CheckedChanged(object sender, EventArgs e)
        {
            if (cbFRamBackup.Checked)
            {
                numAvailableFRam.Value = 1020;
                _projectHandler.FRAM_Size = (int)numAvailableFRam.Value;

            }
            else
            {
                numAvailableFRam.Value = 2040;
                _projectHandler.FRAM_Size = (int)numAvailableFRam.Value;
            }

            // Refreshes the FRAM usage text against the new size straight away.
            UpdateFRamSize();
        }

        /// <summary>
        /// The FRAM counters follow the RAM pattern, but use GetFreeFRAMMemorySize, the FRAM*
        /// fields of _projectHandler, UpdateFRamSize and the dsbFRam zones, which use the same
        /// index order 0 to 9. None of them has an alignment check.
        /// </summary>
        private void numFCharCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            // The char element size is 1, so the requested count is also the number of bytes.
            if (CheckMemory(freeRamMemorySize, (int)numFCharCount.Value, _projectHandler.FRAMCharCount,1))
            {
                _projectHandler.FRAMCharCount = (int)numFCharCount.Value;

                // Multiplying by (decimal)1 keeps the value decimal, so the KB figure divides
                // without truncation. For example, 100 shows as 0.10 KB.
                lblFCharSize.Text =
                    $"{numFCharCount.Value *  (decimal)1} Байт ({(numFCharCount.Value * (decimal)1) / (1024):0.00} КБайт)";
            }
            else
            {
                numFCharCount.Value = _projectHandler.FRAMCharCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();

            UpdateFRamSize();
            // Zone 0 of the FRAM bar holds char bytes.
            dsbFRam.SetZoneValue(0, (int)numFCharCount.Value);
        }

        /// <summary>
        /// FRAM shorts are 2 bytes each. Unlike the RAM short counter, odd counts are accepted
        /// here.
        /// </summary>
        private void numFShortCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFShortCount.Value, _projectHandler.FRAMShortCount, 2))
            {
                _projectHandler.FRAMShortCount = (int)numFShortCount.Value;

                lblFShortSize.Text = $"{numFShortCount.Value * 2} Байт ({numFShortCount.Value * 2 / 1024:0.00} КБайт)";
            }
            else
            {
                numFShortCount.Value = _projectHandler.FRAMShortCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();

            UpdateFRamSize();
            dsbFRam.SetZoneValue(2, (int)numFShortCount.Value * 2);
        }

        private void numFUShortCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFUShortCount.Value, _projectHandler.FRAMUShortCount, 2))
            {
                _projectHandler.FRAMUShortCount = (int)numFUShortCount.Value;

                lblFUShortSize.Text = $"{numFUShortCount.Value * 2} Байт ({numFUShortCount.Value * 2 / 1024:0.00} КБайт)";
            }
            else
            {
                numFUShortCount.Value = _projectHandler.FRAMUShortCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();

            UpdateFRamSize();
            dsbFRam.SetZoneValue(3, (int)numFUShortCount.Value * 2);
        }

        /// <summary>
        /// FRAM ints are 4 bytes each and are drawn in zone 4.
        /// </summary>
        private void numFIntCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFIntCount.Value, _projectHandler.FRAMIntCount, 4))
            {
                _projectHandler.FRAMIntCount = (int)numFIntCount.Value;

                lblFIntSize.Text = $"{numFIntCount.Value * 4} Байт ({numFIntCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numFIntCount.Value = _projectHandler.FRAMIntCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();

            UpdateFRamSize();
            dsbFRam.SetZoneValue(4, (int)numFIntCount.Value * 4);
        }

        private void numFUIntCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFUIntCount.Value, _projectHandler.FRAMUIntCount, 4))
            {
                _projectHandler.FRAMUIntCount = (int)numFUIntCount.Value;

                lblFUIntSize.Text = $"{numFUIntCount.Value * 4} Байт ({numFUIntCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numFUIntCount.Value = _projectHandler.FRAMUIntCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();

            UpdateFRamSize();
            dsbFRam.SetZoneValue(5, (int)numFUIntCount.Value * 4);
        }

        private void numFLongCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFLongCount.Value, _projectHandler.FRAMLongCount, 4))
            {
                _projectHandler.FRAMLongCount = (int)numFLongCount.Value;

                lblFLongSize.Text = $"{numFLongCount.Value * 4} Байт ({numFLongCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numFLongCount.Value = _projectHandler.FRAMLongCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();
            UpdateFRamSize();
            dsbFRam.SetZoneValue(6, (int)numFLongCount.Value * 4);
        }

        private void numFULongCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFULongCount.Value, _projectHandler.FRAMULongCount, 4))
            {
                _projectHandler.FRAMULongCount = (int)numFULongCount.Value;

                lblFULongSize.Text = $"{numFULongCount.Value * 4} Байт ({numFULongCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numFULongCount.Value = _projectHandler.FRAMULongCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();
            UpdateFRamSize();
            dsbFRam.SetZoneValue(7, (int)numFULongCount.Value * 4);
        }

        private void numFFloatCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFFloatCount.Value, _projectHandler.FRAMFloatCount, 4))
            {
                _projectHandler.FRAMFloatCount = (int)numFFloatCount.Value;

                lblFFloatSize.Text = $"{numFFloatCount.Value * 4} Байт ({numFFloatCount.Value * 4 / 1024:0.00} КБайт)";
            }
            else
            {
                numFFloatCount.Value = _projectHandler.FRAMFloatCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();

            UpdateFRamSize();
            dsbFRam.SetZoneValue(8, (int)numFFloatCount.Value * 4);
            
        }

        /// <summary>
        /// FRAM doubles are 8 bytes each. For example, 5 doubles fill 40 bytes in zone 9.
        /// </summary>
        private void numFDoubleCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFDoubleCount.Value, _projectHandler.FRAMDoubleCount, 8))
            {
                _projectHandler.FRAMDoubleCount = (int)numFDoubleCount.Value;

                lblFDoubleSize.Text = $"{numFDoubleCount.Value * 8} Байт ({numFDoubleCount.Value * 8 / 1024:0.00} КБайт)";
            }
            else
            {
                numFDoubleCount.Value = _projectHandler.FRAMDoubleCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();
            UpdateFRamSize();
            dsbFRam.SetZoneValue(9, (int)numFDoubleCount.Value * 8);
        }

        /// <summary>
        /// Unsigned chars are 1 byte each and have no multiple-of-4 rule, unlike the signed char
        /// counter. They are drawn in RAM zone 1.
        /// </summary>
        private void numUCharCount_ValueChanged(object sender, EventArgs e)
        {
            int ramLeft = GetFreeRAMMemorySize();

            if (CheckMemory(ramLeft, (int)numUCharCount.Value, _projectHandler.RAMUCharCount, 1))
            {
                _projectHandler.RAMUCharCount = (int)numUCharCount.Value;

                lblUCharSize.Text = $"{numUCharCount.Value} Байт ({numUCharCount.Value / 1024:0.00} КБайт)";
            }
            else
            {
                numUCharCount.Value = _projectHandler.RAMUCharCount;
            }
            UpdateRamSize();
            dsbRam.SetZoneValue(1, (int)numUCharCount.Value);
        }

        /// <summary>
        /// FRAM unsigned chars are 1 byte each and are drawn in zone 1 of the FRAM bar.
        /// </summary>
        private void numFUCharCount_ValueChanged(object sender, EventArgs e)
        {
            var freeRamMemorySize = GetFreeFRAMMemorySize();

            if (CheckMemory(freeRamMemorySize, (int)numFUCharCount.Value, _projectHandler.FRAMUCharCount,1))
            {
                _projectHandler.FRAMUCharCount = (int)numFUCharCount.Value;

                lblFUCharSize.Text =
                    $"{numFUCharCount.Value * (decimal)1} Байт ({(numFUCharCount.Value * (decimal)1) / (1024):0.00} КБайт)";
            }
            else
            {
                numFUCharCount.Value = _projectHandler.FRAMUCharCount;
            }
            freeRamMemorySize = GetFreeFRAMMemorySize();

            UpdateFRamSize();
            dsbFRam.SetZoneValue(1, (int)numFUCharCount.Value);
        }

        /// <summary>
        /// Opens the timer events dialog modally. Its result is not read here.
        /// </summary>
        private void btnTimerEvents_Click(object sender, EventArgs e)
        {
            var newForm = new TimerEventsSettings();
            newForm.ShowDialog();
        }

        /// <summary>
        /// The event checkboxes only enable or disable their text box and edit button. The stored
        /// LogicEvents are left as they are.
        /// </summary>
        private void cbTimersEvents_CheckedChanged(object sender, EventArgs e)
        {
            textBox9.Enabled = cbTimersEvents.Checked;
            btnTimerEvents.Enabled = cbTimersEvents.Checked;
        }

        /// <summary>
        /// The pairs are cbIn1 with textBox2 and button1, cbIn2 with textBox1 and button2, cbIn3
        /// with textBox3 and button3, cbIn4 with textBox4 and button4, and cbPSEvents with textBox5
        /// and button5.
        /// </summary>
        private void cbIn1Events_CheckedChanged(object sender, EventArgs e)
        {
            textBox2.Enabled = cbIn1Events.Checked;
            button1.Enabled = cbIn1Events.Checked;
        }

        private void cbIn2Events_CheckedChanged(object sender, EventArgs e)
        {
            textBox1.Enabled = cbIn2Events.Checked;
            button2.Enabled = cbIn2Events.Checked;
        }

        private void cbIn3Events_CheckedChanged(object sender, EventArgs e)
        {
            textBox3.Enabled = cbIn3Events.Checked;
            button3.Enabled = cbIn3Events.Checked;
        }

        private void cbIn4Events_CheckedChanged(object sender, EventArgs e)
        {
            textBox4.Enabled = cbIn4Events.Checked;
            button4.Enabled = cbIn4Events.Checked;
        }

        private void cbPSEvents_CheckedChanged(object sender, EventArgs e)
        {
            textBox5.Enabled = cbPSEvents.Checked;
            button5.Enabled = cbPSEvents.Checked;
        }

        /// <summary>
        /// Edits the function list stored under LogicEvents key 0. The key-1 to key-4 edits
        /// (button2 to button5) follow the same steps.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // FirstOrDefault returns null when no entry has this key. A new LogicEvent with key 0
            // is then added to the shared list, so later clicks reuse that same object.
            var logicEvent = _projectHandler.LogicEvents.FirstOrDefault(x => x.Key == 0);
            if (logicEvent == null)
                _projectHandler.LogicEvents.Add(logicEvent = new LogicEvent() { Key = 0 });

            // The editor receives the event's current function list. The event is added to
            // LogicEvents before the dialog opens, so it stays in the list even if the dialog is
            // cancelled.
            var newForm = new FunctionListEditor(logicEvent.Functions);
            // The new list is stored only on OK; a cancelled dialog leaves the functions
            // unchanged.
            if (newForm.ShowDialog() == DialogResult.OK)
            {
                logicEvent.Functions = newForm.Functions;
                // Builds a one-line summary from the functions. For example, functions int A and
                // void B give "[int A(...)], [void B(...)]".
                textBox2.Text = string.Join(", ", logicEvent.Functions.Select(x => $"[{x.Type} {x.Name}(...)]"));

            }
        }

        /// <summary>
        /// Key 1 goes with textBox1 and button2.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            var logicEvent = _projectHandler.LogicEvents.FirstOrDefault(x => x.Key == 1);
            if (logicEvent == null)
                _projectHandler.LogicEvents.Add(logicEvent = new LogicEvent() { Key = 1 });


            var newForm = new FunctionListEditor(logicEvent.Functions);
            if (newForm.ShowDialog() == DialogResult.OK)
            {
                logicEvent.Functions = newForm.Functions;
                textBox1.Text = string.Join(", ", logicEvent.Functions.Select(x => $"[{x.Type} {x.Name}(...)]"));
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            var logicEvent = _projectHandler.LogicEvents.FirstOrDefault(x => x.Key == 2);
            if (logicEvent == null)
                _projectHandler.LogicEvents.Add(logicEvent = new LogicEvent() { Key = 2 });

            var newForm = new FunctionListEditor(logicEvent.Functions);
            if (newForm.ShowDialog() == DialogResult.OK)
            {
                logicEvent.Functions = newForm.Functions;
                textBox3.Text = string.Join(", ", logicEvent.Functions.Select(x => $"[{x.Type} {x.Name}(...)]"));
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            var logicEvent = _projectHandler.LogicEvents.FirstOrDefault(x => x.Key == 3);
            if (logicEvent == null)
                _projectHandler.LogicEvents.Add(logicEvent = new LogicEvent() { Key = 3 });

            var newForm = new FunctionListEditor(logicEvent.Functions);
            if (newForm.ShowDialog() == DialogResult.OK)
            {
                logicEvent.Functions = newForm.Functions;
                textBox4.Text = string.Join(", ", logicEvent.Functions.Select(x => $"[{x.Type} {x.Name}(...)]"));
            }
        }

        /// <summary>
        /// Key 4 goes with textBox5 and the cbPSEvents checkbox.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            var logicEvent = _projectHandler.LogicEvents.FirstOrDefault(x => x.Key == 4);
            if (logicEvent == null)
                _projectHandler.LogicEvents.Add(logicEvent = new LogicEvent() { Key = 4 });

            var newForm = new FunctionListEditor(logicEvent.Functions);
            if (newForm.ShowDialog() == DialogResult.OK)
            {
                logicEvent.Functions = newForm.Functions;
                textBox5.Text = string.Join(", ", logicEvent.Functions.Select(x => $"[{x.Type} {x.Name}(...)]"));
            }
        }

        private void actualListView1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Calls update_WP each time the window receives focus, so the shown state is refreshed
        /// whenever the user comes back to it.
        /// </summary>
        private void ProjectPropertiesWindow_Enter(object sender, EventArgs e)
        {
            update_WP();
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose (disposing is true), and
        /// then lets the base tool window release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
