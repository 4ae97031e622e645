/*
 * Edits an element's or component's set binding bag from the WPF property grid. ShowDialog wraps
 * InternalShowDialog so that any exception is shown in an ExceptionBox rather than propagated.
 * InternalShowDialog resolves the selection's root, the extendee and its kind, and the extender
 * name from the enclosing SetExtendedProperty. It then prepares the BindingExtender instance
 * through ComponentModelDesignInstances and finds the container component for the extendee. After
 * BindingBagEditor runs, the result is applied to the extender, read back, and saved to the model
 * as an element or component bag. The finally block always resets ComponentModelDesignInstances.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Services;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Forms.Common;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    internal class SetBindingBagEditor : DialogPropertyValueEditor
    {
        public SetBindingBagEditor()
        {
            InlineEditorTemplate = _editorResources["SetBindingBagEditorTemplate"] as DataTemplate;
        }

        /// <summary>
        /// (Overrides <see cref="DialogPropertyValueEditor.ShowDialog(PropertyValue, IInputElement)">DialogPropertyValueEditor.ShowDialog</see>.)
        /// </summary>
        public override void ShowDialog([CanBeNull] PropertyValue propertyValue, [CanBeNull] IInputElement commandSource)
        {
            // Every failure below, including the InvalidOperationException cases, ends here as a
            // message box, so callers of ShowDialog never see an exception.
            try
            {
                InternalShowDialog(propertyValue, commandSource);
            }
            catch (Exception exception)
            {
                ExceptionBox.Show(exception);
            }
        }

        private void InternalShowDialog([CanBeNull] PropertyValue propertyValue, [CanBeNull] IInputElement commandSource)
        {
            // When using property groups with network adapter elements, the property value
            // will be null even if there is a value (which is nonetheless erroneous, as the value cannot exist).

            if (propertyValue == null)
            {
                return;
            }

            // Get the root model item of the current selection.
            ModelItem rootModelItem = propertyValue.ParentProperty?.Context?.Items?.GetValue<Selection>()?.PrimarySelection?.Root;
            // The root comes from the primary selection; a missing root and a root that is not a
            // FrameworkElement both fail with the same message.
            if (rootModelItem == null)
            {
                throw new InvalidOperationException(Resource1.RootElementNotFoundText);
            }

            if (!(rootModelItem.GetCurrentValue() is FrameworkElement))
            {
                throw new InvalidOperationException(Resource1.RootElementNotFoundText);
            }

            // Get the extendee object, no matter which (allowed) level of this property it belongs to.
            var extendee = propertyValue.GetExtendee(out bool? isElement, out _, out var extendeeModelItem);

            // A null isElement means the extendee's kind could not be determined, which is treated
            // like a missing extendee.
            if (extendee == null || !isElement.HasValue)
            {
                throw new InvalidOperationException(Resource1.SetBindingBagEditor_ExtendeeNotFoundText);
            }

            // Null when the value has no SetExtendedProperty as its immediate parent.
            string extenderName = propertyValue.GetParentObject<SetExtendedProperty>(isImmediateParent: true)?.Provider.GetObjectName();

            bool success = false;
            try
            {
                // Get the "extender".
                var bindingExtender =
                    ComponentModelDesignInstances.Current.PrepareForObject(rootModelItem, extenderName) as
                        BindingExtender;
                // The instance must both exist and be a BindingExtender, and the name must be
                // non-empty; when the name is null, the message shows NoExtenderText instead.
                if (bindingExtender == null || string.IsNullOrEmpty(extenderName))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                        Resource1.BindingExtenderNotFoundTextFormat, extenderName ?? Resource1.NoExtenderText));
                }

                // The container is searched for the real object rather than a proxy wrapping it.
                object proxiedObject = (extendee as IObjectProxy)?.ProxiedObject ?? extendee;

                // We try to find what is the extendee as an object .
                var extendeeObjectContainerComponent =
                    bindingExtender.Container?.Components?.FindComponentWithElement(proxiedObject);
                // The lookup falls back to the extendee's object name when searching by element
                // finds nothing.
                if ((extendeeObjectContainerComponent == null))
                {
                    string extendeeName = extendee.GetObjectName();
                    if (extendeeName != null)
                    {
                        extendeeObjectContainerComponent =
                            bindingExtender.Container?.Components?.FindComponentByName(extendeeName);
                    }
                }

                var extendeeComponentName = extendeeObjectContainerComponent.GetObjectName();
                // Fails if no component was found, if an element extendee has no model item to
                // save on, or if a component extendee's component has no name to store the bag
                // under.
                if ((extendeeObjectContainerComponent == null) ||
                    ((extendeeModelItem == null) && isElement == true) ||
                    ((isElement == false) && string.IsNullOrEmpty(extendeeComponentName)))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                        Resource1.ElementNotFoundTextFormat, extendee));
                }

                // Get the binding bag and show the binding collection editor.
                var bindingBagForEditing = bindingExtender.GetBindingBag(extendeeObjectContainerComponent);
                // A null result means nothing is applied or saved, and only the reset in finally
                // runs.
                var bindingBag =
                    new BindingBagEditor().EditBindingBag(null, extendeeObjectContainerComponent,
                        bindingExtender.Container, bindingBagForEditing, true);

                if (bindingBag != null)
                {
                    ComponentModelDesignInstances.Current.AddUIService();
                    bindingExtender.SetBindingBag(extendeeObjectContainerComponent, bindingBag);

                    // Read the binding bag again, so it can correct itself after simulation.
                    bindingBag = bindingExtender.GetBindingBag(extendeeObjectContainerComponent);

                    if (isElement == true)
                    {
                        LiveBindingDesignUtilities.SaveSetElementBindingBag(extendeeModelItem,
                            extenderName, bindingBag.Bindings.ToArray(), null);
                        return;
                    }
                    else
                    {
                        LiveBindingDesignUtilities.SaveSetComponentBindingBag(rootModelItem,
                            extendeeComponentName,
                            extenderName, bindingBag.Bindings.ToArray(), null);
                    }

                    success = true;
                }
            }
            finally
            {
                // Runs on every exit, including exceptions, to undo the preparation done by
                // PrepareForObject above.
                ComponentModelDesignInstances.Current.ResetWithoutException();
                // The properties window is refreshed only when success was set before leaving the
                // try block.
                if (success)
                {
                    // It is necessary to avoid the situation when the above ModelItem would not be accessible anymore
                    // (as with network adapters and NetworkAdapterElement component).
                    WpfPropertiesWindowUtilities.Refresh(propertyValue.ParentProperty?.Context, true);
                }
            }
        }

        [NotNull]
        private readonly EditorResources _editorResources = new EditorResources();
    }
}
