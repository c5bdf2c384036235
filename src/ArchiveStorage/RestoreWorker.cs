/*
 * Restores archived file entries to disk on a background job. Prepare builds a RestoreJob, either
 * with a destination prompt or with a source-to-target prefix mapping, and then starts the job.
 * Execute walks each FileGroup's archive and works out a target path for each entry. It asks the
 * UI thread, through RestorePrompts, about destination folders and existing files. The user's
 * overwrite and destination answers persist across the whole run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using App.Archiving;
using NormeNia;
using Scheduling;

namespace ArchiveStorage
{
	internal class RestoreWorker : BackgroundJob
	{
		RestoreJob restore;

		#region Init

		/// <summary>
		/// Prompt mode: the prefixes stay empty, so HasPathMapping is false. NormalizePaths must
		/// run before Start, because Execute compares against the trimmed prefixes.
		/// </summary>
		internal void Prepare(List<FileGroup> files, bool promptDestination)
		{
			RestoreJob job = new RestoreJob();
			job.Files = files;
			job.PromptDestination = promptDestination;
			restore = job;
			restore.NormalizePaths();

			Start();
		}

		/// <summary>
		/// Mapping mode: PromptDestination stays false, so entries are rewritten only by prefix and
		/// never prompted.
		/// </summary>
		internal void Prepare(List<FileGroup> files, string sourcePath, string destinationPath)
		{
			RestoreJob job = new RestoreJob();
			job.Files = files;
			job.SourcePrefix = sourcePath;
			job.TargetPrefix = destinationPath;
			restore = job;
			restore.NormalizePaths();

			Start();
		}

		#endregion

		#region Restore

		internal override void Execute()
		{
			RaiseProgressInfoEvent(a.Messages.krs() + TextFormatter.CountedWord(a.Messages.gmy(), restore.GetFileCount()) + a.Messages.krt());

			// Created once per run rather than per group, so an ApplyToAll answer or a remembered
			// folder carries over to every later group.
			OverwriteDecision restoreToModifier = new OverwriteDecision();
			DestinationChoice restoreModifier = new DestinationChoice();

			int restoredFiles = 0;
			bool fatalErrorOccurred = false;

			foreach (FileGroup selectedItem in restore.Files)
			{
				BackupArchive selectedRepo = selectedItem.Source;

				// Archives flagged IsCancelled are skipped quietly while later groups still run.
				if (selectedRepo.IsCancelled)
					continue;

				if (IsCancelled() || fatalErrorOccurred) break;

				NormeNia.BackupSet initialBackupSet = selectedRepo.BackupSet;
				try
				{
					initialBackupSet.CheckAccess();

					// A missing archive file stops the whole restore, not just this group; the
					// finally block still calls OnAfterVerify.
					if (!selectedRepo.HasArchiveFile())
					{
						RaiseProgressInfoEvent(a.Messages.hoa() + selectedRepo.ArchivePath() + a.Messages.hob() + selectedRepo.BaseName + a.Messages.hoc() + initialBackupSet.Name + a.Messages.hoe());
						fatalErrorOccurred = true;
						break;
					}

					selectedRepo.Acquire(false);
					selectedRepo.OnBeforeVerify();

					for (int nodeIndex = 0; nodeIndex < selectedItem.ItemCount; nodeIndex++)
					{
						if (IsCancelled() || fatalErrorOccurred) break;

						int nodeID = selectedItem.GetIndex(nodeIndex);

						FileEntry node = selectedRepo.Index.GetEntry(nodeID);

						bool finishedCurrentSearch = false;
						// Both the try and the catch set finishedCurrentSearch, so the body runs
						// at most once per entry.
						while (!finishedCurrentSearch && !IsCancelled() && !fatalErrorOccurred)
						{
							try
							{
								string path = node.GetSourcePath();

								// Only whole path components match. With SourcePrefix C:\Data and
								// TargetPrefix D:\Out, C:\Data\a.txt becomes D:\Out\a.txt.
								// C:\Database\x is left alone, because the character after the
								// prefix is not a separator.
								if (restore.HasPathMapping() && path.StartsWith(restore.SourcePrefix) && (path.Length == restore.SourcePrefix.Length || path[restore.SourcePrefix.Length] == System.IO.Path.DirectorySeparatorChar))
									path = restore.TargetPrefix + path.Substring(restore.SourcePrefix.Length);

								bool proceedWithItem;

								if (restore.PromptDestination)
								{
									// The dialog is shown for each entry until the user picks a
									// folder with RememberChoice set; after that, the remembered
									// folder is reused.
									if (string.IsNullOrEmpty(restoreModifier.FolderPath) || !restoreModifier.RememberChoice)
									{
										DestinationChoice tempModifier = RestorePrompts.ShowDestinationDialog(new RestoreTarget(node, path, false));

										if (tempModifier != null)
											restoreModifier = tempModifier;
										else
										{
											// A null result means the dialog was not closed with
											// OK. Setting the fatal flag ends the while loop here
											// and the for and foreach loops at their next check.
											fatalErrorOccurred = true;
											break;
										}
									}

									// Only the file name is kept, so the folder layout is
									// flattened: D:\Out\sub\a.txt with folder E:\Pick becomes
									// E:\Pick\a.txt.
									if (!string.IsNullOrEmpty(restoreModifier.FolderPath))
										path = System.IO.Path.Combine(restoreModifier.FolderPath, System.IO.Path.GetFileName(path));
								}

								proceedWithItem = true;

								if (ControlHelper.existsFile(path, 1000))
								{
									// The warning is asked again for each existing file until an
									// answer arrives with ApplyToAll set; that answer then applies
									// to every later existing file.
									if (!restoreToModifier.ApplyToAll)
									{
										restoreToModifier = RestorePrompts.ShowWarningDialog(new RestoreTarget(node, path, false));

										if (!restoreToModifier.Cancelled)
										{
											App.Archiving.AppContext.LogMessage(a.Messages.kru() + path + a.Messages.krv());

											if (restoreToModifier.ApplyToAll)
												App.Archiving.AppContext.LogMessage(a.Messages.krw());
										}
									}

									if (!restoreToModifier.Cancelled)
										proceedWithItem = false;

									if (proceedWithItem && !ControlHelper.deleteFile(path, true))
									{
										string message = a.Messages.krx() + path + a.Messages.gnq() + Environment.NewLine + a.Messages.kry();
										ReportError(message);
										proceedWithItem = false;
									}
								}

								if (proceedWithItem)
								{
									node.RestoreTo(path, false);

									// The group's counter and the restored total move only after
									// RestoreTo returns.
									selectedItem.Accumulate(1);
									restoredFiles++;
								}

								finishedCurrentSearch = true;

							}
							catch (Exception ex)
							{
								// Any exception while restoring one entry is logged with its set,
								// root and path, and it ends the whole restore after this entry.
								string owner = node.GetRoot();
								string path = node.GetSourcePath();

								RaiseProgressInfoEvent(a.Messages.krz() + System.IO.Path.GetFileName(path) + a.Messages.ksa());
								App.Archiving.AppContext.LogMessage(a.Messages.ksb() + node.Archive.BackupSet.Name + a.Messages.ksc() + owner + a.Messages.ksd() + path + a.Messages.hnl() + ex.Message + a.Messages.goz());

								finishedCurrentSearch = true;

								fatalErrorOccurred = true;
							}
						}
					}

					selectedRepo.Release();
				}
				catch (Exception ex)
				{
					// Failures outside the per-entry catch, such as CheckAccess or Acquire, are
					// only logged; the loop moves on to the next group.
					App.Archiving.AppContext.LogMessage(a.Messages.kse() + selectedRepo.BaseName + a.Messages.ksf() + selectedRepo.BackupSet.Name + a.Messages.ksg() + ex.Message);
				}
				finally
				{
					selectedRepo.OnAfterVerify();
				}

				if (IsCancelled()) break;
			}

			// StartTime was set when Prepare created the RestoreJob, so the elapsed time includes
			// any time spent in dialogs.
			if (IsCancelled() || fatalErrorOccurred)
				RaiseProgressInfoEvent(a.Messages.ksh());
			else
				RaiseProgressInfoEvent(string.Format(a.Messages.ksi(), restoredFiles, TextFormatter.CountedWord(a.Messages.gmy(), restore.GetFileCount())) + a.Messages.ksj() + DateFormatter.toClockedTimerFormat(DateTime.Now - restore.StartTime, true) + a.Messages.gmv());
		}

		#endregion

		internal class RestoreJob
		{
			internal List<FileGroup> Files;
			internal bool PromptDestination;
			internal DateTime StartTime = DateTime.Now;
			internal string SourcePrefix = string.Empty;
			internal string TargetPrefix = string.Empty;

			/// <summary>
			/// Both prefixes must be non-empty; one alone disables mapping.
			/// </summary>
			internal bool HasPathMapping()
			{
				return !string.IsNullOrEmpty(SourcePrefix) && !string.IsNullOrEmpty(TargetPrefix);
			}

			internal int GetFileCount()
			{
				return GroupExtensions.TotalItemCount(Files);
			}

			/// <summary>
			/// Trailing backslashes are trimmed because Execute looks for a separator right after
			/// the prefix. Untrimmed, C:\Data\ would compare the a in C:\Data\a.txt and never
			/// match.
			/// </summary>
			internal void NormalizePaths()
			{
				SourcePrefix = SourcePrefix.TrimEnd(new char[] { '\\' });
				TargetPrefix = TargetPrefix.TrimEnd(new char[] { '\\' });
			}
		}

		internal class RestorePrompts
		{
			/// <summary>
			/// Called from the worker thread, this re-enters itself on the main form's thread
			/// through Invoke and returns that call's result.
			/// </summary>
			internal static OverwriteDecision ShowWarningDialog(RestoreTarget target)
			{
				var mainForm = NormeNia.MainForm.Instance;

				if (mainForm.InvokeRequired)
					return (OverwriteDecision)mainForm.Invoke(new WarningHandler(ShowWarningDialog), new object[] { target });

				RestoreFileWarningDialog dialog = new RestoreFileWarningDialog() { Item = target };
				dialog.ShowDialog(RestoreService.GetDialogOwner());

				return dialog.CloneOptions();
			}

			/// <summary>
			/// Returns null unless the dialog closes with OK; Execute treats null as a stop.
			/// </summary>
			internal static DestinationChoice ShowDestinationDialog(RestoreTarget target)
			{
				var mainForm = NormeNia.MainForm.Instance;

				if (mainForm.InvokeRequired)
					return (DestinationChoice)mainForm.Invoke(new DestinationHandler(ShowDestinationDialog), new object[] { target });

				RestoreFileToDialog dialog = new RestoreFileToDialog() { SourceItem = target };
				if (dialog.ShowDialog(RestoreService.GetDialogOwner()) != DialogResult.OK)
					return null;

				return dialog.CreateOptions();
			}

			internal delegate OverwriteDecision WarningHandler(RestoreTarget target);
			internal delegate DestinationChoice DestinationHandler(RestoreTarget target);
		}
	}
}
