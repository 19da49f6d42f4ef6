// Stand-in for the NGUI 2 UI library: BetterList<T>, a list over a public buffer that keeps its memory on Clear.
using System.Collections.Generic;

public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);

    public T[] buffer;
    public int size = 0;

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
        {
            yield return buffer[i];
        }
    }

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    void AllocateMore()
    {
        int capacity = (buffer != null) ? System.Math.Max(buffer.Length << 1, 32) : 32;
        T[] newList = new T[capacity];
        if (buffer != null && size > 0) System.Array.Copy(buffer, newList, size);
        buffer = newList;
    }

    /// <summary>Shrinks the buffer to exactly size items (null when empty).</summary>
    public void Trim()
    {
        if (size > 0)
        {
            if (size < buffer.Length)
            {
                T[] newList = new T[size];
                System.Array.Copy(buffer, newList, size);
                buffer = newList;
            }
        }
        else
        {
            buffer = null;
        }
    }

    /// <summary>Empties the list but keeps the buffer.</summary>
    public void Clear()
    {
        // This stub also wipes the stored items. NGUI's Clear only sets size to 0 and leaves the
        // old references in the buffer.
        if (buffer != null) System.Array.Clear(buffer, 0, buffer.Length);
        size = 0;
    }

    /// <summary>Empties the list and drops the buffer.</summary>
    public void Release()
    {
        size = 0;
        buffer = null;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        buffer[size++] = item;
    }

    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        if (index >= 0 && index < size)
        {
            System.Array.Copy(buffer, index, buffer, index + 1, size - index);
            buffer[index] = item;
            ++size;
        }
        else
        {
            Add(item);
        }
    }

    public bool Contains(T item)
    {
        return IndexOf(item) >= 0;
    }

    public int IndexOf(T item)
    {
        if (buffer == null) return -1;
        EqualityComparer<T> cmp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (cmp.Equals(buffer[i], item)) return i;
        }
        return -1;
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index < 0) return false;
        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        if (index < size) System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    /// <summary>Removes and returns the last item.</summary>
    public T Pop()
    {
        if (buffer != null && size != 0)
        {
            T val = buffer[--size];
            buffer[size] = default(T);
            return val;
        }
        return default(T);
    }

    public T[] ToArray()
    {
        // This returns a new copy, or an empty array when the list is empty. NGUI's ToArray trims
        // the list and returns buffer itself, which is null when the list is empty.
        T[] result = new T[size];
        if (size > 0) System.Array.Copy(buffer, result, size);
        return result;
    }

    /// <summary>Stable sort of the items.</summary>
    public void Sort(CompareFunc comparer)
    {
        for (int i = 1; i < size; ++i)
        {
            T item = buffer[i];
            int j = i - 1;
            while (j >= 0 && comparer(buffer[j], item) > 0)
            {
                buffer[j + 1] = buffer[j];
                --j;
            }
            buffer[j + 1] = item;
        }
    }
}
