/*
 * Event data naming the backup archive an item event concerns. Target can still be set after
 * construction.
 */
namespace App.Archiving;

using System;

internal class ItemEventArgs : EventArgs
{
    private BackupArchive target;

    internal ItemEventArgs(BackupArchive archive) { Target = archive; }
    internal BackupArchive Target { get { return target; } set { target = value; } }
}
