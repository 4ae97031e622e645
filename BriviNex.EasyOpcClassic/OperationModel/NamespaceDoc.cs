namespace BriviNex.EasyOpc.OperationModel
{
    // In .NET Framework, we need this class to make C# recognize the namespace through this file.
    internal class NamespaceDoc {}
}
