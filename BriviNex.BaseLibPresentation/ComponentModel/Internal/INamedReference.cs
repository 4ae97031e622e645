using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// A reference to an object by its name.
    /// </summary>
    public interface INamedReference
    {
        /// <summary>
        /// Gets the name of the referenced object.
        /// </summary>
        [CanBeNull]
        string GetReferenceName();

        /// <summary>
        /// Gets the referenced object, or null while the name is not resolved.
        /// </summary>
        [CanBeNull]
        object GetCurrentReference();
    }
}
