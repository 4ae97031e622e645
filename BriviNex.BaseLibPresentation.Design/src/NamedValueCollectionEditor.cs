/*
 * Lets a designer user edit, in a dialog, a collection property or the collection held in a type's
 * content property, then writes the edited items back into the designer model. ShowDialog hands
 * the work to InternalShowDialog, which finds the model item, the collection's model property and
 * the live instance, and passes them to EditNamedValueCollection. That method prepares a designer
 * host through ComponentModelDesignInstances and reopens the editor until validation passes or the
 * user cancels. It then clears and refills the model collection in one editing scope, saves
 * extender extensions and disposes the original values that were not kept.
 * DesignerHost_ComponentRemoved is subscribed only while the dialog loop runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Design;
using System.Windows.Markup;
using System.Xaml;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Services;
using BriviNex.BaseLib.Collections.Generic;
using BriviNex.BaseLib.Collections.Generic.Extensions;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Drawing;
using BriviNex.BaseLib.Extensions;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Forms.Common;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Reflection;
using ComponentEventHandler=System.ComponentModel.Design.ComponentEventHandler;

namespace BriviNex.BaseLib.Presentation.Design
{

/// <summary>
/// Provides basic property editor for custom editors that are dialog-based.
/// </summary>
[UsedImplicitly]
class NamedValueCollectionEditor : DialogPropertyValueEditor
{
    #region Construction

    /// <summary>
    /// Default constructor.
    /// </summary>
    public NamedValueCollectionEditor()
    {
        // The template is looked up by key in the shared EditorResources; the as cast leaves the
        // inline template null if the entry is missing or is not a DataTemplate.
        InlineEditorTemplate = _editorResources["NamedValueCollectionEditorTemplate"] as DataTemplate;
    }

    #endregion

    #region Virtual methods

    /// <summary>
    /// Called after each OK close with the edited items. Returning false reopens the dialog with
    /// those same items, so an override can keep the user in the editor until the list is
    /// acceptable. The base accepts everything.
    /// </summary>
    public virtual bool ValidateObjectsBeforeSave([NotNull] IEnumerable<object> objects)
    {
        return true;
    }

    #endregion

    #region Overriden methods

    /// <summary>
    /// Shows the dialog.
    /// </summary>
    /// <param name="propertyValue"></param>
    /// <param name="commandSource"></param>
    public override void ShowDialog([CanBeNull] PropertyValue propertyValue, [CanBeNull] IInputElement commandSource)
    {
        // Any failure while resolving or saving is shown to the user in ExceptionBox instead of
        // leaving ShowDialog.
        try
        {
            // The virtual method is passed as a delegate so that a subclass override is reached
            // from the static code path.
            InternalShowDialog(propertyValue, commandSource, ValidateObjectsBeforeSave);
        }
        catch (Exception e)
        {
            ExceptionBox.Show(e);
        }
    }

    #endregion

    private static void InternalShowDialog([CanBeNull] PropertyValue propertyValue, [CanBeNull] IInputElement commandSource,
        [CanBeNull] Func<IEnumerable<object>, bool> validateObjectsBeforeSave)
    {
        #region Preconditions

        // With no property value there is nothing to edit, so the call returns without a message.
        if (propertyValue == null)
            return;

        #endregion

        // The primary selection is the designer item that owns the property; every later lookup
        // starts from it.
        var modelItem = propertyValue.GetPrimarySelection();

        #region Verification

        if (modelItem == null)
            throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_PrimarySelectionNotFoundText);

        #endregion

        var modelProperty = propertyValue.GetModelProperty();

        #region Verification

        if (modelProperty?.Collection == null)
            throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_ModelPropertyCollectionNotFoundText);

        // The designer root must currently be a FrameworkElement before any editing starts.
        if (modelItem.Root?.GetCurrentValue() as FrameworkElement == null)
            throw new InvalidOperationException(Resource1.RootElementNotFoundText);

        #endregion

        // Find the type that has to be edited
        Type type = propertyValue.Value?.GetType() ?? modelProperty.PropertyType;

        // Get the collection instance
        var createdNew = false;
        // Defaults to the property itself; it is replaced by the content property when the edited
        // type is not a collection.
        var collectionModelProperty = modelProperty;

        Attribute[] attributes = null;
        string collectionPropertyName = null;
        object instance = null;

        // The type is null only when both the current value and the property type are null, and
        // then nothing is edited.
        if (type != null)
        {
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(type) |
                typeof(IEnumerable<>).IsAssignableFrom(type))
            {
                // Collection either implements IEnumerable or IEnumerable<T>
                attributes = propertyValue.ParentProperty.GetAttributesPropertyValueAsArray();
                // For a direct collection, the parent property's name is used later to fetch a
                // PropertyDescriptor from the instance.
                collectionPropertyName = propertyValue.ParentProperty?.PropertyName;
                // In this branch the collection is the instance found from the property value.
                instance = propertyValue.FindInstance();
            }
            else
            {
                // Does not implement collection, let's see if it has a ContentPropertyAttribute
                var contentPropertyName = type.GetCustomAttributeOnNearestLevel<ContentPropertyAttribute>(true)?.Name;
                // A type with neither a collection interface nor a content property leaves
                // instance null, which ends in the exception below.
                if (contentPropertyName != null)
                {
                    // Collection is in the value of this property, because it has the name attribute.
                    // This will become a non-existent collection when no data is created for this property.
                    // Must create the actual data.
                    if (propertyValue.Value == null)
                    {
                        // The new value is created and completed in its own editing scope, so the
                        // model already holds it when its content property is looked up.
                        using (var editingScope = modelItem.BeginEdit(Resource1.NamedValueCollectionEditor_EditingScopeDescription_CreateValueInContentPropertyText))
                        {
                            // The empty type and argument arrays request the parameterless
                            // constructor.
                            propertyValue.Value = TypeDescriptor.CreateInstance(null, type, new Type[0], new object[0]);
                            editingScope?.Update();
                            editingScope?.Complete();
                        }
                        // Records that the value did not exist before, so it can be removed again
                        // if the user adds nothing.
                        createdNew = true;
                    }
                    instance = propertyValue.Value;
                    attributes = propertyValue.ParentProperty.GetAttributesPropertyValueOfProperty(contentPropertyName);
                    // The collection is looked up by the content property's name on the model item
                    // of the value just read or created.
                    collectionModelProperty = modelProperty.Value?.Properties?.Find(contentPropertyName);
                    collectionPropertyName = contentPropertyName;
                }
            }
            #region Verification
            // Both a real model collection and a live instance are required before the dialog
            // opens.
            if ((collectionModelProperty?.Collection == null) || (instance == null))
            {
                throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_FailedtoObtainInformationText);
            }
            #endregion
            EditNamedValueCollection(modelItem, type, collectionModelProperty, instance, collectionPropertyName, attributes, validateObjectsBeforeSave);
            // If we just created this collection, and no items were added, revert back to a null state.
            if (createdNew && collectionModelProperty.Collection.Count == 0)
            {
                // For example, if a newly created value ends with zero items after the dialog
                // (cancelled or emptied), the property goes back to null instead of holding an
                // empty object.
                propertyValue.Value = null;
            }
        }
    }

    /// <summary>
    /// Runs the collection editor over design-time components and saves the result into
    /// collectionModelProperty. The shared design state is always reset at the end, even when an
    /// exception is thrown.
    /// </summary>
    internal static void EditNamedValueCollection([NotNull] ModelItem anyModelItem, [NotNull] Type propertyType,
        [NotNull] ModelProperty collectionModelProperty, [NotNull] object instance, [CanBeNull] string collectionPropertyName,
        [CanBeNull] Attribute[] attributes,
        [CanBeNull] Func<IEnumerable<object>, bool> validateObjectsBeforeClose)
    {
        ModelService modelService = anyModelItem.Context?.Services?.GetService<ModelService>();

        #region Verification

        if (modelService == null)
        {
            throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_ModelServiceNotFoundText);
        }

        // The root is kept so that after the dialog it can be compared with the current root,
        // which may have been replaced.
        ModelItem modelItemRoot = modelService.Root;

        if (modelItemRoot?.GetCurrentValue() == null)
            throw new InvalidOperationException(Resource1.RootElementNotFoundText);

        if (collectionModelProperty.Collection == null)
            throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_CollectionModelPropertyDoesNotCcontainCollectionText);

        if (instance == null)
            throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_InstanceNotFound);

        #endregion

        // The path is taken before editing so that the same property can be found again under a
        // replaced root.
        IEnumerable<PropertyIdentifier> modelPropertyPath = collectionModelProperty.GetPath();

        var projectName = anyModelItem.FindProjectName();

        // Create new things
        try
        {
            DesignerHost designerHost;
            List<IComponent> emptyComponents;
            Dictionary<object, object> originalValues;
            ModelProperty extenderProperty;
            // Fills designerHost with the components to edit and emptyComponents with the first
            // item list for the editor. originalValues is later pruned of kept items and disposed.
            // extenderProperty receives collection-level extensions.
            ComponentModelDesignInstances.Current.PrepareForEditing(modelItemRoot, collectionModelProperty, out designerHost, out emptyComponents, out originalValues, out extenderProperty);

            // Put everything together
            NewItemTypesCollectionEditor editor = new NewItemTypesCollectionEditor(collectionModelProperty.PropertyType ?? typeof(System.Collections.ObjectModel.Collection<object>), SizeFactors.Large);
            // Removing an item in the editor also removes its component from the designer host,
            // which raises DesignerHost_ComponentRemoved while that handler is attached.
            editor.InstanceRemoved += (sender, e) =>
            {
                if (e?.Instance is IComponent component)
                {
                    designerHost.Remove(component);
                }
            };
            editor.ItemPresentation = new ComponentPresentation();
            // Items browsed from the toolbox are created inside the same designer host as the
            // existing components.
            editor.BrowseInstances = () => ComponentModel.Toolbox.ToolboxBrowseDialog.CreateComponentsFromToolbox(designerHost);
            // Verify this is not NULL, it can be for example when there are no parent
            PropertyDescriptor propertyDescriptor = null;
            // A descriptor is found only when the collection property has a name; otherwise the
            // context carries a null descriptor.
            if (!string.IsNullOrEmpty(collectionPropertyName))
                propertyDescriptor = TypeDescriptor.GetProperties(instance)[collectionPropertyName];
            // The property's attributes are layered over the descriptor only when both exist.
            if ((attributes != null) && (propertyDescriptor != null))
                propertyDescriptor = new AttributedPropertyDescriptor(propertyDescriptor, attributes);
            // The project service is registered only when a project name could be found from the
            // model item.
            if (projectName != null)
            {
                designerHost.AddService(typeof(ProjectService), new ProjectService(projectName));
            }
            TypeResolutionService typeResolutionService = new TypeResolutionService();
            // These services are added to the designer host so that editors opened inside the
            // dialog can resolve types and show UI.
            designerHost.AddService(typeof(ITypeResolutionService), typeResolutionService);
            designerHost.AddService(typeof(IUIService), UIService.Current);
            EditorTypeDescriptorContext editorTypeDescriptorContext = new EditorTypeDescriptorContext(propertyDescriptor, null, null, designerHost);
            EditorServiceProvider editorServiceProvider = new EditorServiceProvider(new WindowsFormsEditorService());

            // References to a removed component are reset only during the dialog; the handler is
            // detached right after the loop.
            designerHost.ComponentRemoved += DesignerHost_ComponentRemoved;
            var enumerable = editor.EditValue(editorTypeDescriptorContext, editorServiceProvider, emptyComponents)
                as IEnumerable<object>;
            // The result is copied into an array; okInstances stays null when the editor returns
            // something other than IEnumerable<object>, and then nothing is saved.
            var okInstances = enumerable?.ToArray();
            // If the validator returns false, the editor is reopened with the rejected items.
            // Cancelling ends the loop, and a null validator accepts at once.
            while (!editor.ChangesCanceled)
            {
                if ((validateObjectsBeforeClose == null) || validateObjectsBeforeClose(okInstances))
                {
                    break;
                }
                enumerable = editor.EditValue(editorTypeDescriptorContext, editorServiceProvider, okInstances)
                    as IEnumerable<object>;
                okInstances = enumerable?.ToArray();
            }
            designerHost.ComponentRemoved -= DesignerHost_ComponentRemoved;

            // Reset runs before saving; the finally block also calls UnblockAndReset on every
            // path.
            ComponentModelDesignInstances.Current.Reset();

            // Save all
            if ((!editor.ChangesCanceled) && (okInstances != null))
            {
                // Create list of all extensions that were applied at top-level components (and not to sub-contents)
                var componentExtensions = new ComponentExtensionCollection();

                // Find the model item (again) - it might have been changed by the editing of the collection property
                ModelService modelService2 = anyModelItem.Context.Services.GetService<ModelService>();
                #region Verification
                if (modelService2 == null)
                {
                    throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_ModelServiceNotFoundText);
                }
                ModelItem currentModelItemRoot = modelService2.Root;
                if (currentModelItemRoot == null)
                    throw new InvalidOperationException(Resource1.RootElementNotFoundText);
                #endregion
                // If the root item was replaced during editing, the collection property and its
                // extender property are found again through the saved path.
                if (!ReferenceEquals(modelItemRoot, currentModelItemRoot))
                {
                    collectionModelProperty = currentModelItemRoot.FindModelProperty(modelPropertyPath);
                    #region Verification
                    if (collectionModelProperty?.Collection == null)
                    {
                        throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_VerifyBaseLibReferenceText);
                    }
                    #endregion
                    extenderProperty = collectionModelProperty.GetExtensionsModelProperty();
                }

                #region Verification
                if (collectionModelProperty.Collection == null)
                    throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_CollectionModelPropertyDoesNotCcontainCollectionText);
                #endregion

                // The editing scope is opened on the item that owns the collection.
                ModelItem collectionModelItem = collectionModelProperty.Parent;
                #region Verification
                if (collectionModelItem == null)
                    throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_CollectionModelItemNotFoundText);
                #endregion
                // All writes happen in this one scope, which is completed only after every item
                // and extension has been saved.
                using (ModelEditingScope editingScope = collectionModelItem.BeginEdit())
                {
                    // Collects names that are saved as items or held by model items, so that those
                    // components' extensions are not saved a second time at collection level.
                    var usedNames = new List<string>();

                    // The model collection is rebuilt from scratch in the order of okInstances.
                    collectionModelProperty.Collection.Clear();
                    var presentationContext = new PresentationContext { RootObjectProvider = new RootObjectProvider(currentModelItemRoot.GetCurrentValue()), IsValid = true };
                    foreach (var obj in okInstances)
                    {
                        // Remove from list
                        var keysToRemove = originalValues.Where(keyPair => keyPair.Value == obj).Select(keyPair => keyPair.Key).ToList();
                        // Entries whose value is kept are dropped so that only discarded originals
                        // are disposed later. For example, with originalValues {A→x, B→y} and y
                        // kept, B is removed and only x is disposed.
                        if (keysToRemove.Any())
                            originalValues.RemoveRange(keysToRemove);

                        NamedValue namedValue = obj as NamedValue;
                        IComponent component = obj as IComponent;

                        // A NamedValue is a wrapper: its inner Value is saved under its Name, and
                        // the wrapper is disposed after saving.
                        if (namedValue is not null)
                        {
                            ComponentModelDesignUtilities.SaveValue(collectionModelProperty.Collection, namedValue.Value, namedValue.Name, presentationContext);
                            usedNames.TryAddNew(namedValue.Name);
                            namedValue.Dispose();
                        }
                        else
                        {
                            // Other objects are saved under their site name, which may be null;
                            // only non-empty names are recorded.
                            var name = component?.Site?.Name;
                            ComponentModelDesignUtilities.SaveValue(collectionModelProperty.Collection, obj, name, presentationContext);
                            if (!string.IsNullOrEmpty(name))
                                usedNames.TryAddNew(name);
                        }

                        // Extensions of item components count as top-level and go into the
                        // collection-level set.
                        if (component is not null)
                            componentExtensions.AddRange(component.GetExtenderExtensions(true));
                    }

                    // Save element extension properties using trick below

                    foreach (ModelItem modelItem in currentModelItemRoot.GetAllContentedModelItems())
                    {
                        // Each model item is matched to a component first by its live instance,
                        // then by its name.
                        IComponent modelItemComponent = null;
                        object modelItemInstance = modelItem.GetCurrentValue();
                        if (modelItemInstance != null)
                        {
                            modelItemComponent = designerHost.Components.FindComponentWithElement(modelItemInstance);
                        }
                        // Named model items are recorded even without a matching component, so
                        // components with that name are skipped in the collection-level pass.
                        if (!string.IsNullOrEmpty(modelItem.Name))
                            usedNames.TryAddNew(modelItem.Name);
                        if (modelItemComponent == null)
                        {
                            var modelItemName = modelItem.Name;
                            if (modelItemName != null)
                            {
                                modelItemComponent = designerHost.Components.FindComponentByName(modelItemName);
                            }
                        }
                        // Do we know the ModelItem's name?
                        if (modelItemComponent != null)
                        {
                            var extensions = modelItemComponent.GetExtenderExtensions(true);
                            // Extensions found for a matched component are saved onto that model
                            // item itself.
                            modelItem.SaveElementExtensions(extensions);
                        }
                    }

                    // Now add extenders that are not set at any item
                    foreach (IComponent component in designerHost.Components)
                    {
                        // Only named components that are neither items nor model items add their
                        // extensions at collection level.
                        var name = component.Site?.Name;
                        // Ignore if this component does not have a name, or if it was used as an element in the items - in that case it has been saved above
                        if (string.IsNullOrEmpty(name) || usedNames.Contains(name))
                            continue;
                        componentExtensions.AddRange(component.GetExtenderExtensions(true));
                        }

                    // Save the extenders
                    if (componentExtensions.Any())
                    {
                        // Extensions with nowhere to save them raise an error; with no extensions,
                        // any stored extender value is cleared.
                        if (extenderProperty != null)
                        {
                            extenderProperty.SaveComponentExtensions(componentExtensions);
                        }
                        else
                            throw new InvalidOperationException(Resource1.NamedValueCollectionEditor_CannotSaveExtenderPropertiesText);
                    }
                    else
                    {
                        extenderProperty?.ClearValue();
                    }

                    editingScope.Complete();
                }

            }

            // Originals still in the map were not kept by the user and are disposed here.
            okInstances = null;
            foreach (object obj in originalValues.Values)
            {
                (obj as IDisposable)?.Dispose();
            }
            originalValues.Clear();
        }
        finally
        {
            // Runs even when the editor or the save throws, so the shared design instances never
            // stay blocked.
            ComponentModelDesignInstances.Current.UnblockAndReset();
        }
    }

    /// <summary>
    /// A component removed from the host is placed in a reference-keyed map, and every other
    /// component resets any property that refers to it through AdjustObject.
    /// </summary>
    private static void DesignerHost_ComponentRemoved([NotNull] object sender, [NotNull] ComponentEventArgs e)
    {
        if (!(sender is DesignerHost designerHost) || (designerHost.Components == null))
        {
            return;
        }

        // If the removed component (directly or indirectly) affects any other items in the designer host, reset reference properties

        if (e.Component == null)
            return;

        // Reference equality makes the lookup match this exact component object even if its type
        // overrides Equals.
        var removedObjects = new Dictionary<object, object>(ReferenceEqualityComparer<object>.Instance) { { e.Component, null } };
        foreach (object obj in designerHost.Components)
        {
            // Do not adjust IObjectReferences themselves - the ObjectReferenceConverter takes care of that.
            if (!(obj is INamedReference))
                obj.AdjustObject(PropertyBehaviors.ResetReference, null, removedObjects);
        }

    }

    [UsedImplicitly]
    private void ObjectInvariant()
    {
    }

    /// <summary>
    /// Field initializers run before the constructor body, so the template lookup can already use
    /// this resource set.
    /// </summary>
    [NotNull]
    private readonly EditorResources _editorResources = new EditorResources();
}

}
