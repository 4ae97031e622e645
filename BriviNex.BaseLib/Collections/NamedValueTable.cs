using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Collections
{
    /// <summary>
    /// A fixed table of values, each known under a display name.
    /// </summary>
    public class NamedValueTable
    {
        [NotNull]
        private readonly KeyValuePair<string, object>[] _entries;

        /// <summary>
        /// Creates the table from its entries, in display order.
        /// </summary>
        public NamedValueTable([NotNull] IEnumerable<KeyValuePair<string, object>> entries)
        {
            _entries = entries.ToArray();
        }

        /// <summary>
        /// Gets the names, in display order.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Names => _entries.Select(entry => entry.Key);

        /// <summary>
        /// Finds the name of the first entry whose value equals <paramref name="value"/>.
        /// </summary>
        /// <returns><c>true</c> if such an entry exists; otherwise, <c>false</c> and <paramref name="name"/> is null.</returns>
        public bool FindName([CanBeNull] object value, [CanBeNull] out string name)
        {
            name = _entries.FirstOrDefault(entry => Equals(entry.Value, value)).Key;
            return name != null;
        }

        /// <summary>
        /// Finds the value of the entry with the given name.
        /// </summary>
        /// <returns><c>true</c> if the name is in the table; otherwise, <c>false</c> and <paramref name="value"/> is null.</returns>
        public bool FindValue([CanBeNull] string name, [CanBeNull] out object value)
        {
            foreach (KeyValuePair<string, object> entry in _entries)
            {
                if (entry.Key == name)
                {
                    value = entry.Value;
                    return true;
                }
            }
            value = null;
            return false;
        }
    }
}
