/*
 * A growable list of ints. Add appends a value and doubles the backing array when it is full.
 * ToArray copies out only the items in use.
 */
using System;

internal class IntList
{
	private int[] items;

	private int count;

	public int Count
	{
		get
		{
			return this.count;
		}
	}

	public int this[int index]
	{
		get
		{
			return this.items[index];
		}
	}

	public IntList()
	{
		this.items = new int[16];
	}

	public int Add(int x)
	{
		if (this.count == this.items.Length)
		{
			// Capacity starts at 16 and doubles each time, to 32 and then 64, so it is never zero
			// and each growth adds room.
			int[] array = new int[this.count * 2];
			Array.Copy(this.items, 0, array, 0, this.count);
			this.items = array;
		}
		this.items[this.count] = x;
		// Returns the slot the value went into: the first Add returns 0.
		return this.count++;
	}

	public int[] ToArray()
	{
		int[] array = new int[this.count];
		Array.Copy(this.items, 0, array, 0, this.count);
		return array;
	}
}
