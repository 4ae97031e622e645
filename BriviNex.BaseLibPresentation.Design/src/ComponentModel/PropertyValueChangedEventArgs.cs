using System.ComponentModel;

using JetBrains.Annotations;

using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
////////////////////////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Event data for <see cref="PropertyChangedEventHandler"/>.
/// </summary>
////////////////////////////////////////////////////////////////////////////////////////////////////

internal class PropertyValueChangedEventArgs : PropertyChangedEventArgs
{
    #region Public constructors

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Creates a property value changed event data.
    /// </summary>
    /// <param name="propertyName">
    /// Name of the property whose value has been changed.
    /// </param>
    /// <param name="oldValue">
    /// The old property value.
    /// </param>
    /// <param name="newValue">
    /// The new property value.
    /// </param>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public PropertyValueChangedEventArgs([NotNull] string propertyName, [CanBeNull] object oldValue, [CanBeNull] object newValue)
        : base(Check.PassThroughNonNull(propertyName, nameof(propertyName)))
    {
        // Unlike the changing counterpart, the property name passes through
        // Check.PassThroughNonNull before the base constructor sees it. The old and new values are
        // not checked and may be null.
        OldValue = oldValue;
        NewValue = newValue;
    }
    #endregion

    #region Public properties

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
