using System;
using JetBrains.Annotations;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// The Properties window row of an extender property (an <see cref="ExtendedModelProperty"/>).
    /// </summary>
    internal class ExtendedPropertyEntry : PropertyEntry
    {
        public ExtendedPropertyEntry([NotNull] ExtendedModelProperty modelProperty)
        {
            ModelProperty = modelProperty;
        }

        /// <summary>
        /// The model property the row edits.
        /// </summary>
        [NotNull]
        public ExtendedModelProperty ModelProperty { get; }

        public override string PropertyName => ModelProperty.PropertyDescriptor.Name;

        public override Type PropertyType => ModelProperty.PropertyDescriptor.PropertyType;

        public override PropertyIdentifier Identifier => new PropertyIdentifier(ModelProperty.PropertyDescriptor.ComponentType, PropertyName);

        public override EditingContext Context => ModelProperty.Parent.Context;
    }
}
