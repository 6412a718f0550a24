// Stand-in for Devart LinqConnect association holders (Devart.Data.Linq.EntitySet, EntityRef): the "many" and
// "one" sides of an association, loaded from the database on first use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Data.Linq
{
    public sealed class EntitySet<TEntity> : IList<TEntity>, IList where TEntity : class
    {
        private readonly Action<TEntity> onAdd;
        private readonly Action<TEntity> onRemove;
        private readonly List<TEntity> entities = new List<TEntity>();
        private IEnumerable<TEntity> source;
        private TEntity onAddEntity;
        private TEntity onRemoveEntity;

        public EntitySet()
        {
        }

        public EntitySet(Action<TEntity> onAdd, Action<TEntity> onRemove)
        {
            this.onAdd = onAdd;
            this.onRemove = onRemove;
        }

        /// <summary>True while the rows are still in the database.</summary>
        public bool IsDeferred => source != null;

        public bool HasLoadedOrAssignedValues => source == null && (loaded || assigned || entities.Count > 0);

        private bool assigned;
        private bool loaded;

        /// <summary>Sets the query whose rows this set holds; they are read on first use.</summary>
        public void SetSource(IEnumerable<TEntity> entitySource)
        {
            source = entitySource;
        }

        /// <summary>The entities held without loading the deferred rows.</summary>
        internal IEnumerable<TEntity> Loaded => entities;

        public void Load()
        {
            if (source != null)
            {
                IEnumerable<TEntity> rows = source;
                source = null;
                loaded = true;
                foreach (TEntity entity in rows)
                {
                    if (!entities.Contains(entity))
                    {
                        entities.Add(entity);
                    }
                }
            }
        }

        public void Assign(IEnumerable<TEntity> entitySource)
        {
            Load();
            foreach (TEntity entity in entities.ToList())
            {
                Remove(entity);
            }
            if (entitySource != null)
            {
                foreach (TEntity entity in entitySource.ToList())
                {
                    Add(entity);
                }
            }
            assigned = true;
        }

        public void Add(TEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            if (entity != onAddEntity)
            {
                Load();
                if (!entities.Contains(entity))
                {
                    TEntity previous = onAddEntity;
                    onAddEntity = entity;
                    try
                    {
                        onAdd?.Invoke(entity);
                    }
                    finally
                    {
                        onAddEntity = previous;
                    }
                    entities.Add(entity);
                }
            }
        }

        public bool Remove(TEntity entity)
        {
            if (entity == null || entity == onRemoveEntity)
            {
                return false;
            }
            Load();
            if (!entities.Contains(entity))
            {
                return false;
            }
            TEntity previous = onRemoveEntity;
            onRemoveEntity = entity;
            try
            {
                onRemove?.Invoke(entity);
            }
            finally
            {
                onRemoveEntity = previous;
            }
            return entities.Remove(entity);
        }

        public void Clear()
        {
            foreach (TEntity entity in this.ToList())
            {
                Remove(entity);
            }
        }

        public int Count
        {
            get
            {
                Load();
                return entities.Count;
            }
        }

        public TEntity this[int index]
        {
            get
            {
                Load();
                return entities[index];
            }
            set
            {
                Load();
                Remove(entities[index]);
                Insert(index, value);
            }
        }

        public int IndexOf(TEntity item)
        {
            Load();
            return entities.IndexOf(item);
        }

        public void Insert(int index, TEntity item)
        {
            Add(item);
            entities.Remove(item);
            entities.Insert(index, item);
        }

        public void RemoveAt(int index) => Remove(this[index]);

        public bool Contains(TEntity item)
        {
            Load();
            return entities.Contains(item);
        }

        public void CopyTo(TEntity[] array, int arrayIndex)
        {
            Load();
            entities.CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly => false;

        public IEnumerator<TEntity> GetEnumerator()
        {
            Load();
            return entities.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        int IList.Add(object value)
        {
            Add((TEntity)value);
            return IndexOf((TEntity)value);
        }

        bool IList.Contains(object value) => Contains(value as TEntity);
        int IList.IndexOf(object value) => IndexOf(value as TEntity);
        void IList.Insert(int index, object value) => Insert(index, (TEntity)value);
        void IList.Remove(object value) => Remove(value as TEntity);
        object IList.this[int index] { get => this[index]; set => this[index] = (TEntity)value; }
        bool IList.IsFixedSize => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)this.ToList()).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
    }

    public struct EntityRef<TEntity> where TEntity : class
    {
        private IEnumerable<TEntity> source;
        private TEntity entity;
        private bool hasValue;

        public EntityRef(TEntity entity)
        {
            this.entity = entity;
            source = null;
            hasValue = true;
        }

        /// <summary>A reference read from the given query on first use.</summary>
        public EntityRef(IEnumerable<TEntity> source)
        {
            this.source = source;
            entity = null;
            hasValue = false;
        }

        public TEntity Entity
        {
            get
            {
                if (source != null)
                {
                    IEnumerable<TEntity> rows = source;
                    source = null;
                    entity = rows.SingleOrDefault();
                    hasValue = true;
                }
                return entity;
            }
            set
            {
                source = null;
                entity = value;
                hasValue = true;
            }
        }

        public bool HasLoadedOrAssignedValue => hasValue;

        /// <summary>The entity if it is loaded or assigned, without reading the database.</summary>
        internal TEntity Held => source == null ? entity : null;
    }

    public class ForeignKeyReferenceAlreadyHasValueException : InvalidOperationException
    {
        public ForeignKeyReferenceAlreadyHasValueException() : base("Operation is not valid due to the current state of the object.")
        {
        }
    }
}
