/*
 * Builds an array of the given length with each slot holding a fresh default-constructed T, so
 * reference-type elements are never null. A count of zero gives an empty array.
 */
namespace Scheduling
{
    internal static class ArrayFactory
    {
        internal static T[] CreateArray<T>(int count) where T : new()
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = new T();
            }

            return items;
        }
    }
}
