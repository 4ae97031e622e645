// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Metadata): design-time
// attributes that a design assembly adds to types and their members, as the designer reads them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>Attributes added per type (member name null) and per member, built by <see cref="AttributeTableBuilder"/>.</summary>
    public sealed class AttributeTable
    {
        internal AttributeTable(Dictionary<Type, Dictionary<string, List<Attribute>>> attributes)
        {
            Attributes = attributes;
        }

        /// <summary>Type → member name ("" for the type itself) → attributes, in the order added.</summary>
        internal Dictionary<Type, Dictionary<string, List<Attribute>>> Attributes { get; }

        /// <summary>The attributes added to the member of the type (the type itself for a null name).</summary>
        public IEnumerable<Attribute> GetCustomAttributes(Type ownerType, string memberName)
        {
            return ownerType != null && Attributes.TryGetValue(ownerType, out var members) &&
                   members.TryGetValue(memberName ?? "", out var attributes)
                ? attributes.ToArray()
                : Enumerable.Empty<Attribute>();
        }
    }
}
