using System.Collections.Generic;
using App.Archiving;

namespace NormeNia
{
    public partial class ExplorerFilesFlatGridView
    {
        internal int columnChecked;
        internal int columnModified;
        internal int columnName;
        internal int columnContainer;
        internal int columnPath;
        internal int columnSize;
        internal int columnDate;
        internal int columnBestAction;
        internal List<BackupArchive> filteredContainers;
        internal List<int> filteredFileIndexes;
        internal Dictionary<int, int> filteredFileRows;
        internal HashSet<int> checkedFilteredFileIndexes;

        /// <summary>
        /// Set once the columns are built.
        /// </summary>
        internal bool initialized;

        /// <summary>
        /// While set, check column value changes made by the code are not taken as user clicks.
        /// </summary>
        internal bool ignoreEvents;
    }
}
