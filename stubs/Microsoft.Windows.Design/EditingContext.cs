// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design): the editing context of one
// designed document, holding its context items and services.
namespace Microsoft.Windows.Design
{
    /// <summary>
    /// The context items and services of one designed document. Both managers are made on first use, so a
    /// derived class may prepare its own state in its constructor first.
    /// </summary>
    public class EditingContext
    {
        private ContextItemManager _items;
        private ServiceManager _services;

        /// <summary>The context items (e.g. the current Selection).</summary>
        public ContextItemManager Items => _items ?? (_items = CreateContextItemManager());

        /// <summary>The services published for the document (e.g. ModelService).</summary>
        public ServiceManager Services => _services ?? (_services = CreateServiceManager());

        /// <summary>Makes the item manager; called once, on first use of <see cref="Items"/>.</summary>
        protected virtual ContextItemManager CreateContextItemManager() => new ContextItemManager();

        /// <summary>Makes the service manager; called once, on first use of <see cref="Services"/>.</summary>
        protected virtual ServiceManager CreateServiceManager() => new ServiceManager();
    }
}
