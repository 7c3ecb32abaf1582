/// <summary>
/// Node with a mark flag, a ushort rank, and left and right TreeNode references.
/// </summary>
internal sealed class TreeNode
{
    internal bool IsMarked;
    internal ushort Rank;
    internal TreeNode Left;
    internal TreeNode Right;
}
