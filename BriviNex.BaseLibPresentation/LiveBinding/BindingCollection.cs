using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Utilities;

namespace BriviNex.BaseLib.Presentation.LiveBinding
{
    /// <summary>
    /// The live bindings of one extendee as they are kept in the document.
    /// </summary>
    public class BindingCollection : Collection<IAbstractBinding>, ICloneable
    {
        /// <summary>
        /// The bindings as a binding bag (without a binding provider).
        /// </summary>
        [NotNull]
        public BindingBag ToBindingBag()
        {
            return new BindingBag(null, this.ToArray());
        }

        /// <summary>
        /// Copies the collection, with copies of the bindings that can be copied.
        /// </summary>
        public object Clone()
        {
            var clone = new BindingCollection();
            foreach (IAbstractBinding binding in this)
                clone.Add(ObjectUtilities.WeakClone(binding) as IAbstractBinding ?? binding);
            return clone;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return ToBindingBag().ToString();
        }
    }
}
