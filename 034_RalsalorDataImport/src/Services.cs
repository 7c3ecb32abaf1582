/*
 * Holds small internal data types: a growable int list, a binary tree node with a flag and a
 * ushort value, a pair of tree nodes, and a pair of ints.
 */
using System;

namespace Ralsalor.DataImport
{
    internal class IntList {
	private int[] items;

	private int count;

	public int Count {
		get {
			return this.count;
		}
	}

	public int this[int index] {
		get {
			return this.items[index];
		}
	}

	public IntList() {
		this.items = new int[16];
	}

	/// <summary>
	/// Stores the value in the next free slot and returns that slot's index. When the array is full
	/// it doubles the capacity first, so 16 grows to 32, then 64.
	/// </summary>
	public int Add(int value) {
		if (this.count == this.items.Length) {
			int[] array = new int[this.count * 2];
			System.Array.Copy(this.items, 0, array, 0, this.count);
			this.items = array;
		}
		this.items[this.count] = value;
		return this.count++;
	}

	public int[] ToArray() {
		int[] array = new int[this.count];
		System.Array.Copy(this.items, 0, array, 0, this.count);
		return array;
	}
}
internal sealed class TreeNode {
	internal bool Flag;

	internal ushort Value;

	internal TreeNode Left;

	internal TreeNode Right;
}
internal sealed class TreeNodePair {
	internal TreeNode First;

	internal TreeNode Second;
}
internal struct IntPair {
	public int First;

	public int Second;
}
}
