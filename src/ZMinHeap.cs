/*
 * Binary min-heap stored in a List and ordered by each element's Compare. The smallest element
 * sits at index 0, and the children of index i are at 2i+1 and 2i+2. Push appends and sifts up,
 * while Pop moves the last element to the root and sifts down. Pop and GetMin return null on an
 * empty heap, which needs T to be a class.
 */
using System;
using System.Collections.Generic;

public class ZMinHeap<T> where T : class, IMinHeapElement
{
    private List<T> _list;

    public ZMinHeap()
    {
        this._list = new List<T>();
    }

    public void Push(T t)
    {
        this._list.Add(t);
        this.HeapifyUp(this._list.Count - 1);
    }

    public T Pop()
    {
        if (this._list.Count > 0)
        {
            T item = this._list[0];
            // With one element this copies it onto itself before removal, and HeapifyDown(0) on
            // the now empty list finds no children and stops.
            this._list[0] = this._list[this._list.Count - 1];
            this._list.RemoveAt(this._list.Count - 1);
            this.HeapifyDown(0);
            return item;
        }
        return null;
    }

    public T GetMin()
    {
        if (this._list.Count > 0)
        {
            return this._list[0];
        }
        return null;
    }

    private void HeapifyUp(int index)
    {
        int parent = this.GetParent(index);
        if (parent >= 0)
        {
            T t = this._list[index];
            // A negative Compare ranks t lower. Equal elements are never swapped, so ties do not
            // keep insertion order.
            if (t.Compare(this._list[parent]) < 0)
            {
                // swap
                T temp = this._list[index];
                this._list[index] = this._list[parent];
                this._list[parent] = temp;
                this.HeapifyUp(parent);
            }
        }
    }

    private void HeapifyDown(int index)
    {
        // Picks the smallest of the node and its two children. At index 1 the children are 3 and
        // 4; if 4 is smallest, the node swaps with it and the sift goes on from 4.
        int indexNew = index;
        int left = this.GetLeft(index);
        int right = this.GetRight(index);
        if (left < this.Count())
        {
            T t = this._list[left];
            if (t.Compare(this._list[index]) < 0)
            {
                indexNew = left;
            }
        }
        if (right < this.Count())
        {
            T t2 = this._list[right];
            if (t2.Compare(this._list[indexNew]) < 0)
            {
                indexNew = right;
            }
        }
        if (indexNew != index)
        {
            T temp = this._list[index];
            this._list[index] = this._list[indexNew];
            this._list[indexNew] = temp;
            this.HeapifyDown(indexNew);
        }
    }

    /// <summary>
    /// Visits elements in array order, which is heap order, not sorted order.
    /// </summary>
    public void Traverse(Action<T> action)
    {
        foreach (var t in this._list)
        {
            action.Invoke(t);
        }
    }

    public int Count()
    {
        return this._list.Count;
    }

    private int GetParent(int index)
    {
        if (index > 0)
        {
            // Integer division sends both children to the same parent, so indexes 5 and 6 both
            // give 2. Index 0 returns -1, which ends HeapifyUp.
            return (index - 1) / 2;
        }
        return -1;
    }

    private int GetLeft(int index)
    {
        return 2 * index + 1;
    }

    private int GetRight(int index)
    {
        return 2 * index + 2;
    }
}
