using System.Windows.Forms;
using BriviNex.EasyOpc.Forms.Browsing;

namespace BriviNex.EasyOpc.AlarmsAndEvents.Forms.Browsing
{
    /// <summary>
    /// Lets the user pick an event category of an alarms-and-events server.
    /// </summary>
    public class AECategoryDialog : OpcBrowseDialog
    {
        /// <summary>
        /// The picked category; 0 for none.
        /// </summary>
        public long CategoryId { get; set; }

        protected override string Title => "Browse Event Categories";

        protected override object Value
        {
            get => CategoryId == 0 ? (object)null : CategoryId;
            set => CategoryId = value as long? ?? 0;
        }

        protected override void AddNodes(TreeNodeCollection nodes)
        {
            foreach (AEElement category in AEClient.BrowseCategories(ServerDescriptor))
                nodes.Add(new TreeNode($"{category.Description} ({category.Id})") { Tag = category.Id });
        }
    }
}
