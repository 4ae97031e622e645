namespace BriviNex.BaseLib.Connectivity
{
    /// <summary>
    /// Marks a connectivity component: a component that gives access to the points of a server.
    /// </summary>
    public interface IConnectivity
    {
    }
}
