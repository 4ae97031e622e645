using System;
using System.Collections.Generic;
using System.Linq;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Provides a user interface to editing a <see cref="HashSet{T}"/>: items are added and removed, and the
    /// resulting set holds no duplicates.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class HashSetEditor<T> : CollectionEditor2
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public HashSetEditor() : base(typeof(HashSet<T>))
        {
            // A set has no order to edit.
            SupportOrdering = false;
        }


        /// <summary>
        /// Gets the data type that this collection contains.
        /// </summary>
        /// <returns>The type of the items, <typeparamref name="T"/>.</returns>
        protected override Type CreateCollectionItemType()
        {
            return typeof(T);
        }

        /// <summary>
        /// Gets the items of the set being edited.
        /// </summary>
        /// <param name="editValue">The set to edit.</param>
        /// <returns>The items of the set; none when the value is not a set of <typeparamref name="T"/>.</returns>
        protected override object[] GetItems(object editValue)
        {
            return (editValue as IEnumerable<T>)?.Cast<object>().ToArray() ?? new object[0];
        }

        /// <summary>
        /// Sets the items of the set being edited equal to the specified value; duplicates are kept once.
        /// </summary>
        /// <param name="editValue">The set to set the items of.</param>
        /// <param name="value">A <see cref="T:Object[]" /> of new items to put into the set.</param>
        /// <returns>The same set, refilled.</returns>
        protected override object SetItems(object editValue, object[] value)
        {
            var set = editValue as HashSet<T>;
            if (set == null)
                return base.SetItems(editValue, value);
            set.Clear();
            set.UnionWith(value.OfType<T>());
            return set;
        }
    }
}
