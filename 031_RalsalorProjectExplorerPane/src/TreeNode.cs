/// <summary>
/// Types that hold only fields: a start/end pair, a tree node, and a header with root and Nil
/// nodes.
/// </summary>
internal struct Span
{
    public int Start;
    public int End;
}

internal sealed class TreeNode
{
    internal bool IsRed;
    internal ushort Key;
    internal TreeNode Left;
    internal TreeNode Right;

    public TreeNode() { }
}

internal sealed class TreeHeader
{
    internal TreeNode Root;
    internal TreeNode Nil;

    public TreeHeader() { }
}
