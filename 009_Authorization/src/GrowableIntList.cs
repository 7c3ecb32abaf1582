/*
 * Stores ints in an array that starts with 16 slots and doubles whenever it is full; Add returns
 * the index each value landed at.
 */
using System;

internal class GrowableIntList
{
    private int[] items;
    private int count;

    public int Count
    {
        get { return count; }
    }

    public int this[int index]
    {
        get { return items[index]; }
    }

    public GrowableIntList()
    {
        items = new int[16];
    }

    public int Add(int value)
    {
        if (count == items.Length)
        {
            int[] larger = new int[count * 2];
            Array.Copy(items, 0, larger, 0, count);
            items = larger;
        }
        items[count] = value;
        // Returns the slot just written, then advances count; e.g. the 17th Add doubles the array
        // to 32 and returns 16.
        return count++;
    }

    public int[] ToArray()
    {
        int[] result = new int[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
