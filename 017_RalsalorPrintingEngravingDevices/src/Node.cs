/// <summary>
/// Doubly linked node with an inside flag and an unsigned 16-bit chain number.
/// </summary>
internal sealed class Node {
    internal bool Inside;
    internal ushort Chain;
    internal Node Before;
    internal Node After;
}
