using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// An object that stands for a value it holds (e.g. an extension entry for the value it assigns).
    /// </summary>
    public interface IValueSource
    {
        /// <summary>
        /// The value held.
        /// </summary>
        [CanBeNull]
        object Value { get; }
    }
}
