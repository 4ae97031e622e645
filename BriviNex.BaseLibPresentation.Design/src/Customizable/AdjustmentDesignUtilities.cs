using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using JetBrains.Annotations;

using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Utilities;

namespace BriviNex.BaseLib.Presentation.Design.Customizable
{
#pragma warning disable CA1506 // Avoid excessive class coupling
////////////////////////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Adjustment tools for use in <see cref="DefaultPresentationContext" />.
/// </summary>
////////////////////////////////////////////////////////////////////////////////////////////////////

internal static class AdjustmentDesignUtilities
{
    /// <summary>
    /// Steps run in order: adjust with the before-save mask, collect after-save actions, save, run
    /// the actions, set the name, then save component names. A null value still reaches saveFunc.
    /// If saveFunc returns null, the actions, naming and name saving are all skipped.
    /// </summary>
    [CanBeNull]
    public static ModelItem AdjustAndSaveValue([NotNull] Func<object, ModelItem> saveFunc, [CanBeNull] object value,
        [CanBeNull] string name, [CanBeNull] IPresentationContext presentationContext)
    {
        // Adjusting first means the BeforeSave calls inside GetAfterSaveActions see the adjusted
        // value.
        PresentationAdjustmentUtilities.AdjustObject(value, PropertyBehaviors.BeforeSaveMask, presentationContext, null);

        // Get "before save" actions for later; they are "after save" action.
        var afterSaveActions = GetAfterSaveActions(value);

        // Save the value into the model item
        var modelItem = saveFunc(value);
        if (modelItem != null)
        {
            // The actions run before the name is assigned, so they see the name the model item had
            // straight after saving.
            if (afterSaveActions != null) DoAfterSaveActions(afterSaveActions, modelItem, value, presentationContext);

            // A null name leaves whatever name saving or the actions gave the model item.
            if (name != null) modelItem.Name = name;
        }

        AdjustAfterSave(modelItem, value);
        return modelItem;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Calls specific presentation adjustment objects and ask for an after-save action.
    /// </summary>
    /// <param name="value">
    /// The value that is to be saved.
    /// </param>
    /// <returns>
    /// null if it fails.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public static IEnumerable<IAfterSaveAdjustment> GetAfterSaveActions([CanBeNull] object value)
    {
        // Returns null rather than an empty list when nothing applies, so callers can skip the
        // work with a null check.
        if (value == null)
            return null;

        var list = new List<IAfterSaveAdjustment>();
        // Order follows the enumeration of SpecialAdjustments. BeforeSave is called here, so its
        // side effects happen while the actions are collected, before the value is saved.
        foreach (var pair in PresentationAdjustment.SpecialAdjustments)
        {
            if (pair.Key.IsInstanceOfType(value))
            {
                var afterSaveAdjustment = (pair.Value as IBeforeSaveAdjustment)?.BeforeSave(value);
                if (afterSaveAdjustment != null)
                    list.Add(afterSaveAdjustment);
            }
        }

        if (!list.Any())
            return null;

        return list;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adjust the object value just before a clone is made.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void AdjustBeforeClonesAdjustment([CanBeNull] object value, [NotNull] Dictionary<object, object> clones)
    {
        if (value == null)
            return;

        foreach (var pair in PresentationAdjustment.SpecialAdjustments)
        {
            // IsInstanceOfType also matches base types and interfaces, so several registered
            // adjustments can apply to one value.
            if (pair.Key.IsInstanceOfType(value))
            {
                (pair.Value as IBeforeClonesAdjustment)?.BeforeClonesAdjustment(value, clones);
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adjusts the extension before saving.
    /// </summary>
    /// <returns>
    /// An <see cref="ComponentExtension"/>.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [CanBeNull]
    public static ComponentExtension AdjustExtensionBeforeSave([CanBeNull] ComponentExtension componentExtension, bool setExtendee)
    {
        // Allow only some types of component extensions
        if (!(componentExtension is SetExtendedProperty setExtendedPropertyComponentExtension))
            return componentExtension;
        // Matching uses the type that declares the extended property, with IsAssignableFrom, so
        // adjustments registered for base types apply too. An extension without a descriptor or
        // component type comes back unchanged.
        var componentType = setExtendedPropertyComponentExtension.PropertyDescriptor?.ComponentType;
        if (componentType == null)
            return componentExtension;

        // Adjustments are chained: each one receives the previous result, so any of them may
        // replace the extension outright.
        var result = componentExtension;
        foreach (var pair in PresentationAdjustment.SpecialAdjustments)
        {
            if (pair.Key.IsAssignableFrom(componentType))
            {
                // ReSharper disable once InvertIf
                if (pair.Value is IBeforeSaveExtensionAdjustment extensionAdjustment)
                {
                    result = extensionAdjustment.AdjustExtensionBeforeSave(result, setExtendee);
                }
            }
        }

        return result;
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Do the after-save actions.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void DoAfterSaveActions([NotNull] IEnumerable<IAfterSaveAdjustment> actions, [NotNull] ModelItem modelItem,
        [CanBeNull] object value, [CanBeNull] IPresentationContext presentationContext)
    {
        // Do the actions
        foreach (var action in actions)
        {
            // Actions run in sequence order. An exception stops the remaining actions.
            action.AfterSave(modelItem, value, presentationContext);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adjusts the object value after the model item has been saved.
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void AdjustAfterSave([CanBeNull] ModelItem modelItem, [CanBeNull] object value)
    {
        if ((modelItem != null) && (value != null))
        {
            SaveNames(modelItem, value);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adjusts properties with <see cref="PropertyBehaviors.SaveName" /> or <see cref="PropertyBehaviors.Tracked" />.
    /// </summary>
    /// <param name="modelItem">
    /// The model item.
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void SaveNames([NotNull] ModelItem modelItem, [NotNull] object value)
    {
        // Only adjustments flagged SaveName or Tracked do anything here. SaveName copies site
        // names, and Tracked recurses into the property's contents.
        var adjustments = PresentationAdjustment.GetAdjustments(value.GetType(), true);

        // Save names
        foreach (var adjustment in adjustments)
        {
            var behaviors = adjustment.Behaviors;
            if (behaviors != 0)
            {
                if ((behaviors & PropertyBehaviors.SaveName) != 0 || (behaviors & PropertyBehaviors.Tracked) != 0)
                {
                    SaveNames(modelItem, value, adjustment.Name, (behaviors & PropertyBehaviors.SaveName) != 0,
                        (behaviors & PropertyBehaviors.Tracked) != 0);
                }
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Saves names of components contained in a property.
    /// </summary>
    /// <param name="modelItem">
    /// The model item.
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="propertyName">
    /// Name of the property.
    /// </param>
    /// <param name="setNames">
    /// true to set names.
    /// </param>
    /// <param name="recursive">
    /// true to recursive.
    /// </param>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void SaveNames([NotNull] ModelItem modelItem, [NotNull] object value, [NotNull] string propertyName,
        bool setNames, bool recursive)
    {
        // The property is looked up on the runtime type. If either it or the matching model
        // property is missing, nothing is done.
        var propertyInfo = value.GetType().GetPropertyOnNearestLevel(propertyName);
        if (propertyInfo != null)
        {
            var modelProperty = modelItem.Properties?.Find(propertyName);
            if (modelProperty != null)
            {
                // It is a list
                if (modelProperty.IsCollection)
                {
                    // Get the collection
                    if (propertyInfo.GetValue(value) is IEnumerable values)
                    {
                        var modelItemCount = modelProperty.Collection?.Count ?? 0;
                        // Runtime items are paired with model collection entries by position, and
                        // the loop returns once the model entries run out. Example: 5 items
                        // against 3 model entries update only the first 3.
                        var index = 0;
                        foreach (var item in values)
                        {
                            // Enough values?
                            if (index >= modelItemCount)
                                return;

                            // Update the name and recursed
                            var collectionModelItem = modelProperty.Collection?[index];
                            if (collectionModelItem != null)
                            {
                                // Items that are not sited components get a null name.
                                if (setNames) collectionModelItem.Name = (item as IComponent)?.Site?.Name;
                                // Recursion applies the item's own SaveName and Tracked properties
                                // to its model item. Null items are not recursed into.
                                if (recursive && item != null) SaveNames(collectionModelItem, item);
                            }

                            index++;
                        }
                    }
                }

                // It is a simple object
                else if (!modelProperty.IsDictionary)
                {
                    // Dictionaries are skipped entirely. A single object is paired with the model
                    // property's value.
                    var propertyValue = propertyInfo.GetValue(value);
                    if (propertyValue != null)
                    {
                        var valueModelItem = modelProperty.Value;
                        if (valueModelItem != null)
                        {
                            if (setNames) valueModelItem.Name = (propertyValue as IComponent)?.Site?.Name;
                            if (recursive) SaveNames(valueModelItem, propertyValue);
                        }
                    }
                }
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adjusts model items.
    /// </summary>
    /// <param name="modelItems">
    /// Items to be adjusted.
    /// </param>
    /// <param name="behaviorsMask">
    /// Bit-mask specifying behaviors.
    /// </param>
    /// <param name="presentationContext">
    /// Context of the presentation.
    /// </param>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void AdjustModelItems([NotNull] ModelItemCollection modelItems, PropertyBehaviors behaviorsMask,
        [CanBeNull] IPresentationContext presentationContext)
    {
        // Null model items and items without a current value are skipped. Each adjustment uses the
        // given mask.
        foreach (var modelItem in modelItems)
        {
            if (modelItem != null)
            {
                // Adjust the value
                var value = modelItem.GetCurrentValue();
                if (value != null)
                {
                    PresentationAdjustmentUtilities.AdjustObject(value, behaviorsMask, presentationContext, null);
                }
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Clones all element extensions before edit.
    /// </summary>
    /// <param name="rootModelItem">
    /// The root model item.
    /// </param>
    /// <returns>
    /// Array of associations between (1) the original object (2) pair of element extensions (original and clone).
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [NotNull]
    public static KeyValuePair<object, KeyValuePair<ElementExtensions, ElementExtensions>>[] CloneAllElementExtensionsBeforeEdit(
        [NotNull] ModelItem rootModelItem)
    {
        // Get all model items
        var allModelItems = rootModelItem.GetAllContentedModelItems().ToArray();

        // All extensions
        var extensionsWithCloneResults = new List<KeyValuePair<object, KeyValuePair<ElementExtensions, ElementExtensions>>>();
        // The identifier names the Live.ExtensionsProperty member on the Live type, so only that
        // property is looked up on each item.
        var elementExtensionsPropertyIdentifier =
            new PropertyIdentifier(typeof(Live), Live.ExtensionsProperty.Name);
        foreach (var modelItem in allModelItems)
        {
            // ReSharper disable once UseNullPropagation
            var value = modelItem.GetCurrentValue();
            if (value != null)
            {
                // Only items with a non-null current value and an ElementExtensions are recorded.
                // The key is the runtime object, paired with the original extensions and their
                // TypedClone copy.
                if (modelItem.Properties?.Find(elementExtensionsPropertyIdentifier)?.Value?.GetCurrentValue() is
                    ElementExtensions elementExtensions)
                {
                    var clonedElementExtensions = elementExtensions.TypedClone();
                    extensionsWithCloneResults.Add(new KeyValuePair<object, KeyValuePair<ElementExtensions, ElementExtensions>>(
                        value, new KeyValuePair<ElementExtensions, ElementExtensions>(elementExtensions, clonedElementExtensions)));
                }
            }
        }

        return extensionsWithCloneResults.ToArray();
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adjusts all element extensions clones before edit, detaching them temporarily from their owners.
    /// </summary>
    /// <param name="extensionsWithCloneArray">
    /// Array of associations between (1) the original object (2) pair of element extensions (original and clone).
    /// </param>
    /// <param name="components">
    /// The components.
    /// </param>
    /// <param name="presentationContext">
    /// Context of the presentation.
    /// </param>
    /// <param name="clones">
    /// The clones.
    /// </param>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void AdjustAllClonedElementExtensionsBeforeEdit(
        [NotNull] KeyValuePair<object, KeyValuePair<ElementExtensions, ElementExtensions>>[] extensionsWithCloneArray,
        [CanBeNull] ComponentCollection components, [CanBeNull] IPresentationContext presentationContext,
        [CanBeNull] Dictionary<object, object> clones)
    {
        foreach (var pair in extensionsWithCloneArray)
        {
            var twoExtensions = pair.Value;
            var elementObject = pair.Key;
            // Entries with a null element, or with no component in the collection holding that
            // element, are left untouched.
            if (elementObject != null)
            {
                // Find the external component, for which this is done
                var externalComponent = components?.FindComponentWithElement(elementObject);
                // The clone is detached while the design-time mask is applied, then attached to
                // the component found here. Null clones are skipped.
                if (externalComponent != null)
                {
                    // Detach, adjust, then attach again
                    var clonedElementExtensions = twoExtensions.Value;
                    // ReSharper disable once UseNullPropagation
                    if (clonedElementExtensions != null)
                    {
                        ((IElementExtension)clonedElementExtensions).SetOwner(null, null);

                        // Adjust
                        PresentationAdjustmentUtilities.AdjustObject(clonedElementExtensions,
                            PropertyBehaviors.BeforeRunInDesignTimeMask, presentationContext, clones);

                        ((IElementExtension)clonedElementExtensions).SetOwner(externalComponent, components);
                    }
                }
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Clones extensions.
    /// </summary>
    /// <param name="extensions">
    /// The extensions.
    /// </param>
    /// <returns>
    /// The cloned extensions.
    /// </returns>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    [NotNull]
    public static ComponentExtension[] CloneExtensions([NotNull] ComponentExtensionCollection extensions)
    {
        // Order is preserved. The direct cast throws InvalidCastException if WeakClone returns
        // something that is not a ComponentExtension.
        return extensions.Select(
                extension => (ComponentExtension) ObjectUtilities.WeakClone(extension)
        ).ToArray();
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Adjust the cloned extensions.
    /// </summary>
    /// <param name="extensions">
    /// The extensions.
    /// </param>
    /// <param name="clonedExtensions">
    /// The cloned extensions.
    /// </param>
    /// <param name="presentationContext">
    /// Context of the presentation.
    /// </param>
    /// <param name="clones">
    /// The clones.
    /// </param>
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public static void AdjustClonedExtensions([NotNull] ComponentExtensionCollection extensions, [NotNull] ComponentExtension[] clonedExtensions,
        [CanBeNull] IPresentationContext presentationContext, [CanBeNull] Dictionary<object, object> clones)
    {
        // Each clone is adjusted in place with the design-time mask, and the same clones
        // dictionary is shared across all of them.
        foreach (var clonedExtension in clonedExtensions)
        {
            PresentationAdjustmentUtilities.AdjustObject(clonedExtension, PropertyBehaviors.BeforeRunInDesignTimeMask, presentationContext, clones);
        }
    }
}
#pragma warning restore CA1506 // Avoid excessive class coupling
}
