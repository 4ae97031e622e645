using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// Creates the bindings of the types it offers.
    /// </summary>
    public interface IBindingProvider
    {
        /// <summary>
        /// Creates a new binding of the given concrete type, one of <see cref="GetBindingTypes"/>.
        /// </summary>
        [NotNull]
        IAbstractBinding CreateBinding([NotNull] Type bindingType);

        /// <summary>
        /// Gets the concrete binding types this provider can create.
        /// </summary>
        [NotNull]
        IEnumerable<Type> GetBindingTypes();
    }
}
