/*
 * Shows a list of TaskSchedule objects as grid rows and reports the selected or edited schedule to
 * subscribers through one event. Each row holds its schedule in Tag. BuildColumns must run before
 * rows are added, because Recolor, the width fitting and the edit handler all use the column
 * indexes it stores. Recolor copies schedule fields into cells while ignoreValueChange is set.
 * OnCellValueChanged copies four of the columns back into the schedule, saves through AppContext
 * and raises the event. Programmatic selection sets ignoreSelectionChange, so OnSelectionChanged
 * stays quiet and SelectRow raises the event itself.
 */
using a;
using Scheduling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    public class SchedulersGridView : BetterGridView
    {
        /// <summary>
        /// Subscribers are added and removed only through AddChangedHandler and
        /// RemoveChangedHandler, and each raise passes this grid as the sender.
        /// </summary>
        private EventHandler<SchedulerEventArgs> scheduleChanged;
        /// <summary>
        /// Positions of the columns in Columns, set by BuildColumns in the order they are added.
        /// They are zero until then, so the other members depend on BuildColumns having run.
        /// </summary>
        private int mapNumberColumnIndex, mapNameColumnIndex, clientLimitColumnIndex, serverLimitColumnIndex,
            renewRateColumnIndex, renewProgressColumnIndex, renewStatusColumnIndex;
        /// <summary>
        /// Guard flags for code-driven changes. ignoreSelectionChange mutes OnSelectionChanged
        /// during programmatic selection or removal. ignoreValueChange mutes OnCellValueChanged
        /// while Recolor writes cells, so filling a row does not write back, save or raise.
        /// </summary>
        bool ignoreSelectionChange, ignoreValueChange;


        public SchedulersGridView()
        {
            // Init components
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }

        internal void AddChangedHandler(EventHandler<SchedulerEventArgs> handler)
        {
            scheduleChanged += handler;
        }
        internal void RemoveChangedHandler(EventHandler<SchedulerEventArgs> handler)
        {
            scheduleChanged -= handler;
        }
        /// <summary>
        /// The null-conditional invoke makes raising with no subscribers a no-op.
        /// </summary>
        private void RaiseEvent(SchedulerEventArgs e)
        {
            scheduleChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Wraps the schedule in event args; it may be null, as LoadItems passes when the grid is
        /// empty.
        /// </summary>
        private void RaiseEvent(TaskSchedule s)
        {
            RaiseEvent(new SchedulerEventArgs(s));
        }



        /// <summary>
        /// Rebuilds the grid from scratch. Rows and columns are both cleared, so schedules shown
        /// before this call are gone and must be added again.
        /// </summary>
        internal void BuildColumns()
        {
            AllowUserToResizeColumns = true;
            BackgroundColor = Color.Honeydew;
            HorizontalScrollBar.Visible = false;

            // Clear collections
            Rows.Clear();
            Columns.Clear();

            // Columns
            mapNumberColumnIndex = AddColumn(Messages.MapNumber, 60, Messages.MapNumberToolTip, true);
            mapNameColumnIndex = AddColumn(Messages.MapName, 60, Messages.MapNameToolTip, true);
            clientLimitColumnIndex = AddColumn(Messages.ClientLimit, 60, Messages.ClientLimitToolTip, true);
            serverLimitColumnIndex = AddColumn(Messages.ServerLimit, 60, Messages.ServerLimitToolTip, true);
            renewProgressColumnIndex = AddColumn(Messages.RenewStatus, 60, Messages.RenewStatusToolTip, DataGridViewContentAlignment.MiddleCenter);
            renewRateColumnIndex = AddColumn(Messages.RenewProgress, 200, Messages.RenewProgressToolTip, DataGridViewContentAlignment.MiddleCenter);
            renewStatusColumnIndex = AddColumn(Messages.LastRenew, 200, Messages.LastRenewToolTip);
            // Keeps the last column from shrinking below 40 pixels when ColumnWidthAutoSize gives
            // it whatever width is left over.
            Columns[renewStatusColumnIndex].MinimumWidth = 40;

            // Recolor
            for (int i = 0; i < RowCount; i++) { Recolor(i); }
            ColumnWidthAutoSize();
        }
        /// <summary>
        /// Sizes six columns to measured sample text and gives the last column the remaining client
        /// width. It runs on every resize, after BuildColumns and after loading items.
        /// </summary>
        private void ColumnWidthAutoSize()
        {
            if (Columns.Count > 0)
            {
                // Note: do not rely on control width;
                int controlWidth = ClientRectangle.Width;
                // The width is zero before the control is laid out, and then no column is resized.
                if (controlWidth > 0)
                {
                    int controlWidthSum = 0, mapNumberWidth, mapNameWidth, clientLimitWidth, serverLimitWidth,
                        renewRateWidth, renewProgressWidth, statusWidth;
                    const int headerMargin = 3;

                    // Sample value sizes
                    SizeF sizef;
                    // The Graphics object is disposed by the using block; only the measured widths
                    // are kept.
                    using (Graphics g = CreateGraphics())
                    {
                        sizef = g.MeasureString(Messages.GraphicAlphabet, Font);
                        // Casting the float width to int drops the fraction, so 57.8 becomes 57.
                        mapNumberWidth = (int)sizef.Width;
                        sizef = g.MeasureString(Messages.EstimatedNumeric10Digits, Font);
                        mapNameWidth = (int)sizef.Width;
                        sizef = g.MeasureString(Messages.OffString, Font);
                        clientLimitWidth = (int)sizef.Width;
                        sizef = g.MeasureString(Messages.EstimatedDateTimeAddMax, Font);
                        serverLimitWidth = (int)sizef.Width;
                        sizef = g.MeasureString(Messages.EstimatedFrequency, Font);
                        renewRateWidth = (int)sizef.Width;
                        sizef = g.MeasureString(Messages.EstimatedStartTime, Font);
                        renewProgressWidth = (int)sizef.Width;
                    }

                    // Prefered with
                    controlWidthSum += Columns[mapNumberColumnIndex].Width = mapNumberWidth;
                    controlWidthSum += Columns[mapNameColumnIndex].Width = mapNameWidth;
                    controlWidthSum += Columns[clientLimitColumnIndex].Width = clientLimitWidth;
                    controlWidthSum += Columns[serverLimitColumnIndex].Width = serverLimitWidth;
                    controlWidthSum += Columns[renewRateColumnIndex].Width = renewRateWidth;
                    controlWidthSum += Columns[renewProgressColumnIndex].Width = renewProgressWidth;

                    // Vertical scroll-bar
                    var verticalScrollBar = Controls.OfType<VScrollBar>().First();
                    bool verticalScrollBarVisible = verticalScrollBar != null && verticalScrollBar.Visible;

                    // Last column
                    statusWidth = controlWidth
                        - controlWidthSum
                        - (verticalScrollBarVisible ? SystemInformation.VerticalScrollBarWidth : 0)
                        - Columns.Count
                        + headerMargin;
                    // The last column gets the client width minus the six fixed widths, minus the
                    // scroll bar width when it is shown, minus one pixel per column, plus 3. For
                    // example, 800 − 600 − 0 − 7 + 3 = 196.
                    SetColumnWidth(renewStatusColumnIndex, statusWidth);
                }
            }
        }


        /// <summary>
        /// Calls the base first, then refits the columns to the new client width.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ColumnWidthAutoSize();
        }



        /// <summary>
        /// Appends a row, stores the schedule in Tag so later lookups can match it by reference,
        /// and fills the cells. When select is true, the new row becomes current and the event
        /// fires.
        /// </summary>
        internal void AddItem(TaskSchedule s, bool select)
        {
            // Add
            int index = Rows.Add();
            Rows[index].Tag = s;
            Recolor(index);

            // Active
            if (select)
            {
                SelectRow(index);
            }
        }
        /// <summary>
        /// Removes the first row whose Tag is this exact schedule, compared by reference, and
        /// returns whether one was found. Afterwards row 0 is selected if any rows remain, which
        /// raises the event for that row.
        /// </summary>
        internal bool RemoveItem(TaskSchedule s)
        {
            bool removed = false;
            foreach (DataGridViewRow r in Rows)
            {
                if (r.Tag == s)
                {
                    // Set
                    removed = true;
                    // Removing a row can move the selection; the flag keeps OnSelectionChanged
                    // from raising for that intermediate row.
                    ignoreSelectionChange = true;
                    Rows.Remove(r);
                    ignoreSelectionChange = false;

                    // Select first, if exists
                    if (Rows.Count > 0)
                    {
                        SelectRow(0);
                    }
                    // Leaving the loop right after Remove stops enumeration of a collection that
                    // has just changed.
                    break;
                }
            }
            return removed;
        }
        internal void SelectItem(TaskSchedule s)
        {
            DataGridViewRow r = GetRow(s);
            if (r != null)
            {
                SelectRow(r.Index);
            }
        }
        /// <summary>
        /// Out-of-range indexes and rows without a TaskSchedule tag are ignored. The selection and
        /// current cell change under the guard, then the event is raised once, here.
        /// </summary>
        internal void SelectRow(int index)
        {
            if (index >= 0 && index < RowCount)
            {
                DataGridViewRow r = Rows[index];
                if (r.Tag is TaskSchedule s)
                {
                    ignoreSelectionChange = true;
                    r.Selected = true;
                    // Setting CurrentCell moves CurrentRow, which GetCurrentItem and
                    // OnCellValueChanged read.
                    CurrentCell = r.Cells[0];
                    ignoreSelectionChange = false;
                    RaiseEvent(s);
                }
            }
        }

        /// <summary>
        /// Writes one schedule's fields into its row. The second column shows the inverse of
        /// Incremental, so it is true for schedules that are not incremental.
        /// </summary>
        private void Recolor(int i)
        {
            if (i >= 0 && i < RowCount)
            {
                DataGridViewRow r = Rows[i];
                if (r.Tag is TaskSchedule s)
                {
                    ignoreValueChange = true;
                    Set(i, mapNumberColumnIndex, s.Enabled);
                    Set(i, mapNameColumnIndex, !s.Incremental);
                    Set(i, clientLimitColumnIndex, s.AskToRun);
                    Set(i, serverLimitColumnIndex, s.WakeToRun);
                    Set(i, renewProgressColumnIndex, s.StartTime.ToString(Messages.Num2Digit));
                    // The tooltip shows the interval, a separator and the end value only when
                    // repeating is on. Otherwise it is set to empty, so a tip from an earlier
                    // state does not remain.
                    Rows[i].Cells[renewProgressColumnIndex].ToolTipText = s.RepeatEnabled ?
                        Messages.Last + s.RepeatEveryInterval.ToString(Messages.Num2Digit) + Messages.MinusSigh + s.RepeatUntil.ToString(Messages.Num2Digit) + Messages.SpaceMinutes :
                        string.Empty;
                    // A repeating schedule shows its frequency type name followed by the
                    // three-dots suffix; any other shows the name alone.
                    string renewStatusString = s.Frequency.GetTypeName();
                    if (s.RepeatEnabled)
                    {
                        renewStatusString += Messages.SpaceThreeDots;
                    }
                    Set(i, renewRateColumnIndex, renewStatusString);
                    Set(i, renewStatusColumnIndex, s.Frequency.GetDetails());
                    ignoreValueChange = false;
                }
            }
        }
        /// <summary>
        /// Rewrites the cells of an edited schedule's row. A schedule that is not in the grid is
        /// ignored.
        /// </summary>
        internal void RefreshItem(TaskSchedule s)
        {
            DataGridViewRow r = GetRow(s);
            if (r != null)
            {
                Recolor(r.Index);
            }
        }
        /// <summary>
        /// Replaces all rows with v, and a null v acts like an empty list. With no rows, the event
        /// is raised with a null item so subscribers learn nothing is selected.
        /// </summary>
        internal void LoadItems(List<TaskSchedule> v)
        {
            // Clear before load new
            Rows.Clear();

            // Refill
            if (v != null)
            {
                foreach (TaskSchedule s in v)
                {
                    AddItem(s, false);
                }
            }

            // Fit columns
            ColumnWidthAutoSize();

            // Select first, if exists
            if (Rows.Count > 0)
            {
                SelectRow(0);
            }
            else
            {
                RaiseEvent((TaskSchedule)null);
            }
        }


        /// <summary>
        /// Only changes made while the flag is clear get here. A current row without a schedule
        /// raises nothing.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            if (!ignoreSelectionChange)
            {
                TaskSchedule s = GetCurrentItem();
                if (s != null)
                {
                    // Raise event;
                    RaiseEvent(s);
                }
            }
        }
        /// <summary>
        /// Returns null when there is no current row or its tag is not a TaskSchedule.
        /// </summary>
        internal TaskSchedule GetCurrentItem()
        {
            TaskSchedule s = null;
            if (CurrentRow != null)
            {
                s = CurrentRow.Tag as TaskSchedule;
            }
            return s;
        }


        /// <summary>
        /// Linear search comparing Tag by reference; it returns null when no row holds s.
        /// </summary>
        private DataGridViewRow GetRow(TaskSchedule s)
        {
            DataGridViewRow r = null;
            foreach (DataGridViewRow row in Rows)
            {
                if (row.Tag == s)
                {
                    r = row;
                    break;
                }
            }
            return r;
        }


        /// <summary>
        /// Handles edits to four columns of the current row. Each field that now differs from the
        /// schedule is written back, saved through AppContext.SaveSystemReport and raised on its
        /// own. One edit usually changes one field, so it causes one save and one event.
        /// </summary>
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            if (!ignoreValueChange)
            {
                if (e.ColumnIndex == mapNumberColumnIndex || e.ColumnIndex == clientLimitColumnIndex
                    || e.ColumnIndex == serverLimitColumnIndex || e.ColumnIndex == mapNameColumnIndex)
                {
                    if (CurrentRow != null)
                    {
                        if (CurrentRow.Tag is TaskSchedule s)
                        {
                            bool valueBool = Get(CurrentRow, mapNumberColumnIndex);
                            if (valueBool != s.Enabled)
                            {
                                s.Enabled = valueBool;
                                AppContext.SaveSystemReport();
                                RaiseEvent(s);
                            }
                            valueBool = Get(CurrentRow, clientLimitColumnIndex);
                            if (valueBool != s.AskToRun)
                            {
                                s.AskToRun = valueBool;
                                AppContext.SaveSystemReport();
                                RaiseEvent(s);
                            }
                            valueBool = Get(CurrentRow, serverLimitColumnIndex);
                            if (valueBool != s.WakeToRun)
                            {
                                s.WakeToRun = valueBool;
                                AppContext.SaveSystemReport();
                                RaiseEvent(s);
                            }
                            // This column holds the inverse of Incremental, as Recolor wrote it,
                            // so the value is negated back.
                            valueBool = !Get(CurrentRow, mapNameColumnIndex);
                            if (valueBool != s.Incremental)
                            {
                                s.Incremental = valueBool;
                                AppContext.SaveSystemReport();
                                RaiseEvent(s);
                            }
                        }
                    }
                }
            }

            // Base call to finalize
            base.OnCellValueChanged(e);
        }
    }
}
