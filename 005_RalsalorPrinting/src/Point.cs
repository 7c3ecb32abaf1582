/// <summary>
/// Mutable value type holding integer X and Y coordinates, copied on assignment.
/// </summary>
struct Point
{
    public int X;
    public int Y;
}
