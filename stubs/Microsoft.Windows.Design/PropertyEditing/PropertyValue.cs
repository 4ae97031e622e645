// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.PropertyEditing): the value of
// a Properties-window row, as the row's editors bind to it.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Windows.Design.PropertyEditing
{
    /// <summary>The value of a property entry, as an object and as text; notifies changes for bindings.</summary>
    public abstract class PropertyValue : INotifyPropertyChanged
    {
        protected PropertyValue(PropertyEntry parentProperty)
        {
            ParentProperty = parentProperty ?? throw new ArgumentNullException(nameof(parentProperty));
        }

        public PropertyEntry ParentProperty { get; }

        public object Value
        {
            get => GetValueCore();
            set
            {
                SetValueCore(value);
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(StringValue));
                OnPropertyChanged(nameof(IsDefaultValue));
            }
        }

        /// <summary>The value as text, through the property type's converter.</summary>
        public string StringValue
        {
            get => Converter.ConvertToString(null, CultureInfo.CurrentCulture, Value);
            set => Value = Converter.CanConvertFrom(typeof(string)) ? Converter.ConvertFromString(null, CultureInfo.CurrentCulture, value) : value;
        }

        /// <summary>True while the property has its default value (nothing is set).</summary>
        public abstract bool IsDefaultValue { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected abstract object GetValueCore();

        protected abstract void SetValueCore(object value);

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private TypeConverter Converter => TypeDescriptor.GetConverter(ParentProperty.PropertyType ?? typeof(object));
    }
}
