using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.Diagnostics;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.LiveBinding
{
    /// <summary>
    /// Binds components to points of a connectivity, through the bindings kept by a binding extender.
    /// </summary>
    public class PointBinder : Component, IBindingProvider
    {
        /// <summary>
        /// The connectivity whose points the bindings of this binder read and write.
        /// </summary>
        [DefaultValue(null)]
        [CanBeNull]
        public IConnectivity Connectivity { get; set; }

        /// <summary>
        /// The binding extender that keeps the bindings of this binder.
        /// </summary>
        [DefaultValue(null)]
        [CanBeNull]
        public BindingExtender BindingExtender { get; set; }

        /// <summary>
        /// Creates a new <see cref="PointBinding"/>, the one binding type of this binder.
        /// </summary>
        /// <exception cref="ArgumentException">The type is not one of <see cref="GetBindingTypes"/>.</exception>
        public IAbstractBinding CreateBinding(Type bindingType)
        {
            Always.RequiresNotNull(bindingType, nameof(bindingType));
            if (!GetBindingTypes().Contains(bindingType))
                throw new ArgumentException("A point binder cannot create a binding of type " + bindingType + ".", nameof(bindingType));
            return new PointBinding();
        }

        /// <summary>
        /// Gets the binding types this binder creates: <see cref="PointBinding"/>.
        /// </summary>
        public IEnumerable<Type> GetBindingTypes()
        {
            return new[] { typeof(PointBinding) };
        }
    }
}
