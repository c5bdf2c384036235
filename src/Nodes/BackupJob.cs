namespace Nodes
{
    /// <summary>
    /// One backup job, as carried by PayloadEventArgs.
    /// </summary>
    internal class BackupJob
    {
    }
}
