using JetBrains.Annotations;

namespace BriviNex.BaseLib.ObjectSpace
{
    /// <summary>
    /// A node of an object space (such as a server's address space) that a user browses.
    /// </summary>
    public interface INode
    {
        /// <summary>
        /// The name of the node among its siblings; may be empty.
        /// </summary>
        [CanBeNull]
        string Name { get; }
    }
}
