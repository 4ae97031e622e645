using System.ComponentModel;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// An extension that can be attached to the object it extends.
    /// </summary>
    public interface IElementExtension
    {
        /// <summary>
        /// Attaches the extension to its owner, resolving names among the given components; a null owner detaches it.
        /// </summary>
        void SetOwner([CanBeNull] IComponent owner, [CanBeNull] ComponentCollection components);
    }
}
