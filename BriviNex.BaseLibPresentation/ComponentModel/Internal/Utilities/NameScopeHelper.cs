using System.Collections.Generic;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities
{
    /// <summary>
    /// Finds named objects of a designed document.
    /// </summary>
    public static class NameScopeHelper
    {
        /// <summary>
        /// The object of the name (an element of the root's name scope or a component of its bag), as the provider's
        /// presentation context resolves it. When it is not found, null is returned, or with
        /// <paramref name="throwIfNotFound"/> a KeyNotFoundException is thrown.
        /// </summary>
        [CanBeNull]
        public static object FindObject([CanBeNull] string name, [CanBeNull] PresentationContextProvider provider, bool throwIfNotFound)
        {
            object found = provider?.PresentationContext?.ResolveName(name);
            if (found == null && throwIfNotFound)
                throw new KeyNotFoundException("No object named '" + name + "' is found.");
            return found;
        }
    }
}
