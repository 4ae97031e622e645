// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Metadata): collects design-time
// attributes for types and members, and other tables, into an AttributeTable.
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>Collects attributes per type and member; <see cref="CreateTable"/> makes the table.</summary>
    public class AttributeTableBuilder
    {
        private readonly Dictionary<Type, Dictionary<string, List<Attribute>>> _attributes =
            new Dictionary<Type, Dictionary<string, List<Attribute>>>();

        /// <summary>Adds attributes to the type itself.</summary>
        public void AddCustomAttributes(Type type, params Attribute[] attributes) => AddCustomAttributes(type, null, attributes);

        /// <summary>Adds attributes to a member of the type, named by string.</summary>
        public void AddCustomAttributes(Type ownerType, string memberName, params Attribute[] attributes)
        {
            if (ownerType == null)
                throw new ArgumentNullException(nameof(ownerType));
            if (attributes == null)
                throw new ArgumentNullException(nameof(attributes));
            if (!_attributes.TryGetValue(ownerType, out var members))
                _attributes[ownerType] = members = new Dictionary<string, List<Attribute>>();
            if (!members.TryGetValue(memberName ?? "", out var list))
                members[memberName ?? ""] = list = new List<Attribute>();
            list.AddRange(attributes);
        }

        /// <summary>Merges all attributes of another table.</summary>
        public void AddTable(AttributeTable table)
        {
            if (table == null)
                throw new ArgumentNullException(nameof(table));
            foreach (var type in table.Attributes)
                foreach (var member in type.Value)
                    AddCustomAttributes(type.Key, member.Key, member.Value.ToArray());
        }

        /// <summary>A table of everything added so far.</summary>
        public AttributeTable CreateTable()
        {
            var copy = new Dictionary<Type, Dictionary<string, List<Attribute>>>();
            foreach (var type in _attributes)
            {
                var members = copy[type.Key] = new Dictionary<string, List<Attribute>>();
                foreach (var member in type.Value)
                    members[member.Key] = new List<Attribute>(member.Value);
            }
            return new AttributeTable(copy);
        }
    }
}
