using System;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Extensions.Internal
{
    /// <summary>
    /// Reflection lookups that take the member of the most derived level, so that members hidden with
    /// <c>new</c> are not ambiguous.
    /// </summary>
    public static class NearestLevelExtension
    {
        /// <summary>
        /// The public instance property of that name declared nearest to the type itself, or null.
        /// </summary>
        [CanBeNull]
        public static PropertyInfo GetPropertyOnNearestLevel([NotNull] this Type type, [NotNull] string propertyName)
        {
            for (Type level = type; level != null; level = level.BaseType)
            {
                PropertyInfo property = level.GetProperty(propertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }

        /// <summary>
        /// The attribute of type T declared nearest to the type itself (looking at base types when inherited), or null.
        /// </summary>
        [CanBeNull]
        public static T GetCustomAttributeOnNearestLevel<T>([NotNull] this Type type, bool inherit) where T : Attribute
        {
            for (Type level = type; level != null; level = inherit ? level.BaseType : null)
            {
                if (level.GetCustomAttributes(typeof(T), false) is T[] attributes && attributes.Length > 0)
                    return attributes[0];
            }
            return null;
        }
    }
}
