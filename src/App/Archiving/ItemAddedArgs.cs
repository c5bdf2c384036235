using System;

namespace App.Archiving
{
    /// <summary>
    /// Carries the item an archive run has just noted.
    /// </summary>
    internal class ItemAddedArgs : EventArgs
    {
        private readonly ItemRecord item;

        internal ItemAddedArgs(ItemRecord item)
        {
            this.item = item;
        }

        internal BackupItemRecord Record()
        {
            return item as BackupItemRecord;
        }
    }
}
