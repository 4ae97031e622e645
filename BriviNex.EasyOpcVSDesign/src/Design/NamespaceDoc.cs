using BriviNex.EasyOpc;
using BriviNex.EasyOpc.Design;
using BriviNex.EasyOpc.OperationModel;

namespace BriviNex.EasyOpc.Design
{
    // In .NET Framework, we need this class to make C# recognize the namespace through this file.
    internal class NamespaceDoc {}
}
