// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Model): a document node whose
// object is a list, with one node per list entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Windows.Design.Model
{
    /// <summary>A node over a list; adds and removes go to the list and are recorded for undo.</summary>
    public class ModelItemCollection : ModelItem, IEnumerable<ModelItem>
    {
        private readonly IList _list;
        private List<ModelItem> _items = new List<ModelItem>();

        internal ModelItemCollection(EditingContext context, IList list, ModelItem parent) : base(context, list, parent)
        {
            _list = list;
        }

        public int Count => _list.Count;

        public ModelItem this[int index] => Items[index];

        /// <summary>Appends the value (or the object of a node) and returns its node.</summary>
        public ModelItem Add(object value)
        {
            if (value is ModelItem item)
                value = item.GetCurrentValue();
            int index = _list.Add(value);
            Tree.Record(() => _list.RemoveAt(index));
            return Items[index];
        }

        /// <summary>Removes the node's object; false when it is not in the list.</summary>
        public bool Remove(ModelItem item)
        {
            var value = item?.GetCurrentValue();
            int index = IndexOfValue(value);
            if (index < 0)
                return false;
            _list.RemoveAt(index);
            Tree.Record(() => _list.Insert(index, value));
            return true;
        }

        public void Clear()
        {
            var oldValues = _list.Cast<object>().ToArray();
            _list.Clear();
            Tree.Record(() => Array.ForEach(oldValues, value => _list.Add(value)));
        }

        public IEnumerator<ModelItem> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private int IndexOfValue(object value)
        {
            for (int i = 0; i < _list.Count; i++)
                if (ReferenceEquals(_list[i], value) || (value != null && value.GetType().IsValueType && value.Equals(_list[i])))
                    return i;
            return -1;
        }

        /// <summary>One node per entry, kept for entries that are still in the list.</summary>
        private List<ModelItem> Items
        {
            get
            {
                var oldItems = _items;
                _items = _list.Cast<object>().Select(value =>
                {
                    var kept = oldItems.FirstOrDefault(item => ReferenceEquals(item.GetCurrentValue(), value));
                    oldItems.Remove(kept);
                    return kept ?? Create(Context, value, this);
                }).ToList();
                return _items;
            }
        }
    }
}
