using System.Collections.Generic;

namespace Pelsara.MTF
{
    public static class ListNavigationExtensions
    {
        /// <summary>
        /// The element after the given one, the first after the last; an element not in the list
        /// gives the first.
        /// </summary>
        public static T NextOrFirst<T>(this IList<T> list, T current)
        {
            return list[(list.IndexOf(current) + 1) % list.Count];
        }

        /// <summary>
        /// The element before the given one, the last before the first; an element not in the
        /// list gives the last.
        /// </summary>
        public static T PreviousOrLast<T>(this IList<T> list, T current)
        {
            int index = list.IndexOf(current);
            return list[index <= 0 ? list.Count - 1 : index - 1];
        }
    }
}
