using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.EasyOpc.Forms.Browsing;

namespace BriviNex.EasyOpc.AlarmsAndEvents.Forms.Browsing
{
    /// <summary>
    /// Lets the user pick a condition name of a category of an alarms-and-events server.
    /// </summary>
    public class AECategoryConditionDialog : OpcBrowseDialog
    {
        /// <summary>
        /// The category whose conditions are listed.
        /// </summary>
        public long CategoryId { get; set; }

        /// <summary>
        /// The picked condition name; null for none.
        /// </summary>
        [CanBeNull]
        public string ConditionName { get; set; }

        protected override string Title => "Browse Conditions";

        protected override object Value
        {
            get => ConditionName;
            set => ConditionName = (string)value;
        }

        protected override void AddNodes(TreeNodeCollection nodes)
        {
            foreach (string conditionName in AEClient.BrowseConditionNames(ServerDescriptor, CategoryId))
                nodes.Add(new TreeNode(conditionName) { Tag = conditionName });
        }
    }
}
