/// <summary>
/// Plain data holders for a binary tree whose leaves carry a 16-bit symbol, plus node and integer
/// pairs.
/// </summary>
internal sealed class TreeNode
{
    internal bool IsLeaf;
    internal ushort Symbol;
    internal TreeNode Left;
    internal TreeNode Right;
}

internal sealed class NodePair
{
    internal TreeNode First;
    internal TreeNode Second;
}

internal struct IntPair
{
    public int X;
    public int Y;
}
