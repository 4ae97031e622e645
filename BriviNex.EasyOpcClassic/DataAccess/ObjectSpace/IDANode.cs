using System.ComponentModel;
using System.Drawing.Design;

namespace BriviNex.EasyOpc.DataAccess.ObjectSpace
{
    /// <summary>
    /// A node of a data-access server's address space.
    /// </summary>
    [Editor("BriviNex.EasyOpc.Design.DataAccess.IDANodeEditor, " + AssemblyNames.EasyOpcVSDesign, typeof(UITypeEditor))]
    public interface IDANode
    {
        /// <summary>
        /// Whether the node is a leaf, a branch, or both.
        /// </summary>
        DANodeKind NodeKind { get; }
    }
}
