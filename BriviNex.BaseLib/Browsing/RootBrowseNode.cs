namespace BriviNex.BaseLib.Browsing
{
    /// <summary>
    /// The root of a browse tree. All instances are equal, so a path built afresh matches the tree.
    /// </summary>
    public sealed class RootBrowseNode
    {
        /// <inheritdoc />
        public override bool Equals(object obj) => obj is RootBrowseNode;

        /// <inheritdoc />
        public override int GetHashCode() => typeof(RootBrowseNode).GetHashCode();
    }
}
