namespace NormeNia
{
    /// <summary>
    /// The work a queued backup set is to do when a worker takes it.
    /// </summary>
    internal enum BackupRunOperation
    {
        None,
        Backup,
        Cleanup
    }
}
