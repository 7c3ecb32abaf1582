/// <summary>
/// Holds two TreeNode references, one labelled head and one labelled tail.
/// </summary>
internal sealed class NodePair
{
    internal TreeNode Head;
    internal TreeNode Tail;
}
