using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// The context in which presentation objects are adjusted: where their names are resolved.
    /// </summary>
    public interface IPresentationContext
    {
        /// <summary>
        /// Whether the context may be used.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// The element being extended, if any.
        /// </summary>
        [CanBeNull]
        object TargetElement { get; }

        /// <summary>
        /// Finds the object of the given name, or returns null.
        /// </summary>
        [CanBeNull]
        object ResolveName([CanBeNull] string name);
    }
}
