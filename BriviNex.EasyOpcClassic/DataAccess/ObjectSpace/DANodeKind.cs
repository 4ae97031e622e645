namespace BriviNex.EasyOpc.DataAccess.ObjectSpace
{
    /// <summary>
    /// What a node of a data-access server's address space is.
    /// </summary>
    public enum DANodeKind
    {
        /// <summary>An item that holds no nodes.</summary>
        Leaf,

        /// <summary>A branch that is not an item.</summary>
        Branch,

        /// <summary>A branch that is an item too.</summary>
        Multiple,
    }
}
