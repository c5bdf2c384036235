namespace App.Archiving
{
	/// <summary>
	/// Provides application threading.
	/// </summary>
	internal static partial class BackupCoordinator
	{
		// Private Delegates.

		/// <summary>
		/// When a backup set is placed in the queue.
		/// </summary>
		private static System.EventHandler<BackupSetEventArgs> backupStarted;
			
		// When a queued backup set has been processed by a worker thread.
		private static System.EventHandler<BackupSetEventArgs> backupStopped;

		/// <summary>
		/// When an archive item is started.
		/// </summary>
		private static System.EventHandler<ItemEventArgs> itemStarted;

		/// <summary>
		/// When an archive item is stopped.
		/// </summary>
		private static System.EventHandler<ItemEventArgs> itemStopped;

		/// <summary>
		/// When a backup set is reported as queued.
		/// </summary>
		private static System.EventHandler<BackupSetEventArgs> backupQueued;
			
		// When a backup set is reported as cancelled.
		private static System.EventHandler<BackupSetEventArgs> backupCancelled;

		/// <summary>
		/// When the client has changed it's status message.
		/// </summary>
		private static System.EventHandler<ItemChangedArgs> statusChanged;

		/// <summary>
		/// Adds a handler to a delegate field without locking.
		/// </summary>
		/// <param name="field">Delegate field</param>
		/// <param name="handler">Handler to add</param>
		private static void AddHandler<T>(ref System.EventHandler<T> field, System.EventHandler<T> handler)
		{
			System.EventHandler<T> next;
			// Lock-free subscribe. Delegates are immutable, so a combined copy is built and
			// swapped in only if the field still holds the instance that was read. If another
			// thread changed it in between, the loop retries.
			System.EventHandler<T> current = field, previous;
			do
			{
				previous = current;
				next = (System.EventHandler<T>)System.Delegate.Combine(previous, handler);
				current = System.Threading.Interlocked.CompareExchange(ref field, next, previous);
			}
			while ((object)current != (object)previous);
		}

		/// <summary>
		/// Removes a handler from a delegate field without locking.
		/// </summary>
		/// <param name="field">Delegate field</param>
		/// <param name="handler">Handler to remove</param>
		private static void RemoveHandler<T>(ref System.EventHandler<T> field, System.EventHandler<T> handler)
		{
			System.EventHandler<T> next;
			// Same retry scheme as AddHandler. Removing a handler that is not present leaves the
			// field unchanged, and the loop still ends.
			System.EventHandler<T> current = field, previous;
			do
			{
				previous = current;
				next = (System.EventHandler<T>)System.Delegate.Remove(previous, handler);
				current = System.Threading.Interlocked.CompareExchange(ref field, next, previous);
			}
			while ((object)current != (object)previous);
		}

		/// <summary>
		/// Subscribes to backup sets being placed in the queue.
		/// </summary>
		internal static void AddBackupStarted(System.EventHandler<BackupSetEventArgs> handler)
		{
			AddHandler(ref backupStarted, handler);
		}

		/// <summary>
		/// Unsubscribes from backup sets being placed in the queue.
		/// </summary>
		internal static void RemoveBackupStarted(System.EventHandler<BackupSetEventArgs> handler)
		{
			RemoveHandler(ref backupStarted, handler);
		}

		/// <summary>
		/// A backup set was placed in the queue.
		/// </summary>
		/// <param name="args">Specified <see cref="BackupSetEventArgs"/></param>
		private static void OnBackupStarted(BackupSetEventArgs args)
		{
			// Static events pass null as the sender.
			backupStarted?.Invoke(null, args);
		}
			
		// A backup set was placed in the queue.
		private static void OnBackupStarted(NormeNia.BackupSet set)
		{
			OnBackupStarted(new BackupSetEventArgs(set));
		}

		/// <summary>
		/// Subscribes to queued backup sets being processed.
		/// </summary>
		internal static void AddBackupStopped(System.EventHandler<BackupSetEventArgs> handler)
		{
			AddHandler(ref backupStopped, handler);
		}

		/// <summary>
		/// Unsubscribes from queued backup sets being processed.
		/// </summary>
		internal static void RemoveBackupStopped(System.EventHandler<BackupSetEventArgs> handler)
		{
			RemoveHandler(ref backupStopped, handler);
		}

		/// <summary>
		/// A queued backup set has been processed.
		/// </summary>
		/// <param name="args">Specified <see cref="BackupSetEventArgs"/></param>
		private static void OnBackupStopped(BackupSetEventArgs args)
		{
			backupStopped?.Invoke(null, args);
		}

		/// <summary>
		/// A queued backup set has been processed.
		/// </summary>
		/// <param name="set">Specified <see cref="NormeNia.BackupSet"/></param>
		private static void OnBackupStopped(NormeNia.BackupSet set)
		{
			OnBackupStopped(new BackupSetEventArgs(set));
		}

		/// <summary>
		/// Subscribes to archive items being started.
		/// </summary>
		internal static void AddBackupStarted(System.EventHandler<ItemEventArgs> handler)
		{
			AddHandler(ref itemStarted, handler);
		}

		/// <summary>
		/// Unsubscribes from archive items being started.
		/// </summary>
		internal static void RemoveBackupStarted(System.EventHandler<ItemEventArgs> handler)
		{
			RemoveHandler(ref itemStarted, handler);
		}

		/// <summary>
		/// An archive item is started.
		/// </summary>
		/// <param name="args">Specified <see cref="ItemEventArgs"/></param>
		private static void OnItemStarted(ItemEventArgs args)
		{
			itemStarted?.Invoke(null, args);
		}

		/// <summary>
		/// An archive item is started.
		/// </summary>
		/// <param name="archive">Specified <see cref="BackupArchive"/></param>
		internal static void OnItemStarted(BackupArchive archive)
		{
			OnItemStarted(new ItemEventArgs(archive));
		}

		/// <summary>
		/// Subscribes to archive items being stopped.
		/// </summary>
		internal static void AddBackupStopped(System.EventHandler<ItemEventArgs> handler)
		{
			AddHandler(ref itemStopped, handler);
		}

		/// <summary>
		/// Unsubscribes from archive items being stopped.
		/// </summary>
		internal static void RemoveBackupStopped(System.EventHandler<ItemEventArgs> handler)
		{
			RemoveHandler(ref itemStopped, handler);
		}

		/// <summary>
		/// An archive item is stopped.
		/// </summary>
		/// <param name="args">Specified <see cref="ItemEventArgs"/></param>
		private static void OnItemStopped(ItemEventArgs args)
		{
			itemStopped?.Invoke(null, args);
		}

		/// <summary>
		/// An archive item is stopped.
		/// </summary>
		/// <param name="archive">Specified <see cref="BackupArchive"/></param>
		internal static void OnItemStopped(BackupArchive archive)
		{
			OnItemStopped(new ItemEventArgs(archive));
		}

		// Subscribes to backup sets reported as queued.
		internal static void AddBackupQueued(System.EventHandler<BackupSetEventArgs> handler)
		{
			AddHandler(ref backupQueued, handler);
		}

		// Unsubscribes from backup sets reported as queued.
		internal static void RemoveBackupQueued(System.EventHandler<BackupSetEventArgs> handler)
		{
			RemoveHandler(ref backupQueued, handler);
		}

		/// <summary>
		/// A backup set is reported as queued.
		/// </summary>
		/// <param name="args">Specified <see cref="BackupSetEventArgs"/></param>
		private static void OnBackupQueued(BackupSetEventArgs args)
		{
			backupQueued?.Invoke(null, args);
		}

		/// <summary>
		/// A backup set is reported as queued.
		/// </summary>
		/// <param name="set">Specified <see cref="NormeNia.BackupSet"/></param>
		internal static void OnBackupQueued(NormeNia.BackupSet set)
		{
			OnBackupQueued(new BackupSetEventArgs(set));
		}
			
		// Subscribes to backup sets reported as cancelled.
		internal static void AddBackupCancelled(System.EventHandler<BackupSetEventArgs> handler)
		{
			AddHandler(ref backupCancelled, handler);
		}

		// Unsubscribes from backup sets reported as cancelled.
		internal static void RemoveBackupCancelled(System.EventHandler<BackupSetEventArgs> handler)
		{
			RemoveHandler(ref backupCancelled, handler);
		}

		/// <summary>
		/// A backup set is reported as cancelled.
		/// </summary>
		/// <param name="args">Specified <see cref="BackupSetEventArgs"/></param>
		private static void OnBackupCancelled(BackupSetEventArgs args)
		{
			backupCancelled?.Invoke(null, args);
		}

		/// <summary>
		/// A backup set is reported as cancelled.
		/// </summary>
		/// <param name="set">Specified <see cref="NormeNia.BackupSet"/></param>
		internal static void OnBackupCancelled(NormeNia.BackupSet set)
		{
			OnBackupCancelled(new BackupSetEventArgs(set));
		}
			
		/// <summary>
		/// Subscribes to status message changes.
		/// </summary>
		internal static void AddBackupStarted(System.EventHandler<ItemChangedArgs> handler)
		{
			AddHandler(ref statusChanged, handler);
		}

		/// <summary>
		/// Unsubscribes from status message changes.
		/// </summary>
		internal static void RemoveBackupStarted(System.EventHandler<ItemChangedArgs> handler)
		{
			RemoveHandler(ref statusChanged, handler);
		}

		/// <summary>
		/// When the client has changed it's status message.
		/// </summary>
		/// <param name="args">Specified object</param>
		private static void OnStatusChanged(ItemChangedArgs args)
		{
			statusChanged?.Invoke(null, args);
		}

		/// <summary>
		/// When the client has changed it's status message.
		/// </summary>
		/// <param name="message">Status message</param>
		private static void OnStatusChanged(string message)
		{
			OnStatusChanged(new ItemChangedArgs(message));
		}

		/// <summary>
		/// Backup sets currently being processed.
		/// </summary>
		private static readonly System.Collections.Generic.List<NormeNia.BackupSet> activeSets = new System.Collections.Generic.List<NormeNia.BackupSet>();

		// Create an instance of a queue object
		private static WorkQueue<NormeNia.BackupSet> BackupQueue = null;

		// Set when the backup system could not be reset.
		internal static bool accepting = false;

		/// <summary>
		/// Get a list of backup sets being processed.
		/// </summary>
		/// <returns>Return a copy of the list of active backup sets</returns>
		internal static System.Collections.Generic.List<NormeNia.BackupSet> ActiveBackups()
		{
			lock (activeSets)
			{
				// Returns a copy taken under the lock, so callers can enumerate it while workers
				// add or remove sets.
				return new System.Collections.Generic.List<NormeNia.BackupSet>(activeSets);
			}
		}

		/// <summary>
		/// Blocking method called by thread to execute.
		/// </summary>
		/// <param name="set">Backup set to run</param>
		private static void ProcessBackup(NormeNia.BackupSet set)
		{
			// Add event handler
			set.OnStatusChanged += HandleStatusChanged;

            // Monitor.Enter with lockTaken means Exit runs only if the lock was really acquired,
            // even if an exception is thrown during entry.
            System.Collections.Generic.List<NormeNia.BackupSet> m = activeSets;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(m, ref lockTaken);
                activeSets.Add(set);
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(m);
            }

            try
            {
                // Value depends on action
                if (set.BackupOperation == NormeNia.BackupRunOperation.Backup)
				{
					set.BackupVolCom();
				}
				else 
				if (set.BackupOperation == NormeNia.BackupRunOperation.Cleanup)
				{
					set.CleanupVolCom();
				}
            }
            finally
            {
                // The set is removed from the active list before the status handler is detached, so
                // ActiveBackups never lists a set that has stopped reporting.
                m = activeSets;
                lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(m, ref lockTaken);
                    activeSets.Remove(set);
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(m);
                }

                // Remove event handler
                set.OnStatusChanged -= HandleStatusChanged;
            }
		}

		/// <summary>
		/// When a state is changed.
		/// </summary>
		/// <param name="sender">Reference <see cref="object"/></param>
		/// <param name="args">Contains <see cref="ItemChangedArgs"/></param>
		private static void HandleStatusChanged(object sender, ItemChangedArgs args)
		{
			OnStatusChanged(args.GetValue());
		}

		// Gets the count of items being processed
		internal static long GetProcessedCount()
		{
			return BackupQueue.ProcessedCount();
		}

		internal static long GetPendingCount()
		{
		    // Counts sets still waiting in the queue plus those being run, so zero means both are
		    // empty.
		    return GetProcessedCount() + BackupQueue.PendingCount();
		}

		/// <summary>
		/// Start the backup system.
		/// </summary>
		internal static void Initialize()
		{
			// Create an instance of a queue object
			BackupQueue = new WorkQueue<NormeNia.BackupSet>();

			// Add code action that runs on a thread.
			BackupQueue.SetHandler(ProcessBackup);
				
			// Event Handler
			BackupQueue.AddItemFinished(Source_AfterActionHandler);
				
			// Add live threads to queue object
			BackupQueue.StartWorkers(AppContext.settings.BackupQueueThread);
		}

		/// <summary>
		/// Event Handler for completed action.
		/// </summary>
		/// <param name="sender">Reference <see cref="object"/></param>
		/// <param name="args">Contains <see cref="QueueItemEventArgs"/></param>
		private static void Source_AfterActionHandler(object sender, QueueItemEventArgs args)
		{
            if (args.Item() is NormeNia.BackupSet set)
            {
                // The stopped event is raised before BackupOperation is reset to None, so handlers
                // still see which operation ran.
                OnBackupStopped(set);
                set.BackupOperation = NormeNia.BackupRunOperation.None;
            }
        }

		/// <summary>
		/// Is the queue clear.
		/// </summary>
		/// <returns>Return true/false <see cref="bool"/></returns>
		internal static bool AllIdle()
		{
			// This method also sets ShouldCancel on every running set. Calling it requests
			// cancellation as well as reporting the state.
			bool running = false;
			// Cancel any running backups.
			foreach (NormeNia.BackupSet set in AppContext.backupManager.GetBackupSets())
			{
					if (set.IsRunning())
					{
						// The flag is raised on every running set, not only on the first one
						// found.
						set.ShouldCancel = running = true;
					}
			}
		    // Invert values
			return running == false;
		}
		
		/// <summary>
		/// Returns count or zero.
		/// </summary>
		/// <returns>Return 0 or count</returns>
		internal static int CountActive()
		{
			int count = 0;
			foreach (NormeNia.BackupSet set in AppContext.backupManager.GetBackupSets())
			{
					if (set.IsRunning())
					{
						count++;
					}
			}
			return count;
		}

		/// <summary>
		/// Rest the backup system.
		/// </summary>
		/// <returns>Return true/false <see cref="bool"/></returns>
		internal static bool TryShutdown()
		{
			bool reset = false;
			// The reset happens only when nothing is queued or running. Otherwise the queue is
			// left alone and accepting becomes true.
			if (GetPendingCount() == 0)
			{
				ShutdownWasted();
				Initialize();
				reset = true;
			}

            // Invert values
            accepting = !reset;

		    return reset;
		}
		
		/// <summary>
		/// Waits for running items to finish, then clears the cancel flags.
		/// </summary>
		/// <param name="maxSeconds">Maximum seconds to wait</param>
		private static void BackupSystemRemoveExtra(int maxSeconds = 30)
		{
			int waited = 0;
			// Polls once per second for up to maxSeconds. Cancel flags are cleared even when the
			// wait times out with items still running.
			while (BackupQueue.ProcessedCount() > 0)
			{
				if (++waited > maxSeconds)
				{
					break;
				}

				System.Threading.Thread.Sleep(1000);
			}


			foreach (NormeNia.BackupSet set in AppContext.backupManager.GetBackupSets())
			{
					set.ShouldCancel = false;
			}
		}
			
		/// <summary>
		/// Places a backup set in the queue.
		/// </summary>
		/// <param name="set">Reference <see cref="NormeNia.BackupSet"/></param>
		/// <param name="operation">Reference <see cref="NormeNia.BackupRunOperation"/></param>
		internal static void QueueBackup(NormeNia.BackupSet set, NormeNia.BackupRunOperation operation)
		{
			// Operation, cancel flag and post state are set before Enqueue, so a worker that takes
			// the set at once sees the new values.
			set.BackupOperation = operation;
			set.ShouldCancel = false;
			set.SetPost(true);
			BackupQueue.Enqueue(set);
			// The started event fires after the set is in the queue, so a handler may already see
			// it being processed.
			OnBackupStarted(set);
		}
			
		/// <summary>
		/// Starts a backup. Will impose before/after conditions to continue.
		/// Allows judgement to succeed before entering queue.
		/// </summary>
		/// <param name="set">Reference <see cref="NormeNia.BackupSet"/></param>
		/// <param name="fileSystemEvent">File system event values</param>
		internal static bool TryStartBackup(NormeNia.BackupSet set, bool fileSystemEvent)
		{
			bool status = false;
			// A set that is already running is not queued again, and the method returns false.
			if (!set.IsRunning())
			{				
				// Capture the current time once.
				System.DateTime now = System.DateTime.Now;

				// Do not stack up the same ideas.
				bool shouldStart = true;

				// Get the first week day
				string weekDay = set.GetFirstWeekDayPicked();

				// Post not empty
				if (!string.IsNullOrEmpty(weekDay))
				{
					// Get the next time for that day
					System.DateTime nextRun = Scheduling.ControlHelper.GetNextDateTimeByWeekday(weekDay);

					// Not yet due (within one second of the next run).
					if (now < nextRun.AddSeconds(1))
					{
						shouldStart = false;
					}
				}

				// Start by judgment
				if (shouldStart)
				{					
					// The same captured time is used for the stamp and for the schedule check.
					set.StampTimeStart(now.ToString(a.Messages.gsf()), fileSystemEvent, System.DateTime.MinValue);
					QueueBackup(set, NormeNia.BackupRunOperation.Backup);
					status = true;
				}
			}

			return status;
		}

		/// <summary>
		/// Queues a cleanup. No judgement.
		/// </summary>
		/// <param name="set">Reference <see cref="NormeNia.BackupSet"/></param>
		internal static void QueueCleanup(NormeNia.BackupSet set)
		{
			// Cleanup goes through the same queue and events as a backup, without any schedule
			// check.
			QueueBackup(set, NormeNia.BackupRunOperation.Cleanup);
		}
	}
		
	/// <summary>
	/// Generic Queue Implementation.
	/// </summary>
	internal class WorkQueue<T0> : System.IDisposable
	{
		/// <summary>
		/// Threaded queue processor.
		/// </summary>
		private System.Collections.Generic.List<System.Threading.Thread> threads;

		/// <summary>
		/// Cancellation Token.
		/// </summary>
		private System.Collections.Generic.List<System.Threading.CancellationTokenSource> tokenSources;

		/// <summary>
		/// Queue Collection.
		/// </summary>
		private System.Collections.Concurrent.BlockingCollection<T0> queue;

		/// <summary>
		/// When a queued item is added.
		/// </summary>
		private System.EventHandler<QueueItemEventArgs> itemQueued;

		/// <summary>
		/// Queued code has begun to execute.
		/// </summary>
		private System.EventHandler<QueueItemEventArgs> itemStarted;

		/// <summary>
		/// Queued code has completed.
		/// </summary>
		private System.EventHandler<QueueItemEventArgs> itemFinished;

		/// <summary>
		/// Set when no more items should be run.
		/// </summary>
		internal bool isStopping;

		// Count of items being processed
		private long activeCount;

		/// <summary>
		/// Reference list of items.
		/// </summary>
		private System.Collections.Generic.List<T0> runningItems;

		/// <summary>
		/// Class request lock item.
		/// </summary>
		private object syncRoot;

		/// <summary>
		/// Function(s) called on running thread.
		/// </summary>
		private System.Action<T0> handler;

		/// <summary>
		/// Adds a handler to a delegate field without locking.
		/// </summary>
		private static void AddHandler(ref System.EventHandler<QueueItemEventArgs> field, System.EventHandler<QueueItemEventArgs> value)
		{
			// Same compare-and-swap retry as in the coordinator, so subscribe and unsubscribe need
			// no lock.
			System.EventHandler<QueueItemEventArgs> next;
			System.EventHandler<QueueItemEventArgs> current = field, previous;
			do
			{
				previous = current;
				next = (System.EventHandler<QueueItemEventArgs>)System.Delegate.Combine(previous, value);
				current = System.Threading.Interlocked.CompareExchange(ref field, next, previous);
			}
			while ((object)current != (object)previous);
		}

		/// <summary>
		/// Removes a handler from a delegate field without locking.
		/// </summary>
		private static void RemoveHandler(ref System.EventHandler<QueueItemEventArgs> field, System.EventHandler<QueueItemEventArgs> value)
		{
			System.EventHandler<QueueItemEventArgs> next;
			System.EventHandler<QueueItemEventArgs> current = field, previous;
			do
			{
				previous = current;
				next = (System.EventHandler<QueueItemEventArgs>)System.Delegate.Remove(previous, value);
				current = System.Threading.Interlocked.CompareExchange(ref field, next, previous);
			}
			while ((object)current != (object)previous);
		}

		/// <summary>
		/// Subscribes to queued items being added.
		/// </summary>
		internal void AddItemQueued(System.EventHandler<QueueItemEventArgs> value)
		{
			AddHandler(ref itemQueued, value);
		}

		/// <summary>
		/// Unsubscribes from queued items being added.
		/// </summary>
		internal void RemoveItemQueued(System.EventHandler<QueueItemEventArgs> value)
		{
			RemoveHandler(ref itemQueued, value);
		}

		/// <summary>
		/// When a queued item is added.
		/// </summary>
		/// <param name="args">Reference <see cref="QueueItemEventArgs"/></param>
		private void OnItemQueued(QueueItemEventArgs args)
		{
			itemQueued?.Invoke(this, args);
		}

		/// <summary>
		/// When a queued item is added.
		/// </summary>
		/// <param name="item">Value object</param>
		private void OnItemQueued(object item)
		{
			OnItemQueued(new QueueItemEventArgs(item));
		}

		/// <summary>
		/// Subscribes to queued code beginning to execute.
		/// </summary>
		internal void AddItemStarted(System.EventHandler<QueueItemEventArgs> value)
		{
			AddHandler(ref itemStarted, value);
		}

		/// <summary>
		/// Unsubscribes from queued code beginning to execute.
		/// </summary>
		internal void RemoveItemStarted(System.EventHandler<QueueItemEventArgs> value)
		{
			RemoveHandler(ref itemStarted, value);
		}

		/// <summary>
		/// Queued code has begun to execute.
		/// </summary>
		/// <param name="args">Reference <see cref="QueueItemEventArgs"/></param>
		private void OnItemStarted(QueueItemEventArgs args)
		{
			itemStarted?.Invoke(this, args);
		}

		/// <summary>
		/// Queued code has begun to execute.
		/// </summary>
		/// <param name="item">Value object</param>
		private void OnItemStarted(object item)
		{
			OnItemStarted(new QueueItemEventArgs(item));
		}

		/// <summary>
		/// Subscribes to queued code having completed.
		/// </summary>
		internal void AddItemFinished(System.EventHandler<QueueItemEventArgs> value)
		{
			AddHandler(ref itemFinished, value);
		}

		/// <summary>
		/// Unsubscribes from queued code having completed.
		/// </summary>
		internal void RemoveItemFinished(System.EventHandler<QueueItemEventArgs> value)
		{
			RemoveHandler(ref itemFinished, value);
		}

		/// <summary>
		/// Queued code has completed.
		/// </summary>
		/// <param name="args">Reference <see cref="QueueItemEventArgs"/></param>
		private void OnItemFinished(QueueItemEventArgs args)
		{
			itemFinished?.Invoke(this, args);
		}

		/// <summary>
		/// Queued code has completed.
		/// </summary>
		/// <param name="item">Value object</param>
		private void OnItemFinished(object item)
		{
			OnItemFinished(new QueueItemEventArgs(item));
		}
			
		/// <summary>
		/// Count of items being processed.
		/// </summary>
		/// <returns>Return count stored in variable<see cref="long"/></returns>
		internal long ProcessedCount()
		{
			return activeCount;
		}

		/// <summary>
		/// Count of items in queue.
		/// </summary>
		/// <returns>Return count stored in variable<see cref="int"/></returns>
		internal int PendingCount()
		{
			return queue.Count;
		}
			
		/// <summary>
		/// Wipe the item list.
		/// </summary>
		/// <returns>Return value <see cref="long"/></returns>
		internal long ResetCounter()
		{
			long count;
			lock (runningItems)
			{
				// The count is read and reset under the same lock as the item list, so the
				// returned value matches what was cleared.
				count = activeCount;
				runningItems.Clear();

				// Make it look more like a wiped clear.
				System.Threading.Interlocked.Exchange(ref activeCount, 0);
			}

			// Return save count
			return count;
		}

		/// <summary>
		/// Returns a snapshot of the item list.
		/// </summary>
		/// <returns>Return list of items <see cref="System.Collections.Generic.List{T}"/></returns>
		internal System.Collections.Generic.List<T0> SnapshotInProgress()
		{
			System.Collections.Generic.List<T0> list = new System.Collections.Generic.List<T0>();
				
			// Queue lock
			lock(runningItems)
			{
				// Add items
				foreach (T0 item in runningItems)
				{
					list.Add(item);
				}
			}

			// Send back the new list
			return list;
		}

		/// <summary>
		/// Executing action(s).
		/// </summary>
		/// <param name="state">Reference token source</param>
		private void WorkerLoop(object state)
		{
			// The tokenising source.
			System.Threading.CancellationTokenSource cancellationTokenSource = (System.Threading.CancellationTokenSource)state;
				
			// Try running
			try
			{
				// Process each item
				foreach (T0 item in queue.GetConsumingEnumerable(cancellationTokenSource.Token))
				{
					// Should run
					if (!isStopping)
					{
						// Take
						System.Threading.Interlocked.Increment(ref activeCount);

						// Start
						OnItemStarted(item);
							
						// Run the action
						System.Action<T0> func = GetHandler();
						// With no handler set, the item is still counted and reported as started
						// and finished.
						if (func != null)
						{
							// Add
							lock(runningItems)
							{
								runningItems.Add(item);
							}

							// Execute
							try
							{
								func(item);
							}
							catch (System.Exception)
							{
								// A failed item does not end the worker; the steps below still run.
							}

							// Remove
							lock(runningItems)
							{
								runningItems.Remove(item);
							}
						}
							
						// Freed thread
						System.Threading.Interlocked.Decrement(ref activeCount);
							
						// Done
						OnItemFinished(item);
					}
				}
					
				// Cancellation token source is not null
				if (cancellationTokenSource != null)
				{
					// Dispose
					cancellationTokenSource.Dispose();
				}
			}

			// Exceptions
			catch (System.ObjectDisposedException)
			{
			}

			// Cancel
			catch (System.OperationCanceledException)
			{
				// cancellationTokenSource not null
				if (cancellationTokenSource != null)
				{
					// Dispose
					cancellationTokenSource.Dispose();
				}
			}

			// Exceptions
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Execution code access.
		/// </summary>
		/// <returns>Return value <see cref="System.Action{T}"/></returns>
		internal System.Action<T0> GetHandler()
		{
			lock (syncRoot)
			{
				return handler;
			}
		}
			
		/// <summary>
		/// Execution code setter.
		/// </summary>
		/// <param name="action">Client function that is run on thread.</param>
		internal void SetHandler(System.Action<T0> action)
		{
			// Queue lock
			lock (syncRoot)
			{
				// Set
				handler = action;
			}
		}

		/// <summary>
		/// Add item to processing queue.
		/// </summary>
		/// <param name="item">Event item to add.</param>
		internal void Enqueue(T0 item)
		{
			if (queue != null)
			{
				queue.Add(item);


				// Add started event call
				OnItemQueued(item);
			}
		}

		/// <summary>
		/// Completes the blocking collection.
		/// </summary>
		internal void CompleteAdding2()
		{
			if (queue != null)
			{
				queue.CompleteAdding();
			}
		}
			
		/// <summary>
		/// Start threads.
		/// </summary>
		/// <param name="count">Count of threads.</param>
		internal void StartWorkers(int count)
		{
			// A count of zero or less creates no new threads.
			while (0 < count--)
			{
				threads.Add(new System.Threading.Thread(WorkerLoop));
			}

			foreach (System.Threading.Thread thread in threads)
			{
				// Create token
				System.Threading.CancellationTokenSource cancellationTokenSource = new System.Threading.CancellationTokenSource();

				// Add token
				tokenSources.Add(cancellationTokenSource);

				// Start thread
				thread.Start(cancellationTokenSource);
			}
		}
			
		/// <summary>
		/// Abort all threads.
		/// </summary>
		internal void AbortWorkers()
		{
			foreach (System.Threading.Thread thread in threads)
			{
				thread.Abort();
			}
		}
			
		/// <summary>
		/// Program wants to remove all tokens so no more code will execute.
		/// </summary>
		internal void CancelWorkers()
		{
			// Set
			isStopping = true;

			// Process each item
			foreach (System.Threading.CancellationTokenSource cancellationTokenSource in tokenSources)
			{
				// Cancel
				cancellationTokenSource.Cancel();
			}
		}

		/// <summary>
		/// Clears the queue until it is empty.
		/// </summary>
		internal void Drain()
		{
			isStopping = true;
			// Each TryTake waits at most 10 ms. isStopping is set first, so workers drop any items
			// they take while the queue is being drained.
			while (queue.Count > 0)
			{
				queue.TryTake(out T0 _, 10);
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing">Dispose value</param>
		protected void Dispose2(bool disposing)
		{
			if (disposing)
			{
				// Not null
				if (queue != null)
				{
					// Add adding complete.
					if (!queue.IsAddingCompleted)
					{
						// After CompleteAdding, workers finish the items that remain and then
						// leave their consuming loops. Further Add calls throw.
						queue.CompleteAdding();
					}
				}
			}
		}
			
		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose2(true);
		}

		/// <summary>
		/// Class constructor
		/// </summary>
		public WorkQueue()
		{
			threads = new System.Collections.Generic.List<System.Threading.Thread>();
			tokenSources = new System.Collections.Generic.List<System.Threading.CancellationTokenSource>();
			queue = new System.Collections.Concurrent.BlockingCollection<T0>();
			runningItems = new System.Collections.Generic.List<T0>();
			syncRoot = new object();
		}
	}
		
		
	/// <summary>
	/// System event arguments. Defaults to null.
	/// </summary>
	internal class QueueItemEventArgs : System.EventArgs
	{
		/// <summary>
		/// Object value.
		/// </summary>
		private readonly object value;
			
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="item">Object value.</param>
		internal QueueItemEventArgs(object item)
		{
			value = item;
		}
			
		/// <summary>
		/// Returns stored object.
		/// </summary>
		/// <returns>Return object <see cref="object"/></returns>
		internal object Item()
		{
			return value;
		}
	}

	/// <summary>
	/// Provides application backup relative wildcard searches.
	/// </summary>
	internal static class DosWildcardMatcher
	{
		/// <summary>
		/// Set's an initial buffer size to used by the Matches method.
		/// </summary>
		private const int InitialBufferSize = 16;

		/// <summary>
		/// '>' Any string of Zero or more chars, up to the next
		///     match of the next pattern char or '.'
		///		or upto the next period or end of name, if the next pattern
		///		character is a period.
		/// </summary>
		private const char GreaterThanWildcard = '>';

		/// <summary>
		/// '&lt;' Matches zero or more chars up to the next match of
		///     the next pattern char or '.'.
		/// </summary>
		private const char LessThanWildcard = '<';

		/// <summary>
		/// '"' Matches if current char is '.', or if at end of string,
		///     or matches zero chars.
		/// </summary>
		private const char QuoteWildcard = '"';

		/// <summary>
		/// Replaces GetFiles method.
		/// </summary>
		/// <param name="pattern">Pattern token</param>
		/// <param name="name">Name of text</param>
		/// <returns>True when the name matches the pattern</returns>
		internal static bool Matches(string pattern, string name)
		{
			int nameIndex, patternIndex, step, sourceIndex, destCount, destIndex, sourceCount;
			char nameChar = '\0';
			char patternChar = '\0';
			// Both arrays start at 16 entries and double on demand, so long patterns need no size
			// limit up front.
			int[] previous = new int[InitialBufferSize];
			int[] current = new int[InitialBufferSize];
			int maxState, state = 0;
			bool nameEnd = false;


			// An empty pattern or name never matches.
			if (name == null || name.Length == 0 || pattern == null || pattern.Length == 0)
			{
				// Return
				return false;
			}

			// Is the pattern nothing or all
			if (pattern.Equals(a.Messages.goh()) || pattern.Equals(a.Messages.gsg()))
			{
				// Return
				return true;
			}

			// Is the pattern starting with attempt at a standard wildcard
			if (pattern[0] == '*' && pattern.IndexOf('*', 1) == -1)
			{
				// Get length of pattern minus wildcard
				int suffixLength = pattern.Length - 1;

				// Is the text long enough to be checked
				if (name.Length >= suffixLength)
				{
					// Match
					if (string.Compare(pattern, 1, name, name.Length - suffixLength, suffixLength, System.StringComparison.Ordinal) == 0)
					{
						// Return
						return true;
					}
				}
			}
				
			// Start with the single state at the beginning of the pattern.
			previous[0] = 0;
			// The state list starts with only state 0, the start of the pattern with nothing
			// consumed.
			sourceCount = 1;
				
			// Counter
			nameIndex = 0;

			// Final state
			maxState = pattern.Length * 2;
				
			// Begin to match
			while (!nameEnd)
			{
				// Counter is less than length of text
				if (nameIndex < name.Length)
				{
					// Get the character
					nameChar = name[nameIndex];

					// Counter increment
					nameIndex++;
				}
				else
				{
					// Set
					nameEnd = true;
						
					// If the last state is the final state
					// then we are at the end of the string
					if (previous[sourceCount - 1] == maxState)
					{
						// Break the loop
						break;
					}
				}
					
				// Counters
				sourceIndex = 0;
				destCount = 0;
				destIndex = 0;

				// Loop until we have process all valid states
				while (sourceIndex < sourceCount)
				{
					// Get the next
					patternIndex = (previous[sourceIndex++] + 1) / 2;
					step = 0;

					// Set when the states for this source are complete
					bool settled = false;
						
					// While there are chars left in Pattern
					while (true)
					{
						// We can never match because we are at the end of the pattern.
						if (patternIndex == pattern.Length)
						{
							settled = true;
							break;
						}
							
						// Increment Pattern
						patternIndex += step;
						state = patternIndex * 2;
							
						// The pattern is at the end of the string.
						if (patternIndex == pattern.Length)
						{
							// The whole pattern has been passed for this source, so the accepting
							// state is recorded.
							current[destCount++] = maxState;
							settled = true;
							break;
						}
							
						// Get the character
						patternChar = pattern[patternIndex];
						step = 1;
							
						// Each pattern step can add up to two states, so both arrays are grown
						// before fewer than two free slots remain. Previous is grown too, so the
						// arrays keep the same length when they are swapped.
						if (destCount >= current.Length - 2)
						{
							// Double size
							int newSize = current.Length * 2;

							// New array
							int[] grown = new int[newSize];

							// Copy the array
							System.Array.Copy(current, grown, current.Length);
							current = grown;

							// New array
							grown = new int[newSize];

							// Copy the array
							System.Array.Copy(previous, grown, previous.Length);
							previous = grown;
						}
							
						// Asterisk match the key that goes until it finds a match.
						if (patternChar == '*')
						{
							// '*' keeps its own state, so it can absorb this character, and adds
							// state + 1, so it can also be skipped.
							current[destCount++] = state;
							current[destCount++] = state + 1;
						}
						else if (patternChar == GreaterThanWildcard)
						{
							// Set only when the current character is '.' and another '.' appears
							// later in the name.
							bool dotAhead = false;

							// Dot only
							if (!nameEnd && nameChar == '.')
							{
								// Look for another period in the rest of the name
								for (int index = nameIndex; index < name.Length; index++)
								{
									if (name[index] == '.')
									{
										dotAhead = true;
										break;
									}
								}
							}
								
							// '>' absorbs the character unless it is the last '.' in the name. At
							// that last '.', only the skip state is added, so the extension is
							// left for the rest of the pattern.
							if (nameEnd || nameChar != '.' || dotAhead)
							{
								current[destCount++] = state;
								current[destCount++] = state + 1;
							}
							else
							{
								current[destCount++] = state + 1;
							}
						}
						else
						{
							// Increment
							state += step * 2;
								
							// '<' matches zero characters at the end of the name or before a '.'.
							// Otherwise it takes this character and this source state is finished.
							if (patternChar == LessThanWildcard)
							{
								if (nameEnd || nameChar == '.')
								{
									continue;
								}

								current[destCount++] = state;
								settled = true;
								break;
							}

							// '"' matches zero characters at the end of the name. A '.' is
							// consumed by it. Any other character gives this source no new state.
							if (patternChar == QuoteWildcard)
							{
								if (nameEnd)
								{
									continue;
								}

								if (nameChar == '.')
								{
									current[destCount++] = state;
									settled = true;
									break;
								}
							}

							break;
						}
					}
						
					// Plain character or single wildcard
					if (!settled && !nameEnd)
					{
						// '?' consumes any single character. Other pattern characters must be
						// equal to the name character under an ordinal comparison.
						if (patternChar == '?')
						{
							// Just add
							current[destCount++] = state;
						}
						else if (patternChar == nameChar)
						{
							// Just add
							current[destCount++] = state;
						}
					}
						
					// Skip source states already covered
					if (sourceIndex < sourceCount && destIndex < destCount)
					{
						// Source states that are smaller than states already produced are skipped,
						// so the same state is not expanded twice in one step.
						for (; destIndex < destCount; destIndex++)
						{
							int length = previous.Length;
							while (sourceIndex < length && previous[sourceIndex] < current[destIndex])
							{
								sourceIndex++;
							}
						}
					}
				}
					
				// No more states found
				if (destCount == 0)
				{
					// Return false
					return false;
				}
					
				// Swap the state arrays
				int[] swap = previous;
				// The states produced for this character become the sources for the next
				// character.
				previous = current;
				current = swap;
				sourceCount = destCount;
			}
			
			// Get the last state
			state = previous[sourceCount - 1];

			// Return our answer to the query
			return state == maxState;
		}
	}
}
