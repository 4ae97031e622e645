using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;

using JetBrains.Annotations;

using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
#pragma warning disable MA0018 // Do not declare static members on generic types - problems with serialization
#pragma warning disable CA1506 // Avoid excessive class coupling

////////////////////////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Represents value that has a name.
/// </summary>
////////////////////////////////////////////////////////////////////////////////////////////////////

internal class NamedValue : ICustomTypeDescriptor, IDisposable
{
    #region Private fields

    /// <summary>
    /// Starts out null and gets its first value through the Name setter in the constructor.
    /// </summary>
    [NotNull]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _name;

    [CanBeNull]
    private object _value;


    private bool _disposed;

    /// <summary>
    /// Each instance has its own descriptor for a string "Name" property, shown as "(Name)" under
    /// "Design". GetPropertyOwner maps it back to this wrapper, not to the wrapped value.
    /// </summary>
    [NotNull]
    private readonly PropertyDescriptor _nameProperty =
        TypeDescriptor.CreateProperty(typeof(NamedValue), "Name", typeof(string),
            new CategoryAttribute("Design"), new DisplayNameAttribute("(Name)"));
    #endregion

    #region Construction

    /// <summary>
    /// Name goes through the setter, not straight into the field. No handler can be attached yet,
    /// so a non-null name differs from the initial null and is always stored.
    /// </summary>
    public NamedValue([NotNull] string name, [NotNull] object value)
    {
        Name = name;
        _value = value;
    }
    #endregion

    #region Public properties

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [NotNull]
    [InvalidValue(null, typeof(ArgumentNullException))]
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            Always.RequiresNotNull(value, nameof(value));
            // Setting an equal string raises no event. The string != operator compares by value.
            if (_name != value)
            {
                // All handlers share one args object, so Cancel as left by the last handler
                // decides. A later handler can set it back to false and undo an earlier veto.
                var eventArgs = new PropertyValueChangingCancelEventArgs(nameof(Name), _name, value);
                PropertyValueChanging?.Invoke(this, eventArgs);
                // A cancelled rename leaves the old name in place, and no event reports the
                // result.
                if (eventArgs.Cancel == false)
                {
                    _name = value;
                }
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [NotNull]
    public object Value => _value ?? new object();
    #endregion

    #region Public events

    /// <summary>
    /// Only the event's backing field is excluded from serialization, so subscribers are not
    /// written out with the instance.
    /// </summary>
    [field: NonSerialized] public event EventHandler<PropertyValueChangingCancelEventArgs> PropertyValueChanging;

    [field: NonSerialized] public event EventHandler<EventArgs> Disposed;

    #endregion

    #region IDisposable implementation

    /// <summary>
    /// Only the first call has any effect, and only that call raises Disposed. The disposing flag
    /// is not read. After this, Value hands out a new plain object on each read, so descriptor
    /// queries describe an empty object.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed == false)
        {
            // Empty our value
            _value = null;

            // Note that this instance was disposed
            _disposed = true;

            // Fire the event
            Disposed?.Invoke(this, new EventArgs());
        }
    }
    #endregion

    #region Public methods

    public void Dispose()
    {
        Dispose(true);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns collection of attributes for this component.
    /// </summary>
    /// <returns>
    /// An <see cref="AttributeCollection" />
    /// .
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public AttributeCollection GetAttributes()
    {
        // Attributes, class name, events and properties all come from the wrapped value, not from
        // this wrapper.
        return TypeDescriptor.GetAttributes(Value);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the class name of this component.
    /// </summary>
    /// <returns>
    /// The class name of this object or <c>null</c> if the class does not have a name.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public string GetClassName()
    {
        return TypeDescriptor.GetClassName(Value);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the name of this object.
    /// </summary>
    /// <returns>
    /// The name of the object, or <c>null</c> if it does not have a name.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public string GetComponentName()
    {
        return TypeDescriptor.GetComponentName(Value);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns a type converter for this instance.
    /// </summary>
    /// <returns>
    /// Always <c>null</c>; there is no <see cref="TypeConverter" />
    /// for this object.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public TypeConverter GetConverter()
    {
        // There is no converter, so a property grid falls back to its default handling for this
        // object.
        return null;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the default event for this object.
    /// </summary>
    /// <returns>
    /// An <see cref="EventDescriptor" />
    /// that represents the default event for this object, or <c>null</c> if this object does
    /// not have events.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public EventDescriptor GetDefaultEvent()
    {
        return TypeDescriptor.GetDefaultEvent(Value);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the default property for this object.
    /// </summary>
    /// <returns>
    /// A <see cref="PropertyDescriptor" />
    /// that represents the default property for this object, or <c>null</c> if this object
    /// does not have properties.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public PropertyDescriptor GetDefaultProperty()
    {
        return TypeDescriptor.GetDefaultProperty(Value);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns an editor of the specified type for this object.
    /// </summary>
    /// <param name="editorBaseType">
    /// A <see cref="Type" />
    /// that represents the editor for this object.
    /// </param>
    /// <returns>
    /// Always <c>null</c>; no editor is provided.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public object GetEditor([CanBeNull] Type editorBaseType)
    {
        return null;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the events for this instance of a component using the default attribute set.
    /// </summary>
    /// <returns>
    /// An <see cref="EventDescriptorCollection" />
    /// that represents the events for this component instance.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public EventDescriptorCollection GetEvents()
    {
        return TypeDescriptor.GetEvents(Value);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the events for this instance of a component given the set of attributes.
    /// </summary>
    /// <param name="attributes">
    /// An array of type <see cref="Attribute" />
    /// that is used as a filter.
    /// </param>
    /// <returns>
    /// An <see cref="EventDescriptorCollection" />
    /// that represents the filtered events for this component instance.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public EventDescriptorCollection GetEvents([CanBeNull] Attribute[] attributes)
    {
        return TypeDescriptor.GetEvents(Value, attributes);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the properties for this instance of a component using the default attribute set.
    /// </summary>
    /// <returns>
    /// A <see cref="PropertyDescriptorCollection" />
    /// that represents the properties for this component instance.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public PropertyDescriptorCollection GetProperties()
    {
        // Returns the wrapped value's properties with this wrapper's "(Name)" entry appended.
        return AddPropertyDescriptor(TypeDescriptor.GetProperties(Value), _nameProperty);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns the properties for this instance of a component using the attribute array as a filter.
    /// </summary>
    /// <param name="attributes">
    /// An array of type <see cref="Attribute" />
    /// that is used as a filter.
    /// </param>
    /// <returns>
    /// A <see cref="PropertyDescriptorCollection" />
    /// that represents the filtered properties for this component instance.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public PropertyDescriptorCollection GetProperties([CanBeNull] Attribute[] attributes)
    {
        return AddPropertyDescriptor(TypeDescriptor.GetProperties(Value, attributes), _nameProperty);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Returns an object that contains the property described by the specified property
    /// descriptor.
    /// </summary>
    /// <param name="pd">
    /// A <see cref="PropertyDescriptor" />
    /// that represents the property whose owner is to be found.
    /// </param>
    /// <returns>
    /// An <see cref="object" />
    /// that represents the owner of the specified property.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public object GetPropertyOwner([CanBeNull] PropertyDescriptor pd)
    {
        // The match is on name only, by ordinal comparison. Any descriptor named like
        // _nameProperty is owned by this wrapper. A null descriptor falls through to Value.
        if (string.Equals(pd?.Name, _nameProperty.Name))
            return this;

        return Value;
    }

    #endregion

    #region Private static methods

    /// <summary>
    /// The added descriptor is always last, even when the input is null. Null entries are dropped.
    /// A descriptor with the same name is kept but wrapped in HiddenNamePropertyDescriptor.
    /// Example: value properties {Name, Text} give {HiddenNamePropertyDescriptor(Name), Text,
    /// (Name)}.
    /// </summary>
    [NotNull]
    private static PropertyDescriptorCollection AddPropertyDescriptor(
        [CanBeNull] PropertyDescriptorCollection propertyDescriptors, [NotNull] PropertyDescriptor addedPropertyDescriptor)
    {
        var list = new List<PropertyDescriptor>();
        if (propertyDescriptors != null)
        {
            foreach (PropertyDescriptor pd in propertyDescriptors)
            {
                if (pd != null)
                {
                    if (string.Equals(addedPropertyDescriptor.Name, pd.Name))
                    {
                        list.Add(new HiddenNamePropertyDescriptor(pd));
                    }
                    else
                    {
                        list.Add(pd);
                    }
                }
            }
        }

        list.Add(addedPropertyDescriptor);
        return new PropertyDescriptorCollection(list.ToArray());
    }

    #endregion

    [UsedImplicitly]
    private void ObjectInvariant()
    {
        // Code Contracts object invariant. It holds from construction because the field is
        // readonly and initialized inline.
        Contract.Invariant(_nameProperty != null);
    }
}
#pragma warning restore CA1506 // Avoid excessive class coupling
#pragma warning restore MA0018 // Do not declare static members on generic types
}
