/*
 * ListHolder wraps one list. CopyListLocked returns a shallow snapshot taken under a lock on the
 * list object itself, so it only excludes code that locks the same list.
 */
using System.Collections.Generic;

namespace Scheduling
{
    internal class ListHolder<T>
    {
        internal List<T> items = new List<T>();
    }

    internal static class ListCopier<T>
    {
        internal static List<T> CopyListLocked(List<T> list)
        {
            lock (list)
            {
                return new List<T>(list);
            }
        }
    }
}
