using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// List whose members lock on the inner list; enumeration runs over a snapshot, so the list may
    /// change while it is being enumerated.
    /// </summary>
    public class ThreadsafeList<T> : IList<T>
    {
        private readonly List<T> items = new List<T>();

        public T this[int index]
        {
            get { lock (items) { return items[index]; } }
            set { lock (items) { items[index] = value; } }
        }

        public int Count
        {
            get { lock (items) { return items.Count; } }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            lock (items) { items.Add(item); }
        }

        public void AddRange(IEnumerable<T> collection)
        {
            lock (items) { items.AddRange(collection); }
        }

        public void Clear()
        {
            lock (items) { items.Clear(); }
        }

        public bool Contains(T item)
        {
            lock (items) { return items.Contains(item); }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (items) { items.CopyTo(array, arrayIndex); }
        }

        public int IndexOf(T item)
        {
            lock (items) { return items.IndexOf(item); }
        }

        public void Insert(int index, T item)
        {
            lock (items) { items.Insert(index, item); }
        }

        public bool Remove(T item)
        {
            lock (items) { return items.Remove(item); }
        }

        public int RemoveAll(System.Predicate<T> match)
        {
            lock (items) { return items.RemoveAll(match); }
        }

        public void RemoveAt(int index)
        {
            lock (items) { items.RemoveAt(index); }
        }

        /// <summary>
        /// A copy of the items; with clear, the list is emptied in the same step, so no item added
        /// meanwhile is lost.
        /// </summary>
        public List<T> ToList(bool clear)
        {
            lock (items)
            {
                List<T> copy = items.ToList();
                if (clear)
                {
                    items.Clear();
                }
                return copy;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ToList(false).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
