using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Helps design assemblies build the attribute tables the WPF designer reads.
    /// </summary>
    public static class MetadataManager
    {
        [CanBeNull]
        private static bool? _canAddAttributeToAttributeTable;

        /// <summary>
        /// Whether attributes can be handed to the designer: its attribute-table API (version 4 or later) loads
        /// in this domain. The answer is worked out once.
        /// </summary>
        public static bool CanAddAttributeToAttributeTable()
        {
            if (_canAddAttributeToAttributeTable == null)
            {
                try
                {
                    _canAddAttributeToAttributeTable = typeof(AttributeTableBuilder).Assembly.GetName().Version.Major >= 4;
                }
                catch
                {
                    _canAddAttributeToAttributeTable = false;
                }
            }
            return _canAddAttributeToAttributeTable.Value;
        }

        /// <summary>
        /// Builds the metadata the given runtime assemblies publish for the WPF designer: every property of
        /// their public types that carries an editor gets the matching WPF property value editor (a WinForms
        /// UITypeEditor is hosted through WpfUITypeEditor). Returns null when they publish none.
        /// </summary>
        [CanBeNull]
        public static AttributeTable CreateAttributeTableFor([NotNull] AssemblyName[] assemblyNames)
        {
            var builder = new AttributeTableBuilder();
            bool any = false;
            foreach (var type in assemblyNames.Select(Assembly.Load).SelectMany(assembly => assembly.GetExportedTypes()))
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(type))
                {
                    if (property.ComponentType != type || property.Attributes[typeof(EditorAttribute)] == null)
                        continue;
                    var editor = ComponentModelDesignUtilities.GetPropertyValueEditor(property.Attributes.Cast<System.Attribute>());
                    if (editor == null)
                        continue;
                    builder.AddCustomAttributes(type, property.Name, new EditorAttribute(editor.GetType(), typeof(PropertyValueEditor)));
                    any = true;
                }
            }
            return any ? builder.CreateTable() : null;
        }

        /// <summary>
        /// Loads the assemblies the object's type refers to, so they are at hand when the designer needs them.
        /// Nothing happens for null.
        /// </summary>
        public static void LoadAssembliesForObject([CanBeNull] object obj)
        {
            if (obj == null)
                return;
            foreach (var assemblyName in obj.GetType().Assembly.GetReferencedAssemblies())
                Assembly.Load(assemblyName);
        }
    }
}
