// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.PropertyEditing): lists the
// types the collection editor may create for a property.
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design.PropertyEditing
{
    /// <summary>The types the collection editor offers to add to the property.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class NewItemTypesAttribute : Attribute
    {
        public NewItemTypesAttribute(params Type[] types)
        {
            Types = types ?? throw new ArgumentNullException(nameof(types));
        }

        public IEnumerable<Type> Types { get; }

        /// <summary>Distinct per instance, since a property may carry several.</summary>
        public override object TypeId => this;
    }
}
