using System.Diagnostics;
using JetBrains.Annotations;
using BriviNex.EasyOpc.DataAccess;

namespace BriviNex.EasyOpc.Design.DataAccess
{

/// <summary>
/// Class to store recent property data values.
/// </summary>
public static class RecentValues
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [CanBeNull]
    private static DANodeDescriptor? _nodeDescriptor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [CanBeNull]
    private static DAPropertyDescriptor? _propertyDescriptor;

    /// <summary>
    /// Node descriptor object to be used in code editors and others during recent Visual Studio session.
    /// </summary>
    [CanBeNull]
    public static DANodeDescriptor? NodeDescriptor
    {
        // The stored copy is returned; null clears it.
        get => _nodeDescriptor;
        set => _nodeDescriptor = value == null ? null : new DANodeDescriptor(value);
    }

    /// <summary>
    /// Property descriptor object to be used in code editors and others during recent Visual Studio session.
    /// </summary>
    [CanBeNull]
    public static DAPropertyDescriptor? PropertyDescriptor
    {
        // The stored copy is returned, so it can be updated in place; null clears it.
        get => _propertyDescriptor;
        set => _propertyDescriptor = value == null ? null : new DAPropertyDescriptor(value);
    }
}

} // namespace BriviNex.EasyOpc.Design.DataAccess
