using System.ComponentModel;

namespace BriviNex.BaseLib.ComponentModel.Internal
{
    /// <summary>
    /// An extender provider whose events the live-binding design code hooks; it says which objects it extends.
    /// </summary>
    public interface IExtenderEventProvider : IExtenderProvider
    {
    }
}
