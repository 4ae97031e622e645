/*
 * Supplies the assembly lists that toolbox items in this namespace register as dependencies; each
 * getter builds a fresh one-element array, so a caller may keep or change it without affecting
 * later calls.
 */
using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace BriviNex.EasyOpc.Toolbox
{
#pragma warning disable 1591
    public static class Dependencies
    {
        [NotNull]
        public static IEnumerable<AssemblyName> Common
        {
            // ReSharper disable once UnusedMember.Global
            get { return new[] { new AssemblyName(AssemblyNames.EasyOpcClassic) }; }
        }

        [NotNull]
        public static IEnumerable<AssemblyName> Forms
        {
            // ReSharper disable once UnusedMember.Global
            get { return new[] { new AssemblyName(AssemblyNames.EasyOpcForms) }; }
        }
    }
#pragma warning restore 1591
}
