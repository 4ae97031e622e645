/*
 * Tests the toolbox items in a fresh design surface. Dropping a connectivity item creates the
 * connectivity, a PointBinder and a BindingExtender, wires them, and reuses a binder, extender or
 * composite connectivity the host already holds. Other tests check display names, the dependent
 * assemblies items declare, and that an item keeps its name and type through binary serialization.
 * Each test builds its own host, so components never carry over between tests.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.EasyOpc.DataAccess.Connectivity;
using BriviNex.EasyOpc.DataAccess.Forms.Browsing;
using BriviNex.EasyOpc.Toolbox;
using BriviNex.EasyOpc.UA.Connectivity;
using BriviNex.EasyOpc.UA.Forms.Browsing;
using BriviNex.EasyOpc.UA.Toolbox;
using Xunit;
using UACommonToolboxItem = BriviNex.EasyOpc.UA.Toolbox.CommonToolboxItem;
using UAFormsToolboxItem = BriviNex.EasyOpc.UA.Toolbox.FormsToolboxItem;

namespace BriviNex.Tests
{
    public class ToolboxItemTests
    {
        /// <summary>
        /// The attribute is what gives the item its "(obsolete)" display name suffix.
        /// </summary>
        [Obsolete("test type")]
        public class ObsoleteComponent : Component
        {
        }

        // A designer drops an item with the default values of the drop (as Visual Studio does); Mono's
        // CreateComponents(host) alone would skip the override that wires the components.
        private static IComponent[] Drop(System.Drawing.Design.ToolboxItem item, IDesignerHost host)
        {
            // An empty Hashtable means a drop with no default property values.
            return item.CreateComponents(host, new System.Collections.Hashtable());
        }

        private static IDesignerHost NewHost()
        {
            // A DesignSurface with a Form root gives a working host whose container collects the
            // created components.
            var surface = new DesignSurface(typeof(Form));
            return (IDesignerHost)surface.GetService(typeof(IDesignerHost));
        }

        [Fact]
        public void UAConnectivityItemCreatesAndWiresBinderAndExtender()
        {
            var host = NewHost();
            var result = Drop(new UAConnectivityToolboxItem(typeof(UAConnectivity)), host);

            // A first drop returns exactly three components: connectivity, binder, extender, in
            // that order.
            Assert.Equal(3, result.Length);
            var connectivity = Assert.IsType<UAConnectivity>(result[0]);
            var binder = Assert.IsType<PointBinder>(result[1]);
            var extender = Assert.IsType<BindingExtender>(result[2]);
            Assert.Same(connectivity, binder.Connectivity);
            Assert.Same(extender, binder.BindingExtender);
            // The binder and extender must also be added to the host's container, not just
            // returned.
            Assert.Contains(binder, host.Container.Components.Cast<IComponent>());
            Assert.Contains(extender, host.Container.Components.Cast<IComponent>());
        }

        [Fact]
        public void DAConnectivityItemIncludesInCompositeAndReusesExistingExtender()
        {
            var host = NewHost();
            // Both are created through the host before the drop, so the drop can find them in the
            // container.
            var composite = (CompositeConnectivity)host.CreateComponent(typeof(CompositeConnectivity));
            var existingExtender = (BindingExtender)host.CreateComponent(typeof(BindingExtender));

            var result = Drop(new DAConnectivityToolboxItem(typeof(DAConnectivity)), host);

            var connectivity = Assert.IsType<DAConnectivity>(result[0]);
            Assert.True(composite.GetIsIncluded(connectivity));
            // The third result is the existing extender rather than a new one, and the container
            // keeps just one.
            Assert.Same(existingExtender, result[2]);
            Assert.Same(existingExtender, ((PointBinder)result[1]).BindingExtender);
            Assert.Single(host.Container.Components.OfType<BindingExtender>());
        }

        [Fact]
        public void SecondConnectivityKeepsTheBindersConnectivity()
        {
            var host = NewHost();
            var item = new UAConnectivityToolboxItem(typeof(UAConnectivity));
            var first = Drop(item, host);

            var second = Drop(item, host);

            // The second drop returns only the new connectivity and the existing binder; no second
            // extender is returned.
            Assert.Equal(2, second.Length);
            Assert.Same(first[1], second[1]);
            // The binder stays bound to the first drop's connectivity.
            Assert.Same(first[0], ((PointBinder)second[1]).Connectivity);
            Assert.Single(host.Container.Components.OfType<PointBinder>());
        }

        [Fact]
        public void ItemsNameObsoleteTypesAndDeclareDependentAssemblies()
        {
            // Obsolete types get the " (obsolete)" suffix; other types show their plain type name.
            Assert.Equal("ObsoleteComponent (obsolete)", new BriviNex.EasyOpc.Toolbox.CommonToolboxItem(typeof(ObsoleteComponent)).DisplayName);
            Assert.Equal("UAConnectivity", new UACommonToolboxItem(typeof(UAConnectivity)).DisplayName);

            Assert.Equal(new[] { "BriviNex.BaseLib", "BriviNex.EasyOpcClassic" },
                new BriviNex.EasyOpc.Toolbox.CommonToolboxItem(typeof(DAConnectivity)).DependentAssemblies.Select(name => name.Name));
            // The Forms dialogs name their items, as the toolbox makes them.
            System.Drawing.Design.ToolboxItem ItemOf(Type type) => (System.Drawing.Design.ToolboxItem)Activator.CreateInstance(
                ((ToolboxItemAttribute)TypeDescriptor.GetAttributes(type)[typeof(ToolboxItemAttribute)]).ToolboxItemType, type);
            Assert.Equal(new[] { "BriviNex.BaseLib", "BriviNex.BaseLibForms", "BriviNex.EasyOpcClassic", "BriviNex.EasyOpcForms" },
                Assert.IsType<BriviNex.EasyOpc.Toolbox.FormsToolboxItem>(ItemOf(typeof(DAPropertyDialog))).DependentAssemblies.Select(name => name.Name));
            Assert.Equal(new[] { "BriviNex.BaseLib", "BriviNex.BaseLibForms", "BriviNex.EasyOpcUA", "BriviNex.EasyOpcForms" },
                Assert.IsType<UAFormsToolboxItem>(ItemOf(typeof(UABrowseDialog))).DependentAssemblies.Select(name => name.Name));
        }

        [Fact]
        public void DeserializedItemKeepsNameAndType()
        {
            // The item is made for ObsoleteComponent; only its name and type name must survive the
            // round trip.
            var item = new UAConnectivityToolboxItem(typeof(ObsoleteComponent));
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, item);
            // The stream must be rewound before deserializing, or Deserialize would start reading
            // at its end.
            stream.Position = 0;

            // Deserializing must give back the same item class, not just a base ToolboxItem.
            var copy = Assert.IsType<UAConnectivityToolboxItem>(new BinaryFormatter().Deserialize(stream));

            Assert.Equal(item.DisplayName, copy.DisplayName);
            Assert.Equal(item.TypeName, copy.TypeName);
        }
    }
}
