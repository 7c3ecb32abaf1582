/// <summary>
/// Binary tree node with a red flag, a height and two child links; NodePair holds two such nodes.
/// </summary>
sealed class TreeNode
{
    internal bool IsRed;
    internal ushort Height;
    internal TreeNode Left;
    internal TreeNode Right;
}

sealed class NodePair
{
    internal TreeNode First;
    internal TreeNode Second;
}
