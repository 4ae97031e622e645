using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// An object that stands for another object, such as a named reference standing for the element that a binding
    /// targets.
    /// </summary>
    public interface IObjectProxy
    {
        /// <summary>
        /// The object stood for, or null when not known.
        /// </summary>
        [CanBeNull]
        object ProxiedObject { get; }
    }
}
