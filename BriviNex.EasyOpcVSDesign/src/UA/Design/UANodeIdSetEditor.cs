using BriviNex.BaseLib.Design;
using BriviNex.EasyOpc.UA.AddressSpace;


namespace BriviNex.EasyOpc.UA.Design
{
    /// <summary>
    /// Provides a user interface to editing a set of <see cref="UANodeId"/> items.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public class UANodeIdSetEditor : HashSetEditor<UANodeId>
    {
    }
}
