using System.Collections.Generic;
using Scheduling;

namespace NormeNia
{
    public partial class ExplorerFilesSearchGridView
    {
        internal int columnIndexSelection;
        internal int columnIndexRunTime;
        internal int columnIndexFolder;
        internal int columnIndexFileType;
        internal int columnIndexFileName;
        internal int columnIndexFileSize;
        internal int columnIndexModified;
        internal int defaultColumnIndexSort;
        internal ExplorerSearch groupOfSearchResults;
        internal Dictionary<int, int> groupIndexToSearchResultRowIndex;
        internal HashSet<int> groupColumnSelectableRows;
        internal ExplorerFileColumns selectionColumns;
        internal bool needToShowFileExtension;
        internal bool activated;
        internal bool isCleaningUp;
    }
}
