using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// A special adjustment that may replace an extension entry before it is saved.
    /// </summary>
    internal interface IBeforeSaveExtensionAdjustment
    {
        /// <summary>
        /// Returns the extension to save in place of the given one (which may be the same).
        /// </summary>
        [CanBeNull]
        ComponentExtension AdjustExtensionBeforeSave([CanBeNull] ComponentExtension extension, bool setExtendee);
    }
}
