/*
 * IntList is a growable integer array that starts with 16 slots. TreeNode is a binary tree node
 * carrying a leaf flag and a ushort value, TreeRoots holds two such roots, and IntPair holds two
 * integers.
 */
using System;

/// <summary>
/// Growable list of integers.
/// </summary>
internal class IntList {
    private int[] items;
    private int count;

    public int Count {
        get {
            return count;
        }
    }

    public int this[int index] {
        get {
            return items[index];
        }
    }

    public IntList() {
        items = new int[16];
    }

    /// <summary>
    /// Appends a value and returns its index.
    /// </summary>
    public int Add(int value) {
        // When the array is full its capacity doubles: the 17th Add copies 16 items into 32 slots.
        if (count == items.Length) {
            int[] larger = new int[count * 2];
            Array.Copy(items, 0, larger, 0, count);
            items = larger;
        }
        items[count] = value;
        // Returns the slot just written, then increments count.
        return count++;
    }

    /// <summary>
    /// Copies only the first count items, so unused capacity is dropped.
    /// </summary>
    public int[] ToArray() {
        int[] result = new int[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }
}

internal sealed class TreeNode {
    internal bool IsLeaf;
    internal ushort Value;
    internal TreeNode Left;
    internal TreeNode Right;
}

internal sealed class TreeRoots {
    internal TreeNode First;
    internal TreeNode Second;
}

internal struct IntPair {
    public int First;
    public int Second;
}
