using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// A plain copy of a toolbox item that can be carried out of the isolated domain of a scan without loading the
    /// component's assembly or a custom toolbox item class in the receiving domain.
    /// </summary>
    [Serializable]
    internal class CrossDomainToolboxItem : ToolboxItem
    {
        /// <summary>The custom properties the browsing reads (see <see cref="ToolboxItemExtension"/>).</summary>
        [NotNull]
        private static readonly string[] CustomPropertyNames = { "Category", "ItemTypeNamespace", "OriginalAssemblyLocation" };

        /// <summary>
        /// Initializes a new instance copying everything readable from <paramref name="source"/>.
        /// </summary>
        public CrossDomainToolboxItem([NotNull] ToolboxItem source)
        {
            TypeName = source.TypeName;
            AssemblyName = source.AssemblyName;
            DisplayName = source.DisplayName;
            // The bitmap travels as bytes: a Bitmap would cross the domains by reference, and die with the scan's
            // domain.
            _bitmapBytes = ToBytes(source.Bitmap);
            Company = source.Company;
            Description = source.Description;
            // Both setters take copies of their collections, which an item may not have.
            if (source.DependentAssemblies != null)
                DependentAssemblies = source.DependentAssemblies;
            if (source.Filter != null)
                Filter = source.Filter;
            foreach (var name in CustomPropertyNames)
                Properties[name] = source.Properties[name];
        }

        [CanBeNull]
        private byte[] _bitmapBytes;

        /// <summary>
        /// Initializes a new instance from serialized data.
        /// </summary>
        protected CrossDomainToolboxItem(SerializationInfo info, StreamingContext context)
        {
            Deserialize(info, context);
        }

        /// <inheritdoc />
        protected override void Serialize(SerializationInfo info, StreamingContext context)
        {
            base.Serialize(info, context);
            foreach (var name in CustomPropertyNames)
                info.AddValue("Custom" + name, Properties[name] as string);
            // Mono's base writes no dependent assemblies, so they are carried as the custom properties are.
            info.AddValue("CustomDependentAssemblies", DependentAssemblies);
            info.AddValue("CustomBitmap", _bitmapBytes ?? ToBytes(Bitmap));
        }

        /// <inheritdoc />
        protected override void Deserialize(SerializationInfo info, StreamingContext context)
        {
            // Set first: the base may lock the item at its end.
            foreach (var name in CustomPropertyNames)
                Properties[name] = info.GetString("Custom" + name);
            if (info.GetValue("CustomDependentAssemblies", typeof(AssemblyName[])) is AssemblyName[] dependentAssemblies)
                DependentAssemblies = dependentAssemblies;
            base.Deserialize(info, context);
            _bitmapBytes = (byte[])info.GetValue("CustomBitmap", typeof(byte[]));
            if (!Locked)
                Bitmap = _bitmapBytes == null ? null : new Bitmap(new MemoryStream(_bitmapBytes));
        }

        [CanBeNull]
        private static byte[] ToBytes([CanBeNull] Image image)
        {
            if (image == null)
                return null;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
