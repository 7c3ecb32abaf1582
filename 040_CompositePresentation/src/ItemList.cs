/*
 * Growable int list that appends values, reads them by index and copies the filled part out.
 */
using System;

class ItemList {
  int[] stack;
  int count;
  public int Count {
    get { return count; }
  }
  public int this[int index] {
    get { return stack[index]; }
  }
  public ItemList() {
    stack = new int[16];
  }
  public int Add(int value) {
    // When the array is full its capacity doubles, so from 16 it grows to 32, then 64.
    if (count == stack.Length) {
      var newStack = new int[count * 2];
      Array.Copy(stack, 0, newStack, 0, count);
      stack = newStack;
    }
    stack[count] = value;
    // Returns the slot the value went into, then advances the count.
    return count++;
  }
  public int[] ToArray() {
    var result = new int[count];
    Array.Copy(stack, 0, result, 0, count);
    return result;
  }
}
