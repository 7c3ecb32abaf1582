/// <summary>
/// Mutable pair of integer X and Y coordinates, copied by value.
/// </summary>
internal struct IntPoint {
    public int X;
    public int Y;
}
