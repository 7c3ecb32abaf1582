/*
 * A growable list of ints that supports appending, reading by index and copying its used part out
 * to an array.
 */
using System;

internal class IntList
{
    private int[] items;
    private int count;

    public IntList()
    {
        items = new int[16];
    }

    public int Count
    {
        get { return count; }
    }

    public int this[int index]
    {
        get { return items[index]; }
    }

    /// <summary>
    /// Returns the index where the value was stored. When the list is full, capacity doubles, so
    /// the 17th Add grows the array from 16 to 32 slots.
    /// </summary>
    public int Add(int value)
    {
        if (count == items.Length)
        {
            int[] grown = new int[count * 2];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }

        items[count] = value;
        return count++;
    }

    public int[] ToArray()
    {
        int[] result = new int[count];

        Array.Copy(items, 0, result, 0, count);

        return result;
    }
}
