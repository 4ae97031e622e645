using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Xaml;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// A presentation context: names are resolved through the name resolver, else in the name scope and the
    /// component bag of the root object.
    /// </summary>
    public class PresentationContext : IPresentationContext
    {
        /// <inheritdoc />
        public bool IsValid { get; set; }

        /// <summary>
        /// Supplies the root object (the document root) in which names are resolved.
        /// </summary>
        [CanBeNull]
        public IRootObjectProvider RootObjectProvider { get; set; }

        /// <summary>
        /// Resolves names against a set of named references; takes precedence over the root object.
        /// </summary>
        [CanBeNull]
        public NamedReferenceResolver NameResolver { get; set; }

        /// <inheritdoc />
        public object TargetElement { get; set; }

        /// <inheritdoc />
        public object ResolveName(string name)
        {
            if (!IsValid || string.IsNullOrEmpty(name))
                return null;
            object found = NameResolver?.Resolve(name);
            if (found != null)
                return found;
            object root = RootObjectProvider?.RootObject;
            found = (root as FrameworkElement)?.FindName(name);
            if (found != null)
                return found;
            foreach (var component in (IEnumerable<IComponent>)Live.GetComponentBag(root as DependencyObject)?.Components ?? Array.Empty<IComponent>())
            {
                if (string.Equals(Utilities.PresentationComponentModelUtilities.GetObjectName(component), name))
                    return component;
            }
            return null;
        }
    }
}
