using System.ComponentModel;
using System.Drawing.Design;

namespace BriviNex.EasyOpc.UA
{
    /// <summary>
    /// The kinds of elements a user meets when browsing OPC UA hosts and servers.
    /// </summary>
    [Editor("BriviNex.EasyOpc.UA.Design.UAElementTypeEditor, " + AssemblyNames.EasyOpcVSDesign, typeof(UITypeEditor))]
    public enum UAElementType
    {
        /// <summary>No element.</summary>
        None,
        Host,
        Namespace,
        Node,
        Attribute,
    }
}
