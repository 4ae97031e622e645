namespace BriviNex.BaseLib.Design
{
    // ReSharper disable once UnusedType.Global
    /// <summary>
    /// Provides design-time support for a component extending the <c>ComputerBrowserDialog</c> class.
    /// </summary>
    public class ComputerBrowserDialogDesigner: ConcreteCommonDialogDesigner
    {
    }
}
