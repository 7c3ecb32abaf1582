/*
 * Provides a growable list of ints, plus the node and node-range types of a weighted binary tree.
 */
using System;

class IntList
{
    private int[] chars;
    private int count;

    public int Count { get { return count; } }
    public int this[int index] { get { return chars[index]; } }

    public IntList()
    {
        chars = new int[16];
    }

    /// <summary>
    /// When the array is full, doubles its capacity and copies the existing items before storing.
    /// The return value is the new item's index; for example, the 17th add grows the array from 16
    /// to 32 and returns 16.
    /// </summary>
    public int Add(int c)
    {
        if (count == chars.Length)
        {
            int[] temp = new int[count * 2];
            Array.Copy(chars, 0, temp, 0, count);
            chars = temp;
        }
        chars[count] = c;
        return count++;
    }

    /// <summary>
    /// Returns a new array cut to Count, so later adds do not change it.
    /// </summary>
    public int[] ToArray()
    {
        int[] temp = new int[count];
        Array.Copy(chars, 0, temp, 0, count);
        return temp;
    }

}

sealed class Node
{
    internal bool IsFlagged;
    internal ushort Weight;
    internal Node Left;
    internal Node Right;
}

sealed class NodeRange
{
    internal Node First;
    internal Node Last;
}
