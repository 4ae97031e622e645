using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xaml;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;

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
            return NameResolver?.Resolve(name) ?? (RootObjectProvider?.RootObject is DependencyObject root ? FindInRoot(root, name) : null);
        }

        /// <summary>
        /// The object of that name in the name scope of the root, else in its component bag; kept apart so that the
        /// framework's element types load only for a root element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        private static object FindInRoot([NotNull] DependencyObject root, [NotNull] string name)
        {
            return (root as FrameworkElement)?.FindName(name)
                ?? Live.GetComponentBag(root)?.Components.FindByObjectName(name);
        }
    }
}
