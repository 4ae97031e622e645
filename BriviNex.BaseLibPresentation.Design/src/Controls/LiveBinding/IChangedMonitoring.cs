namespace BriviNex.BaseLib.Presentation.Design.Controls.LiveBinding
{
    /// <summary>
    /// A monitor, bound to one menu action, that keeps the action's state in step with an outside source.
    /// </summary>
    internal interface IChangedMonitoring
    {
    }
}
