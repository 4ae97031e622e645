using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel;

namespace BriviNex.BaseLib.Presentation.LiveBinding
{
    /// <summary>
    /// The bindings of one extendee for one binding extender: the value of the extender's "BindingBag" property.
    /// </summary>
    [ContentProperty("Bindings")]
    public class SetBindingBag : SetExtendedProperty
    {
        /// <summary>
        /// Creates an empty entry for the "BindingBag" property.
        /// </summary>
        public SetBindingBag()
        {
            PropertyName = "BindingBag";
        }

        /// <summary>
        /// The bindings (the value of the entry).
        /// </summary>
        [NotNull]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingCollection Bindings => Value as BindingCollection ?? (BindingCollection)(Value = new BindingCollection());

        /// <summary>
        /// The value, kept out of the document: it is written as <see cref="Bindings"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new object Value
        {
            get => base.Value;
            set => base.Value = value;
        }

        /// <summary>
        /// A binding bag of the bindings, with the binding provider of the owner's current bag.
        /// </summary>
        protected override object GetValueForProvider(object provider, IComponent owner)
        {
            IBindingProvider bindingProvider = (provider as BindingExtender)?.GetBindingBag(owner).BindingProvider;
            return new BindingBag(bindingProvider, Bindings.ToArray());
        }
    }
}
