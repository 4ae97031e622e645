using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.EasyOpc.Forms.Browsing;

namespace BriviNex.EasyOpc.AlarmsAndEvents.Forms.Browsing
{
    /// <summary>
    /// Lets the user pick an area or a source in the area tree of an alarms-and-events server.
    /// </summary>
    public class AEAreaOrSourceDialog : OpcBrowseDialog
    {
        /// <summary>
        /// The picked area or source; a null descriptor for none.
        /// </summary>
        [NotNull]
        public AENodeDescriptor NodeDescriptor { get; set; } = new AENodeDescriptor();

        protected override string Title => "Browse Areas and Sources";

        // Nodes are tagged with their qualified names.
        protected override object Value
        {
            get => NodeDescriptor.IsNull ? null : NodeDescriptor.QualifiedName;
            set => NodeDescriptor = new AENodeDescriptor((string)value ?? "");
        }

        protected override void AddNodes(TreeNodeCollection nodes)
        {
            AddNodes(nodes, null);
        }

        private void AddNodes([NotNull] TreeNodeCollection nodes, [CanBeNull] AENodeDescriptor area)
        {
            foreach (AENodeElement element in AEClient.BrowseAreasAndSources(ServerDescriptor, area))
            {
                var node = new TreeNode(element.Name) { Tag = element.NodeDescriptor.QualifiedName };
                nodes.Add(node);
                if (element.IsArea)
                    AddNodes(node.Nodes, element.NodeDescriptor);
            }
        }
    }
}
