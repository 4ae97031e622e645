// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design): the context items of an
// editing context, one per item type.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Windows.Design
{
    /// <summary>Stores the context items of a document, one per <see cref="ContextItem.ItemType"/>.</summary>
    public class ContextItemManager : IEnumerable<ContextItem>
    {
        private readonly Dictionary<Type, ContextItem> _items = new Dictionary<Type, ContextItem>();

        /// <summary>Stores the item, replacing any stored under the same item type.</summary>
        public void SetValue(ContextItem value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            _items[value.ItemType] = value;
        }

        /// <summary>The stored item of the type, or a new empty one when none is stored.</summary>
        public TItemType GetValue<TItemType>() where TItemType : ContextItem, new()
        {
            return _items.TryGetValue(typeof(TItemType), out var item) && item is TItemType typed ? typed : new TItemType();
        }

        public IEnumerator<ContextItem> GetEnumerator() => _items.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
