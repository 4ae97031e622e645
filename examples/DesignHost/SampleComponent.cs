using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Drawing;
using BriviNex.EasyOpc;
using BriviNex.EasyOpc.AlarmsAndEvents;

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
    }
}
