using System.Collections.Generic;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Collections.Generic.Extensions
{
    /// <summary>
    /// Extensions over collections and dictionaries.
    /// </summary>
    public static class CollectionExtension
    {
        /// <summary>
        /// Adds the item unless the collection holds it already; true when it was added.
        /// </summary>
        public static bool TryAddNew<T>([NotNull] this ICollection<T> collection, T item)
        {
            if (collection.Contains(item))
                return false;
            collection.Add(item);
            return true;
        }

        /// <summary>
        /// Adds the item unless the collection holds that very object already; true when it was added.
        /// </summary>
        public static bool TryAddNewReference<T>([NotNull] this ICollection<T> collection, [CanBeNull] T item) where T : class
        {
            if (collection.ContainsReference(item))
                return false;
            collection.Add(item);
            return true;
        }

        /// <summary>
        /// Adds all the items, in order.
        /// </summary>
        public static void AddRange<T>([NotNull] this ICollection<T> collection, [NotNull, InstantHandle] IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Removes the entries of all the keys.
        /// </summary>
        public static void RemoveRange<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> dictionary, [NotNull, InstantHandle] IEnumerable<TKey> keys)
        {
            foreach (TKey key in keys)
                dictionary.Remove(key);
        }
    }
}
