using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Collections.Generic.Extensions
{
    /// <summary>
    /// Extensions over enumerable sequences.
    /// </summary>
    public static class EnumerableExtension
    {
        /// <summary>
        /// Determines whether the sequence contains the very same object as <paramref name="item"/>.
        /// </summary>
        public static bool ContainsReference<T>([NotNull, InstantHandle] this IEnumerable<T> source, [CanBeNull] T item) where T : class
        {
            return source.Any(element => ReferenceEquals(element, item));
        }

        /// <summary>
        /// Removes the first element that is the very same object as <paramref name="item"/>.
        /// </summary>
        /// <returns>True if an element was removed.</returns>
        public static bool RemoveReference<T>([NotNull] this IList<T> list, [CanBeNull] T item) where T : class
        {
            for (var i = 0; i < list.Count; i++)
                if (ReferenceEquals(list[i], item))
                {
                    list.RemoveAt(i);
                    return true;
                }
            return false;
        }
    }
}
