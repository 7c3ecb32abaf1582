/// <summary>
/// Node of a doubly linked chain carrying a 16-bit code and a mark flag.
/// </summary>
internal sealed class LinkNode
{
    internal bool IsMarked;

    internal ushort Code;

    internal LinkNode Previous;

    internal LinkNode Next;
}
