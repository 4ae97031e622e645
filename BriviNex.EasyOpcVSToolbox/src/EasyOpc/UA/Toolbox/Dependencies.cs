/*
 * Supplies the UA side's dependency lists. Common names the UA assembly, Forms names the same
 * Forms assembly as the classic list, and each getter returns a new one-element array.
 */
using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;
// ReSharper disable UnusedMember.Global

// ReSharper disable once CheckNamespace
namespace BriviNex.EasyOpc.UA.Toolbox
{
#pragma warning disable 1591
    public static class Dependencies
    {
        [NotNull]
        public static IEnumerable<AssemblyName> Common
        {
            get { return new[] { new AssemblyName(AssemblyNames.EasyOpcUA) }; }
        }

        [NotNull]
        public static IEnumerable<AssemblyName> Forms
        {
            get { return new[] { new AssemblyName(AssemblyNames.EasyOpcForms) }; }
        }
    }
#pragma warning restore 1591
}
