using System;
using System.Threading;
using System.Windows.Forms;
using App.Archiving;

namespace ArchiveStorage
{
    /// <summary>
    /// Runs a subclass's Execute on its own background thread and reports state, progress and
    /// result messages through events raised on that thread.
    /// </summary>
    internal abstract class BackgroundJob
    {
        private Thread worker;
        private volatile bool running;
        private volatile bool cancelled;
        private long workTotal;

        /// <summary>
        /// Raised when the job starts and when a stop is requested while it runs.
        /// </summary>
        internal event EventHandler<EventArgs> StateChanged;

        /// <summary>
        /// Raised once Execute has returned, whether it finished, failed or was stopped.
        /// </summary>
        internal event EventHandler<EventArgs> Completed;

        internal event EventHandler<ItemChangedArgs> ItemChanged;

        internal event EventHandler<ItemCompletedArgs> ItemCompleted;

        /// <summary>
        /// The work itself; it runs on the job's thread and checks IsCancelled to stop early.
        /// </summary>
        internal abstract void Execute();

        internal void Start()
        {
            cancelled = false;
            Interlocked.Exchange(ref workTotal, 0);
            running = true;
            OnStateChanged();
            worker = new Thread(RunWorker);
            worker.IsBackground = true;
            worker.Start();
        }

        private void RunWorker()
        {
            try
            {
                Execute();
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
            finally
            {
                running = false;
                Completed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asks the job to stop; with wait set, returns only once its thread has ended.
        /// </summary>
        internal void Cancel(bool wait = false)
        {
            cancelled = true;
            if (running)
            {
                OnStateChanged();
            }
            if (wait)
            {
                WaitForExit();
            }
        }

        private void WaitForExit()
        {
            Thread thread = worker;
            if (thread == null || thread == Thread.CurrentThread)
            {
                return;
            }
            // Window messages are let through while waiting, so a job blocked on a call into the
            // window thread can finish.
            while (!thread.Join(50))
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Stops the job, waits for its thread and lets it go.
        /// </summary>
        internal virtual void Unload()
        {
            Cancel(true);
            worker = null;
        }

        internal bool IsRunning()
        {
            return running;
        }

        internal bool IsCancelled()
        {
            return cancelled;
        }

        /// <summary>
        /// Adds to the amount of work the job has to get through.
        /// </summary>
        internal void incrementWork(long amount)
        {
            Interlocked.Add(ref workTotal, amount);
        }

        internal void RaiseProgressInfoEvent(string message)
        {
            ItemChanged?.Invoke(this, new ItemChangedArgs(message));
        }

        internal void ReportError(string message)
        {
            ItemCompleted?.Invoke(this, new ItemCompletedArgs(message));
        }

        private void OnStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
