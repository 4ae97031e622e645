using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviNex.BaseLib.Collections.Generic;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// Extends the components of a form with their live bindings.
    /// </summary>
    [ProvideProperty("BindingBag", typeof(IComponent))]
    [Designer("BriviNex.BaseLib.Design.AbstractBinderDesigner, " + AssemblyNames.BaseLibVSDesign)]
    public class BindingExtender : Component, IExtenderProvider
    {
        /// <summary>
        /// Every component on the form, except the extender itself and the bindings, can have bindings.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return (extendee is IComponent) && (extendee != this) && !(extendee is IAbstractBinding);
        }

        /// <summary>
        /// The bags of the extendees that have bindings.
        /// </summary>
        [NotNull]
        private readonly Dictionary<IComponent, BindingBag> _bindingBags =
            new Dictionary<IComponent, BindingBag>(ReferenceEqualityComparer<IComponent>.Instance);

        /// <summary>
        /// Gets the bindings of the extendee; an extendee without bindings gets an empty bag whose provider is
        /// the point binder of this extender.
        /// </summary>
        [Description("The live bindings of this component.")]
        [NotNull]
        public BindingBag GetBindingBag([NotNull] IComponent extendee)
        {
            return _bindingBags.TryGetValue(extendee, out BindingBag bindingBag)
                ? bindingBag
                : new BindingBag(DefaultBindingProvider, null);
        }

        /// <summary>
        /// The point binder of this extender on the form, or null.
        /// </summary>
        [CanBeNull]
        private IBindingProvider DefaultBindingProvider =>
            Container?.Components.OfType<PointBinder>().FirstOrDefault(binder => binder.BindingExtender == this);

        /// <summary>
        /// Replaces the bindings of the extendee; a null or empty bag removes them.
        /// </summary>
        public void SetBindingBag([NotNull] IComponent extendee, [CanBeNull] BindingBag bindingBag)
        {
            if ((bindingBag == null) || (bindingBag.Bindings.Length == 0))
                _bindingBags.Remove(extendee);
            else
                _bindingBags[extendee] = bindingBag;
        }

        /// <summary>
        /// All the bindings of all the extendees, as one bag; setting it replaces them all, each binding going to the
        /// extendee it targets (bindings without a target are dropped).
        /// </summary>
        /// <remarks>A binding kept for an extendee without a target is given that extendee as its target.</remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [NotNull]
        public BindingBag ComposedBindingBag
        {
            get
            {
                foreach (var pair in _bindingBags)
                {
                    foreach (var binding in pair.Value.Bindings.Where(binding => binding.ValueTarget.TargetComponent == null))
                        binding.ValueTarget.TargetComponent = pair.Key;
                }
                return new BindingBag(DefaultBindingProvider, _bindingBags.Values.SelectMany(bag => bag.Bindings).ToArray());
            }
            set
            {
                _bindingBags.Clear();
                foreach (var group in value.Bindings.Where(binding => binding.ValueTarget.TargetComponent != null)
                             .GroupBy(binding => binding.ValueTarget.TargetComponent, ReferenceEqualityComparer<IComponent>.Instance))
                    _bindingBags[group.Key] = new BindingBag(value.BindingProvider, group.ToArray());
            }
        }
    }
}
