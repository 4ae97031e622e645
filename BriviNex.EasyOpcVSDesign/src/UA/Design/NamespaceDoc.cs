using BriviNex.EasyOpc.UA;
using BriviNex.EasyOpc.UA.OperationModel;

namespace BriviNex.EasyOpc.UA.Design
{
    // In .NET Framework, we need this class to make C# recognize the namespace through this file.
    internal class NamespaceDoc {}
}
