/// <summary>
/// Mutable value type holding a row and a column as ints.
/// </summary>
internal struct Position
{
    public int Row;
    public int Column;
}
