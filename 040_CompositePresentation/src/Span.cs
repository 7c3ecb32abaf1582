/// <summary>
/// Holds a pair of integer Start and End positions.
/// </summary>
struct Span {
  public int Start;
  public int End;
}
