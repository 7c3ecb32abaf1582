/*
 * Growable int list over an array that starts with 16 slots and doubles when full; values are only
 * appended, read by index or copied out.
 */
using System;

internal class IntList
{
    private const int InitialCapacity = 16;

    private int[] _values;
    private int _size;

    public int Count
    {
        get { return this._size; }
    }

    public int this[int index]
    {
        get
        {
            return this._values[index];
        }
    }

    public IntList()
    {
        this._values = new int[IntList.InitialCapacity];
    }

    /// <summary>
    /// Returns the slot index used; a full array is copied into one twice as large, e.g. 16 to 32.
    /// </summary>
    public int Add(int value)
    {
        if (this._size == _values.Length)
        {
            int[] values = new int[_size * 2];
            Array.Copy(_values, 0, values, 0, _size);
            this._values = values;
        }
        this._values[_size] = value;
        return this._size++;
    }

    public int[] ToArray()
    {
        int[] values = new int[this._size];
        Array.Copy(_values, 0, values, 0, _size);
        return values;
    }
}
