/// <summary>
/// Mutable value type holding an integer X and Y pair.
/// </summary>
internal struct Point
{
    public int X;

    public int Y;
}
