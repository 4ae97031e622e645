// ReSharper disable once CheckNamespace

using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using System.Reflection;
// ReSharper disable InconsistentNaming

// ReSharper disable RedundantUsingDirective

internal static class AssemblyProperties
{
    /// <summary>
    /// The branch is kept separately from the numeric version below.
    /// </summary>
    public const string AssemblyBranch = "2018.3";
    /// <summary>
    /// The assembly version and the file version hold the same value.
    /// </summary>
    public const string AssemblyVersion = "5.54.1311.1";
    public const string AssemblyFileVersion = "5.54.1311.1";
}
