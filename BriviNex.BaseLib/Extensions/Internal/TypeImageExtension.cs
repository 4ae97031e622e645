using System;
using System.Drawing;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Extensions.Internal
{
    /// <summary>
    /// The pictures of types.
    /// </summary>
    public static class TypeImageExtension
    {
        /// <summary>
        /// The toolbox image of the type (its <see cref="ToolboxBitmapAttribute"/>, also an inherited one), or null
        /// when it has none.
        /// </summary>
        [CanBeNull]
        public static Image GetImageOf([NotNull] this Type type)
        {
            return (Attribute.GetCustomAttribute(type, typeof(ToolboxBitmapAttribute), true) as ToolboxBitmapAttribute)?.GetImage(type);
        }
    }
}
