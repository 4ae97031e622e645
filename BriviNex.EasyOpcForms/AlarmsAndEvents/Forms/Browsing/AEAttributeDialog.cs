using System.Windows.Forms;
using BriviNex.EasyOpc.Forms.Browsing;

namespace BriviNex.EasyOpc.AlarmsAndEvents.Forms.Browsing
{
    /// <summary>
    /// Lets the user pick an event attribute of a category of an alarms-and-events server.
    /// </summary>
    public class AEAttributeDialog : OpcBrowseDialog
    {
        /// <summary>
        /// The category whose attributes are listed.
        /// </summary>
        public long CategoryId { get; set; }

        /// <summary>
        /// The picked attribute; 0 for none.
        /// </summary>
        public long AttributeId { get; set; }

        protected override string Title => "Browse Event Attributes";

        protected override object Value
        {
            get => AttributeId == 0 ? (object)null : AttributeId;
            set => AttributeId = value as long? ?? 0;
        }

        protected override void AddNodes(TreeNodeCollection nodes)
        {
            foreach (AEElement attribute in AEClient.BrowseAttributes(ServerDescriptor, CategoryId))
                nodes.Add(new TreeNode($"{attribute.Description} ({attribute.Id})") { Tag = attribute.Id });
        }
    }
}
