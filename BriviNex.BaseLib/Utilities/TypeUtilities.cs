using System;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.BaseLib.Utilities
{
    /// <summary>
    /// Helpers over types.
    /// </summary>
    public static class TypeUtilities
    {
        /// <summary>
        /// Gets the assembly in which the type is declared.
        /// </summary>
        [NotNull]
        public static Assembly GetAssembly([NotNull] this Type type)
        {
            Always.RequiresNotNull(type, nameof(type));
            return type.Assembly;
        }
    }
}
