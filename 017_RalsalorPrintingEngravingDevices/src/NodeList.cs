/// <summary>
/// Holds the first and last Node of a linked list.
/// </summary>
internal sealed class NodeList {
    internal Node First;
    internal Node Last;
}
