using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Drawing;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.AlarmsAndEvents;
using BriviNex.EasyOpc.DataAccess;
using BriviNex.EasyOpc.DataAccess.ObjectSpace;
using BriviNex.EasyOpc.UA;
using BriviNex.EasyOpc.UA.AddressSpace;
using BriviNex.EasyOpc.UA.OperationModel;

namespace DesignHost
{
    /// <summary>
    /// Stands for a user's component: it carries the properties whose editors no product type shows here.
    /// </summary>
    public class SampleComponent : Component
    {
        /// <summary>
        /// A window size factor, picked from the named factors by the size-factor editor.
        /// </summary>
        [Editor(typeof(SizeFactorEditor), typeof(UITypeEditor))]
        public SizeF SizeFactor { get; set; } = SizeFactors.Normal;

        /// <summary>
        /// The OPC server the component works with; the alarms-and-events editors browse it.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ServerDescriptor ServerDescriptor { get; set; } = new ServerDescriptor { ServerClass = SampleSetup.SampleServerClass };

        /// <summary>
        /// An event category of the server; it also selects what the attribute and condition editors list.
        /// </summary>
        [Editor("BriviNex.EasyOpc.Design.AlarmsAndEvents.AECategoryEditor, BriviNex.EasyOpcVSDesign", typeof(UITypeEditor))]
        public long CategoryId { get; set; }

        /// <summary>
        /// An event attribute of the category.
        /// </summary>
        [Editor("BriviNex.EasyOpc.Design.AlarmsAndEvents.AEAttributeEditor, BriviNex.EasyOpcVSDesign", typeof(UITypeEditor))]
        public long AttributeId { get; set; }

        /// <summary>
        /// A condition of the category.
        /// </summary>
        [Editor("BriviNex.EasyOpc.Design.AlarmsAndEvents.AEConditionEditor, BriviNex.EasyOpcVSDesign", typeof(UITypeEditor))]
        public string ConditionName { get; set; }

        /// <summary>
        /// An area or source of the server (the type carries its editor).
        /// </summary>
        public AENodeDescriptor AENodeDescriptor { get; set; } = new AENodeDescriptor();

        /// <summary>
        /// An item of the server; the DA property editor lists its properties.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public DANodeDescriptor DANodeDescriptor { get; set; } = new DANodeDescriptor("Plant.Tank1.Level");

        /// <summary>
        /// A property of the item (the type carries its editor).
        /// </summary>
        public DAPropertyId DAPropertyId { get; set; } = new DAPropertyId(DAPropertyIds.Null);

        /// <summary>
        /// The nodes in the root branch of the server, as the client lists them; the node editor paints their icons.
        /// </summary>
        [TypeConverter(typeof(ArrayConverter))]
        public IDANode[] DANodes => DAClient.BrowseNodes(ServerDescriptor, null);

        /// <summary>
        /// An OPC Classic element type (the type carries its icon painter).
        /// </summary>
        public OpcElementType ElementType { get; set; } = OpcElementType.Server;

        /// <summary>
        /// An OPC UA element type (the type carries its icon painter).
        /// </summary>
        public UAElementType UAElementType { get; set; } = UAElementType.Node;

        /// <summary>
        /// A timeout in milliseconds, or -1 for none; edited in time units.
        /// </summary>
        [Editor("BriviNex.EasyOpc.Design.OpcMillisecondsInt32Editor, BriviNex.EasyOpcVSDesign", typeof(UITypeEditor))]
        public int Timeout { get; set; } = 1000;

        /// <summary>
        /// An update rate in milliseconds, never zero, or -1 for none.
        /// </summary>
        [Editor("BriviNex.EasyOpc.Design.OpcNonZeroMillisecondsInt32Editor, BriviNex.EasyOpcVSDesign", typeof(UITypeEditor))]
        public int UpdateRate { get; set; } = 1000;

        /// <summary>
        /// An OPC UA interval in milliseconds with fractions, or Int32.MaxValue for none.
        /// </summary>
        [Editor("BriviNex.EasyOpc.UA.Design.UAMillisecondsDoubleEditor, BriviNex.EasyOpcVSDesign", typeof(UITypeEditor))]
        public double SamplingInterval { get; set; } = 1000;

        /// <summary>
        /// OPC UA monitored items (the type carries its editor).
        /// </summary>
        public UAMonitoredItemArgumentsCollection MonitoredItems { get; set; } = new UAMonitoredItemArgumentsCollection();

        /// <summary>
        /// A set of OPC UA node ids.
        /// </summary>
        [Editor("BriviNex.EasyOpc.UA.Design.UANodeIdSetEditor, BriviNex.EasyOpcVSDesign", typeof(UITypeEditor))]
        public HashSet<UANodeId> NodeIds { get; set; } = new HashSet<UANodeId>();
    }
}
