using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.AlarmsAndEvents;
using BriviNex.EasyOpc.Design.AlarmsAndEvents;
using OpcServers;
using Xunit;

namespace BriviNex.Tests
{
    public class AlarmsAndEventsEditorTests
    {
        /// <summary>
        /// Register replaces a server with the same class on the same computer, so the constructor,
        /// run before every test, swaps in fresh servers instead of piling up duplicates.
        /// </summary>
        private const string ServerClass = "Tests.AEServer.1";
        /// <summary>
        /// Normalize maps only empty, "localhost" and the machine's own name to this computer, so
        /// this host counts as a separate computer.
        /// </summary>
        private const string RemoteHost = "PlantHost";

        public AlarmsAndEventsEditorTests()
        {
            var server = new OpcServer(ServerClass);
            // The browse calls return categories, attributes and conditions in insertion order,
            // which is the order the tests expect in the tree.
            server.AE.AddCategory(1, "Simple").AddAttribute(10, "Operator").AddCondition("Message");
            server.AE.AddCategory(2, "Level").AddAttribute(20, "Limit").AddAttribute(21, "Deadband")
                .AddCondition("HighAlarm").AddCondition("LowAlarm");
            ServerRegistry.Register(server);

            // The same server class on another computer, with an area tree.
            var remote = new OpcServer(ServerClass) { Location = RemoteHost };
            // Qualify joins names with '.', giving "Plant.Tank1" and its source
            // "Plant.Tank1.Level"; the tree shows the same paths joined by the TreeView's "\"
            // separator.
            var plant = remote.AE.RootArea.AddArea("Plant");
            plant.AddArea("Tank1").AddSource("Level");
            plant.AddSource("Pump");
            ServerRegistry.Register(remote);
        }

        /// <summary>A user's component that names the server.</summary>
        public class ServerComponent : Component
        {
            /// <summary>
            /// Only the class is set, and the first test expects the local server's categories from
            /// it.
            /// </summary>
            public ServerDescriptor ServerDescriptor { get; set; } = new ServerDescriptor { ServerClass = ServerClass };
        }

        /// <summary>A user's component that names the server and an event category.</summary>
        public class CategoryComponent : ServerComponent
        {
            /// <summary>
            /// The attribute and condition editors use this category; for a ServerComponent, which
            /// lacks it, the attribute test expects the recent category instead.
            /// </summary>
            public long CategoryId { get; set; }
        }

        /// <summary>A user's component that names only the server class; its site gives the location.</summary>
        public class ServerClassComponent : Component
        {
            public string ServerClass { get; set; } = AlarmsAndEventsEditorTests.ServerClass;
        }

        /// <summary>
        /// The node descriptor test expects the remote area tree, so the editor must take the
        /// location from this Location property, which is not part of ISite.
        /// </summary>
        public class LocationSite : ISite
        {
            public LocationSite(IComponent component) { Component = component; }
            public string Location => RemoteHost;
            public IComponent Component { get; }
            public IContainer Container => null;
            public bool DesignMode => true;
            public string Name { get; set; }
            public object GetService(Type serviceType) => null;
        }

        /// <summary>
        /// What Mono's property grid hands an editor as provider when "..." is pressed on a property of the
        /// component: a new service container with the grid's view as the editor service.
        /// </summary>
        private static IServiceProvider GridProvider(object component, string propertyName)
        {
            var grid = new PropertyGrid { SelectedObject = component };
            // Moves the selection from the grid's default item to the named sibling property, as
            // pressing "..." on that row would.
            grid.SelectedGridItem = grid.SelectedGridItem.Parent.GridItems[propertyName];
            // The property view sits two levels down in the grid's controls; Single fails the test
            // if no control, or more than one, implements the editor service there.
            var view = grid.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<IWindowsFormsEditorService>().Single();
            // A ServiceContainer is not an ITypeDescriptorContext, so Edit passes a null context
            // and the editor has only the editor service to reach the component.
            var provider = new ServiceContainer();
            provider.AddService(typeof(IWindowsFormsEditorService), view);
            return provider;
        }

        /// <summary>
        /// Runs EditValue and drives the dialog it opens: <paramref name="drive"/> gets the dialog's tree and
        /// says whether to press OK (else Cancel). Returns the edited value.
        /// </summary>
        internal static object Edit(UITypeEditor editor, IServiceProvider provider, object value, Func<Form, TreeView, bool> drive)
        {
            return ModalDriver.Run(form => form.GetType().Name == "OpcBrowseForm", form =>
            {
                // The dialog must have exactly one TreeView among its direct controls; the button
                // pressed closes it and ends EditValue.
                bool ok = drive(form, form.Controls.OfType<TreeView>().Single());
                ((Button)(ok ? form.AcceptButton : form.CancelButton)).PerformClick();
            }, () => editor.EditValue(provider as ITypeDescriptorContext, provider, value));
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Depth-first with each node before its children, so Plant, Plant\Tank1,
            // Plant\Tank1\Level and Plant\Pump come out in that order.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(All(node.Nodes)));
        }

        private static string[] Listed(TreeView tree) => All(tree.Nodes).Select(node => node.FullPath).ToArray();

        private static bool Pick(TreeView tree, string path)
        {
            // Single throws when no node, or more than one, has the path; returning true makes the
            // dialog close with OK.
            tree.SelectedNode = All(tree.Nodes).Single(node => node.FullPath == path);
            return true;
        }

        [Fact]
        public void CategoryEditorListsServerCategoriesAndReturnsPick()
        {
            string[] listed = null;
            using (var editor = new AECategoryEditor())
            {
                // With no context and no provider the editor opens no dialog, and the test expects
                // null rather than the value passed in.
                object result = editor.EditValue(null, null, 1L);
                Assert.Null(result);

                result = Edit(editor, new EditorContext(new ServerComponent()), 0L, (form, tree) =>
                {
                    listed = Listed(tree);
                    // Category nodes read as the description followed by the id in parentheses.
                    return Pick(tree, "Level (2)");
                });

                Assert.Equal(new[] { "Simple (1)", "Level (2)" }, listed);
                Assert.Equal(2L, result);
                // The pick is also stored as the recent value.
                Assert.Equal(2L, RecentValues.CategoryId);
            }
        }

        [Fact]
        public void AttributeEditorListsAttributesOfComponentCategory()
        {
            string[] listed = null;
            using (var editor = new AEAttributeEditor())
            {
                var component = new CategoryComponent { CategoryId = 2 };
                object result = Edit(editor, GridProvider(component, nameof(component.CategoryId)), 0L, (form, tree) =>
                {
                    listed = Listed(tree);
                    return Pick(tree, "Deadband (21)");
                });

                Assert.Equal(new[] { "Limit (20)", "Deadband (21)" }, listed);
                Assert.Equal(21L, result);
                Assert.Equal(21L, RecentValues.AttributeId);
            }
        }

        [Fact]
        public void AttributeListFollowsCategoryOfComponentElseRecentCategory()
        {
            string[] first = null, second = null;
            using (var editor = new AEAttributeEditor())
            {
                // The assignment yields a non-null array, so the comparison is false and Cancel is
                // pressed; only the listing is checked.
                Edit(editor, new EditorContext(new CategoryComponent { CategoryId = 1 }), 0L, (form, tree) => (first = Listed(tree)) == null);
                // Sets the recent category that the second edit, whose component has no
                // CategoryId, is expected to list.
                RecentValues.CategoryId = 2;
                Edit(editor, new EditorContext(new ServerComponent()), 0L, (form, tree) => (second = Listed(tree)) == null);
            }

            Assert.Equal(new[] { "Operator (10)" }, first);
            Assert.Equal(new[] { "Limit (20)", "Deadband (21)" }, second);
        }

        [Fact]
        public void ConditionEditorPreselectsValueAndReturnsPickedCondition()
        {
            string[] listed = null;
            string preselected = null;
            using (var editor = new AEConditionEditor())
            {
                object result = Edit(editor, new EditorContext(new CategoryComponent { CategoryId = 2 }), "LowAlarm", (form, tree) =>
                {
                    listed = Listed(tree);
                    // The editor is expected to select the node that matches the value passed in
                    // before the user acts.
                    preselected = tree.SelectedNode?.Text;
                    return Pick(tree, "HighAlarm");
                });

                Assert.Equal(new[] { "HighAlarm", "LowAlarm" }, listed);
                Assert.Equal("LowAlarm", preselected);
                Assert.Equal("HighAlarm", result);
                Assert.Equal("HighAlarm", RecentValues.ConditionName);
            }
        }

        [Fact]
        public void NodeDescriptorEditorBrowsesServerOfComponentClassAndSiteLocation()
        {
            string[] listed = null;
            string preselected = null;
            var component = new ServerClassComponent();
            component.Site = new LocationSite(component);
            // The editor the type names, as the property grid finds it (cached and shared, so not disposed here).
            var editor = (UITypeEditor)TypeDescriptor.GetEditor(typeof(AENodeDescriptor), typeof(UITypeEditor));
            Assert.IsType<AENodeDescriptorEditor>(editor);
            // The current value "Plant.Tank1" is expected to preselect the node at path
            // Plant\Tank1.
            object result = Edit(editor, new EditorContext(component), new AENodeDescriptor("Plant.Tank1"), (form, tree) =>
            {
                listed = Listed(tree);
                preselected = tree.SelectedNode?.FullPath;
                return Pick(tree, @"Plant\Tank1\Level");
            });

            Assert.Equal(new[] { "Plant", @"Plant\Tank1", @"Plant\Tank1\Level", @"Plant\Pump" }, listed);
            Assert.Equal(@"Plant\Tank1", preselected);
            var picked = Assert.IsType<AENodeDescriptor>(result);
            Assert.Equal("Plant.Tank1.Level", picked.QualifiedName);
            Assert.Equal("Plant.Tank1.Level", RecentValues.NodeDescriptor?.QualifiedName);
            // The recent value must be an instance of its own, distinct from the returned one.
            Assert.NotSame(picked, RecentValues.NodeDescriptor);
        }

        [Fact]
        public void CancelReturnsValueUnchangedAndUnknownServerIsReported()
        {
            string message = null;
            RecentValues.CategoryId = 1;
            // No server with this class is registered, so the dialog gets nothing to browse.
            var component = new ServerComponent { ServerDescriptor = new ServerDescriptor { ServerClass = "No.Such.Server" } };
            using (var editor = new AECategoryEditor())
            {
                object result = Edit(editor, new EditorContext(component), 5L, (form, tree) =>
                {
                    Assert.Empty(tree.Nodes);
                    // Joins all label texts, since the test does not fix which label carries the
                    // message.
                    message = string.Concat(form.Controls.OfType<Label>().Select(label => label.Text));
                    return false;
                });

                // Cancel hands back the value passed in unchanged.
                Assert.Equal(5L, result);
            }

            Assert.Contains("No.Such.Server", message);
            // A cancelled edit leaves the recent category as it was set above.
            Assert.Equal(1L, RecentValues.CategoryId);
        }
    }
}
