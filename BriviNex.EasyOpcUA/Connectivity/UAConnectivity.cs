using System.ComponentModel;
using BriviNex.BaseLib.Connectivity;

namespace BriviNex.EasyOpc.UA.Connectivity
{
    /// <summary>
    /// The connectivity component for OPC UA servers; live bindings reach their points through it.
    /// </summary>
    [ToolboxItem("BriviNex.EasyOpc.UA.Toolbox.UAConnectivityToolboxItem, " + AssemblyNames.EasyOpcVSToolbox)]
    public class UAConnectivity : Component, IConnectivity
    {
    }
}
