using System.Drawing;
using BriviNex.BaseLib.Forms.Browsing.Generalized.Internal;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Presents toolbox category and item nodes: their names, the items' bitmaps and the items' details.
    /// </summary>
    internal class ToolboxNodePresentation : INodePresentation
    {
        public string GetText(object node)
        {
            return node is ToolboxCategoryNode || node is ToolboxItemNode ? node.ToString() : null;
        }

        public Image GetImage(object node)
        {
            return (node as ToolboxItemNode)?.ToolboxItem.Bitmap;
        }

        public object GetInformation(object node)
        {
            return node is ToolboxItemNode toolboxItemNode ? new ToolboxItemNodeContent(toolboxItemNode) : (object)(node as ToolboxCategoryNode)?.ToString();
        }
    }
}
