/*
 * Growable list of ints. Add appends a value and doubles the backing array when it is full, and
 * ToArray copies out only the slots in use.
 */
using System;

internal class CheckableList
{
    private int[] items;

    private int count;

    public int Count => count;

    public int this[int index] => items[index];

    public CheckableList()
    {
        items = new int[16];
    }

    /// <summary>
    /// Returns the index where the value was stored. On the 17th Add, count 16 equals the length
    /// 16, so the values move into a new array of 32. Capacity starts at 16, so doubling never
    /// starts from zero.
    /// </summary>
    public int Add(int x)
    {
        if (count == items.Length)
        {
            int[] array = new int[count * 2];
            Array.Copy(items, 0, array, 0, count);
            items = array;
        }
        items[count] = x;
        return count++;
    }

    public int[] ToArray()
    {
        // Copies only the first count slots, so unused capacity is never returned. With no adds,
        // the result is an empty array.
        int[] array = new int[count];
        Array.Copy(items, 0, array, 0, count);
        return array;
    }
}
