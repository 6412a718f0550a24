// Stand-in for yWorks yFiles for WPF support types (yWorks.Support, yWorks.Canvas.Model): lookup,
// tags, item event arguments and mappers, working plainly.
using System;
using System.Collections;
using System.Collections.Generic;

namespace yWorks.Support
{
    /// <summary>Answers implementations of a type for an object.</summary>
    public interface ILookup
    {
        object Lookup(Type type);
    }

    /// <summary>An object that carries a user tag.</summary>
    public interface ITagOwner
    {
        object Tag { get; set; }
    }

    /// <summary>A link in a lookup chain: answers what it knows and hands the rest to the next link.</summary>
    public interface IContextLookupChainLink
    {
        object Lookup(object item, Type type);
        void SetNext(IContextLookup next);
    }

    /// <summary>A lookup that takes the item asked about.</summary>
    public interface IContextLookup
    {
        object Lookup(object item, Type type);
    }

    /// <summary>Base class of chain links: hands every query on to the next link.</summary>
    public abstract class AbstractContextLookupChainLink : IContextLookupChainLink
    {
        private IContextLookup next;

        public virtual object Lookup(object item, Type type)
        {
            return next != null ? next.Lookup(item, type) : null;
        }

        public virtual void SetNext(IContextLookup next)
        {
            this.next = next;
        }
    }
}

namespace yWorks.Canvas.Model
{
    using yWorks.Support;

    /// <summary>An item of a model (graph item, canvas item).</summary>
    public interface IModelItem : ILookup, ITagOwner
    {
    }

    /// <summary>Event data naming one item.</summary>
    public class ItemEventArgs<T> : EventArgs
    {
        public ItemEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }

    /// <summary>Maps keys to values.</summary>
    public interface IMapper<K, V>
    {
        V this[K key] { get; set; }
        void RemoveValue(K key);
    }

    /// <summary>A mapper backed by a dictionary; unknown keys give the default value.</summary>
    public class DictionaryMapper<K, V> : IMapper<K, V>
    {
        private readonly Dictionary<K, V> dictionary = new Dictionary<K, V>();

        public V this[K key]
        {
            get
            {
                V value;
                return key != null && dictionary.TryGetValue(key, out value) ? value : DefaultValue;
            }
            set { dictionary[key] = value; }
        }

        public V DefaultValue { get; set; }

        public IEnumerable<K> Keys { get { return dictionary.Keys; } }

        public IEnumerable<KeyValuePair<K, V>> Entries { get { return dictionary; } }

        public void Clear()
        {
            dictionary.Clear();
        }

        public void RemoveValue(K key)
        {
            dictionary.Remove(key);
        }
    }

    /// <summary>Mappers registered under tags (the data that layouts read).</summary>
    public interface IMapperRegistry
    {
        void AddMapper<K, V>(object tag, IMapper<K, V> mapper);
        IMapper<K, V> GetMapper<K, V>(object tag);
        object GetMapper(object tag);
        void RemoveMapper(object tag);
        IEnumerable<object> RegisteredTags { get; }
    }

    /// <summary>Plain mapper registry.</summary>
    public class MapperRegistry : IMapperRegistry
    {
        private readonly Dictionary<object, object> mappers = new Dictionary<object, object>();

        public void AddMapper<K, V>(object tag, IMapper<K, V> mapper)
        {
            mappers[tag] = mapper;
        }

        public IMapper<K, V> GetMapper<K, V>(object tag)
        {
            return GetMapper(tag) as IMapper<K, V>;
        }

        public object GetMapper(object tag)
        {
            object mapper;
            return tag != null && mappers.TryGetValue(tag, out mapper) ? mapper : null;
        }

        public void RemoveMapper(object tag)
        {
            if (tag != null)
            {
                mappers.Remove(tag);
            }
        }

        public IEnumerable<object> RegisteredTags { get { return mappers.Keys; } }
    }

    /// <summary>A mapper that reads and writes the tag of its key.</summary>
    public class TagOwnerMapper<K, V> : IMapper<K, V> where K : ITagOwner
    {
        public V this[K key]
        {
            get { return key != null && key.Tag is V ? (V)key.Tag : default(V); }
            set { key.Tag = value; }
        }

        public void RemoveValue(K key)
        {
            if (key != null) key.Tag = null;
        }
    }

    /// <summary>A read-only list view.</summary>
    public interface IListEnumerable<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
    }

    /// <summary>A plain list that is also an <see cref="IListEnumerable{T}"/>.</summary>
    public class ListEnumerable<T> : List<T>, IListEnumerable<T>
    {
        public ListEnumerable() { }
        public ListEnumerable(IEnumerable<T> items) : base(items) { }
    }

    /// <summary>A collection that reports items added and removed.</summary>
    public interface ICollectionModel<T> : ICollection<T>
    {
        event EventHandler<ItemEventArgs<T>> ItemAdded;
        event EventHandler<ItemEventArgs<T>> ItemRemoved;
    }

    /// <summary>Plain collection model over a list (insertion order kept).</summary>
    public class CollectionModel<T> : ICollectionModel<T>
    {
        private readonly List<T> items = new List<T>();

        public event EventHandler<ItemEventArgs<T>> ItemAdded;
        public event EventHandler<ItemEventArgs<T>> ItemRemoved;

        public int Count { get { return items.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(T item)
        {
            items.Add(item);
            var handler = ItemAdded;
            if (handler != null) handler(this, new ItemEventArgs<T>(item));
        }

        public bool Remove(T item)
        {
            if (!items.Remove(item)) return false;
            var handler = ItemRemoved;
            if (handler != null) handler(this, new ItemEventArgs<T>(item));
            return true;
        }

        public void Clear()
        {
            foreach (var item in items.ToArray()) Remove(item);
        }

        public bool Contains(T item) { return items.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}

namespace yWorks.Support
{
    using yWorks.Canvas.Input;

    /// <summary>A transition of an input mode's state machine.</summary>
    public class Transition
    {
    }

    /// <summary>Records changes for undo; recording is not reproduced here, so there is nothing to undo.</summary>
    public class UndoEngine
    {
        public bool CanUndo() { return false; }
        public bool CanRedo() { return false; }
        public void Undo() { }
        public void Redo() { }
        public void Clear() { }
    }

    /// <summary>Event data of an input event on an item.</summary>
    public class ItemInputEventArgs<T> : InputEventArgs
    {
        public ItemInputEventArgs(IInputModeContext context, T item) : base(context)
        {
            Item = item;
        }

        public ItemInputEventArgs(T item) : this(null, item)
        {
        }

        public T Item { get; private set; }
    }
}

namespace yWorks.Support.Annotations
{
    /// <summary>Marks a value that is never null.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
