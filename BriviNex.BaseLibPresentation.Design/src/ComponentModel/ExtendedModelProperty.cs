using System.ComponentModel;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// A model property for one extender property of a model item. Its value is held here, not in XAML; a value
    /// set by the Properties window is saved into the item's extensions.
    /// </summary>
    internal class ExtendedModelProperty : ModelProperty
    {
        [CanBeNull]
        private object _value;

        public ExtendedModelProperty([NotNull] ModelItem parent, [NotNull] PropertyDescriptor propertyDescriptor)
            : base(parent, propertyDescriptor)
        {
            PropertyDescriptor = propertyDescriptor;
        }

        /// <summary>
        /// The extender property.
        /// </summary>
        [NotNull]
        public PropertyDescriptor PropertyDescriptor { get; }

        /// <summary>
        /// Holds the value without saving it, and returns its model item (a child of this property's parent).
        /// </summary>
        [CanBeNull]
        public ModelItem SetInitialValue([CanBeNull] object value)
        {
            _value = value;
            return Value;
        }

        protected override object GetValueCore() => _value;

        protected override void SetValueCore(object value)
        {
            _value = value;
            ComponentModelDesignUtilities.SaveExtendedModelProperty(this, value);
        }
    }
}
