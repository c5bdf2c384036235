/*
 * Holds one form's busy look. On construction it saves the cursor, plus the opacity unless
 * keepOpacity is set, then shows a wait cursor and 0.8 opacity. RestoreState puts the saved values
 * back, and the active flag makes applying and restoring each run at most once. Exceptions from
 * the form are swallowed in both steps.
 */
using System;
using System.Windows.Forms;

namespace Scheduling
{
    internal class FormBusyState
    {
        internal readonly Form TargetForm;
        private Cursor savedCursor = Cursors.Default;
        private bool active;
        private bool keepOpacity;
        private double savedOpacity = 1.0;

        internal FormBusyState(Form form, bool keepOpacity = false)
        {
            this.TargetForm = form;
            this.keepOpacity = keepOpacity;
            ApplyBusyState();
        }

        private void ApplyBusyState()
        {
            if (!active)
            {
                try
                {
                    if (TargetForm != null)
                    {
                        active = true;
                        savedCursor = TargetForm.Cursor;
                        TargetForm.Cursor = Cursors.WaitCursor;
                        if (!keepOpacity)
                        {
                            savedOpacity = TargetForm.Opacity;
                            TargetForm.Opacity = 0.8;
                            // Invalidate(true) followed by Update repaints the form and its
                            // children at once, so the dimming shows before the caller's work
                            // occupies the UI thread.
                            TargetForm.Invalidate(true);
                            TargetForm.Update();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        internal void RestoreState()
        {
            if (active)
            {
                try
                {
                    if (active && (TargetForm != null))
                    {
                        TargetForm.Cursor = savedCursor;
                        if (!keepOpacity)
                        {
                            TargetForm.Opacity = savedOpacity;
                        }

                        active = false;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
