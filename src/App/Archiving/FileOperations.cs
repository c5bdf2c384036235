/*
 * Plain data holders passed between the restore loop and its dialogs: RestoreTarget pairs an entry
 * with its resolved path, and the Scheduling types carry the user's overwrite and destination
 * answers.
 */
namespace App.Archiving
{
	internal class RestoreTarget
	{
		internal FileEntry FileEntry;
		internal string TargetPath;
		internal bool IsPreview;

		internal RestoreTarget(FileEntry fileEntry,
			string targetPath, bool isPreview)
		{
			this.FileEntry = fileEntry;
			this.TargetPath = targetPath;
			this.IsPreview = isPreview;
		}
	}
}

namespace Scheduling
{
	internal class OverwriteDecision
	{
		internal bool Cancelled;
		internal bool ApplyToAll;
		public OverwriteDecision() { }
	}

	internal class DestinationChoice
	{
		internal string FolderPath = string.Empty;
		internal bool RememberChoice;
		public DestinationChoice() { }
	}
}
