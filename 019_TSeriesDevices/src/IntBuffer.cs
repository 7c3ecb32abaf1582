/// <summary>
/// Growable list of integers that starts with room for 16 and doubles its backing array when full.
/// Add returns the index it wrote to, and ToArray copies out only the filled part.
/// </summary>
internal class IntBuffer
{
    private int[] items;

    private int count;

    public int Count
    {
        get
        {
            return count;
        }
    }

    public int this[int index]
    {
        get
        {
            return items[index];
        }
    }

    public IntBuffer()
    {
        items = new int[16];
    }

    public int Add(int value)
    {
        if (count == items.Length)
        {
            // Capacity starts at 16, so count is never zero here and the array grows 16, 32, 64
            // and so on.
            var grown = new int[count * 2];
            System.Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }
        items[count] = value;
        return count++;
    }

    public int[] ToArray()
    {
        var result = new int[count];
        System.Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
