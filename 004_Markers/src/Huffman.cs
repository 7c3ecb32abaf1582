/*
 * Declares plain data holders (an index range, tree nodes with color, height and child links, and
 * a first/last node pair) plus an int list that grows by doubling its backing array.
 */
using System;

struct IndexRange
{
    public int Start;
    public int End;
}

sealed class TreeNode
{
    internal bool IsRed;
    internal ushort Height;
    internal TreeNode Left;
    internal TreeNode Right;
}

sealed class NodeLink
{
    internal TreeNode First;
    internal TreeNode Last;
}

class GrowableIntList
{
    int[] _items;
    int _count;

    public int Count
    {
        get
        {
            return _count;
        }
    }

    public int this[int index]
    {
        get
        {
            return _items[index];
        }
    }

    public GrowableIntList()
    {
        // Starting at 16 keeps the capacity above zero, so doubling in Add always grows the array.
        _items = new int[16]; 
    }

    public int Add(int item)
    {
        if (_count == _items.Length)
        {
            int[] tmp = new int[_count * 2];
            Array.Copy(_items, 0, tmp, 0, _count);
            _items = tmp;
        }
        _items[_count] = item;
        // Returns the new item's index, then advances the count.
        return _count++;
    }

    public int[] ToArray()
    {
        int[] tmp = new int[_count];
        Array.Copy(_items, 0, tmp, 0, _count);
        return tmp;
    }
}
