// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.PropertyEditing): a row of the
// Properties window (a property of the selection), implemented by the host or a design assembly.
using System;
using Microsoft.Windows.Design.Metadata;

namespace Microsoft.Windows.Design.PropertyEditing
{
    /// <summary>A property shown in the Properties window.</summary>
    public abstract class PropertyEntry
    {
        protected PropertyEntry()
        {
        }

        /// <summary>A sub-property of the property whose value is <paramref name="parentValue"/>.</summary>
        protected PropertyEntry(PropertyValue parentValue)
        {
            ParentValue = parentValue;
        }

        /// <summary>The value of the enclosing property for a sub-property, else null.</summary>
        public PropertyValue ParentValue { get; }

        public abstract string PropertyName { get; }

        public abstract Type PropertyType { get; }

        /// <summary>The property's declaring type and name.</summary>
        public abstract PropertyIdentifier Identifier { get; }

        /// <summary>The designer's editing context of the document.</summary>
        public abstract EditingContext Context { get; }
    }
}
