using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Answers reference lookups from the named references (components and named WPF elements) of a provider, so
    /// that WinForms reference converters list both.
    /// </summary>
    internal class WpfReferenceService : IReferenceService
    {
        [NotNull]
        private readonly INamedReferenceProvider _provider;

        public WpfReferenceService([NotNull] INamedReferenceProvider provider)
        {
            _provider = provider;
        }

        [NotNull]
        private IComponent[] Items => _provider.NamedReferences.OfType<IComponent>().ToArray();

        /// <summary>The object a named reference stands for; the component itself otherwise.</summary>
        private static object Target([NotNull] IComponent item) => (item as NamedReference)?.ProxiedObject ?? item;

        public IComponent GetComponent(object reference)
        {
            return Items.FirstOrDefault(item => ReferenceEquals(item, reference) || ReferenceEquals(Target(item), reference));
        }

        public string GetName(object reference) => GetComponent(reference)?.Site?.Name;

        public object GetReference(string name)
        {
            var item = Items.FirstOrDefault(component => string.Equals(component.Site?.Name, name));
            return item == null ? null : Target(item);
        }

        public object[] GetReferences() => Items.Select(Target).ToArray();

        public object[] GetReferences(Type baseType) => GetReferences().Where(baseType.IsInstanceOfType).ToArray();
    }
}
