using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// A live binding: it carries a value to its target.
    /// </summary>
    public interface IAbstractBinding
    {
        /// <summary>
        /// Gets the target side of the binding.
        /// </summary>
        [NotNull]
        ValueTarget ValueTarget { get; }
    }
}
