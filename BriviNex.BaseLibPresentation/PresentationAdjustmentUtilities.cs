using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.Collections.Generic;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation
{
    /// <summary>
    /// Applies the property adjustments that presentation types declare with <see cref="PresentationAdjustment"/>.
    /// </summary>
    public static class PresentationAdjustmentUtilities
    {
        /// <summary>
        /// Adjusts the properties of the value whose behaviours the mask selects: resets references to the objects
        /// that are keys of <paramref name="clones"/>, resolves named references in the context, replaces originals
        /// by their clones, replaces named components by named references, and adjusts tracked contents in turn.
        /// </summary>
        public static void AdjustObject([CanBeNull] this object value, PropertyBehaviors behaviorsMask,
            [CanBeNull] IPresentationContext presentationContext, [CanBeNull] Dictionary<object, object> clones)
        {
            Adjust(value, behaviorsMask, presentationContext, clones, new HashSet<object>(ReferenceEqualityComparer<object>.Instance));
        }

        /// <summary>
        /// Walks the original and its clone in parallel along the tracked properties, and adds each pair of distinct
        /// components to <paramref name="cloneObjects"/>.
        /// </summary>
        public static void GetObjectsForCloneName([CanBeNull] object original, [CanBeNull] object clone,
            [NotNull] Dictionary<object, object> cloneObjects)
        {
            Pair(original, clone, cloneObjects, new HashSet<object>(ReferenceEqualityComparer<object>.Instance));
        }

        /// <summary>
        /// Whether the value has properties to adjust before it is edited, and is therefore to be cloned through the
        /// design instances, where its references can be resolved.
        /// </summary>
        public static bool IsRequestedCloningByDesignInstances([CanBeNull] object value)
        {
            return value != null && PresentationAdjustment.GetAdjustments(value.GetType(), true)
                .Any(adjustment => (adjustment.Behaviors & PropertyBehaviors.BeforeEditInWinFormsMask) != 0);
        }

        /// <summary>
        /// The value as an object of the base type that carries a reference site: a reference or a sited component is
        /// kept, another object is wrapped in a named reference; null if the result is not of the base type.
        /// </summary>
        [CanBeNull]
        public static object ConvertToObjectWithReferenceSite([NotNull] Type baseType, [CanBeNull] object value)
        {
            if (value == null || value is INamedReference || (value as IComponent)?.Site != null)
                return baseType.IsInstanceOfType(value) ? value : null;
            var reference = new NamedReference(value.GetObjectName() ?? "", value);
            return baseType.IsInstanceOfType(reference) ? reference : baseType.IsInstanceOfType(value) ? value : null;
        }

        /// <summary>
        /// The value for a property of the reference type: the value when it fits, else the object a reference refers
        /// to, else a named reference to the object, else the value.
        /// </summary>
        [CanBeNull]
        public static object ConvertValueToReferenceType([NotNull] Type referenceType, [CanBeNull] object value)
        {
            if (value == null || referenceType.IsInstanceOfType(value))
                return value;
            if (value is INamedReference namedReference)
            {
                object target = namedReference.GetCurrentReference();
                return target != null && referenceType.IsInstanceOfType(target) ? target : value;
            }
            string name = value.GetObjectName();
            return name != null && referenceType.IsAssignableFrom(typeof(NamedReference)) ? new NamedReference(name, value) : value;
        }

        private static void Adjust([CanBeNull] object value, PropertyBehaviors behaviorsMask,
            [CanBeNull] IPresentationContext presentationContext, [CanBeNull] Dictionary<object, object> clones,
            [NotNull] HashSet<object> visited)
        {
            if (value == null || !visited.Add(value))
                return;
            foreach (PresentationAdjustment adjustment in PresentationAdjustment.GetAdjustments(value.GetType(), true))
            {
                PropertyBehaviors behaviors = adjustment.Behaviors & behaviorsMask;
                PropertyInfo property = behaviors == 0 ? null : value.GetType().GetPropertyOnNearestLevel(adjustment.Name);
                if (property == null || !property.CanRead)
                    continue;
                object propertyValue = property.GetValue(value);
                if (propertyValue is IList list && !list.IsReadOnly)
                {
                    Type itemType = property.PropertyType.GetInterfaces().Append(property.PropertyType)
                        .FirstOrDefault(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
                        ?.GetGenericArguments()[0] ?? typeof(object);
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        object item = list[i];
                        object adjusted = AdjustItem(item, behaviors, presentationContext, clones, itemType);
                        if (adjusted == null && item != null)
                            list.RemoveAt(i);
                        else if (!ReferenceEquals(adjusted, item))
                            list[i] = adjusted;
                    }
                    if ((behaviors & PropertyBehaviors.Tracked) != 0)
                    {
                        foreach (object item in list)
                            Adjust(item, behaviorsMask, presentationContext, clones, visited);
                    }
                }
                else
                {
                    object adjusted = AdjustItem(propertyValue, behaviors, presentationContext, clones, property.PropertyType);
                    if (!ReferenceEquals(adjusted, propertyValue) && property.CanWrite)
                        property.SetValue(value, adjusted);
                    if ((behaviors & PropertyBehaviors.Tracked) != 0)
                        Adjust(adjusted, behaviorsMask, presentationContext, clones, visited);
                }
            }
        }

        [CanBeNull]
        private static object AdjustItem([CanBeNull] object item, PropertyBehaviors behaviors,
            [CanBeNull] IPresentationContext presentationContext, [CanBeNull] Dictionary<object, object> clones,
            [NotNull] Type itemType)
        {
            if (item == null)
                return null;
            object proxied = (item as IObjectProxy)?.ProxiedObject;
            if ((behaviors & PropertyBehaviors.ResetReference) != 0 && clones != null &&
                (clones.ContainsKey(item) || (proxied != null && clones.ContainsKey(proxied))))
                return null;
            if ((behaviors & PropertyBehaviors.NameToReference) != 0 && item is NamedReference reference &&
                presentationContext != null)
            {
                object resolved = presentationContext.ResolveName(reference.Name);
                if (resolved != null && !ReferenceEquals(resolved, proxied))
                {
                    // A copy is made, since the reference may be shared with the original object.
                    var resolvedReference = (NamedReference)reference.Clone();
                    resolvedReference.ProxiedObject = proxied = resolved;
                    item = resolvedReference;
                }
            }
            if ((behaviors & PropertyBehaviors.OriginalToClone) != 0 && clones != null)
            {
                if (clones.TryGetValue(item, out object clone) && clone != null)
                    return clone;
                if (item is NamedReference proxy && proxied != null && clones.TryGetValue(proxied, out clone) && clone != null)
                {
                    var cloneReference = (NamedReference)proxy.Clone();
                    cloneReference.ProxiedObject = clone;
                    item = cloneReference;
                }
            }
            if ((behaviors & PropertyBehaviors.ReferenceToName) != 0 && !(item is INamedReference))
            {
                string name = item.GetObjectName();
                if (!string.IsNullOrEmpty(name) && itemType.IsAssignableFrom(typeof(NamedReference)))
                    return new NamedReference(name);
            }
            return item;
        }

        private static void Pair([CanBeNull] object original, [CanBeNull] object clone,
            [NotNull] Dictionary<object, object> cloneObjects, [NotNull] HashSet<object> visited)
        {
            if (original == null || clone == null || !visited.Add(original))
                return;
            if (original is IComponent && clone is IComponent && !ReferenceEquals(original, clone) && !cloneObjects.ContainsKey(original))
                cloneObjects.Add(original, clone);
            foreach (PresentationAdjustment adjustment in PresentationAdjustment.GetAdjustments(original.GetType(), true))
            {
                if ((adjustment.Behaviors & PropertyBehaviors.Tracked) == 0)
                    continue;
                object originalValue = original.GetType().GetPropertyOnNearestLevel(adjustment.Name)?.GetValue(original);
                object cloneValue = clone.GetType().GetPropertyOnNearestLevel(adjustment.Name)?.GetValue(clone);
                if (originalValue is IList originalList && cloneValue is IList cloneList)
                {
                    for (int i = 0; i < Math.Min(originalList.Count, cloneList.Count); i++)
                        Pair(originalList[i], cloneList[i], cloneObjects, visited);
                }
                else
                    Pair(originalValue, cloneValue, cloneObjects, visited);
            }
        }
    }
}
