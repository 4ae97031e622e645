/*
 * Minimal service provider that returns only the given IWindowsFormsEditorService, which may be
 * null, and null for every other service type.
 */
using System;
using System.Windows.Forms.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    internal class EditorServiceProvider : IServiceProvider
    {
        [CanBeNull]
        private readonly IWindowsFormsEditorService _windowsFormsEditorService;

        public EditorServiceProvider([CanBeNull] IWindowsFormsEditorService windowsFormsEditorService)
        {
            _windowsFormsEditorService = windowsFormsEditorService;
        }

        [CanBeNull]
        public object GetService([NotNull] Type serviceType)
        {
            // The type comparison is exact, so a request for any other type, related or not, gets
            // null.
            if (serviceType == typeof(IWindowsFormsEditorService))
                return _windowsFormsEditorService;
            return null;
        }
    }
}
