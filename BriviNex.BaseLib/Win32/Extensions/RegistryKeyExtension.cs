using System;
using System.Globalization;
using JetBrains.Annotations;
using Microsoft.Win32;

namespace BriviNex.BaseLib.Win32.Extensions
{
    /// <summary>
    /// Extension methods for <see cref="RegistryKey"/>.
    /// </summary>
    public static class RegistryKeyExtension
    {
        /// <summary>
        /// Gets a value converted to a string, or null when it is missing.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="name">The value name; null for the default value.</param>
        [CanBeNull]
        public static string GetValueAsString([NotNull] this RegistryKey key, [CanBeNull] string name)
        {
            var value = key.GetValue(name);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
