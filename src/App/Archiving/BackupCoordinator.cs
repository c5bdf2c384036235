namespace App.Archiving
{
    /// <summary>
    /// Stopping the backup queue, at program exit or before it is set up again.
    /// </summary>
    internal static partial class BackupCoordinator
    {
        /// <summary>
        /// Drops the sets still waiting, asks the running ones to cancel, waits for them and then
        /// stops the worker threads.
        /// </summary>
        internal static void Shutdown()
        {
            if (BackupQueue == null)
            {
                return;
            }

            BackupQueue.Drain();
            AllIdle();
            BackupSystemRemoveExtra();
            ShutdownWasted();
        }

        /// <summary>
        /// Stops the worker threads of the current queue and lets it go with its counters cleared.
        /// </summary>
        private static void ShutdownWasted()
        {
            BackupQueue.CancelWorkers();
            BackupQueue.Dispose();
            BackupQueue.ResetCounter();
        }
    }
}
