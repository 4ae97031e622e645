/*
 * Tests that the UA design assembly's metadata provider gives the four timestamp members of
 * UAAttributeData the WpfDateTimeConverter, and that reading the table twice still leaves the UA
 * assembly registered only once with TestingManager. They also check that the converter carries a
 * DateTime through German-culture text and back. ReadTable finds the provider through the assembly
 * attribute and returns a fresh attribute table on each call.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.Testing;
using BriviNex.EasyOpc.UA;
using BriviNex.EasyOpc.UA.Connectivity;
using Microsoft.Windows.Design.Metadata;
using Xunit;

namespace BriviNex.Tests
{
    /// <summary>
    /// The UA design assembly's metadata (001), read as the WPF designer finds it: through the assembly's
    /// ProvideMetadata attribute and the attribute table of the class it names. No WPF type is touched.
    /// </summary>
    public class UaMetadataTests
    {
        private static AttributeTable ReadTable()
        {
            var designAssembly = Assembly.Load("BriviNex.EasyOpcUA.Design");
            // Single() throws if the design assembly has no ProvideMetadata attribute or more than
            // one.
            var provide = designAssembly.GetCustomAttributes<ProvideMetadataAttribute>().Single();
            // Passing true lets Activator use a non-public parameterless constructor.
            var provider = (IProvideAttributeTable)Activator.CreateInstance(provide.MetadataProviderType, true);
            return provider.AttributeTable;
        }

        [Fact]
        public void TableGivesTimestampsTheWpfDateTimeConverterAndRegistersUaOnce()
        {
            // This first table is discarded, so the second read checks that building the table
            // again does not register the UA assembly twice.
            ReadTable();
            var table = ReadTable();

            foreach (var member in new[] { "ServerTimestamp", "ServerTimestampLocal", "SourceTimestamp", "SourceTimestampLocal" })
            {
                // Each member must carry exactly one attribute, and it must be a
                // TypeConverterAttribute.
                var converter = Assert.IsType<TypeConverterAttribute>(Assert.Single(table.GetCustomAttributes(typeof(UAAttributeData), member)));
                // The attribute holds only a type name, so Type.GetType resolves it for
                // comparison.
                Assert.Equal(typeof(WpfDateTimeConverter), Type.GetType(converter.ConverterTypeName));
            }
            var uaAssembly = typeof(UAConnectivity).Assembly;
            Assert.Single(TestingManager.RegisteredAssemblies, assembly => assembly == uaAssembly);
        }

        [Fact]
        public void WpfDateTimeConverterKeepsPrecisionAndKindThroughText()
        {
            var converter = new WpfDateTimeConverter();
            // The 1234567 extra ticks add 0.1234567 s, so the round trip must keep all seven
            // fractional digits.
            var time = new DateTime(2024, 3, 5, 13, 14, 15, DateTimeKind.Utc).AddTicks(1234567);

            string text = converter.ConvertToString(null, CultureInfo.GetCultureInfo("de-DE"), time);
            var back = (DateTime)converter.ConvertFromString(null, CultureInfo.GetCultureInfo("de-DE"), text);

            // DateTime equality compares ticks only, so Kind is checked separately.
            Assert.Equal(time, back);
            Assert.Equal(DateTimeKind.Utc, back.Kind);
            // Text in the culture's own form is still read.
            Assert.Equal(new DateTime(2024, 3, 5), converter.ConvertFromString(null, CultureInfo.GetCultureInfo("de-DE"), "05.03.2024"));
        }
    }
}
