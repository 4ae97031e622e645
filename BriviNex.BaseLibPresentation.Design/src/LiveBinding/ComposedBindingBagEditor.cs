/*
 * Opens the live-binding editor for a composed binding bag from the WPF property grid. ShowDialog
 * finds the binding extender that owns the edited value and passes the designer context, the
 * current selection and the extender's name to BindingContextMenuProvider. It then raises
 * Refresher so that whatever observes it can update.
 */
using System.Windows;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Forms.Common;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    internal class ComposedBindingBagEditor : DialogPropertyValueEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComposedBindingBagEditor"/> class.
        /// </summary>
        public ComposedBindingBagEditor()
        {
            // Field initializers run before the constructor body, so _editorResources already
            // exists here; the `as` cast leaves the template null if the resource is not a
            // DataTemplate.
            this.InlineEditorTemplate = _editorResources["ComposedBindingBagEditorTemplate"] as DataTemplate;
        }

        /// <summary>
        /// (Overrides <see cref="DialogPropertyValueEditor.ShowDialog(PropertyValue, IInputElement)">DialogPropertyValueEditor.ShowDialog</see>.)
        /// </summary>
        public override void ShowDialog([CanBeNull] PropertyValue propertyValue, [CanBeNull] IInputElement commandSource)
        {
            if (propertyValue == null)
            {
                return;
            }

            // Get the binding extender whose composed bag is edited.
            var bindingExtender = propertyValue.FindInstance();

            // Perform the edit
            BindingContextMenuProvider.InternalEditAllLiveBindingsWithException(propertyValue.ParentProperty?.Context,
                propertyValue.ParentProperty?.Context?.Items?.GetValue<Selection>(), bindingExtender.GetObjectName());

            // Raised only after the edit call returns normally; an exception from that call skips
            // the refresh.
            Refresher.RaiseRefresh();
        }

        /// <summary>
        /// Get-only and created with the editor, so it is never null and stays the same instance
        /// for the editor's lifetime.
        /// </summary>
        [NotNull]
        public Refresher Refresher { get; } = new Refresher();

        [NotNull]
        private readonly EditorResources _editorResources = new EditorResources();
    }
}
