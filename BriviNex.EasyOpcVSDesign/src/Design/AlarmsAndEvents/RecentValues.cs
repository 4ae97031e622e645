using System;
using System.Diagnostics;
using JetBrains.Annotations;
using BriviNex.BaseLib.Testing;
using BriviNex.BaseLib.Design;
using BriviNex.EasyOpc.AlarmsAndEvents;
using BriviNex.EasyOpc.Design.AlarmsAndEvents;

namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
{

/// <summary>
/// Class to store recent property data values.
/// </summary>
public static class RecentValues
{
    /// <summary>
    /// A node descriptor object to be used in code editors and others during recent Visual Studio session.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [CanBeNull]
    private static AENodeDescriptor? _nodeDescriptor;

    /// <summary>
    /// Value to be used for AttributeId during various browse operations.
    /// </summary>
    [InvalidValue(int.MinValue, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(long.MinValue, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(-2_000, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(-1, typeof(ArgumentOutOfRangeException))]
    [ValidValue(0L)]
    [ValidValue(1L)]
    [ValidValue(1_000L)]
    [ValidValue(99999999L)]
    [ValidValue(uint.MaxValue - 1L)]
    [ValidValue((long)uint.MaxValue)]
    [InvalidValue(uint.MaxValue + 1L, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(long.MaxValue, typeof(ArgumentOutOfRangeException))]
    public static long AttributeId { get; set; }

    /// <summary>
    /// Value to be used for CategoryId during various browse operations.
    /// </summary>
    [InvalidValue(int.MinValue, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(long.MinValue, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(-2_000, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(-1, typeof(ArgumentOutOfRangeException))]
    [ValidValue(0L)]
    [ValidValue(1L)]
    [ValidValue(1_000L)]
    [ValidValue(99999999L)]
    [ValidValue(uint.MaxValue - 1L)]
    [ValidValue((long)uint.MaxValue)]
    [InvalidValue(uint.MaxValue + 1L, typeof(ArgumentOutOfRangeException))]
    [InvalidValue(long.MaxValue, typeof(ArgumentOutOfRangeException))]
    public static long CategoryId { get; set; }

    /// <summary>
    /// Value to be used for ConditionName during various browse operations.
    /// </summary>
    [CanBeNull]
    public static string? ConditionName { get; set; }

    /// <summary>
    /// Node descriptor object to be used in code editors and others during recent Visual Studio session.
    /// </summary>
    [CanBeNull]
    public static AENodeDescriptor? NodeDescriptor
    {
        // The stored instance itself is returned, so changes made through it alter the remembered
        // value. Being static, these values last as long as the application domain and are shared
        // by every editor in this namespace.
        get => _nodeDescriptor;
        // The setter stores a new AENodeDescriptor built from the value, so later changes to the
        // caller's object do not reach the stored one. Null clears the stored value.
        set => _nodeDescriptor = value == null ? null : new AENodeDescriptor(value);
    }

    /// <summary>
    /// Value to be used for SubconditionName during various browse operations.
    /// </summary>
    [CanBeNull]
    public static string? SubconditionName { get; set; }
}

} // namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
