using System;
using System.Linq;

namespace NormeNia
{
    public partial class VerifyBackupSetsGridView
    {
        /// <summary>
        /// Orders the sets by the key in the grid's sort direction; with thenById, equal keys are
        /// ordered by set id.
        /// </summary>
        void sort<TKey>(Func<BackupSet, TKey> keySelector, bool thenById)
        {
            IOrderedEnumerable<BackupSet> sorted = sortParams.isAscending ? _sets.OrderBy(keySelector) : _sets.OrderByDescending(keySelector);
            if (thenById)
            {
                sorted = sorted.ThenBy(b => b.id);
            }
            _sets = sorted.ToList();
            Invalidate();
        }
    }
}
