using System.ComponentModel;
using JetBrains.Annotations;
using Microsoft.Windows.Design.PropertyEditing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// The value of an extender property row; it reads and writes the <see cref="ExtendedModelProperty"/>, whose writes
    /// are saved into the extensions.
    /// </summary>
    internal class ExtendedPropertyValue : PropertyValue
    {
        [NotNull]
        private readonly ExtendedModelProperty _modelProperty;

        public ExtendedPropertyValue([NotNull] ExtendedPropertyEntry parentProperty) : base(parentProperty)
        {
            _modelProperty = parentProperty.ModelProperty;
        }

        /// <summary>
        /// Whether the value equals the property's default value (null when it declares none).
        /// </summary>
        public override bool IsDefaultValue =>
            Equals(Value, (_modelProperty.PropertyDescriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute)?.Value);

        protected override object GetValueCore() => _modelProperty.Value?.GetCurrentValue();

        protected override void SetValueCore(object value) => _modelProperty.SetValue(value);
    }
}
