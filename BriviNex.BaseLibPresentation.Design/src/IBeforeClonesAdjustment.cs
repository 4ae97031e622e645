using System.Collections.Generic;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// A special adjustment called before the design instances of a value are adjusted to their clones.
    /// </summary>
    internal interface IBeforeClonesAdjustment
    {
        /// <summary>
        /// Adjusts the value, knowing the map of originals to clones.
        /// </summary>
        void BeforeClonesAdjustment([NotNull] object value, [NotNull] Dictionary<object, object> clones);
    }
}
