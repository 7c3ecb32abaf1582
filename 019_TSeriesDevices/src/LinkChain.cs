/// <summary>
/// Holds the first and last LinkNode of a doubly linked chain.
/// </summary>
internal sealed class LinkChain
{
    internal LinkNode First;

    internal LinkNode Last;
}
