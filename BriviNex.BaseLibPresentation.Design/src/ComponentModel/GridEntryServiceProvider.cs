using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// The service provider a UI type editor gets, as from a property grid entry: the editor service, then the
    /// services of the carried object's site, then those of the parent provider.
    /// </summary>
    internal class GridEntryServiceProvider : IServiceProvider
    {
        [NotNull]
        private readonly IWindowsFormsEditorService _service;

        [CanBeNull]
        private readonly IServiceProvider _parent;

        [CanBeNull]
        private readonly object _carriedObject;

        public GridEntryServiceProvider([NotNull] IWindowsFormsEditorService service, [CanBeNull] IServiceProvider parent,
            [CanBeNull] object carriedObject)
        {
            _service = service;
            _parent = parent;
            _carriedObject = carriedObject;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
                return _service;
            return (_carriedObject as IComponent)?.Site?.GetService(serviceType) ?? _parent?.GetService(serviceType);
        }
    }
}
