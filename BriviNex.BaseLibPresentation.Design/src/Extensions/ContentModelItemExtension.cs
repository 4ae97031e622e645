using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel;

namespace BriviNex.BaseLib.Presentation.Design.Extensions
{
    /// <summary>
    /// Walks over the content tree of a document's model items, and finds properties by their path.
    /// </summary>
    internal static class ContentModelItemExtension
    {
        /// <summary>
        /// Every model item of the content tree under the item (not the item itself): the values of the content
        /// properties, recursively.
        /// </summary>
        [NotNull, ItemNotNull]
        public static IEnumerable<ModelItem> GetAllContentedModelItems([NotNull] this ModelItem root)
        {
            string contentPropertyName = root.GetCurrentValue()?.GetType().GetCustomAttributeOnNearestLevel<ContentPropertyAttribute>(true)?.Name;
            ModelItem content = contentPropertyName == null ? null : root.Properties?.Find(contentPropertyName)?.Value;
            IEnumerable<ModelItem> children = content is ModelItemCollection collection
                ? collection.Where(item => item != null).ToArray()
                : content != null ? new[] { content } : new ModelItem[0];
            foreach (ModelItem child in children)
            {
                yield return child;
                foreach (ModelItem descendant in child.GetAllContentedModelItems())
                    yield return descendant;
            }
        }

        /// <summary>
        /// Every model item of the content tree under the item, each with its name (null when it has none).
        /// </summary>
        [NotNull]
        public static IEnumerable<KeyValuePair<ModelItem, string>> GetAllContentedModelItemsWithNames([NotNull] this ModelItem root)
        {
            return root.GetAllContentedModelItems().Select(item => new KeyValuePair<ModelItem, string>(item, string.IsNullOrEmpty(item.Name) ? null : item.Name));
        }

        /// <summary>
        /// For each element, the model item (the root or one of its content tree) whose object it is, or null; in the
        /// order of the elements.
        /// </summary>
        [NotNull]
        public static ModelItem[] SearchModelItems([NotNull] this ModelItem root, [NotNull] object[] elements)
        {
            ModelItem[] items = new[] { root }.Concat(root.GetAllContentedModelItems()).ToArray();
            return elements.Select(element => element == null ? null
                : items.FirstOrDefault(item => ReferenceEquals(item.GetCurrentValue(), element))).ToArray();
        }

        /// <summary>
        /// The name of the project that owns the document: the assembly that declares the class of the document's
        /// root; null when that class is a framework class (the document has no class of its own).
        /// </summary>
        [CanBeNull]
        public static string FindProjectName([NotNull] this ModelItem item)
        {
            var assembly = item.Root?.GetCurrentValue()?.GetType().Assembly;
            if (assembly == null || assembly == typeof(FrameworkElement).Assembly || assembly == typeof(object).Assembly || assembly.GlobalAssemblyCache)
                return null;
            return assembly.GetName().Name;
        }

        /// <summary>
        /// The identifiers of the properties that lead from the root item down to the property.
        /// </summary>
        [NotNull]
        public static IEnumerable<PropertyIdentifier> GetPath([NotNull] this ModelProperty modelProperty)
        {
            var path = new List<PropertyIdentifier>();
            for (ModelProperty property = modelProperty; property != null; property = FindOwningProperty(property.Parent))
            {
                object owner = property.Parent?.GetCurrentValue();
                bool isOwn = owner != null && TypeDescriptor.GetProperties(owner)[property.Name] != null;
                path.Insert(0, new PropertyIdentifier(isOwn ? owner.GetType() : typeof(Live), property.Name));
            }
            return path;
        }

        /// <summary>
        /// The property at the end of the path from the root item, or null when the path breaks.
        /// </summary>
        [CanBeNull]
        public static ModelProperty FindModelProperty([NotNull] this ModelItem root, [NotNull] IEnumerable<PropertyIdentifier> path)
        {
            ModelItem item = root;
            ModelProperty property = null;
            foreach (PropertyIdentifier identifier in path)
            {
                property = item?.Properties?.Find(identifier);
                if (property == null)
                    return null;
                item = property.Value;
            }
            return property;
        }

        /// <summary>
        /// The property of the item's parent that holds the item (own properties, then the attached properties of
        /// <see cref="Live"/>), or null for the root.
        /// </summary>
        [CanBeNull]
        private static ModelProperty FindOwningProperty([CanBeNull] ModelItem item)
        {
            ModelItem parent = item?.Parent;
            object parentValue = parent?.GetCurrentValue();
            if (parentValue == null)
                return null;
            IEnumerable<PropertyIdentifier> candidates = TypeDescriptor.GetProperties(parentValue).Cast<PropertyDescriptor>()
                .Select(descriptor => new PropertyIdentifier(parentValue.GetType(), descriptor.Name))
                .Concat(new[]
                {
                    new PropertyIdentifier(typeof(Live), Live.ComponentBagProperty.Name),
                    new PropertyIdentifier(typeof(Live), Live.ExtensionsProperty.Name),
                });
            foreach (PropertyIdentifier identifier in candidates)
            {
                ModelProperty property = parent.Properties?.Find(identifier);
                if (property?.Value != null && ReferenceEquals(property.Value.GetCurrentValue(), item.GetCurrentValue()))
                    return property;
            }
            return null;
        }
    }
}
