/*
 * Tests the Data Access design-time editors against a fake OPC server that the static constructor
 * registers once per test run. The property-id editor's dialog is driven through
 * AlarmsAndEventsEditorTests.Edit. The tests check the list of properties it offers, the
 * preselection, the OK and Cancel results, and the RecentValues it records. The paint tests draw
 * each editor's value into a white 40 by 20 bitmap and judge the result by the colour of the
 * centre pixel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.DataAccess;
using BriviNex.EasyOpc.DataAccess.ObjectSpace;
using BriviNex.EasyOpc.Design.DataAccess;
using BriviNex.EasyOpc.UA;
using OpcServers;
using Xunit;

namespace BriviNex.Tests
{
    public class DataAccessEditorTests
    {
        /// <summary>
        /// A user's component with a DA property id, and the server and node it belongs to.
        /// </summary>
        public class DAComponent : Component
        {
            public ServerDescriptor ServerDescriptor { get; set; }
            public DANodeDescriptor DANodeDescriptor { get; set; }
            public DAPropertyId PropertyId { get; set; }
        }

        /// <summary>
        /// All tests use this one descriptor; the static constructor registers a server under the
        /// same class name.
        /// </summary>
        private static readonly ServerDescriptor Server = new ServerDescriptor { ServerClass = "DATest.Server.1" };

        /// <summary>
        /// Sets up the server. Tank is a branch that holds three children: Level, an item with
        /// properties 1 and 101; Pump, a branch also flagged as an item; and an item with an empty
        /// name. Registering the server makes the browse calls and editors below find it.
        /// </summary>
        static DataAccessEditorTests()
        {
            var server = new OpcServer(Server.ServerClass);
            var tank = server.DA.Root.AddBranch("Tank");
            tank.AddItem("Level").AddProperty(1, "Item Canonical DataType").AddProperty(101, "Item Description");
            tank.AddBranch("Pump", isItem: true);
            tank.AddItem("");
            ServerRegistry.Register(server);
        }

        private static UITypeEditor Editor(Type type) => (UITypeEditor)TypeDescriptor.GetEditor(type, typeof(UITypeEditor));

        /// <summary>
        /// Runs the editor on the component's property id and drives its dialog (true: OK, else Cancel).
        /// </summary>
        private static object EditPropertyId(DAComponent component, Func<TreeView, bool> drive)
        {
            var editor = Editor(typeof(DAPropertyId));
            Assert.IsType<DAPropertyIdEditor>(editor);
            return AlarmsAndEventsEditorTests.Edit(editor, new EditorContext(component), component.PropertyId, (form, tree) => drive(tree));
        }

        [Fact]
        public void DAPropertyIdEditorPicksAPropertyOfTheComponentsNodeOnOk()
        {
            var component = new DAComponent { ServerDescriptor = Server, DANodeDescriptor = new DANodeDescriptor("Tank.Level"), PropertyId = new DAPropertyId(1) };
            object[] listed = null;
            object preselected = null;
            // The dialog lists the property ids of Tank.Level, so the tree shows 1 and 101. The
            // current id 1 is preselected, and the test picks 101.
            var result = EditPropertyId(component, tree =>
            {
                listed = tree.Nodes.Cast<TreeNode>().Select(n => n.Tag).ToArray();
                preselected = tree.SelectedNode?.Tag;
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => (int)n.Tag == 101);
                return true;
            });

            Assert.Equal(new object[] { 1, 101 }, listed);
            Assert.Equal(1, preselected);
            Assert.Equal(101, Assert.IsType<DAPropertyId>(result).InternalValue);
            // OK records the pick in RecentValues as well as returning the new id.
            Assert.Equal(101, RecentValues.PropertyDescriptor.PropertyId.InternalValue);
            // Remembering the pick must not change the shared "no property" descriptor.
            Assert.Equal(DAPropertyIds.Null, DAPropertyDescriptor.Null.PropertyId.InternalValue);
        }

        [Fact]
        public void DAPropertyIdEditorReturnsTheValueUnchangedOnCancel()
        {
            // RecentValues is static and test order is not fixed, so it is cleared first; Cancel
            // must leave it null.
            RecentValues.PropertyDescriptor = null;
            var component = new DAComponent { ServerDescriptor = Server, DANodeDescriptor = new DANodeDescriptor("Tank.Level"), PropertyId = new DAPropertyId(1) };
            var result = EditPropertyId(component, tree =>
            {
                tree.SelectedNode = tree.Nodes[1];
                return false;
            });

            Assert.Same(component.PropertyId, result);
            Assert.Null(RecentValues.PropertyDescriptor);
        }

        /// <summary>
        /// Paints the value into a white 40x20 cell and returns the color at its centre.
        /// </summary>
        private static Color PaintCentre(Type editedType, object value)
        {
            // The bitmap is 40 by 20, so pixel (20, 10) is its centre, inside whatever icon the
            // editor draws.
            using (var cell = new Bitmap(40, 20))
            {
                using (Graphics graphics = Graphics.FromImage(cell))
                {
                    graphics.Clear(Color.White);
                    Editor(editedType).PaintValue(new PaintValueEventArgs(null, value, graphics, new Rectangle(0, 0, 40, 20)));
                }
                return cell.GetPixel(20, 10);
            }
        }

        /// <summary>
        /// The colours are compared as ARGB values because Color equality also compares names, and
        /// GetPixel returns an unnamed color.
        /// </summary>
        private static bool IsWhite(Color color) => color.ToArgb() == Color.White.ToArgb();

        /// <summary>
        /// Equal channels also match white and black, so callers check IsWhite separately.
        /// </summary>
        private static bool IsGray(Color color) => color.R == color.G && color.G == color.B;

        /// <summary>
        /// For None the editor draws nothing, so the centre stays white.
        /// </summary>
        [Theory]
        [InlineData(OpcElementType.Computer, true)] // an icon of BaseLibForms
        [InlineData(OpcElementType.Server, true)] // an icon of EasyOpcForms
        [InlineData(OpcElementType.Group, true)] // a bitmap of EasyOpcForms
        [InlineData(OpcElementType.None, false)]
        public void OpcElementTypeEditorPaintsTheIconOfTheElementType(OpcElementType elementType, bool painted)
        {
            Assert.Equal(painted, !IsWhite(PaintCentre(typeof(OpcElementType), elementType)));
        }

        [Theory]
        [InlineData(UAElementType.Namespace, true)] // an icon of BaseLibForms
        [InlineData(UAElementType.Host, true)] // an icon of EasyOpcForms
        [InlineData(UAElementType.None, false)]
        public void UAElementTypeEditorPaintsTheIconOfTheElementType(UAElementType elementType, bool painted)
        {
            Assert.Equal(painted, !IsWhite(PaintCentre(typeof(UAElementType), elementType)));
        }

        [Fact]
        public void IDANodeEditorPaintsBrowsedNodesAndUnnamedOnesGray()
        {
            // Browsing the root yields only Tank. Browsing Tank yields Level as a Leaf, Pump as
            // Multiple because it is a branch flagged as an item, and the unnamed item as a Leaf.
            DANodeElement tank = DAClient.BrowseNodes(Server, null).Single();
            DANodeElement[] nodes = DAClient.BrowseNodes(Server, tank.NodeDescriptor);
            Assert.Equal(DANodeKind.Branch, tank.NodeKind);
            Assert.Equal(new[] { DANodeKind.Leaf, DANodeKind.Multiple, DANodeKind.Leaf }, nodes.Select(n => n.NodeKind).ToArray());

            Color branch = PaintCentre(typeof(IDANode), tank);
            Color level = PaintCentre(typeof(IDANode), nodes[0]);
            Color pump = PaintCentre(typeof(IDANode), nodes[1]);
            Color unnamed = PaintCentre(typeof(IDANode), nodes[2]);
            // Named nodes must be drawn in colour and the unnamed one in gray. A value that is not
            // a node leaves the cell white.
            Assert.False(IsWhite(branch) || IsGray(branch));
            Assert.False(IsWhite(level) || IsGray(level));
            Assert.False(IsWhite(pump) || IsGray(pump));
            Assert.True(!IsWhite(unnamed) && IsGray(unnamed));
            Assert.True(IsWhite(PaintCentre(typeof(IDANode), "not a node")));
        }
    }
}
