using System;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Date-time picker that edits a time of day, kept between MinValue and MaxValue.
    /// </summary>
    internal class TimePicker : DateTimePicker
    {
        private TimeSpan minValue = TimeSpan.Zero;

        private TimeSpan maxValue = new TimeSpan(23, 59, 59);

        public TimePicker()
        {
            this.Format = DateTimePickerFormat.Time;
            this.ShowUpDown = true;
        }

        internal TimeSpan MinValue
        {
            get { return this.minValue; }
            set
            {
                this.minValue = value;
                this.SetTarget(this.GetValue());
            }
        }

        internal TimeSpan MaxValue
        {
            get { return this.maxValue; }
            set
            {
                this.maxValue = value;
                this.SetTarget(this.GetValue());
            }
        }

        /// <summary>
        /// The shown time of day.
        /// </summary>
        internal TimeSpan GetValue()
        {
            return this.Value.TimeOfDay;
        }

        /// <summary>
        /// Shows the given time of day on today's date, pulled into MinValue..MaxValue.
        /// </summary>
        internal void SetTarget(TimeSpan time)
        {
            TimeSpan clamped = this.Clamp(time);
            DateTime target = DateTime.Today.Add(new TimeSpan(clamped.Hours, clamped.Minutes, clamped.Seconds));

            if (this.Value != target)
            {
                this.Value = target;
            }
        }

        private TimeSpan Clamp(TimeSpan time)
        {
            if (time < this.minValue)
            {
                return this.minValue;
            }

            if (time > this.maxValue)
            {
                return this.maxValue;
            }

            return time;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            // A time typed or spun outside the range is put back inside it; the corrected value
            // raises its own change.
            TimeSpan time = this.GetValue();
            if (this.Clamp(time) != time)
            {
                this.SetTarget(time);
                return;
            }

            base.OnValueChanged(e);
        }
    }
}
