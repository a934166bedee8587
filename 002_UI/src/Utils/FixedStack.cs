/*
 * A last-in-first-out stack with a fixed capacity: pushing past the capacity silently drops the
 * oldest item, so only the most recent entries are kept.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    public class FixedStack<T> : IEnumerable<T>
    {
        private readonly int m_size;
        private readonly List<T> m_items = new List<T>();

        public FixedStack(int size)
        {
            // A zero or negative size gives a capacity of 0, so every Push immediately removes the
            // item it just added.
            m_size = size > 0 ? size : 0;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        
        public int Count { get { return this.m_items.Count; } }

        public void Push(T item)
        {
            this.m_items.Add(item);
            if (this.m_items.Count > this.m_size)
            {
                // Index 0 holds the oldest item; with size 3, pushing a, b, c, d leaves b, c, d.
                this.m_items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Peek and Pop both return default(T) on an empty stack instead of throwing.
        /// </summary>
        public T Peek() { return this.m_items.LastOrDefault(); }
        
        public T Pop()
        {
            if (this.m_items.Count > 0)
            {
                T item = this.m_items[this.m_items.Count - 1];
                this.m_items.RemoveAt(this.m_items.Count - 1);
                return item;
            }

            return default(T);
        }

        public void Clear()
        {
            this.m_items.Clear();
        }

        /// <summary>
        /// Enumeration runs from oldest to newest, the reverse of Pop order.
        /// </summary>
        public IEnumerator<T> GetEnumerator() { return this.m_items.GetEnumerator(); }
    }
}
