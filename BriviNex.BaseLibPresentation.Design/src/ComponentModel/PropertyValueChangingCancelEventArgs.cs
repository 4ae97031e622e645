using System.ComponentModel;

using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
////////////////////////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Event data for <see cref="PropertyChangingEventHandler"/>.
/// </summary>
////////////////////////////////////////////////////////////////////////////////////////////////////

internal class PropertyValueChangingCancelEventArgs : PropertyChangingEventArgs
{
    #region Public constructors

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Creates a property value changing cancel event data.
    /// </summary>
    /// <param name="propertyName">
    /// Name of the property whose value is being changed.
    /// </param>
    /// <param name="oldValue">
    /// The old property value.
    /// </param>
    /// <param name="newValue">
    /// The proposed new property value.
    /// </param>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public PropertyValueChangingCancelEventArgs([CanBeNull] string propertyName, [CanBeNull] object oldValue, [CanBeNull] object newValue)
        : base(propertyName)
    {
        // Values are stored exactly as given, and either may be null. Cancel starts as false, so
        // the change goes ahead unless a handler sets it. The property name may be null. It is
        // passed unchanged to PropertyChangingEventArgs, where null or empty conventionally means
        // all properties.
        OldValue = oldValue;
        NewValue = newValue;
    }
    #endregion

    #region Public properties

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Cancel.
    /// </summary>
    /// <value>
    /// true if cancel, false if not.
    /// </value>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public bool Cancel { get; set; }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// The old value of the property.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public object OldValue { get; }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// The new value of the property.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public object NewValue { get; }
    #endregion
}
}
