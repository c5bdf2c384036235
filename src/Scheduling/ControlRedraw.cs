using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Scheduling
{
    /// <summary>
    /// Stops a control from repainting while it is refilled, and repaints it once afterwards.
    /// Every suspend has to be followed by its resume.
    /// </summary>
    internal static class ControlRedraw
    {
        private const int SetRedrawMessage = 0x000B;

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam);

        private static bool CanSetRedraw(Control control)
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && control.IsHandleCreated;
        }

        internal static void Suspend(Control control)
        {
            if (CanSetRedraw(control))
            {
                SendMessage(control.Handle, SetRedrawMessage, IntPtr.Zero, IntPtr.Zero);
            }

            control.SuspendLayout();
        }

        internal static void Resume(Control control)
        {
            control.ResumeLayout();
            if (CanSetRedraw(control))
            {
                SendMessage(control.Handle, SetRedrawMessage, new IntPtr(1), IntPtr.Zero);
            }

            control.Refresh();
        }
    }
}
