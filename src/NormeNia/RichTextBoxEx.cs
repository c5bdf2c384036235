using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace NormeNia
{
    public class RichTextBoxEx : RichTextBox
    {
        private const int WM_VSCROLL = 0x115;
        private const int SB_BOTTOM = 7;
        private const int WM_USER = 0x400;
        private const int WM_SETREDRAW = 11;
        private const int EM_GETEVENTMASK = 1083;
        private const int EM_SETEVENTMASK = 1093;
        private const int EM_GETSCROLLPOS = 1245;
        private const int EM_SETSCROLLPOS = 1246;
        private Point scrollPosition;
        private bool redrawEnabled = true;
        private IntPtr eventMask;
        private int savedSelectionStart;
        private int savedSelectionLength;

        // SendMessage functions
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg,
            IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref Point lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        internal void AppendTextKeepView(string text)
        {
            int caret = SelectionStart;
            int textLength = Text.Length;
            // A caret at the very end means the user is following the log, so new text scrolls
            // into view. Any other caret position keeps the current view.
            if (caret == textLength)
            {
                AppendText(text + Messages.inm());
                ScrollToBottom();
                return;
            }
            // When this returns true, the text is appended without saving or restoring the
            // selection and scroll position.
            bool skipViewRestore = MainForm.IsMinimized();
            if (!skipViewRestore) SuspendRedraw();
            AppendText(text + Messages.inm());
            if (!skipViewRestore) ResumeRedraw();
        }

        private void ScrollToBottom()
        {
            SendMessage(Handle, WM_VSCROLL, SB_BOTTOM, IntPtr.Zero);
        }

        internal void SuspendRedraw()
        {
            // The flag makes a repeated call a no-op, so only the first call saves the view state.
            if (redrawEnabled)
            {
                savedSelectionStart = SelectionStart;
                savedSelectionLength = SelectionLength;
                SendMessage(Handle, EM_GETSCROLLPOS, 0, ref scrollPosition);
                SendMessage(Handle, WM_SETREDRAW, 0, IntPtr.Zero);
                eventMask = SendMessage(Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);
                redrawEnabled = false;
            }
        }

        internal void ResumeRedraw()
        {
            if (!redrawEnabled)
            {
                // The selection is restored before the scroll position so that the saved scroll
                // position is the final view.
                Select(savedSelectionStart, savedSelectionLength);
                SendMessage(Handle, EM_SETSCROLLPOS, 0, ref scrollPosition);
                SendMessage(Handle, EM_SETEVENTMASK, 0, eventMask);
                SendMessage(Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                redrawEnabled = true;
                // Turning redraw back on does not repaint by itself, so the control is
                // invalidated.
                Invalidate();
            }
        }
    }
}
