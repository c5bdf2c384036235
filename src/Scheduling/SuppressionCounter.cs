/*
 * Counts nested suppress requests. IsSuppressed is true while increments outnumber decrements, and
 * extra decrements clamp the count at zero. Both members lock the instance, so threads can share
 * one counter.
 */
namespace Scheduling
{
    internal class SuppressionCounter
    {
        int count;

        internal void Adjust(bool increment)
        {
            lock (this)
            {
                if (increment)
                {
                    count++;

                    return;
                }

                count--;
                if (count < 0)
                {
                    count = 0;
                }
            }
        }

        internal bool IsSuppressed()
        {
            lock (this)
            {
                return count > 0;
            }
        }
    }
}
