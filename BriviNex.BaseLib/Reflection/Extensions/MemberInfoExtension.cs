using System;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Reflection.Extensions
{
    /// <summary>
    /// Extension methods for members and types.
    /// </summary>
    public static class MemberInfoExtension
    {
        /// <summary>
        /// Returns the single custom attribute of type <typeparamref name="T"/> on the member, or null when there is
        /// none or more than one.
        /// </summary>
        [CanBeNull]
        public static T SelectSingleCustomAttribute<T>([NotNull] this MemberInfo member, bool inherit = true) where T : Attribute
        {
            var attributes = member.GetCustomAttributes(typeof(T), inherit).OfType<T>().ToList();
            return attributes.Count == 1 ? attributes[0] : null;
        }
    }
}
