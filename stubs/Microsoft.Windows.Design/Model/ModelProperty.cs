// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Model): a property of a
// document node, read and written on the live object (a plain or an attached property).
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Markup;

namespace Microsoft.Windows.Design.Model
{
    /// <summary>A property of a node. Writes go to the object and are recorded for undo.</summary>
    public class ModelProperty
    {
        private readonly PropertyDescriptor _descriptor;
        private readonly MethodInfo _getter;
        private readonly MethodInfo _setter;
        private ModelItem _valueItem;

        /// <summary>A property described by a property descriptor.</summary>
        protected internal ModelProperty(ModelItem parent, PropertyDescriptor propertyDescriptor)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            _descriptor = propertyDescriptor ?? throw new ArgumentNullException(nameof(propertyDescriptor));
            Name = propertyDescriptor.Name;
            PropertyType = propertyDescriptor.PropertyType;
        }

        /// <summary>An attached property, reached through its static Get/Set accessors.</summary>
        internal ModelProperty(ModelItem parent, string name, MethodInfo getter, MethodInfo setter)
        {
            Parent = parent;
            Name = name;
            _getter = getter;
            _setter = setter;
            PropertyType = getter.ReturnType;
        }

        /// <summary>The node the property belongs to.</summary>
        public ModelItem Parent { get; }

        public string Name { get; }

        public Type PropertyType { get; }

        public bool IsCollection => typeof(IList).IsAssignableFrom(PropertyType) || GetValueCore() is IList;

        public bool IsDictionary => typeof(IDictionary).IsAssignableFrom(PropertyType) || GetValueCore() is IDictionary;

        /// <summary>True when the property holds a value that would be written to the document.</summary>
        public bool IsSet
        {
            get
            {
                var instance = Parent.GetCurrentValue();
                return _descriptor != null && instance != null ? _descriptor.ShouldSerializeValue(instance) : GetValueCore() != null;
            }
        }

        /// <summary>The node of the property's value, or null when the value is null.</summary>
        public ModelItem Value
        {
            get
            {
                var value = GetValueCore();
                if (value == null)
                    return _valueItem = null;
                if (_valueItem == null || !ReferenceEquals(_valueItem.GetCurrentValue(), value))
                    _valueItem = ModelItem.Create(Parent.Context, value, Parent);
                return _valueItem;
            }
        }

        /// <summary>
        /// The value's node when the value is a list. A property whose type keeps its items in a list content property
        /// ([ContentProperty], as a bag does) answers with the node of that list, or, while the property has no value,
        /// with the node of an empty list that belongs to no object; else null.
        /// </summary>
        public ModelItemCollection Collection
        {
            get
            {
                var value = Value;
                var contentName = PropertyType.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;
                if (value is ModelItemCollection || contentName == null || !typeof(IList).IsAssignableFrom(PropertyType.GetProperty(contentName)?.PropertyType))
                    return value as ModelItemCollection;
                return value == null ? new ModelItemCollection(Parent.Context, new ArrayList(), Parent) : value.Properties.Find(contentName)?.Collection;
            }
        }

        /// <summary>Sets the value (or the object of a node) and returns the value's node.</summary>
        public ModelItem SetValue(object value)
        {
            if (value is ModelItem item)
                value = item.GetCurrentValue();
            var oldValue = GetValueCore();
            SetValueCore(value);
            Parent.Tree.Record(() => SetValueCore(oldValue));
            return Value;
        }

        /// <summary>Resets the property to its default (an unsettable list is emptied).</summary>
        public void ClearValue()
        {
            var instance = Parent.GetCurrentValue();
            if (_descriptor != null && instance != null && _descriptor.CanResetValue(instance))
            {
                var oldValue = GetValueCore();
                _descriptor.ResetValue(instance);
                Parent.Tree.Record(() => SetValueCore(oldValue));
            }
            else if (IsReadOnly && Collection != null)
                Collection.Clear();
            else
                SetValue(PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : null);
        }

        private bool IsReadOnly => _descriptor?.IsReadOnly ?? _setter == null;

        /// <summary>Reads the value from the object.</summary>
        protected virtual object GetValueCore()
        {
            var instance = Parent.GetCurrentValue();
            if (instance == null)
                return null;
            return _descriptor != null ? _descriptor.GetValue(instance) : _getter.Invoke(null, new[] { instance });
        }

        /// <summary>Writes the value to the object.</summary>
        protected virtual void SetValueCore(object value)
        {
            var instance = Parent.GetCurrentValue() ?? throw new InvalidOperationException("The model item has no object.");
            if (IsReadOnly)
                throw new InvalidOperationException("Property '" + Name + "' is read-only.");
            if (_descriptor != null)
                _descriptor.SetValue(instance, value);
            else
                _setter.Invoke(null, new[] { instance, value });
        }
    }
}
