/*
 * A growable integer list plus field-only holders: binary tree nodes with a leaf flag and 16-bit
 * symbol, a tree keeping two node references, and a value paired with a bit length.
 */
using System;

internal class IntList
{
    public IntList()
    {
        items = new int[16];
    }

    public int this[int index]
    {
        get
        {
            return items[index];
        }
    }

    public int Count
    {
        get
        {
            return count;
        }
    }

    public int Add(int x)
    {
        // When full, capacity doubles and the used items are copied over, so 16 slots grow to 32.
        if (count == items.Length)
        {
            int[] array2 = new int[count * 2];
            System.Array.Copy(items, 0, array2, 0, count);
            items = array2;
        }
        items[count] = x;
        // Returns the new item's index, then advances count.
        return count++;
    }

    public int[] ToArray()
    {
        // Copies only the used items, dropping spare capacity.
        int[] array = new int[count];
        System.Array.Copy(this.items, 0, array, 0, count);
        return array;
    }

    private int[] items;
    private int count;
}

internal sealed class HuffmanNode
{
    internal bool isLeaf;
    internal ushort symbol;
    internal HuffmanNode left;
    internal HuffmanNode right;
    public HuffmanNode()
    {
    }
}

internal sealed class HuffmanTree
{
    internal HuffmanNode root;
    internal HuffmanNode first;
    public HuffmanTree()
    {
    }
}

internal struct HuffmanCode
{
    public int value;
    public int bitLength;
}
