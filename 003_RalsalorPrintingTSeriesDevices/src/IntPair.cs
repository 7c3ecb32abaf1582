/// <summary>
/// Two public int fields, First and Second, in a mutable struct.
/// </summary>
internal struct IntPair
{
	public int First;

	public int Second;
}
