using System;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Extensions.Internal
{
    /// <summary>
    /// Extensions over any object.
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// Gets the compile-time type of the reference, so a base class gets its own type in a subclass instance.
        /// </summary>
        [NotNull]
        public static Type GetStaticType<T>(this T obj)
        {
            return typeof(T);
        }
    }

    /// <summary>
    /// Extensions over strings.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Determines whether the string has no characters (null counts as empty).
        /// </summary>
        public static bool IsEmpty([CanBeNull] this string s)
        {
            return string.IsNullOrEmpty(s);
        }
    }
}
