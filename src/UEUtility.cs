using System.Collections.Generic;

namespace DRABELIA
{
    public static class UEUtility
    {
        /// <summary>
        /// Swaps two entries; an index outside the list leaves it as it is.
        /// </summary>
        public static void SwapListItem<T>(List<T> list, int a, int b)
        {
            if (a < 0 || b < 0 || a >= list.Count || b >= list.Count) return;
            T item = list[a];
            list[a] = list[b];
            list[b] = item;
        }
    }
}
