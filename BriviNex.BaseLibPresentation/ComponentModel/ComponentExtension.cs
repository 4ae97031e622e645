using System;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// The base of the extension entries kept in a component bag or in the extensions of an element.
    /// </summary>
    public abstract class ComponentExtension : ICloneable
    {
        /// <summary>
        /// Creates a copy of the entry.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
