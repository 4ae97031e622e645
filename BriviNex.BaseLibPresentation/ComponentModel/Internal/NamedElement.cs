using System.ComponentModel;
using System.Windows;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// A WPF element together with the name under which it is known.
    /// </summary>
    public class NamedElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NamedElement"/> class.
        /// </summary>
        public NamedElement([NotNull] string name, [CanBeNull] FrameworkElement element)
        {
            Name = name;
            Element = element;
        }

        /// <summary>Gets the name.</summary>
        [NotNull]
        public string Name { get; }

        /// <summary>Gets the element.</summary>
        [CanBeNull]
        public FrameworkElement Element { get; }

        /// <summary>
        /// Returns a component standing for the element under its name, to be placed in a designer container.
        /// </summary>
        [NotNull]
        public IComponent ToNamedComponent()
        {
            return new NamedReference(Name, Element);
        }
    }
}
