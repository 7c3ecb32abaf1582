/// <summary>
/// Growable int list whose array starts at 16 slots and doubles when full, so the 17th Add copies
/// into 32 slots. Add returns the new item's index, ToArray copies exactly Count items, and the
/// indexer reads the array without checking against Count.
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
    public int Add(int value) {
        if (count == items.Length) {
            int[] larger = new int[count * 2];
            System.Array.Copy(items, 0, larger, 0, count);
            items = larger;
        }
        items[count] = value;
        return count++;
    }
    public int[] ToArray() {
        int[] result = new int[count];
        System.Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
