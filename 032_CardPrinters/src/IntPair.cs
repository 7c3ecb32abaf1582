/// <summary>
/// Value pair of two ints, X and Y, copied on assignment.
/// </summary>
internal struct IntPair
{
	public int X;
	public int Y;
}
