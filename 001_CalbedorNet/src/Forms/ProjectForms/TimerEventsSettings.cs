/*
 * Edits the project's timer events on a working copy and writes it back to the project handler
 * only when OK is pressed. The constructor loads timersEventCount events from LogicEvents, keyed
 * upward from FirstTimerEvent, into _timers. FillRows rebuilds the grid from _timers, and the
 * count spinner grows or trims the list before each rebuild. Period cells are parsed into _timers
 * as they validate, and the button column opens a function list editor for its row. OK stores the
 * count, then finds or creates each timer's logic event and sets its functions and period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net.Forms.ProjectForms
{
    /// <summary>Timer events of the project: their number, period (the event's AdditionalInformation) and functions.</summary>
    public partial class TimerEventsSettings : Form
    {
        /// <summary>Events 0..4 are inputs 1-4 and the power event; timer events follow.</summary>
        public const int FirstTimerEvent = 5;

        /// <summary>
        /// Working copy of one timer: the period shown in the grid and its function list.
        /// </summary>
        private class TimerEvent
        {
            public ushort Period;
            public List<Function> Functions = new List<Function>();
        }

        private readonly ProjectHandler _handler;
        private readonly List<TimerEvent> _timers = new List<TimerEvent>();

        public TimerEventsSettings()
        {
            InitializeComponent();
            _handler = Program.MainForm.ProjectHandler;
            for (int i = 0; i < _handler.timersEventCount; i++)
            {
                // When no event has this key, the timer starts with period 0 and no functions.
                var ev = _handler.LogicEvents.FirstOrDefault(x => x.Key == FirstTimerEvent + i);
                _timers.Add(ev == null ? new TimerEvent() : new TimerEvent
                {
                    Period = (ushort)Math.Min(ushort.MaxValue, Convert.ToInt64(ev.AdditionalInformation)),
                    Functions = ev.Functions?.ToList() ?? new List<Function>()
                });
            }
            // The count is capped at the spinner's Maximum of 16. If Value changes,
            // numCount_ValueChanged runs, trims _timers to match and fills the rows; FillRows
            // below also covers the case where Value does not change.
            numCount.Value = Math.Min(numCount.Maximum, _timers.Count);
            FillRows();
        }

        /// <summary>
        /// Row i gets the label i + 1, so the timer with key FirstTimerEvent appears as timer 1.
        /// </summary>
        private void FillRows()
        {
            dgvTimers.Rows.Clear();
            for (int i = 0; i < _timers.Count; i++)
                dgvTimers.Rows.Add($"Таймер {i + 1}", _timers[i].Period,
                    string.Join(", ", _timers[i].Functions.Select(x => $"[{x.Type} {x.Name}(...)]")));
        }

        private void numCount_ValueChanged(object sender, EventArgs e)
        {
            // Commits a pending period edit through CellValidating before the rows are cleared and
            // rebuilt.
            dgvTimers.EndEdit();
            while (_timers.Count < numCount.Value) _timers.Add(new TimerEvent());
            // Lowering the count drops timers from the end; going from 5 to 3 removes indices 3
            // and 4, and raising it again adds fresh timers with period 0.
            if (_timers.Count > numCount.Value) _timers.RemoveRange((int)numCount.Value, _timers.Count - (int)numCount.Value);
            FillRows();
        }

        private void dgvTimers_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only period cells are checked. Text that is not a whole number from 0 to 65535
            // cancels validation and keeps the cell in edit mode.
            if (e.ColumnIndex != colPeriod.Index) return;
            if (ushort.TryParse(e.FormattedValue?.ToString(), out var period))
                _timers[e.RowIndex].Period = period;
            else
                e.Cancel = true;
        }

        private void dgvTimers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row (index -1) and on every column except the button column are
            // ignored.
            if (e.RowIndex < 0 || e.ColumnIndex != colEdit.Index) return;
            var editor = new FunctionListEditor(_timers[e.RowIndex].Functions);
            if (editor.ShowDialog(this) != DialogResult.OK) return;
            _timers[e.RowIndex].Functions = editor.Functions;
            // Only this row's functions cell is refreshed, so the rest of the grid keeps its
            // current state.
            dgvTimers.Rows[e.RowIndex].Cells[colFunctions.Index].Value =
                string.Join(", ", editor.Functions.Select(x => $"[{x.Type} {x.Name}(...)]"));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // EndEdit fails when the pending period is invalid, and the dialog then stays open.
            if (!dgvTimers.EndEdit()) return;
            _handler.timersEventCount = _timers.Count;
            for (int i = 0; i < _timers.Count; i++)
            {
                var ev = _handler.LogicEvents.FirstOrDefault(x => x.Key == FirstTimerEvent + i);
                if (ev == null)
                    _handler.LogicEvents.Add(ev = new LogicEvent() { Key = FirstTimerEvent + i });
                ev.Functions = _timers[i].Functions;
                ev.AdditionalInformation = _timers[i].Period;
            }
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
