/*
 * Supplies design-time attribute metadata for the UA connectivity types to the designer, which
 * reads the AttributeTable property. The static constructor and the getter both first ask
 * MetadataManager whether attributes may be added, and the getter returns an empty table if not.
 * Otherwise the getter attaches date-time converters to four timestamp properties, merges any
 * table built for the connectivity assembly, and looks up the node descriptor's UI editor so that
 * its assemblies get loaded. Each step has its own try block, so a failure in one leaves the other
 * and the returned table in place.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Metadata;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Testing;
using BriviNex.EasyOpc.UA.Connectivity;

namespace BriviNex.EasyOpc.UA.Design
{
    internal class Metadata : IProvideAttributeTable
    {
        /// <summary>
        /// Runs once before the type is first used, and registers the connectivity assembly with
        /// TestingManager only when attributes can be added.
        /// </summary>
        static Metadata()
        {
            if (!MetadataManager.CanAddAttributeToAttributeTable())
                return;

            TestingManager.RegisterAssembly(typeof(UAConnectivity).Assembly);
        }

        [CanBeNull]
        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();

                if (MetadataManager.CanAddAttributeToAttributeTable())
                {
                    try  // Making compile-time dependency on BriviNex.EasyOpcUA assembly for Visual Studio Tooling would cause loading problems.
                    {
                        // Entries for the UAAttributeData
                        builder.AddCustomAttributes(typeof(UAAttributeData), "ServerTimestamp", new TypeConverterAttribute(typeof(WpfDateTimeConverter)));
                        builder.AddCustomAttributes(typeof(UAAttributeData), "ServerTimestampLocal", new TypeConverterAttribute(typeof(WpfDateTimeConverter)));
                        builder.AddCustomAttributes(typeof(UAAttributeData), "SourceTimestamp", new TypeConverterAttribute(typeof(WpfDateTimeConverter)));
                        builder.AddCustomAttributes(typeof(UAAttributeData), "SourceTimestampLocal", new TypeConverterAttribute(typeof(WpfDateTimeConverter)));

                        // Published Metadata for all assemblies related to NuGet package
                        var assemblyRelatedToNuGetPackage = typeof(UAConnectivity).Assembly;
                        var assemblyName = assemblyRelatedToNuGetPackage.GetName();
                        var table = MetadataManager.CreateAttributeTableFor(new[] { assemblyName });
                        // A null table is skipped, which leaves only the four converter entries in
                        // the builder.
                        if (table != null)
                            builder.AddTable(table);
                    }
                    catch
                    {
                        // Just ignore everything
                    }

                    try
                    {
                        // Both as-casts give null when the result is not of that type, and that
                        // null is what gets passed on.
                        var uiTypeEditor = TypeDescriptor.GetEditor(typeof(UANodeDescriptor), typeof(UITypeEditor)) as UITypeEditor;
                        MetadataManager.LoadAssembliesForObject(uiTypeEditor as IDisposable);
                    }
                    catch
                    {
                        // Just ignore everything
                    }
                }

                return builder.CreateTable();
            }
        }
    }
}
