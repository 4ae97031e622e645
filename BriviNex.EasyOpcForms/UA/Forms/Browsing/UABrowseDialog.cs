using System.ComponentModel;
using System.Windows.Forms;

namespace BriviNex.EasyOpc.UA.Forms.Browsing
{
    /// <summary>
    /// The OPC UA browse dialog. No member of it is used here: the design-time editors name it to find this
    /// assembly, whose resources (BriviNex.EasyOpc.Properties.Resources) hold the icons of the UA elements.
    /// </summary>
    [ToolboxItem("BriviNex.EasyOpc.UA.Toolbox.FormsToolboxItem, " + AssemblyNames.EasyOpcVSToolbox)]
    public class UABrowseDialog : Form
    {
    }
}
