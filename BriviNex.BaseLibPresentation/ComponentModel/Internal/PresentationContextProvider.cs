using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// Holds a presentation context and lists the named objects reachable from its root.
    /// </summary>
    public class PresentationContextProvider
    {
        /// <summary>
        /// The context.
        /// </summary>
        [CanBeNull]
        public PresentationContext PresentationContext { get; set; }

        /// <summary>
        /// Every named element in the logical tree of the root, and every named component of its component bag,
        /// each as a reference to it.
        /// </summary>
        [NotNull]
        public IEnumerable<NamedReference> GetNamedReferences()
        {
            var root = PresentationContext?.RootObjectProvider?.RootObject as DependencyObject;
            var result = new List<NamedReference>();
            if (root == null)
                return result;
            var names = new HashSet<string>();
            AddNamedElements(root, names, result);
            foreach (var component in (IEnumerable<IComponent>)Live.GetComponentBag(root)?.Components ?? Array.Empty<IComponent>())
            {
                string name = component.GetObjectName();
                if (!string.IsNullOrEmpty(name) && names.Add(name))
                    result.Add(new NamedReference(name, component));
            }
            return result;
        }

        private static void AddNamedElements([NotNull] DependencyObject element, [NotNull] HashSet<string> names,
            [NotNull] List<NamedReference> result)
        {
            string name = element.GetObjectName();
            if (!string.IsNullOrEmpty(name) && names.Add(name))
                result.Add(new NamedReference(name, element));
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is DependencyObject dependencyObject)
                    AddNamedElements(dependencyObject, names, result);
            }
        }
    }
}
