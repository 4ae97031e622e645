using System.ComponentModel;
using System.Drawing.Design;

namespace BriviNex.EasyOpc
{
    /// <summary>
    /// The kinds of elements a user meets when browsing OPC Classic computers and servers.
    /// </summary>
    [Editor("BriviNex.EasyOpc.Design.OpcElementTypeEditor, " + AssemblyNames.EasyOpcVSDesign, typeof(UITypeEditor))]
    public enum OpcElementType
    {
        /// <summary>No element.</summary>
        None,
        Computer,
        Server,
        Branch,
        SimpleContainerBranch,
        ComplexContainerBranch,
        Item,
        ItemWithMetadata,
        ItemWithAttributes,
        Properties,
        Group,
        GroupsContainer,
        ServerMessage,
    }
}
