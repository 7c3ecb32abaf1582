/// <summary>
/// Binary tree node with Left and Right children, a mark flag and a ushort tag.
/// </summary>
internal sealed class TreeNode
{
	internal bool IsMarked;
	internal ushort Tag;
	internal TreeNode Left;
	internal TreeNode Right;
}
