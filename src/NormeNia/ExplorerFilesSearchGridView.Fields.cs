using System.Collections.Generic;
using Scheduling;

namespace NormeNia
{
    public partial class ExplorerFilesSearchGridView
    {
        internal int columnIndexSelection;
        internal int columnIndexOrder;
        internal int columnIndexAccessDate;
        internal int columnIndexCreationDate;
        internal int columnIndexFileFolder;
        internal int columnIndexFileSize;
        internal int columnIndexCloudFile;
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
