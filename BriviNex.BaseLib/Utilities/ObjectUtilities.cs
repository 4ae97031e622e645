using JetBrains.Annotations;
using System;

namespace BriviNex.BaseLib.Utilities
{
    /// <summary>
    /// Helpers over any object.
    /// </summary>
    public static class ObjectUtilities
    {
        /// <summary>
        /// A clone of the value when it can be cloned, else the value itself.
        /// </summary>
        [CanBeNull]
        public static object WeakClone([CanBeNull] object value)
        {
            return (value as ICloneable)?.Clone() ?? value;
        }
    }
}
