/*
 * A binary heap stored in a List, where the item that Compare ranks smallest sits at the top. The
 * parent of slot i is i/2 and the children are 2i and 2i+1, so slot 0 is the root with slot 1 as
 * its only child. Every public method locks m_data. forEach, toArray and remake rebuild or drain
 * the heap through push and pop, relying on the lock being reentrant.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 用于多线程的优先队列，因为C#没有多线程方面的优先队列(C++的stl就有优先队列）
/// 这函线程安全由外部控制
/// </summary>
public class ZPriorityQueue<T>
{

    /// <summary>
    /// The comparer alone defines priority; lower-ranked items leave first.
    /// </summary>
    public ZPriorityQueue(IComparer<T> comparer)
    {
        m_comparer = comparer;
    }

	/// <summary>
    /// 入队
	/// </summary>
    public void push(T t)
    {
        // Null items are dropped silently, so a null (default) result from pop or top means empty
        // for reference types.
        if (t == null)
            return;

        lock (m_data)
        {
            m_data.Add(t);
            // Sift-up. Pushing 5 onto [3, 7] appends at slot 2, whose parent is slot 1 (7 > 5), so
            // they swap to give [3, 5, 7]. The parent of slot 1 is slot 0 (3), which is not
            // greater, so it stops.
            for (int idx = m_data.Count - 1; idx > 0 && m_comparer.Compare(m_data[idx / 2], m_data[idx]) > 0; idx = idx / 2)
                swap((idx / 2), idx);
        }
    }


    /// <summary>
    /// 出队
    /// </summary>
    public T pop()
    {
        // Moves the last item into the root and sifts it down within slots 0..Count-2, then drops
        // the final slot, which still holds the copy. With a single item, endIdx becomes -1, the
        // loop is skipped and slot 0 is removed.
        lock (m_data)
        {
            if (empty())
                return default(T);

            T ret = m_data[0];
            int endIdx = m_data.Count - 1;

            m_data[0] = m_data[endIdx];
            --endIdx;

            int idx = 0;
            int tmp;
            while ((tmp = (2 * idx)) <= endIdx)
            {
                // Picks the smaller of the two children to swap with.
                if (tmp + 1 <= endIdx && m_comparer.Compare(m_data[tmp + 1], m_data[tmp]) < 0)
                    ++tmp;

                // Stops once the parent is not greater than its smaller child.
                if (m_comparer.Compare(m_data[idx], m_data[tmp]) <= 0)
                    break;

                swap(tmp, idx);
                idx = tmp;
            }

            m_data.RemoveAt(m_data.Count - 1);
            return ret;
        }
    }

    /// <summary>
    /// 获取顶部
    /// </summary>
    public T top()
    {
        lock (m_data)
        {
            if (empty())
                return default(T);

            return m_data[0];
        }
    }

    /// <summary>
    /// 将内涵转为数组
    /// </summary>
    public T[] toArray()
    {
        // forEach visits items in pop order, so the array comes out sorted by the comparer.
        var ret = new T[size()];

        int idx = 0;
        forEach(t =>
        {
            ret[idx] = t;
            ++idx;
        });

        return ret;
    }
    
    /// <summary>
    /// 清除
    /// 如果是多线程操作队列，那么请中只使用无线程锁的原函数，调用后重新整理队列
    /// </summary>
    public void clear()
    {
        lock (m_data)
        {
            m_data.Clear();
        }
    }

    /// <summary>
    /// 是否存在于该队列(只适合线程开启前的队列初始化）
    /// </summary>
    public bool isExist(T t)
    {
        lock (m_data)
        {
            // Uses List.Contains, which compares with Equals rather than the comparer.
            return m_data.Contains(t);
        }
    }

    /// <summary>
    /// 移除某个元素(只适合线程开启前的队列初始化）
    /// </summary>
    public void remove(T t)
    {
        lock (m_data)
        {
            // Removes the first equal item and then rebuilds the heap, since removing from the
            // middle breaks heap order.
            m_data.Remove(t);
            remake();
        }
    }

    /// <summary>
    /// 队列重造
    /// </summary>
    public void remake()
    {
        lock (m_data)
        {
            // Swaps in a fresh list and re-pushes every item, which costs O(n log n); the old list
            // is locked while push locks the new one.
            var arr = m_data;
            m_data = new List<T>();
            foreach (var i in arr)
            {
                push(i);
            }

            arr.Clear();
        }
    }

    /// <summary>
    /// 是否为空
    /// </summary>
    public bool empty()
    {
        lock (m_data)
        {
            return m_data.Count == 0;
        }
    }

    /// <summary>
    /// 获取队列大小
    /// </summary>
    public int size()
    {
        lock (m_data)
        {
            return m_data.Count;
        }
    }

    /// <summary>
    /// 遍历
    /// </summary>
    public void forEach(Action<T> action)
    {
        // Drains the heap with pop so that the action sees items in priority order, then pushes
        // them all back from the list.
        lock (m_data)
        {
            if (action == null)
                return;

            var list = new List<T>();
            while (m_data.Count > 0)
            {
                var val = pop();
                action(val);
                list.Add(val);
            }

            foreach (var val in list)
            {
                push(val);
            }

            list.Clear();
        }
    }
	


    /// <summary>
    /// 交换索引
    /// </summary>
    private void swap(int i, int j)
    {
        T tmp = m_data[i];
        m_data[i] = m_data[j];
        m_data[j] = tmp;
    }


    /// <summary>
    /// 内涵为arraylist
    /// </summary>
    List<T> m_data = new List<T>();

    /// <summary>
    /// 比较器
    /// </summary>
    readonly IComparer<T> m_comparer;
}
