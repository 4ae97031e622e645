/*
 * Adjusts a binding bag around a model save. Before the save, each BindingBase whose BindingGroup
 * is an INamedReference has that group removed and remembered by position. After the save, the
 * groups are written back onto the matching items of the saved collection, both as a model
 * property value and on the live object. The public instance acts as a factory: BeforeSave returns
 * a new private instance that carries the captured groups, and that instance's AfterSave does the
 * restore.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Windows.Design.Model;
using BriviNex.BaseLib.ComponentModel.Internal;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.LiveBinding;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    internal class WithBindingsSpecialAdjustment : IBeforeSaveAdjustment, IAfterSaveAdjustment
    {
        [NotNull]
        private readonly string _propertyName;

        /// <summary>
        /// Null on instances built with the public constructor, so their AfterSave does nothing;
        /// otherwise it has one slot per binding, with null where no named group was captured.
        /// </summary>
        [CanBeNull]
        private readonly INamedReference[] _bindingGroups;

        public WithBindingsSpecialAdjustment([NotNull] string propertyName)
        {
            _propertyName = propertyName;
        }

        private WithBindingsSpecialAdjustment([NotNull] string propertyName,
            [NotNull] Collection<IAbstractBinding> bindings)
        {
            _propertyName = propertyName;
            // Building this instance has a side effect: it clears the named BindingGroup on the
            // bindings before they are saved.
            _bindingGroups = AdjustBindingsBeforeSave(bindings);
        }

        public IAfterSaveAdjustment BeforeSave(object value)
        {
            // A value that is not a SetBindingBag (including null) needs no after-save step, so
            // null is returned.
            var bindingCollection = (value as SetBindingBag)?.Bindings;
            if (bindingCollection == null)
            {
                return null;
            }

            return new WithBindingsSpecialAdjustment(_propertyName, bindingCollection);
        }

        public void AfterSave(ModelItem modelItem, object value,
            IPresentationContext presentationContext)
        {
            if (_bindingGroups == null)
            {
                return;
            }

            // The saved bindings collection is found by _propertyName on the saved model item; if
            // it is missing, nothing is restored.
            var bindingsModelProperty = modelItem.Properties?.Find(_propertyName);
            if (bindingsModelProperty != null)
            {
                AdjustBindingsAfterSave(bindingsModelProperty, _bindingGroups);
            }
        }

        [NotNull]
        public static INamedReference[] AdjustBindingsBeforeSave([NotNull] Collection<IAbstractBinding> bindings)
        {
            // The array follows the collection's order, and index advances for every binding,
            // including ones that are not BindingBase, to keep positions aligned. Example: [b0
            // with group G, b1 not a BindingBase, b2 without a group] gives [G, null, null], and
            // b0.BindingGroup becomes null.
            var bindingGroups = new INamedReference[bindings.Count];
            int index = 0;
            foreach (IAbstractBinding binding in bindings)
            {
                bindingGroups[index] = null;
                if (binding is BindingBase bindingBase)
                {
                    if (bindingBase.BindingGroup is INamedReference namedReference)
                    {
                        bindingGroups[index] = namedReference;
                        bindingBase.BindingGroup = null;
                    }
                }

                index++;
            }

            return bindingGroups;
        }

        public static void AdjustBindingsAfterSave([NotNull] ModelProperty bindingsModelProperty,
            [NotNull] INamedReference[] bindingGroups)
        {
            // Only positions present in both arrays are restored. Example: 3 captured groups and 2
            // saved items restore indices 0 and 1.
            var count = Math.Min(bindingGroups.Length, bindingsModelProperty.Collection?.Count ?? 0);
            for (int index = 0; index < count; index++)
            {
                if (bindingGroups[index] != null)
                {
                    var modelItem = bindingsModelProperty.Collection?[index];
                    if (modelItem != null)
                    {
                        // When a property is created as an attached property, there does not seem to be a way
                        // to get it as a "CLR property" here.
                        var bindingGroupModelProperty = modelItem.Properties?.Find("BindingGroup");
                        if (bindingGroupModelProperty != null)
                        {
                            // We set the value directly as the model property value.
                            bindingGroupModelProperty.SetValue(new NamedReference(bindingGroups[index]));
                        }

                        // We set the value in the model item to improve intellisense (if editing the code manually).
                        // However, this is NOT possible if owner's type does not have a such member.
                        object modelItemValue = modelItem.GetCurrentValue();
                        if (modelItemValue != null)
                        {
                            // Reflection finds BindingGroup on the nearest type level that
                            // declares it; a type without such a property is skipped.
                            var property = modelItemValue.GetType().GetPropertyOnNearestLevel("BindingGroup");
                            property?.SetValue(modelItemValue, bindingGroups[index]);
                        }
                    }
                }
            }
        }
    }
}
