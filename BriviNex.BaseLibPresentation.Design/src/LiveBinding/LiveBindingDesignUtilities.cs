/*
 * Static design-time helpers for live binding over the designer's model tree. Some helpers read
 * the root component bag and existing extended-property entries: they find the binding extenders
 * and point binders that apply to an extendee, group bindings by target object, and check whether
 * an extendee already has bindings from a named provider. Others write a SetBindingBag back into
 * the model. SaveSetBindingBag chooses the path from the extendee's runtime type. A
 * FrameworkElement gets the bag stored on its own model item. An IComponent gets it stored under
 * the root component bag's Extensions property, keyed by the component's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Model;
using BriviNex.BaseLib.Collections.Generic;
using BriviNex.BaseLib.Collections.Generic.Extensions;
using BriviNex.BaseLib.ComponentModel;
using BriviNex.BaseLib.ComponentModel.Internal;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Extensions;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Presentation.LiveBinding;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    /// <summary>
    /// Utility methods for live binding at design time.
    /// </summary>
    internal static class LiveBindingDesignUtilities
    {
        #region Public methods

        /// <summary>
        /// Makes two passes over the root bag's components. The first collects the names of
        /// BindingExtender instances whose CanExtend accepts the extendee. The second keeps only
        /// the PointBinder components whose BindingExtender name is in that first list, so the
        /// passes must stay in this order. Example: extender A accepts the extendee, extender B
        /// does not, P1 uses A and P2 uses B; the result is extenders [A] and binders [P1].
        /// </summary>
        public static void GetPointBinderAndBindingExtenderNames([CanBeNull] ModelItem anyModelItem,
            [CanBeNull] object extendee, [NotNull] out IEnumerable<string> bindingExtenderNames, [NotNull] out IEnumerable<string> pointBinderNames)
        {
            // We do not trust the merged catalogs, particularly when the same library is a part of different extensions.
            // Use the root bag instead.

            // Note that ModelService.Find<T> does not work while a document is being loaded (and there is no way
            // to find out that this is the case. Will thus have to process the elements one-by-one.

            var bindingExtenderNameList = new List<string>();
            var pointBinderNameList = new List<string>();

            // With a null extendee, both outputs are empty lists, never null.
            if (extendee != null)
            {
                // The "Components" property of the root's component bag; none without a bag.
                var componentCollection = ComponentModelDesignUtilities.GetRootComponentBagComponentsModelProperty(anyModelItem);
                // A root without a component bag, or a bag without a Components collection, also
                // yields empty lists.
                if (componentCollection?.Collection != null)
                {
                    foreach (var componentModelItem in componentCollection.Collection)
                    {
                        if (componentModelItem != null)
                        {
                            // GetCurrentValue gives the live instance behind the model item;
                            // components with an empty model name are skipped even if they can
                            // extend.
                            if (componentModelItem.GetCurrentValue() is BindingExtender bindingExtender &&
                                bindingExtender.CanExtend(extendee))
                            {
                                var name = componentModelItem.Name;
                                if (!string.IsNullOrEmpty(name))
                                {
                                    bindingExtenderNameList.Add(name);
                                }
                            }
                        }
                    }
                }

                // The second pass depends on bindingExtenderNameList being complete from the first
                // pass.
                if (componentCollection?.Collection != null)
                {
                    foreach (var componentModelItem in componentCollection.Collection)
                    {
                        if (componentModelItem != null)
                        {
                            if (componentModelItem.GetCurrentValue() is PointBinder pointBinder)
                            {
                                var name = componentModelItem.Name;
                                if (!string.IsNullOrEmpty(name) && pointBinder.BindingExtender != null)
                                {
                                    string bindingExtenderName = pointBinder.BindingExtender.GetObjectName();
                                    if (!string.IsNullOrEmpty(bindingExtenderName))
                                    {
                                        // List.Contains uses the default string equality, which is
                                        // ordinal and case-sensitive.
                                        if (bindingExtenderNameList.Contains(bindingExtenderName))
                                        {
                                            pointBinderNameList.Add(name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            bindingExtenderNames = bindingExtenderNameList;
            pointBinderNames = pointBinderNameList;
        }

        /// <summary>
        /// Groups bindings by their target object under reference equality, so distinct objects
        /// that compare equal stay separate; bindings with a null target are dropped. Each old
        /// element, unwrapped from its proxy, that no longer has a binding is then added with a
        /// null collection. Example: bindings b1 to X, b2 to X and b3 to Y, with old elements [X,
        /// Z], give {X: [b1, b2], Y: [b3], Z: null}.
        /// </summary>
        [NotNull]
        public static Dictionary<object, BindingCollection> GetElementBindingCollections([NotNull] IAbstractBinding[] compositeBindingBag, [NotNull] IEnumerable<object> oldElements)
        {
            var elementDictionary = new Dictionary<object, BindingCollection>(ReferenceEqualityComparer<object>.Instance);
            foreach (var binding in compositeBindingBag)
            {
                object bindingTarget = binding.ValueTarget.TargetObject;
                if (bindingTarget != null)
                {
                    if (!elementDictionary.TryGetValue(bindingTarget, out var bindingCollection))
                    {
                        bindingCollection = new BindingCollection();
                        elementDictionary.Add(bindingTarget, bindingCollection);
                    }

                    bindingCollection.Add(binding);
                }
            }

            foreach (object oldElement in oldElements)
            {
                // Unwrapping lets a proxy match the plain target object used as a key above; a
                // proxy whose ProxiedObject is null is used as the key itself.
                object oldElementProxiedObject = (oldElement as IObjectProxy)?.ProxiedObject ?? oldElement;
                if (!elementDictionary.ContainsKey(oldElementProxiedObject))
                {
                    elementDictionary.Add(oldElementProxiedObject, null);
                }
            }

            return elementDictionary;
        }

        /// <summary>
        /// Returns true only if the first SetExtendedProperty entry that matches the provider name
        /// (and the extendee name, when one is known) and holds a BindingCollection has at least
        /// one binding. A missing or non-enumerable list gives false.
        /// </summary>
        public static bool AnyBindings([NotNull] ModelItem extendeeModelItem, [NotNull] string providerName)
        {
            ModelProperty extenderPropertyModelProperty = ComponentModelDesignUtilities.GetExtensionsModelProperty(
                extendeeModelItem, out string extendeeName, out string propertyName);
            // When a property name is reported, the extended-property list is read from that named
            // property one level below the Extensions value.
            if (propertyName != null)
            {
                extenderPropertyModelProperty = extenderPropertyModelProperty.Value?.Properties?.Find(propertyName);
            }

            // If the model property is missing, there is no value.
            // This can be caused by a "stake" left in the XAML file (e.g. while pressing "Cancel"
            // during a binding editor) - the stake is actually a value, but when parsed, it is missing.
            if (!(extenderPropertyModelProperty?.Value?.GetCurrentValue() is IEnumerable<object> previousSetExtendedProperties))
            {
                return false;
            }

            foreach (object setExtendedProperty in previousSetExtendedProperties)
            {
                if (setExtendedProperty is SetExtendedProperty typedSetExtendedProperty)
                {
                    if (typedSetExtendedProperty.Provider != null)
                    {
                        if (string.Equals(providerName, typedSetExtendedProperty.Provider.GetObjectName(), StringComparison.Ordinal))
                        {
                            // A null extendeeName means entries are matched on the provider name
                            // alone.
                            if ((extendeeName == null) || string.Equals(extendeeName, typedSetExtendedProperty.Extendee.GetObjectName(), StringComparison.Ordinal))
                            {
                                if (typedSetExtendedProperty.Value is BindingCollection bindingCollection)
                                {
                                    // The first matching entry decides the result; an empty
                                    // collection returns false without looking at later entries.
                                    return bindingCollection.Any();
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        public static void SaveSetBindingBag([NotNull] ModelItem extendeeModelItem, [NotNull] string extenderName,
            [NotNull] IAbstractBinding[] bindings, [CanBeNull] IPresentationContext presentationContext)
        {
            var extendee = extendeeModelItem.GetCurrentValue();
            if (extendee is FrameworkElement)
            {
                SaveSetElementBindingBag(extendeeModelItem, extenderName, bindings, presentationContext);
                return;
            }

            if (extendee is IComponent extendeeComponent)
            {
                // The model item's Name is preferred; the component's own object name is only a
                // fallback, and the method throws if both are empty.
                string extendeeName = extendeeModelItem.Name;
                if (string.IsNullOrEmpty(extendeeName))
                {
                    extendeeName = extendeeComponent.GetObjectName();
                }

                if (string.IsNullOrEmpty(extendeeName))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                            Resource1.ExtendeeMustHaveNameTextFormat, extendeeComponent));
                }

                // A component's bag is stored under the root's component bag, so a root is
                // required.
                if (extendeeModelItem.Root == null)
                {
                    throw new InvalidOperationException(Resource1.RootElementNotFoundText);
                }

                SaveSetComponentBindingBag(extendeeModelItem.Root, extendeeName, extenderName, bindings,
                    presentationContext);
                return;
            }

            // Reached only for extendees that are neither a FrameworkElement nor an IComponent.
            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                Resource1.ModelItemCannotBeAsExtendeeTextFormat, extendeeModelItem));
        }

        /// <summary>
        /// Resolves the root component bag property, then its Extensions property (the NotNull
        /// variant), and delegates to the overload below.
        /// </summary>
        public static void SaveSetComponentBindingBag([NotNull] ModelItem rootModelItem,
            [NotNull] string extendeeName, [NotNull] string extenderName,
            [NotNull] IAbstractBinding[] bindings, [CanBeNull] IPresentationContext presentationContext)
        {
            // We get the special "Extensions".
            ComponentModelDesignUtilities.GetRootComponentBag(rootModelItem, out ModelProperty componentModelProperty);

            // We save.
            SaveSetComponentBindingBag(componentModelProperty.GetExtensionsModelPropertyNotNull(),
                extendeeName, extenderName, bindings, presentationContext);
        }

        public static void SaveSetComponentBindingBag([NotNull] ModelProperty extensionsModelProperty,
            [NotNull] string extendeeName, [NotNull] string extenderName,
            [NotNull] IAbstractBinding[] bindings, [CanBeNull] IPresentationContext presentationContext)
        {
            // The bag holds the given binding objects, and both the extender and the extendee are
            // stored by name as NamedReference; SaveSetExtendedProperty writes it into Extensions.
            var bindingBag = new SetBindingBag();
            bindingBag.Bindings.AddRange(bindings);
            bindingBag.Provider = new NamedReference(extenderName);
            bindingBag.Extendee = new NamedReference(extendeeName);

            extensionsModelProperty.SaveSetExtendedProperty(bindingBag, presentationContext);
        }

        public static void SaveSetElementBindingBag([NotNull] ModelItem elementModelItem, [NotNull] string extenderName,
            [NotNull] IAbstractBinding[] bindings, [CanBeNull] IPresentationContext presentationContext)
        {
            // No Extendee is set here: the bag is saved on elementModelItem itself instead of
            // naming its extendee.
            var bindingBag = new SetBindingBag();
            bindingBag.Bindings.AddRange(bindings);
            bindingBag.Provider = new NamedReference(extenderName);

            elementModelItem.SaveSetElementExtendedProperty(bindingBag, presentationContext);
        }

        #endregion
    }
}
