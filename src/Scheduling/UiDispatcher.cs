using System;
using System.Windows.Forms;

namespace Scheduling
{
    /// <summary>
    /// Runs work handed over from worker threads on the thread that owns a control.
    /// </summary>
    internal static class UiDispatcher
    {
        /// <summary>
        /// Runs the action on the control's thread and waits for it to finish.
        /// </summary>
        internal static void Invoke(Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// As Invoke, but does nothing when the control has no window yet or is already gone.
        /// </summary>
        internal static void TryRunOnUiThread(Control control, Action action)
        {
            if (control.IsDisposed || !control.IsHandleCreated)
            {
                return;
            }

            try
            {
                Invoke(control, action);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Queues the action on the control's thread without waiting, also when called there.
        /// </summary>
        internal static void BeginInvoke(Control control, Action action)
        {
            control.BeginInvoke(action);
        }

        /// <summary>
        /// Runs the action at once on the control's thread; from any other thread it is queued
        /// there without waiting.
        /// </summary>
        internal static void RunOrQueue(Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
