using System;
using System.Threading;

namespace App.Archiving
{
    /// <summary>
    /// Keeps a second copy of the program from running at the same time.
    /// </summary>
    internal static class AppStartup
    {
        private static Mutex instanceMutex;

        /// <summary>
        /// Takes the program's named mutex; when another process holds it, this process ends.
        /// </summary>
        internal static void CheckSingleInstance()
        {
            if (instanceMutex != null) return;
            bool createdNew;
            Mutex mutex = new Mutex(true, a.Messages.ProductName(), out createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                Environment.Exit(0);
            }
            instanceMutex = mutex;
        }
    }
}
