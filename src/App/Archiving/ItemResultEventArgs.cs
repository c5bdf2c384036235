/*
 * Carries the outcome of backing up one archive item: the item, whether it succeeded, and a
 * message. The constructor sets all three through private setters, so the values are fixed once
 * the arguments are built.
 */
using System;

namespace App.Archiving
{
    class ItemResultEventArgs : EventArgs
    {
        private ArchiveItem item;
        private bool succeeded;
        private string message;

        internal ItemResultEventArgs(ArchiveItem _item, bool _isSuccess, string _resultString) 
        {
            SetItem(_item);
            SetSucceeded(_isSuccess);
            SetMessage(_resultString);
        }

        internal ArchiveItem GetItem()
        {
            return item;
        }
        private void SetItem(ArchiveItem value)
        {
            item = value;
        }

        internal bool GetSucceeded()
        {
            return succeeded;
        }
        private void SetSucceeded(bool value)
        {
            succeeded = value;
        }

        internal string GetMessage()
        {
            return message;
        }
        private void SetMessage(string value)
        {
            message = value;
        }
    }
}
