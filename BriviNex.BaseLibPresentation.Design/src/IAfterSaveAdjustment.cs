using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// A step run after a value was written into the document model.
    /// </summary>
    internal interface IAfterSaveAdjustment
    {
        /// <summary>
        /// Adjusts the model item just made for the value.
        /// </summary>
        void AfterSave([NotNull] ModelItem modelItem, [CanBeNull] object value, [CanBeNull] IPresentationContext presentationContext);
    }
}
