/*
 * Holds one archive's name, type, size and backup progress; its state decides whether it can still
 * be checked for backup, and its name plus its type's suffix gives the file name used.
 */
using Localization;
using NormeNia;
using Scheduling;

namespace App.Archiving
{
    class ArchiveItem
    {
        internal enum ItemState
        {
            Idle,
            Ready,
            Working,
            Failed,
            Completed
        }

        internal long Size = -1;
        internal string Name = string.Empty;
        internal BackupSet.ArchiveType ArchiveType;
        internal ItemState State;

        internal bool IsBackedUp = false;

        internal string GetFileName()
        {
            return Name + ArchiveTypeExtensions.ToFileSuffix(ArchiveType);
        }

        internal bool IsSelectable()
        {
            return State != ItemState.Completed;
        }
    }
}
