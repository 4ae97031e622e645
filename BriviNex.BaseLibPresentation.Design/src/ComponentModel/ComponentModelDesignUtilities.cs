/*
 * Design-time helpers that read and write component extensions through the WPF designer's
 * model-item tree, using two storage layouts. A WPF FrameworkElement keeps its extensions in the
 * Live.Extensions attached property, whose value is a holder object with an inner "Extensions"
 * collection. A named WinForms IComponent keeps them in the "Extensions" collection of the
 * ComponentBag attached to the root item through Live.ComponentBag, shared by all components, so
 * entries there name their extendee. GetExtensionsModelProperty picks the layout,
 * GetExtensionsModelItemCollection materializes the collection, and the SaveSetExtendedProperty
 * and Save...Extensions methods replace matching entries and clear the property once its
 * collection ends up empty. The remaining helpers convert references through reflection, choose
 * property editors from EditorAttribute data, and read extender-provided values through the
 * provider's Get/Set methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms.Design;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using JetBrains.Annotations;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.Design.Customizable;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Design-time-only utilities for the component model.
    /// </summary>
    internal static class ComponentModelDesignUtilities
    {
        /// <summary>
        /// Returns the given item if it represents a object that can be extended by a component extension.
        /// </summary>
        /// <param name="modelItem">The model item to check.</param>
        /// <returns>The <see cref="ModelItem"/> if it is a component, otherwise <c>null</c>.</returns>
        /// <remarks>
        /// In case of WPF elements, that will be always the given model item itself, whether or not it has a name;
        /// in case of WinForms components, it will only return the given model item if the model item has a name.
        /// </remarks>
        [CanBeNull]
        public static object AsExtendee([CanBeNull] this ModelItem modelItem)
        {
            // A null model item gives a null instance here, which matches no case and ends in the
            // final null return.
            object instance = modelItem?.GetCurrentValue();

            switch (instance)
            {
                // FrameworkElement is tested first, so a value that is both an element and an
                // IComponent is handled as a WPF element and needs no name.
                case FrameworkElement _:
                    // WPF: An element can always be an extendee.
                    return instance;

                case IComponent _:
                    // WinForms: A model item is an extendee only if it has a name.
                    if (!String.IsNullOrEmpty(modelItem.Name))
                        return instance;
                    // An unnamed component leaves the switch and reaches the null return instead
                    // of being an extendee.
                    break;
            }

            return null;
        }

        /// <summary>
        /// Finds the model property that stores extensions for the extendee and reports through the
        /// out values how GetExtensionsModelItemCollection must reach the collection. For an
        /// element these are the attached property, the inner name "Extensions" and no extendee
        /// name. For a component they are the root bag's "Extensions" property, the component's
        /// name and a null inner name, meaning the property is itself the collection. Throws for an
        /// unnamed component, a missing root, or any other kind of value.
        /// </summary>
        [NotNull]
        public static ModelProperty GetExtensionsModelProperty([NotNull] ModelItem extendeeModelItem,
            [CanBeNull] out string extendeeNameIfComponent, [CanBeNull] out string extensionsPropertyName)
        {
            object instance = extendeeModelItem.GetCurrentValue();
            switch (instance)
            {
                case FrameworkElement _:
                    // WPF: Attached property is used.
                    extendeeNameIfComponent = null;
                    extensionsPropertyName = "Extensions";
                    return GetElementExtensionsModelProperty(extendeeModelItem);

                case IComponent _:
                    // WinForms: Name must be used.
                    string instanceName = extendeeModelItem.Name;
                    // Model item must have a name.
                    if (string.IsNullOrEmpty(instanceName))
                        throw new InvalidOperationException(
                            string.Format(CultureInfo.CurrentCulture,
                                Resource1.ExtendeeMustHaveNameTextFormat, instance));
                    // That name has to be registered.
                    Debug.Assert(extendeeModelItem.Root != null);
                    // Debug.Assert only acts in debug builds, so the root check is repeated here
                    // to throw in release builds too.
                    if (extendeeModelItem.Root == null)
                        throw new InvalidOperationException(Resource1.RootElementNotFoundText);
                    extendeeNameIfComponent = instanceName;
                    // The returned ComponentBag is not needed, only the out property; a missing
                    // bag surfaces as the exception from GetExtensionsModelPropertyNotNull.
                    GetRootComponentBag(extendeeModelItem.Root, out ModelProperty rootComponentBagProperty);
                    ModelProperty extensionsModelProperty =
                        GetExtensionsModelPropertyNotNull(rootComponentBagProperty);
                    extensionsPropertyName = null;
                    return extensionsModelProperty;
            }

            // Reached for a null current value or for any type that is neither an element nor a
            // component.
            throw new InvalidOperationException(
                string.Format(CultureInfo.CurrentCulture,
                    Resource1.ModelItemCannotBeAsExtendeeTextFormat, extendeeModelItem));
        }

        /// <summary>
        /// Looks up the "Extensions" sub-property of a component bag property's value. A null at
        /// any step (no property, no value, no property list) ends in an exception rather than a
        /// null result.
        /// </summary>
        [NotNull]
        public static ModelProperty GetExtensionsModelPropertyNotNull([CanBeNull] this ModelProperty componentBagProperty)
        {
            ModelProperty extensionsModelProperty = componentBagProperty?.Value?.Properties?.Find("Extensions");
            if (extensionsModelProperty == null)
                throw new InvalidOperationException(Resource1.ComponentBagExtensionsPropertyNotFoundText);
            return extensionsModelProperty;
        }

        /// <summary>
        /// Resolves the collection that stores extensions under a property and creates the holder
        /// object when the property is unset. When extensionsPropertyName is given (element
        /// layout), the property's value is a holder and the collection is its named sub-property.
        /// When it is null (bag layout), the property itself is the collection.
        /// </summary>
        [NotNull]
        public static ModelItemCollection GetExtensionsModelItemCollection(
            [NotNull] ModelProperty elementExtensionsModelProperty, [CanBeNull] string extensionsPropertyName)
        {
            ModelItem elementExtensionsModelItem;
            object elementExtensions = elementExtensionsModelProperty.Value?.GetCurrentValue();
            if (elementExtensions == null)
            {
                Type type = elementExtensionsModelProperty.PropertyType;
                // An unset property gets a new instance of its declared type from the
                // parameterless constructor, so the returned collection is live in the model. If
                // the type is unknown nothing is created, and in the named case the lookup below
                // then finds nothing and throws.
                elementExtensionsModelItem = type != null
                    ? elementExtensionsModelProperty.SetValue(Activator.CreateInstance(type))
                    : null;
            }
            else
                elementExtensionsModelItem = elementExtensionsModelProperty.Value;

            ModelItemCollection extensionsCollection;
            if (extensionsPropertyName != null)
                extensionsCollection = elementExtensionsModelItem?.Properties
                    ?.Find(extensionsPropertyName)?
                    .Collection;
            else
                extensionsCollection = elementExtensionsModelProperty.Collection;
            if (extensionsCollection == null)
                throw new InvalidOperationException(Resource1.ExtensionsCollectionNotFoundText);
            return extensionsCollection;
        }

        /// <summary>
        /// Replaces or removes one SetExtendedProperty entry under the given property, then clears
        /// the property when no entries remain. A null extensionsPropertyName selects the bag
        /// layout, where entries for different extendees share one collection, so the extendee also
        /// takes part in matching.
        /// </summary>
        public static void SaveSetExtendedProperty([NotNull] this ModelProperty extensionsModelProperty,
            [NotNull] SetExtendedProperty setExtendedProperty, [CanBeNull] IPresentationContext presentationContext,
            [CanBeNull] string extensionsPropertyName = null)
        {
            ModelItemCollection elementExtensionsCollection =
                GetExtensionsModelItemCollection(extensionsModelProperty, extensionsPropertyName);
            SaveSetExtendedProperty(elementExtensionsCollection, setExtendedProperty, presentationContext, extensionsPropertyName == null);
            // Clearing here also undoes a holder that GetExtensionsModelItemCollection may have
            // just created when nothing ends up stored.
            if (!elementExtensionsCollection.Any())
                extensionsModelProperty.ClearValue();
        }

        /// <summary>
        /// Removes the first entry that matches on property name, provider name and, when
        /// compareExtendee is set, extendee name, then adds the new entry only if it should be
        /// serialized. A value that no longer needs saving therefore ends as a plain removal.
        /// Example: an existing entry for "ToolTip" with provider "toolTip1" is replaced, while one
        /// with provider "toolTip2" is kept.
        /// </summary>
        public static void SaveSetExtendedProperty([NotNull] ModelItemCollection extensionsModelItemCollection,
            [NotNull] SetExtendedProperty setExtendedProperty, [CanBeNull] IPresentationContext presentationContext,
            bool compareExtendee)
        {
            // At first, we need to find a conflict: Just an event/property/provider/[extendee] match.
            // Let's find a matching item.
            ModelItem matchingElementExtensionItem = null;
            // Providers and extendees are matched by the name GetObjectName gives them, not by
            // object identity.
            string providerName = PresentationComponentModelUtilities.GetObjectName(setExtendedProperty.Provider);
            string extendeeName = compareExtendee
                ? PresentationComponentModelUtilities.GetObjectName(setExtendedProperty.Extendee) : null;
            foreach (ModelItem elementExtensionItem in extensionsModelItemCollection)
            {
                if (elementExtensionItem?.GetCurrentValue() is SetExtendedProperty elementExtension)
                {
                    if (String.Equals(elementExtension.PropertyName, setExtendedProperty.PropertyName))
                    {
                        if (!compareExtendee ||
                            String.Equals(extendeeName, PresentationComponentModelUtilities.GetObjectName(elementExtension.Extendee)))
                        {
                            // A stored entry with no provider matches only when the new entry's
                            // provider has no name either, that is a null or empty name.
                            if (elementExtension.Provider == null)
                            {
                                // ReSharper disable once ConvertIfStatementToSwitchStatement
                                if (!String.IsNullOrEmpty(providerName))
                                    continue;
                            }
                            else
                            {
                                if (!String.Equals(providerName, PresentationComponentModelUtilities.GetObjectName(elementExtension.Provider)))
                                    continue;
                            }
                            // The loop breaks on its first match, so at most one entry is removed
                            // per call; a second matching entry in the collection would stay.
                            Debug.Assert(matchingElementExtensionItem == null);
                            matchingElementExtensionItem = elementExtensionItem;
                            break;
                        }
                    }
                }
            }

            {
                // If we found, let's remove it.
                if (matchingElementExtensionItem != null)
                {
                    // The removal comes before the add, so the new entry does not end up next to
                    // the old one.
                    extensionsModelItemCollection.Remove(matchingElementExtensionItem);
                    // No other items can have matching event/property/provider/[extendee]
                }
            }

            // ... regardless whether we found it or not, now just try to save the new object.
            if (setExtendedProperty.ShouldSerialize())
                SaveValue(extensionsModelItemCollection, setExtendedProperty, null, presentationContext);
        }


        /// <summary>
        /// Writes one SetExtendedProperty into a WPF element's Live.Extensions holder, replacing
        /// any entry for the same property and provider whatever its extendee.
        /// </summary>
        public static void SaveSetElementExtendedProperty([NotNull] this ModelItem elementModelItem,
            [NotNull] SetExtendedProperty setExtendedProperty, [CanBeNull] IPresentationContext presentationContext)
        {
            SaveSetExtendedProperty(GetElementExtensionsModelProperty(elementModelItem),
                setExtendedProperty, presentationContext, "Extensions");
        }

        [NotNull]
        public static ModelProperty GetElementExtensionsModelProperty([NotNull] ModelItem elementModelItem)
        {
            // The attached property is found by its owner type and the registered name of
            // Live.ExtensionsProperty.
            var extensionsPropertyIdentifier = new PropertyIdentifier(typeof(Live),
                Live.ExtensionsProperty.Name);
            ModelProperty extensionsModelProperty = elementModelItem.Properties?.Find(extensionsPropertyIdentifier);
            if (extensionsModelProperty == null)
                throw new InvalidOperationException(Resource1.LiveExtensionsAttachedPropertyNotFoundText);
            return extensionsModelProperty;
        }

        /// <summary>
        /// Applies a value edited for one extended property to the SetExtendedProperty that owns
        /// it, then saves that entry into its extendee's extensions. The SetExtendedProperty's
        /// model item must have the extendee's model item as its parent.
        /// </summary>
        public static void SaveExtendedModelProperty([NotNull] ExtendedModelProperty valueExtendedModelProperty,
            [CanBeNull] object value)
        {
            // Value
            ModelItem setExtendedPropertyModelItem = valueExtendedModelProperty.Parent;
            var setExtendedProperty = setExtendedPropertyModelItem?.GetCurrentValue() as SetExtendedProperty;
            if (setExtendedProperty == null)
                throw new InvalidOperationException(Resource1.SetExtendedPropertyIsUnknownText);
            // The value is set on the live object before saving, so the saved entry carries it and
            // ShouldSerialize judges the new value.
            setExtendedProperty.Value = value;

            // Save
            ModelItem elementModelItem = setExtendedPropertyModelItem.Parent;
            if (elementModelItem == null)
                throw new InvalidOperationException(Resource1.SetExtendedPropertyHaveNoParentText);
            ModelProperty extensionsModelProperty =
                GetExtensionsModelProperty(elementModelItem,
                    out string extendeeNameIfComponent, out string extensionsPropertyName);
            // For a component the entry goes into the shared root bag, so it is given a
            // NamedReference to its extendee; the null name passed on selects the bag layout and
            // extendee matching.
            if (extendeeNameIfComponent != null)
            {
                setExtendedProperty.Extendee = new NamedReference(extendeeNameIfComponent);
                SaveSetExtendedProperty(extensionsModelProperty,
                    setExtendedProperty, null, null);
                return;
            }

            // For an element the name "Extensions" selects the holder's inner collection, and
            // matching ignores the extendee.
            SaveSetExtendedProperty(extensionsModelProperty,
                setExtendedProperty, null, extensionsPropertyName);
        }

        /// <summary>
        /// Replaces the whole extension list of a bag-style property, where the property is the
        /// collection. Null or empty input clears the property if it is set. Each entry is adjusted
        /// before saving; SetExtendedProperty entries go through the matching save, so duplicates
        /// collapse to the last one and entries that should not be serialized are dropped, while
        /// other extensions are added as returned.
        /// </summary>
        public static void SaveComponentExtensions([NotNull] this ModelProperty extensionsModelProperty,
            [CanBeNull] IEnumerable<ComponentExtension> extensions)
        {
            var extensionsArray = extensions?.ToArray();
            if ((extensionsArray == null) || (!extensionsArray.Any()))
            {
                if (extensionsModelProperty.IsSet)
                    extensionsModelProperty.ClearValue();
                return;
            }

            ModelItemCollection extensionsModelItemCollection = GetExtensionsModelItemCollection(extensionsModelProperty, null);
            // Clearing first makes the stored collection reflect only the supplied list.
            extensionsModelItemCollection.Clear();
            foreach (ComponentExtension extension in extensionsArray)
            {
                if (extension == null)
                    continue;
                ComponentExtension adjustedExtension = AdjustmentDesignUtilities.AdjustExtensionBeforeSave(extension, true);
                if (adjustedExtension is SetExtendedProperty setExtendedProperty)
                    SaveSetExtendedProperty(extensionsModelItemCollection, setExtendedProperty, null, true);
                else
                    extensionsModelItemCollection.Add(adjustedExtension);
            }
            // Every entry may have been skipped or left unserialized, leaving an empty collection
            // that is removed here.
            if (!extensionsModelItemCollection.Any())
                extensionsModelProperty.ClearValue();
        }

        /// <summary>
        /// Element counterpart of SaveComponentExtensions: the attached property's holder is used,
        /// extensions that are not IElementExtension after adjustment are dropped, and
        /// SetExtendedProperty entries are matched without the extendee.
        /// </summary>
        public static void SaveElementExtensions([NotNull] this ModelItem elementModelItem,
            [CanBeNull] IEnumerable<ComponentExtension> extensions)
        {
            // The property is looked up before the empty check, so a missing attached property
            // throws even when there is nothing to save.
            ModelProperty extensionsModelProperty = GetElementExtensionsModelProperty(elementModelItem);
            var extensionsArray = extensions?.ToArray();
            if ((extensionsArray == null) || (!extensionsArray.Any()))
            {
                if (extensionsModelProperty.IsSet)
                    extensionsModelProperty.ClearValue();
                return;
            }
            ModelItemCollection extensionsModelItemCollection =
                GetExtensionsModelItemCollection(extensionsModelProperty, "Extensions");
            extensionsModelItemCollection.Clear();
            foreach (ComponentExtension extension in extensionsArray)
            {
                if (extension == null)
                    continue;
                if (AdjustmentDesignUtilities.AdjustExtensionBeforeSave(extension, false) is IElementExtension elementExtension)
                {
                    if (elementExtension is SetExtendedProperty setExtendedProperty)
                        SaveSetExtendedProperty(extensionsModelItemCollection, setExtendedProperty, null, false);
                    else
                        extensionsModelItemCollection.Add(elementExtension);
                }
            }
            if (!extensionsModelItemCollection.Any())
                extensionsModelProperty.ClearValue();
        }

        /// <summary>
        /// Finds the ComponentBag attached through Live.ComponentBag to the root of the item's
        /// tree. The out property can be found while its value is unset, in which case the bag is
        /// null; a null at any earlier step leaves both null.
        /// </summary>
        [CanBeNull]
        public static ComponentBag GetRootComponentBag([CanBeNull] ModelItem modelItem,
            [CanBeNull] out ModelProperty componentBagProperty)
        {
            var componentBagPropertyIdentifier = new PropertyIdentifier(typeof(Live),
                Live.ComponentBagProperty.Name);
            componentBagProperty = modelItem?.Root?.Properties?.Find(componentBagPropertyIdentifier);
            return componentBagProperty?.Value?.GetCurrentValue() as ComponentBag;
        }

        /// <summary>
        /// Returns the parent item's "Extensions" property next to the given property, or null when
        /// its declared type fails the IsSameOrSubclassOf check against
        /// Collection&lt;ComponentExtension&gt;; a property with no known type is kept.
        /// </summary>
        [CanBeNull]
        public static ModelProperty GetExtensionsModelProperty([NotNull] this ModelProperty collectionModelProperty)
        {
            ModelProperty extensionsModelProperty = collectionModelProperty.Parent?.Properties?.Find("Extensions");

            if ((extensionsModelProperty?.PropertyType != null) &&
                (!extensionsModelProperty.PropertyType.IsSameOrSubclassOf(typeof(Collection<ComponentExtension>))))
                extensionsModelProperty = null;

            return extensionsModelProperty;
        }

        /// <summary>
        /// Returns the "Components" sub-property of the root bag, or null when any step along the
        /// way is missing.
        /// </summary>
        [CanBeNull]
        public static ModelProperty GetRootComponentBagComponentsModelProperty([NotNull] ModelItem rootModelItem)
        {
            GetRootComponentBag(rootModelItem, out ModelProperty componentBagProperty);
            return componentBagProperty?.Value?.Properties?.Find("Components");
        }

        /// <summary>
        /// Converts a component reference to another type of reference, preserving the "extendee-ness".
        /// </summary>
        /// <param name="baseType">Base type of return value.</param>
        /// <param name="referenceType">The reference type.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>The reference of the specified type, or <c>null</c>.</returns>
        [CanBeNull]
        public static object ToReference([NotNull] Type baseType, [NotNull] Type referenceType, [NotNull] object value)
        {
            // ToReferenceInternal does the conversion; its result, possibly null, is then passed
            // with baseType to ConvertToObjectWithReferenceSite.
            return PresentationAdjustmentUtilities.ConvertToObjectWithReferenceSite(baseType,
                ToReferenceInternal(referenceType, value));
        }

        /// <summary>
        /// Chooses a WPF property value editor from a property's attributes, comparing editor base
        /// type names without assembly details. The first EditorAttribute whose base is
        /// PropertyValueEditor decides: its editor type is created, or null is returned if the name
        /// is missing or does not resolve. Otherwise any UITypeEditor attribute yields a new
        /// WpfUITypeEditor, and with neither the result is null.
        /// </summary>
        [CanBeNull]
        public static PropertyValueEditor GetPropertyValueEditor([NotNull] IEnumerable<Attribute> attributes)
        {
            // AllOrToComma cuts assembly details, so "System.Drawing.Design.UITypeEditor,
            // System.Drawing" and the plain full name compare equal.
            string propertyValueEditorFullName = AllOrToComma(typeof(PropertyValueEditor).FullName);
            string uiTypeEditorTypeName = AllOrToComma(typeof(UITypeEditor).FullName);
            EditorAttribute uiTypeEditorAttribute = null;
            foreach (Attribute attribute in attributes)
            {
                if (attribute is EditorAttribute editorAttribute)
                {
                    string editorTypeName = AllOrToComma(editorAttribute.EditorBaseTypeName);
                    if (!String.IsNullOrEmpty(editorTypeName))
                    {
                        if (
                            String.Equals(propertyValueEditorFullName, editorTypeName))
                        {
                            // Found a PropertyValueEditor attribute
                            if (editorAttribute.EditorTypeName != null)
                            {
                                // Type.GetType returns null for a name it cannot resolve, which
                                // leads to the null return below; an instance that is not a
                                // PropertyValueEditor also yields null through the as cast.
                                Type propertyValueEditorType = Type.GetType(editorAttribute.EditorTypeName);
                                if (propertyValueEditorType != null)
                                    return Activator.CreateInstance(propertyValueEditorType) as
                                        PropertyValueEditor;
                            }
                            return null;
                        }
                        // Only the first UITypeEditor attribute is kept, and it counts only if no
                        // PropertyValueEditor attribute occurs anywhere in the list.
                        if ((uiTypeEditorAttribute == null) && (String.Equals(uiTypeEditorTypeName, editorTypeName)))
                            uiTypeEditorAttribute = editorAttribute;
                    }
                }
            }
            if (uiTypeEditorAttribute != null)
                return new WpfUITypeEditor();
            return null;
        }

        /// <summary>
        /// Both SaveValue overloads hand the target's write method to AdjustAndSaveValue, which
        /// adjusts the value before writing; this overload appends to the collection and returns
        /// the new item.
        /// </summary>
        [CanBeNull]
        public static ModelItem SaveValue([NotNull] ModelItemCollection collection, [CanBeNull] object value,
            [CanBeNull] string name, [CanBeNull] IPresentationContext presentationContext)
        {
            return AdjustmentDesignUtilities.AdjustAndSaveValue(collection.Add, value, name, presentationContext);
        }

        [CanBeNull]
        public static ModelItem SaveValue([NotNull] ModelProperty modelProperty, [CanBeNull] object value, [CanBeNull] string name,
            [CanBeNull] IPresentationContext presentationContext)
        {
            // This overload sets the property's value instead of appending.
            return AdjustmentDesignUtilities.AdjustAndSaveValue(modelProperty.SetValue, value, name, presentationContext);
        }

        /// <summary>
        /// Collects the values that the extender providers of its container give a sited component, as
        /// <see cref="SetExtendedProperty"/> entries. For saving, only properties that can be set back and values
        /// that should be serialized are taken.
        /// </summary>
        [NotNull]
        public static IEnumerable<ComponentExtension> GetExtenderExtensions([NotNull] this IComponent component, bool forSaving)
        {
            var result = new List<ComponentExtension>();
            foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(component))
            {
                // Only descriptors carrying ExtenderProvidedPropertyAttribute with both a provider
                // and the provider-side descriptor are extender properties; ordinary properties
                // are skipped.
                var extenderAttribute = propertyDescriptor?.Attributes[typeof(ExtenderProvidedPropertyAttribute)] as ExtenderProvidedPropertyAttribute;
                PropertyDescriptor extenderProperty = extenderAttribute?.ExtenderProperty;
                if (extenderAttribute?.Provider == null || extenderProperty == null)
                    continue;
                // The value is read by calling the provider's GetX method found through
                // reflection, not through the descriptor; for saving, a matching SetX must also
                // exist so the value can be applied back.
                MethodInfo getter = GetExtendedPropertyGetter(extenderProperty, component.GetType());
                if (getter == null || (forSaving && GetExtendedPropertySetter(extenderProperty, component.GetType()) == null))
                    continue;
                // The component is the only argument to the provider's getter; an exception thrown
                // by the getter propagates wrapped in TargetInvocationException.
                var setExtendedProperty = new SetExtendedProperty
                {
                    Provider = extenderAttribute.Provider,
                    Extendee = component,
                    PropertyName = extenderProperty.Name,
                    Value = getter.Invoke(extenderAttribute.Provider, new object[] { component }),
                };
                // When not saving, every found value is returned, including ones ShouldSerialize
                // would reject.
                if (!forSaving || setExtendedProperty.ShouldSerialize())
                    result.Add(setExtendedProperty);
            }
            return result;
        }

        /// <summary>
        /// Merges attributes into the list, skipping nulls and any attribute whose TypeId is
        /// already present. An EditorAttribute is also skipped when an existing one has the same
        /// EditorBaseTypeName, so entries already in the list always win over new ones.
        /// </summary>
        private static void AddAttributes([NotNull] this List<Attribute> attributes, [NotNull] IEnumerable<Attribute> attributesToAdd)
        {
            foreach (Attribute attributeToAdd in attributesToAdd)
            {
                if (attributeToAdd == null)
                    continue;
                EditorAttribute editorAttributeToAdd = attributeToAdd as EditorAttribute;
                // Look through attributes to see if the specified attribute is already there
                bool found = false;
                foreach (Attribute attribute in attributes)
                {
                    if (attribute == null)
                        continue;
                    if (attribute.TypeId == attributeToAdd.TypeId)
                    {
                        found = true;
                        break;
                    }
                    if (editorAttributeToAdd != null)
                    {
                        var editorAttribute = attribute as EditorAttribute;
                        if (editorAttribute != null)
                        {
                            if (String.Equals(editorAttributeToAdd.EditorBaseTypeName,
                                editorAttribute.EditorBaseTypeName))
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                }
                if (!found)
                    attributes.Add(attributeToAdd);
            }
        }

        /// <summary>
        /// Returns the part before the first comma, so "A.B, Asm" gives "A.B"; a string without a
        /// comma is returned whole, and null stays null.
        /// </summary>
        [CanBeNull]
        private static string AllOrToComma([CanBeNull] string value)
        {
            if (value == null)
                return null;
            int commaPosition = value.IndexOf(',');
            if (commaPosition < 0)
                return value;
            return value.Substring(0, commaPosition);
        }

        // Converts a component reference to another type of reference, preserving the "extendee-ness".
        [CanBeNull]
        private static object ToReferenceInternal([NotNull] Type referenceType, [NotNull] object value)
        {
            // Constructors of the reference type are tried in a fixed order and the first one
            // found is used: (INamedReference), then (string, object), then one taking the value's
            // runtime type, then (string), then (object). Null is returned when none exists.
            var namedReference = value as INamedReference;
            if (namedReference != null)
            {
                // There is a constructor with a named reference as an argument - find and use that.
                ConstructorInfo referenceConstructor = referenceType.GetConstructor(new Type[]
                    { typeof(INamedReference) });
                if (referenceConstructor != null)
                    return referenceConstructor.Invoke(new object[] { namedReference });
            }

            // There is a constructor accepting a name and an object as arguments - find and use that.
            {
                ConstructorInfo referenceConstructor =
                    referenceType.GetConstructor(new Type[] { typeof(string), typeof(object) });
                if (referenceConstructor != null)
                {
                    // A named reference is unwrapped into its name and current target, so the new
                    // reference names the same object under the same name.
                    if (namedReference != null)
                        return referenceConstructor.Invoke(new object[]
                            { namedReference.GetReferenceName(), namedReference.GetCurrentReference() });
                    // A plain object is named by GetObjectName, with the empty string as a
                    // fallback when it has no name.
                    return referenceConstructor.Invoke(new object[]
                        { PresentationComponentModelUtilities.GetObjectName(value) ?? "", value });
                }
            }

            // There is a constructor with an object of the same type as the value as an argument - find and use that
            {
                // Tried before the name-only and object-only forms, so a constructor taking the
                // value's own type is preferred to them.
                ConstructorInfo referenceConstructor = referenceType.GetConstructor(new Type[] { value.GetType() });
                if (referenceConstructor != null)
                    return referenceConstructor.Invoke(new object[] { value });
            }

            // There is a constructor with a name as an argument - find and use that.
            {
                ConstructorInfo referenceConstructor = referenceType.GetConstructor(new Type[] { typeof(string) });
                if (referenceConstructor != null)
                    return referenceConstructor.Invoke(new object[] {
                        PresentationComponentModelUtilities.GetObjectName(value) ?? "" });
            }

            // There is a constructor with an object as an argument - find and use that.
            {
                ConstructorInfo referenceConstructor = referenceType.GetConstructor(new Type[] { typeof(object) });
                if (referenceConstructor != null)
                    return referenceConstructor.Invoke(new object[] { value });
            }

            // Nothing of the above - just return null
            return null;
        }

        /// <summary>
        /// Finds the provider's GetX method for extender property X: one parameter that accepts the
        /// extendee type and a return type equal to the property type. The first method matching
        /// name and parameter is taken; if its return type differs, null is returned without trying
        /// other overloads.
        /// </summary>
        [CanBeNull]
        private static MethodInfo GetExtendedPropertyGetter([NotNull] PropertyDescriptor propertyDescriptor,
            [NotNull] Type extendeeType)
        {
            // GetMethods returns public methods only, so non-public GetX methods are never found.
            MethodInfo[] methods = propertyDescriptor.ComponentType?.GetMethods();
            if (methods == null)
                return null;

            MethodInfo getMethod = null;

            // For example, a property named ToolTip makes the search look for GetToolTip.
            string getMethodName = "Get" + propertyDescriptor.Name;
            foreach (MethodInfo methodInfo in methods)
            {
                if (methodInfo == null)
                    continue;
                // Must match method name
                if (!String.Equals(methodInfo.Name, getMethodName))
                    continue;
                // Just one parameter
                if (methodInfo.GetMethodParameterCount() != 1)
                    continue;
                Type parameterType = methodInfo.GetParameterType(0);
                if (parameterType == null)
                    continue;
                // Parameter type can accept extendeeType
                if (!parameterType.IsAssignableFrom(extendeeType))
                    continue;
                getMethod = methodInfo;
                break;
            }
            // Property value type must comply with method's return type
            if (getMethod != null && getMethod.ReturnType == propertyDescriptor.PropertyType)
                return getMethod;

            return null;
        }

        /// <summary>
        /// Finds SetX with exactly two parameters, the first accepting the extendee type and the
        /// second accepting the property type; the return type is not checked and the first match
        /// is returned.
        /// </summary>
        [CanBeNull]
        private static MethodInfo GetExtendedPropertySetter([NotNull] PropertyDescriptor propertyDescriptor,
            [NotNull] Type extendeeType)
        {
            MethodInfo[] methods = propertyDescriptor.ComponentType?.GetMethods();
            if (methods == null)
                return null;

            // Without a property type the second parameter cannot be checked, so no setter is
            // reported.
            if (propertyDescriptor.PropertyType == null)
                return null;

            MethodInfo setMethod = null;

            string setMethodName = "Set" + propertyDescriptor.Name;
            foreach (MethodInfo methodInfo in methods)
            {
                if (methodInfo == null)
                    continue;
                // Must match method name
                if (!String.Equals(methodInfo.Name, setMethodName))
                    continue;
                // Exactly two parameters
                if (methodInfo.GetMethodParameterCount() != 2)
                    continue;
                Type parameter0Type = methodInfo.GetParameterType(0);
                if (parameter0Type == null)
                    continue;
                // First parameter type can accept extendee type
                if (!parameter0Type.IsAssignableFrom(extendeeType))
                    continue;
                Type parameter1Type = methodInfo.GetParameterType(1);
                if (parameter1Type == null)
                    continue;
                // Second parameter type can accept PropertyDescriptor.PropertyType
                if (!parameter1Type.IsAssignableFrom(propertyDescriptor.PropertyType))
                    continue;
                setMethod = methodInfo;
                break;
            }
            return setMethod;
        }
    }
}
