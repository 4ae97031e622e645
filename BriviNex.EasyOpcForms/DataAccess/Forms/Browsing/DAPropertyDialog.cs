using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.EasyOpc.Forms.Browsing;

namespace BriviNex.EasyOpc.DataAccess.Forms.Browsing
{
    /// <summary>
    /// Lets the user pick a property of an item of a data-access server.
    /// </summary>
    public class DAPropertyDialog : OpcBrowseDialog
    {
        [NotNull]
        private DANodeDescriptor _nodeDescriptor = new DANodeDescriptor("");

        [NotNull]
        private DAPropertyDescriptor _propertyDescriptor = DAPropertyDescriptor.Null;

        /// <summary>
        /// The item whose properties are offered. The dialog keeps a copy of what is assigned.
        /// </summary>
        [NotNull]
        public DANodeDescriptor NodeDescriptor
        {
            get => _nodeDescriptor;
            set => _nodeDescriptor = new DANodeDescriptor(value);
        }

        /// <summary>
        /// The picked property; its id is <see cref="DAPropertyIds.Null"/> for none. The dialog keeps a copy of
        /// what is assigned.
        /// </summary>
        [NotNull]
        public DAPropertyDescriptor PropertyDescriptor
        {
            get => _propertyDescriptor;
            set => _propertyDescriptor = new DAPropertyDescriptor(value);
        }

        protected override string Title => "Browse Properties of " + NodeDescriptor;

        protected override object Value
        {
            get => PropertyDescriptor.PropertyId.InternalValue == DAPropertyIds.Null ? (object)null : PropertyDescriptor.PropertyId.InternalValue;
            set => PropertyDescriptor = new DAPropertyId(value as int? ?? DAPropertyIds.Null);
        }

        protected override void AddNodes(TreeNodeCollection nodes)
        {
            foreach (DAPropertyElement property in DAClient.BrowseProperties(ServerDescriptor, NodeDescriptor))
                nodes.Add(new TreeNode($"{property.Description} ({property.PropertyId})") { Tag = property.PropertyId.InternalValue });
        }
    }
}
