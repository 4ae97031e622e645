using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// A special adjustment called before a value is written into the document model.
    /// </summary>
    internal interface IBeforeSaveAdjustment
    {
        /// <summary>
        /// Adjusts the value before it is saved; returns the step to run once it is saved, or null.
        /// </summary>
        [CanBeNull]
        IAfterSaveAdjustment BeforeSave([NotNull] object value);
    }
}
