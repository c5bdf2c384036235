using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Helpers for checked list boxes.
    /// </summary>
    internal static class CheckListHelper
    {
        internal static void SetAllchecked(CheckedListBox listBox, bool check)
        {
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                listBox.SetItemChecked(i, check);
            }
        }
    }
}
