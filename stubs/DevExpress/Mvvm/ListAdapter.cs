// Stand-in for DevExpress.Mvvm.Native.ListAdapter<T> and IMappedList: typed list views over other lists
// (an untyped list, one property value, two lists in a row, a list in another order) that read and
// write through to the lists they stand for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm.Native
{
    // A list that shows the items of other lists.
    public interface IMappedList
    {
    }

    public static class ListAdapter<T>
    {
        public static IList<T> FromObjectList(IList source)
        {
            return new ObjectListAdapter(source);
        }

        // The value of one property as a list of one item; setting item 0 sets the property.
        public static IList<T> FromObject(Func<T> getItem, Action<T> setItem)
        {
            return new SingleItemAdapter(getItem, setItem);
        }

        // The items of first, then those of second. An added item goes to first when it is a
        // TFirst (or when addToFirst says so), else to second.
        public static IList<T> FromTwoLists<TFirst, TSecond>(IList<TFirst> first, IList<TSecond> second, Func<T, bool> addToFirst = null)
            where TFirst : T where TSecond : T
        {
            return new TwoListsAdapter<TFirst, TSecond>(first, second, addToFirst ?? (x => x is TFirst));
        }

        // The items of source ordered by getOrder; changes go to source.
        public static IList<T> FromUnsortedList(IList<T> source, Func<T, int> getOrder)
        {
            return new SortedAdapter(source, getOrder);
        }

        abstract class AdapterBase : IList<T>, IList, IMappedList
        {
            public abstract int Count { get; }
            public abstract T this[int index] { get; set; }
            public abstract void Insert(int index, T item);
            public abstract void RemoveAt(int index);
            public virtual void Add(T item) { Insert(Count, item); }
            public virtual bool IsReadOnly { get { return false; } }

            public int IndexOf(T item)
            {
                for (int i = 0; i < Count; i++)
                    if (EqualityComparer<T>.Default.Equals(this[i], item))
                        return i;
                return -1;
            }
            public bool Contains(T item) { return IndexOf(item) >= 0; }
            public bool Remove(T item)
            {
                int index = IndexOf(item);
                if (index < 0)
                    return false;
                RemoveAt(index);
                return true;
            }
            public void Clear()
            {
                while (Count > 0)
                    RemoveAt(Count - 1);
            }
            public void CopyTo(T[] array, int arrayIndex)
            {
                for (int i = 0; i < Count; i++)
                    array[arrayIndex + i] = this[i];
            }
            public IEnumerator<T> GetEnumerator()
            {
                for (int i = 0; i < Count; i++)
                    yield return this[i];
            }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

            object IList.this[int index] { get { return this[index]; } set { this[index] = (T)value; } }
            bool IList.IsFixedSize { get { return false; } }
            object ICollection.SyncRoot { get { return this; } }
            bool ICollection.IsSynchronized { get { return false; } }
            int IList.Add(object value) { Add((T)value); return Count - 1; }
            bool IList.Contains(object value) { return value is T && Contains((T)value); }
            int IList.IndexOf(object value) { return value is T ? IndexOf((T)value) : -1; }
            void IList.Insert(int index, object value) { Insert(index, (T)value); }
            void IList.Remove(object value) { if (value is T) Remove((T)value); }
            void ICollection.CopyTo(Array array, int index)
            {
                for (int i = 0; i < Count; i++)
                    array.SetValue(this[i], index + i);
            }
        }

        sealed class ObjectListAdapter : AdapterBase
        {
            readonly IList source;
            public ObjectListAdapter(IList source) { this.source = source; }
            public override int Count { get { return source.Count; } }
            public override T this[int index] { get { return (T)source[index]; } set { source[index] = value; } }
            public override bool IsReadOnly { get { return source.IsReadOnly; } }
            public override void Insert(int index, T item) { source.Insert(index, item); }
            public override void RemoveAt(int index) { source.RemoveAt(index); }
        }

        sealed class SingleItemAdapter : AdapterBase
        {
            readonly Func<T> getItem;
            readonly Action<T> setItem;
            public SingleItemAdapter(Func<T> getItem, Action<T> setItem) { this.getItem = getItem; this.setItem = setItem; }
            public override int Count { get { return getItem() == null ? 0 : 1; } }
            public override T this[int index]
            {
                get { CheckIndex(index); return getItem(); }
                set { CheckIndex(index); setItem(value); }
            }
            public override bool IsReadOnly { get { return true; } }
            public override void Insert(int index, T item) { throw new NotSupportedException(); }
            public override void RemoveAt(int index) { throw new NotSupportedException(); }
            void CheckIndex(int index)
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index");
            }
        }

        sealed class TwoListsAdapter<TFirst, TSecond> : AdapterBase where TFirst : T where TSecond : T
        {
            readonly IList<TFirst> first;
            readonly IList<TSecond> second;
            readonly Func<T, bool> addToFirst;
            public TwoListsAdapter(IList<TFirst> first, IList<TSecond> second, Func<T, bool> addToFirst)
            {
                this.first = first;
                this.second = second;
                this.addToFirst = addToFirst;
            }
            public override int Count { get { return first.Count + second.Count; } }
            public override T this[int index]
            {
                get { return index < first.Count ? (T)first[index] : (T)second[index - first.Count]; }
                set
                {
                    if (index < first.Count)
                        first[index] = (TFirst)(object)value;
                    else
                        second[index - first.Count] = (TSecond)(object)value;
                }
            }
            public override void Add(T item)
            {
                if (addToFirst(item))
                    first.Add((TFirst)(object)item);
                else
                    second.Add((TSecond)(object)item);
            }
            public override void Insert(int index, T item)
            {
                if (addToFirst(item))
                    first.Insert(Math.Min(index, first.Count), (TFirst)(object)item);
                else
                    second.Insert(Math.Max(0, Math.Min(index - first.Count, second.Count)), (TSecond)(object)item);
            }
            public override void RemoveAt(int index)
            {
                if (index < first.Count)
                    first.RemoveAt(index);
                else
                    second.RemoveAt(index - first.Count);
            }
        }

        sealed class SortedAdapter : AdapterBase
        {
            readonly IList<T> source;
            readonly Func<T, int> getOrder;
            public SortedAdapter(IList<T> source, Func<T, int> getOrder) { this.source = source; this.getOrder = getOrder; }
            List<T> Sorted { get { return source.OrderBy(getOrder).ToList(); } }
            public override int Count { get { return source.Count; } }
            public override T this[int index]
            {
                get { return Sorted[index]; }
                set { source[source.IndexOf(Sorted[index])] = value; }
            }
            public override void Add(T item) { source.Add(item); }
            public override void Insert(int index, T item) { source.Add(item); }
            public override void RemoveAt(int index) { source.Remove(Sorted[index]); }
        }
    }
}
