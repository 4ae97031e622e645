using System.Collections.Generic;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Toolbox
{
    /// <summary>
    /// Assembly lists of the BaseLib libraries that toolbox items depend on, built fresh on every read.
    /// </summary>
    public static class Dependencies
    {
        /// <summary>
        /// Holds the BaseLib core assembly, which every product component needs.
        /// </summary>
        [NotNull]
        public static IEnumerable<AssemblyName> Common
        {
            get { return new[] { new AssemblyName(AssemblyNames.BaseLib) }; }
        }

        /// <summary>
        /// Holds the BaseLib Forms assembly, which the Forms components need as well.
        /// </summary>
        [NotNull]
        public static IEnumerable<AssemblyName> Forms
        {
            get { return new[] { new AssemblyName(AssemblyNames.BaseLibForms) }; }
        }
    }
}
