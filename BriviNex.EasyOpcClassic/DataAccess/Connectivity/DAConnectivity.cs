using System.ComponentModel;
using BriviNex.BaseLib.Connectivity;

namespace BriviNex.EasyOpc.DataAccess.Connectivity
{
    /// <summary>
    /// The connectivity component for OPC Data Access servers; live bindings reach their points through it.
    /// </summary>
    [ToolboxItem("BriviNex.EasyOpc.Toolbox.DAConnectivityToolboxItem, " + AssemblyNames.EasyOpcVSToolbox)]
    public class DAConnectivity : Component, IConnectivity
    {
    }
}
