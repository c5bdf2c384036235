/*
 * Shows every visible open form as busy during a possibly nested span of work. Only the outermost
 * BeginBusy captures and dims forms, while inner calls only raise the counter. Forms are restored
 * and re-enabled when EndBusy brings the counter back to zero, so each BeginBusy needs one
 * EndBusy.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scheduling
{
    internal static class FormBusyScope
    {
        static SuppressionCounter busyCounter = new SuppressionCounter();

        static List<FormBusyState> busyStates = new List<FormBusyState>();

        internal static void BeginBusy(bool keepOpacity = false, bool disableForms = false)
        {
            if (!busyCounter.IsSuppressed())
            {
                // The counter is already zero here, so this call only restores and clears any
                // leftover states, and its decrement is clamped at zero.
                EndBusy();

                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible)
                    {
                        busyStates.Add(new FormBusyState(form, keepOpacity));
                        if (disableForms)
                        {
                            form.Enabled = false;
                        }
                    }
                }
            }

            busyCounter.Adjust(true);
        }

        internal static void EndBusy()
        {
            busyCounter.Adjust(false);
            if (!busyCounter.IsSuppressed())
            {
                foreach (FormBusyState state in busyStates)
                {
                    state.RestoreState();
                    // Every saved form is re-enabled, even when disableForms was false.
                    state.TargetForm.Enabled = true;
                }

                busyStates.Clear();
            }
        }
    }
}
