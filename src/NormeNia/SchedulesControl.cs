using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// The schedules of a backup set: the list with Add and Remove, and the panel that edits the
    /// selected schedule. Edits go into the set's list at once and are saved.
    /// </summary>
    internal class SchedulesControl : UserControl
    {
        private readonly SchedulersGridView grid = new SchedulersGridView();
        private readonly SchedulePanel panel = new SchedulePanel();
        private readonly Button buttonAdd = new Button();
        private readonly Button buttonRemove = new Button();
        private readonly Timer flushTimer = new Timer();
        private List<TaskSchedule> schedules;

        internal SchedulesControl()
        {
            grid.Location = new Point(0, 0);
            grid.Size = new Size(panel.Width, 150);
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.BuildColumns();
            grid.AddChangedHandler(OnScheduleSelected);

            buttonAdd.Text = Messages.DialogButtonAdd();
            buttonAdd.AutoSize = true;
            buttonAdd.Location = new Point(0, 156);
            buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonAdd.Click += OnAdd;
            buttonRemove.Text = Messages.DialogButtonRemove();
            buttonRemove.AutoSize = true;
            buttonRemove.Location = new Point(buttonAdd.PreferredSize.Width + 6, 156);
            buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonRemove.Click += OnRemove;

            panel.Location = new Point(0, 186);
            panel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel.AddScheduleChangedHandler(OnScheduleEdited);

            Size = new Size(panel.Width, panel.Bottom);
            Controls.Add(grid);
            Controls.Add(buttonAdd);
            Controls.Add(buttonRemove);
            Controls.Add(panel);

            // The panel holds time edits back until they are polled.
            flushTimer.Interval = 1000;
            flushTimer.Tick += (sender, e) => panel.FlushPendingEdit();
            flushTimer.Start();
        }

        /// <summary>
        /// Shows the list and edits it in place.
        /// </summary>
        internal void LoadSchedules(List<TaskSchedule> list)
        {
            schedules = list;
            grid.LoadItems(list);
        }

        private void OnScheduleSelected(object sender, SchedulerEventArgs e)
        {
            panel.LoadSnapshot(e.Item);
        }

        private void OnScheduleEdited(object sender, ScheduleChangedArgs e)
        {
            TaskSchedule current = grid.GetCurrentItem();
            if (current != null && e.Entry.Frequency != null)
            {
                current.CopyFrom(e.Entry);
                grid.RefreshItem(current);
                AppContext.SaveSystemReport();
            }
        }

        private void OnAdd(object sender, EventArgs e)
        {
            TaskSchedule schedule = new TaskSchedule(DateTimeExtensions.CeilingTo(DateTime.Now, TimeSpan.FromHours(1)).TimeOfDay);
            schedules.Add(schedule);
            grid.AddItem(schedule, true);
            AppContext.SaveSystemReport();
        }

        private void OnRemove(object sender, EventArgs e)
        {
            TaskSchedule current = grid.GetCurrentItem();
            if (current == null)
            {
                AppContext.BeepOnWarning(true);
                return;
            }
            TaskSchedule.RemoveSchedule(schedules, current);
            grid.RemoveItem(current);
            if (grid.RowCount == 0)
            {
                panel.LoadSnapshot(null);
            }
            AppContext.SaveSystemReport();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                flushTimer.Dispose();
                // Disposing the grid clears its selection, which must not reach the panel.
                grid.RemoveChangedHandler(OnScheduleSelected);
            }
            base.Dispose(disposing);
        }
    }
}
