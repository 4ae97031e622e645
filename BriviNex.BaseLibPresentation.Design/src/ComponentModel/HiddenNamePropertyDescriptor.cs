/*
 * Wraps another property descriptor so that a property can sit under a new, non-browsable name
 * while every read, write, reset and serialization query still goes to the wrapped descriptor.
 * Each call first passes the component through Unwrap: a NamedValue is replaced by its Value, and
 * any other component is passed on unchanged.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Hides a wrapped value's own "Name" property behind <see cref="NamedValue"/>'s "(Name)": not browsable, under
    /// another name, and reading and writing the wrapped value.
    /// </summary>
    internal class HiddenNamePropertyDescriptor : PropertyDescriptor
    {
        [NotNull]
        private readonly PropertyDescriptor _original;

        /// <summary>
        /// The new name puts an underscore before the original one, so "Name" becomes "_Name".
        /// BrowsableAttribute.No keeps the row out of the property grid.
        /// </summary>
        public HiddenNamePropertyDescriptor([NotNull] PropertyDescriptor original)
            : base("_" + original.Name, new Attribute[] { BrowsableAttribute.No })
        {
            _original = original;
        }

        public override Type ComponentType => _original.ComponentType;

        public override bool IsReadOnly => _original.IsReadOnly;

        public override Type PropertyType => _original.PropertyType;

        public override bool CanResetValue(object component) => _original.CanResetValue(Unwrap(component));

        public override object GetValue(object component) => _original.GetValue(Unwrap(component));

        public override void ResetValue(object component) => _original.ResetValue(Unwrap(component));

        public override void SetValue(object component, object value) => _original.SetValue(Unwrap(component), value);

        public override bool ShouldSerializeValue(object component) => _original.ShouldSerializeValue(Unwrap(component));

        private static object Unwrap(object component) => component is NamedValue namedValue ? namedValue.Value : component;
    }
}
