/*
 * Keeps components in the base Container and sites each one with a HostSite, whose service lookups
 * come back to the host. The host answers requests for its own four interfaces itself and forwards
 * every other service request, and every AddService or RemoveService, to the wrapped
 * IServiceContainer. Designers are created on the first request and cached until their component
 * is removed. Open transactions form a stack of descriptions: CreateTransaction pushes one, and a
 * HostTransaction pops one on commit or cancel, so InTransaction and TransactionDescription follow
 * the innermost open transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// A temporary WinForms designer host, used to edit the components of a XAML page with the WinForms editors.
    /// Its services come from the given service container; components are sited so that their services reach the host.
    /// </summary>
    internal class DesignerHost : Container, IDesignerHost, IComponentChangeService
    {
        /// <summary>
        /// Answers every service the host does not answer itself, and receives every service added
        /// or removed through the host.
        /// </summary>
        [NotNull]
        private readonly IServiceContainer _serviceContainer;

        /// <summary>
        /// A null designer from TypeDescriptor.CreateDesigner is cached too, so creation is tried
        /// only once per component; entries leave only through Remove.
        /// </summary>
        [NotNull]
        private readonly Dictionary<IComponent, IDesigner> _designers = new Dictionary<IComponent, IDesigner>();

        /// <summary>
        /// The innermost open transaction is on top; a null description is pushed as it is, so
        /// TransactionDescription can read null while InTransaction is true.
        /// </summary>
        [NotNull]
        private readonly Stack<string> _transactions = new Stack<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerHost"/> class.
        /// </summary>
        /// <param name="serviceContainer">The container of the services the host offers.</param>
        public DesignerHost([NotNull] IServiceContainer serviceContainer)
        {
            _serviceContainer = serviceContainer;
        }

        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler LoadComplete;
        public event DesignerTransactionCloseEventHandler TransactionClosed;
        public event DesignerTransactionCloseEventHandler TransactionClosing;
        public event EventHandler TransactionOpened;
        public event EventHandler TransactionOpening;
        public event ComponentEventHandler ComponentAdded;
        public event ComponentEventHandler ComponentAdding;
        public event ComponentChangedEventHandler ComponentChanged;
        public event ComponentChangingEventHandler ComponentChanging;
        public event ComponentEventHandler ComponentRemoved;
        public event ComponentEventHandler ComponentRemoving;
        public event ComponentRenameEventHandler ComponentRename;

        public bool Loading => false;

        public bool InTransaction => _transactions.Count > 0;

        public IContainer Container => this;

        /// <summary>The component added first (the page root).</summary>
        public IComponent RootComponent => Components.Count > 0 ? Components[0] : null;

        /// <summary>
        /// Null when the host holds no component.
        /// </summary>
        public string RootComponentClassName => RootComponent?.GetType().FullName;

        public string TransactionDescription => _transactions.Count > 0 ? _transactions.Peek() : null;

        /// <summary>
        /// Determines whether a component of this name is in the host. Empty names are never taken.
        /// </summary>
        public bool ContainsName([CanBeNull] string name)
        {
            // Case is ignored here, as ValidateName ignores it, so a name that differs only in
            // case counts as taken.
            return !string.IsNullOrEmpty(name) && Components.Cast<IComponent>()
                .Any(component => string.Equals(component.Site?.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds a component. A null name is created by the <see cref="INameCreationService"/>; an empty name leaves
        /// the component unnamed.
        /// </summary>
        public override void Add(IComponent component, string name)
        {
            // A null component is ignored rather than passed to the base container.
            if (component == null)
                return;
            // If no INameCreationService is registered, the name stays null and the component is
            // added unnamed; CreateComponent without a name comes through here.
            if (name == null)
                name = (GetService(typeof(INameCreationService)) as INameCreationService)?.CreateName(this, component.GetType());
            // ComponentAdding is raised before the component is sited; if base.Add throws on a
            // duplicate name, ComponentAdded is not raised.
            ComponentAdding?.Invoke(this, new ComponentEventArgs(component));
            base.Add(component, name);
            ComponentAdded?.Invoke(this, new ComponentEventArgs(component));
        }

        /// <inheritdoc />
        public override void Remove(IComponent component)
        {
            // Only components sited by this host are handled; a foreign or already removed
            // component raises no events.
            if (component?.Site?.Container != this)
                return;
            ComponentRemoving?.Invoke(this, new ComponentEventArgs(component));
            // The cached designer is forgotten before base.Remove takes the site away.
            _designers.Remove(component);
            base.Remove(component);
            ComponentRemoved?.Invoke(this, new ComponentEventArgs(component));
        }

        public void Activate()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }

        public IComponent CreateComponent(Type componentClass) => CreateComponent(componentClass, null);

        public IComponent CreateComponent(Type componentClass, string name)
        {
            // The type needs a public parameterless constructor, and a type that does not
            // implement IComponent throws here.
            var component = (IComponent)Activator.CreateInstance(componentClass);
            Add(component, name);
            return component;
        }

        public DesignerTransaction CreateTransaction() => CreateTransaction(null);

        public DesignerTransaction CreateTransaction(string description)
        {
            // Handlers of TransactionOpening still see the previous InTransaction value;
            // TransactionOpened handlers see the new entry on the stack.
            TransactionOpening?.Invoke(this, EventArgs.Empty);
            _transactions.Push(description);
            TransactionOpened?.Invoke(this, EventArgs.Empty);
            return new HostTransaction(this, description);
        }

        public void DestroyComponent(IComponent component)
        {
            // The component is disposed even when Remove ignored it because it belongs to another
            // container.
            Remove(component);
            component.Dispose();
        }

        /// <summary>
        /// Gets the designer of a component of this host, created on the first request.
        /// </summary>
        public IDesigner GetDesigner(IComponent component)
        {
            // Null for a null or unsited component, or one sited by another container.
            if (component?.Site?.Container != this)
                return null;
            if (!_designers.TryGetValue(component, out var designer))
            {
                // Initialize runs only for a designer actually created, and only once, since the
                // result is cached.
                designer = TypeDescriptor.CreateDesigner(component, typeof(IDesigner));
                designer?.Initialize(component);
                _designers[component] = designer;
            }
            return designer;
        }

        public Type GetType(string typeName)
        {
            // Without a type resolution service, Type.GetType needs an assembly-qualified name for
            // types outside the core library and the calling assembly.
            return (GetService(typeof(ITypeResolutionService)) as ITypeResolutionService)?.GetType(typeName)
                   ?? Type.GetType(typeName);
        }

        public void AddService(Type serviceType, object serviceInstance) => _serviceContainer.AddService(serviceType, serviceInstance);

        public void AddService(Type serviceType, object serviceInstance, bool promote) => _serviceContainer.AddService(serviceType, serviceInstance, promote);

        public void AddService(Type serviceType, ServiceCreatorCallback callback) => _serviceContainer.AddService(serviceType, callback);

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) => _serviceContainer.AddService(serviceType, callback, promote);

        public void RemoveService(Type serviceType) => _serviceContainer.RemoveService(serviceType);

        public void RemoveService(Type serviceType, bool promote) => _serviceContainer.RemoveService(serviceType, promote);

        /// <inheritdoc />
        protected override object GetService(Type service)
        {
            // Answering these here lets designers that ask their site for the host, the change
            // service or the service container reach this object, so their AddService calls go
            // through the forwarding above.
            if (service == typeof(IDesignerHost) || service == typeof(IComponentChangeService) ||
                service == typeof(IContainer) || service == typeof(IServiceContainer))
                return this;
            return _serviceContainer.GetService(service);
        }

        /// <summary>
        /// IServiceProvider needs a public GetService; this explicit implementation exposes the
        /// protected override.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType) => GetService(serviceType);

        /// <summary>
        /// Only raises the event; nothing is recorded or undone here.
        /// </summary>
        public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
        {
            ComponentChanged?.Invoke(this, new ComponentChangedEventArgs(component, member, oldValue, newValue));
        }

        public void OnComponentChanging(object component, MemberDescriptor member)
        {
            ComponentChanging?.Invoke(this, new ComponentChangingEventArgs(component, member));
        }

        /// <inheritdoc />
        protected override ISite CreateSite(IComponent component, string name) => new HostSite(this, component, name);

        /// <summary>
        /// Empty names may repeat; other names must be unique (ignoring case).
        /// </summary>
        protected override void ValidateName(IComponent component, string name)
        {
            // Null and empty names skip the uniqueness check; other names go to the base, which
            // throws when another component holds the name.
            if (!string.IsNullOrEmpty(name))
                base.ValidateName(component, name);
        }

        /// <summary>
        /// Takes the components out of the host without disposing them: they belong to the page or are its clones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The list is a snapshot because Remove changes Components; removing last-added first
            // leaves the root for last, and base.Dispose then finds nothing left to dispose.
            if (disposing)
                foreach (var component in Components.Cast<IComponent>().Reverse().ToList())
                    Remove(component);
            base.Dispose(disposing);
        }

        private sealed class HostSite : ISite
        {
            [NotNull]
            private readonly DesignerHost _host;

            private string _name;

            public HostSite([NotNull] DesignerHost host, [NotNull] IComponent component, [CanBeNull] string name)
            {
                _host = host;
                Component = component;
                _name = name;
            }

            public IComponent Component { get; }

            public IContainer Container => _host;

            public bool DesignMode => true;

            public string Name
            {
                get => _name;
                set
                {
                    // The check is ordinal and case-sensitive, so a change of case still raises
                    // ComponentRename.
                    if (string.Equals(_name, value))
                        return;
                    // A name held by another component throws here, before the field or the event
                    // changes.
                    _host.ValidateName(Component, value);
                    var oldName = _name;
                    _name = value;
                    _host.ComponentRename?.Invoke(_host, new ComponentRenameEventArgs(Component, oldName, value));
                }
            }

            /// <summary>
            /// A request for ISite yields this site; everything else goes to the host, including
            /// the host's own four interfaces.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(ISite) ? this : _host.GetService(serviceType);
        }

        private sealed class HostTransaction : DesignerTransaction
        {
            [NotNull]
            private readonly DesignerHost _host;

            /// <summary>
            /// A null description becomes empty for the base transaction, while the stack keeps the
            /// raw value.
            /// </summary>
            public HostTransaction([NotNull] DesignerHost host, [CanBeNull] string description) : base(description ?? "")
            {
                _host = host;
            }

            protected override void OnCommit() => Close(true);

            protected override void OnCancel() => Close(false);

            private void Close(bool commit)
            {
                // Computed before the pop: true when this is the only open transaction, for both
                // closing events.
                var lastTransaction = _host._transactions.Count == 1;
                _host.TransactionClosing?.Invoke(_host, new DesignerTransactionCloseEventArgs(commit, lastTransaction));
                // The guard keeps an empty stack from throwing; the entry on top is popped.
                if (_host._transactions.Count > 0)
                    _host._transactions.Pop();
                _host.TransactionClosed?.Invoke(_host, new DesignerTransactionCloseEventArgs(commit, lastTransaction));
            }
        }
    }
}
