using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Toolbox.Extensions
{
    /// <summary>
    /// Extensions over <see cref="ToolboxItem"/>.
    /// </summary>
    public static class ToolboxItemExtension
    {
        /// <summary>
        /// Appends the assemblies to the item's dependent assemblies, skipping those already there (by full name).
        /// </summary>
        public static void AddDependentAssemblies([NotNull] this ToolboxItem toolboxItem, [NotNull] IEnumerable<AssemblyName> assemblyNames)
        {
            var list = (toolboxItem.DependentAssemblies ?? new AssemblyName[0]).ToList();
            foreach (var assemblyName in assemblyNames)
                if (list.All(name => name.FullName != assemblyName.FullName))
                    list.Add(assemblyName);
            toolboxItem.DependentAssemblies = list.ToArray();
        }
    }
}
