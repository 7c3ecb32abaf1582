/*
 * Append-only int list over an array that starts at 16 slots and doubles when full, for example
 * from 16 to 32.
 */
using System;

internal class IntList
{
	public int this[int index] => this.items[index];

	public int Count => this.count;

	private int[] items;

	private int count;

	public IntList()
	{
		items = new int[16];
	}

	public int Add(int value)
	{
		if (count == items.Length)
		{
			int[] grown = new int[count * 2];
			Array.Copy(items, 0, grown, 0, count);
			items = grown;
		}
		items[count] = value;
		// Returns the index just written, then increments count.
		return count++;
	}

	public int[] ToArray()
	{
		int[] result = new int[count];
		Array.Copy(items, 0, result, 0, count);
		return result;
	}

}
