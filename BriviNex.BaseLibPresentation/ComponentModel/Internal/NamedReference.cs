using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BriviNex.BaseLib.LiveBinding;

namespace BriviNex.BaseLib.Presentation.ComponentModel.Internal
{
    /// <summary>
    /// Stands for an object by its name, and forwards to the object once the name is resolved.
    /// </summary>
    /// <remarks>
    /// While not sited in a container, the reference reports a site of its own that carries the name, so that
    /// <c>Site.Name</c> is the reference name and the site is an <see cref="INamedReference"/>.
    /// </remarks>
    [Serializable]
    public class NamedReference : IComponent, ICloneable, INamedReference, IObjectProxy
    {
        /// <summary>
        /// Creates a reference that is resolved by name later.
        /// </summary>
        public NamedReference([NotNull] string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>
        /// Creates a reference to a known object under the given name.
        /// </summary>
        public NamedReference([NotNull] string name, [CanBeNull] object reference) : this(name)
        {
            ProxiedObject = reference;
        }

        /// <summary>
        /// Creates a copy of another named reference.
        /// </summary>
        public NamedReference([NotNull] INamedReference namedReference)
            : this((namedReference ?? throw new ArgumentNullException(nameof(namedReference))).GetReferenceName() ?? "",
                namedReference.GetCurrentReference())
        {
        }

        /// <summary>
        /// The name of the referenced object.
        /// </summary>
        [NotNull]
        public string Name { get; }

        /// <summary>
        /// The referenced object, or null while the name is not resolved.
        /// </summary>
        [CanBeNull]
        public object ProxiedObject { get; internal set; }

        /// <inheritdoc />
        public string GetReferenceName() => Name;

        /// <inheritdoc />
        public object GetCurrentReference() => ProxiedObject;

        /// <summary>
        /// The container's site when sited; otherwise a site that carries the reference name.
        /// </summary>
        [Browsable(false)]
        public ISite Site
        {
            get => _site ?? (_nameSite ?? (_nameSite = new NameSite(this)));
            set => _site = value;
        }

        /// <inheritdoc />
        public event EventHandler Disposed;

        /// <summary>
        /// Creates a copy that refers to the same object under the same name.
        /// </summary>
        public virtual object Clone()
        {
            return new NamedReference(this);
        }

        /// <summary>
        /// Releases the reference (the referenced object itself is not disposed) and leaves the container.
        /// </summary>
        public void Dispose()
        {
            ProxiedObject = null;
            _site?.Container?.Remove(this);
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public override string ToString() => Name;

        [NonSerialized]
        private ISite _site;

        [NonSerialized]
        private NameSite _nameSite;

        /// <summary>
        /// The site of a reference that is in no container: it only carries the name.
        /// </summary>
        private sealed class NameSite : ISite, INamedReference
        {
            public NameSite(NamedReference owner) => _owner = owner;

            public IComponent Component => _owner;

            /// <summary>
            /// A container that holds nothing, so that a real container can take the reference over.
            /// </summary>
            public IContainer Container { get; } = new Container();

            public bool DesignMode => false;

            public string Name
            {
                get => _owner.Name;
                set => throw new NotSupportedException();
            }

            public object GetService(Type serviceType) => null;

            public string GetReferenceName() => _owner.Name;

            public object GetCurrentReference() => _owner.ProxiedObject;

            private readonly NamedReference _owner;
        }
    }
}
