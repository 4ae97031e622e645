using System.ComponentModel;
using System.Drawing.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// An immutable set of bindings, together with the provider that creates new ones.
    /// </summary>
    [Editor("BriviNex.BaseLib.Design.BindingBagEditor, " + AssemblyNames.BaseLibVSDesign, typeof(UITypeEditor))]
    public class BindingBag
    {
        /// <summary>
        /// Creates the bag.
        /// </summary>
        /// <param name="bindingProvider">Provider of new bindings, or null if none.</param>
        /// <param name="bindings">The bindings; the bag keeps its own copy of the array.</param>
        public BindingBag([CanBeNull] IBindingProvider bindingProvider, [CanBeNull, ItemNotNull] IAbstractBinding[] bindings)
        {
            BindingProvider = bindingProvider;
            Bindings = (IAbstractBinding[]) bindings?.Clone() ?? new IAbstractBinding[0];
        }

        /// <summary>
        /// Gets the provider of new bindings.
        /// </summary>
        [CanBeNull]
        public IBindingProvider BindingProvider { get; }

        /// <summary>
        /// Gets the bindings.
        /// </summary>
        [NotNull, ItemNotNull]
        public IAbstractBinding[] Bindings { get; }

        /// <summary>
        /// Gets the display text of the bag: its number of bindings.
        /// </summary>
        public override string ToString()
        {
            return Bindings.Length == 1 ? "1 binding" : Bindings.Length + " bindings";
        }
    }
}
