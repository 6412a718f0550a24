// Stand-in for Devart LinqConnect change tracking: the entities a context read or was given, the identity cache,
// deferred association loads, and the parameterised INSERT/UPDATE/DELETE statements of SubmitChanges.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Devart.Data.Linq.Mapping;
using LinqToDB.Interceptors;
using LinqToDB.Metadata;
using Connector = MySqlConnector;

namespace Devart.Data.Linq
{
    internal sealed class ChangeTracker
    {
        private enum State { Unchanged, New, Deleted }

        private sealed class Entry
        {
            public State State;
            public object[] Original;
        }

        private readonly DataContext context;
        private readonly Dictionary<object, Entry> entries = new Dictionary<object, Entry>(ReferenceComparer.Instance);
        private readonly Dictionary<string, object> identities = new Dictionary<string, object>();
        private readonly List<object> pendingLoads = new List<object>();

        public ChangeTracker(DataContext context)
        {
            this.context = context;
        }

        private static string Identity(EntityMeta meta, object entity) => meta.Type.FullName + "\u001e" + meta.KeyText(entity);

        private static object[] Snapshot(EntityMeta meta, object entity) => meta.Columns.Select(c => c.GetValue(entity)).ToArray();

        /// <summary>An entity read by a query: the cached instance for its key, or this one, tracked and wired for deferred loads.</summary>
        public object Materialized(object entity)
        {
            EntityMeta meta = EntityMeta.Get(entity.GetType());
            string identity = Identity(meta, entity);
            object cached;
            if (context.EntityCachingMode != EntityCachingMode.NoCache && identities.TryGetValue(identity, out cached))
            {
                return cached;
            }
            entries[entity] = new Entry { State = State.Unchanged, Original = Snapshot(meta, entity) };
            identities[identity] = entity;
            WireAssociations(meta, entity);
            if (context.LoadOptions != null)
            {
                pendingLoads.Add(entity);
            }
            return entity;
        }

        /// <summary>Gives each association of the entity the query that reads its rows on first use.</summary>
        private void WireAssociations(EntityMeta meta, object entity)
        {
            foreach (AssociationMeta association in meta.Associations.Where(a => a.Storage != null))
            {
                EntityMeta other = EntityMeta.Get(association.OtherType);
                object[] values = association.ThisKey(meta).Select(k => meta.Column(k).GetValue(entity)).ToArray();
                if (values.Any(v => v == null))
                {
                    continue;
                }
                ParameterExpression row = Expression.Parameter(association.OtherType, "row");
                Expression predicate = association.OtherKey().Select((k, i) =>
                    {
                        ColumnMeta column = other.Column(k);
                        Type type = Nullable.GetUnderlyingType(column.Type) ?? column.Type;
                        return (Expression)Expression.Equal(Expression.PropertyOrField(row, k),
                            Expression.Constant(Convert.ChangeType(values[i], type), column.Type));
                    }).Aggregate(Expression.AndAlso);
                IQueryable table = context.GetTable(association.OtherType);
                object source = table.Provider.CreateQuery(Expression.Call(typeof(Queryable), nameof(Queryable.Where), new[] { association.OtherType },
                    table.Expression, Expression.Quote(Expression.Lambda(predicate, row))));
                if (association.IsSet)
                {
                    object set = association.Storage.GetValue(entity);
                    set.GetType().GetMethod(nameof(EntitySet<object>.SetSource)).Invoke(set, new[] { source });
                }
                else
                {
                    Type refType = typeof(EntityRef<>).MakeGenericType(association.OtherType);
                    ConstructorInfo constructor = refType.GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(association.OtherType) });
                    association.Storage.SetValue(entity, constructor.Invoke(new[] { source }));
                }
            }
        }

        /// <summary>Reads the associations that the context's LoadOptions name for the entities just read.</summary>
        public void CompleteLoads()
        {
            while (pendingLoads.Count > 0 && context.LoadOptions != null)
            {
                object entity = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                foreach (PropertyInfo member in context.LoadOptions.Members.OfType<PropertyInfo>().Where(m => m.DeclaringType.IsInstanceOfType(entity)))
                {
                    object value = member.GetValue(entity);
                    (value as System.Collections.IEnumerable)?.GetEnumerator();
                }
            }
            pendingLoads.Clear();
        }

        public void Insert(object entity)
        {
            Entry entry;
            if (entries.TryGetValue(entity, out entry))
            {
                if (entry.State == State.Deleted)
                {
                    entry.State = State.Unchanged;
                }
                return;
            }
            entries[entity] = new Entry { State = State.New };
        }

        public void Delete(object entity)
        {
            Entry entry;
            if (!entries.TryGetValue(entity, out entry))
            {
                throw new InvalidOperationException("Cannot remove an entity that has not been attached.");
            }
            if (entry.State == State.New)
            {
                entries.Remove(entity);
            }
            else
            {
                entry.State = State.Deleted;
            }
        }

        public void Attach(object entity)
        {
            EntityMeta meta = EntityMeta.Get(entity.GetType());
            entries[entity] = new Entry { State = State.Unchanged, Original = Snapshot(meta, entity) };
            identities[Identity(meta, entity)] = entity;
        }

        /// <summary>The entities to write: new ones (also those only reachable through an association), changed ones and deleted ones.</summary>
        public ChangeSet GetChangeSet()
        {
            Queue<object> walk = new Queue<object>(entries.Where(e => e.Value.State != State.Deleted).Select(e => e.Key));
            while (walk.Count > 0)
            {
                object entity = walk.Dequeue();
                foreach (object related in Related(entity).Where(r => !entries.ContainsKey(r)).ToList())
                {
                    entries[related] = new Entry { State = State.New };
                    walk.Enqueue(related);
                }
            }
            return new ChangeSet(
                entries.Where(e => e.Value.State == State.New).Select(e => e.Key).ToList(),
                entries.Where(e => e.Value.State == State.Unchanged && Changed(e.Key, e.Value).Any()).Select(e => e.Key).ToList(),
                entries.Where(e => e.Value.State == State.Deleted).Select(e => e.Key).ToList());
        }

        /// <summary>The entities held by the entity's associations, without reading deferred rows.</summary>
        private static IEnumerable<object> Related(object entity)
        {
            foreach (AssociationMeta association in EntityMeta.Get(entity.GetType()).Associations.Where(a => a.Storage != null))
            {
                object holder = association.Storage.GetValue(entity);
                if (holder == null)
                {
                    continue;
                }
                PropertyInfo held = holder.GetType().GetProperty(association.IsSet ? "Loaded" : "Held", BindingFlags.NonPublic | BindingFlags.Instance);
                object value = held.GetValue(holder);
                if (association.IsSet)
                {
                    foreach (object item in (System.Collections.IEnumerable)value)
                    {
                        yield return item;
                    }
                }
                else if (value != null)
                {
                    yield return value;
                }
            }
        }

        private static IEnumerable<int> Changed(object entity, Entry entry)
        {
            EntityMeta meta = EntityMeta.Get(entity.GetType());
            SyncForeignKeys(meta, entity);
            for (int i = 0; i < meta.Columns.Count; i++)
            {
                object value = meta.Columns[i].GetValue(entity);
                object original = entry.Original[i];
                bool same = value is byte[] bytes && original is byte[] originalBytes ? bytes.SequenceEqual(originalBytes) : Equals(value, original);
                if (!same)
                {
                    yield return i;
                }
            }
        }

        /// <summary>Copies the key of each referenced entity into the foreign key columns (it may have been given its key by an insert).</summary>
        private static void SyncForeignKeys(EntityMeta meta, object entity)
        {
            foreach (AssociationMeta association in meta.Associations.Where(a => a.Attribute.IsForeignKey && !a.IsSet && a.Storage != null))
            {
                object holder = association.Storage.GetValue(entity);
                object parent = holder.GetType().GetProperty("Held", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(holder);
                if (parent != null)
                {
                    EntityMeta other = EntityMeta.Get(parent.GetType());
                    string[] thisKey = association.ThisKey(meta);
                    string[] otherKey = association.OtherKey();
                    for (int i = 0; i < thisKey.Length; i++)
                    {
                        meta.Column(thisKey[i]).SetValue(entity, other.Column(otherKey[i]).GetValue(parent));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the change set in one transaction (the context's own, if it has one): inserts, parents before the
        /// entities that refer to them, then updates, then deletes.
        /// </summary>
        public void Submit()
        {
            ChangeSet changes = GetChangeSet();
            bool opened = context.OpenIfClosed();
            Connector.MySqlTransaction local = context.Transaction == null ? context.Inner.BeginTransaction() : null;
            try
            {
                foreach (object entity in InsertOrder(changes.Inserts))
                {
                    Write(entity, "insert");
                }
                foreach (object entity in changes.Updates)
                {
                    Write(entity, "update");
                }
                foreach (object entity in changes.Deletes)
                {
                    Write(entity, "delete");
                }
                local?.Commit();
            }
            catch
            {
                local?.Rollback();
                throw;
            }
            finally
            {
                local?.Dispose();
                if (opened)
                {
                    context.Connection.Close();
                }
            }
            foreach (object entity in changes.Deletes)
            {
                entries.Remove(entity);
                identities.Remove(Identity(EntityMeta.Get(entity.GetType()), entity));
            }
            foreach (object entity in changes.Inserts.Concat(changes.Updates))
            {
                EntityMeta meta = EntityMeta.Get(entity.GetType());
                entries[entity] = new Entry { State = State.Unchanged, Original = Snapshot(meta, entity) };
                identities[Identity(meta, entity)] = entity;
            }
        }

        private static IEnumerable<object> InsertOrder(IList<object> inserts)
        {
            List<object> pending = inserts.ToList();
            while (pending.Count > 0)
            {
                object next = pending.FirstOrDefault(e => !Parents(e).Any(pending.Contains)) ?? pending[0];
                pending.Remove(next);
                yield return next;
            }
        }

        private static IEnumerable<object> Parents(object entity) =>
            EntityMeta.Get(entity.GetType()).Associations.Where(a => a.Attribute.IsForeignKey && !a.IsSet && a.Storage != null)
                .Select(a => a.Storage.GetValue(entity)).Select(h => h.GetType().GetProperty("Held", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h))
                .Where(p => p != null);

        private void Write(object entity, string operation)
        {
            EntityMeta meta = EntityMeta.Get(entity.GetType());
            SyncForeignKeys(meta, entity);
            if (operation != "insert" && meta.Keys.Length == 0)
            {
                throw new InvalidOperationException(string.Format("Can't perform Create, Update or Delete operations on 'Table({0})' because it has no primary key.", meta.Type.Name));
            }
            using (Connector.MySqlCommand command = context.Inner.CreateCommand())
            {
                string table = Quote(meta.TableName);
                string where = string.Join(" AND ", meta.Keys.Select(k => Quote(k.Name) + " = " + Parameter(command, k.GetValue(entity))));
                if (operation == "insert")
                {
                    List<ColumnMeta> columns = meta.Columns.Where(c => !c.Attribute.IsDbGenerated).ToList();
                    command.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table,
                        string.Join(", ", columns.Select(c => Quote(c.Name))), string.Join(", ", columns.Select(c => Parameter(command, c.GetValue(entity)))));
                    command.ExecuteNonQuery();
                    ColumnMeta identity = meta.Keys.FirstOrDefault(k => k.Attribute.IsDbGenerated);
                    identity?.SetValue(entity, command.LastInsertedId);
                    Resync(meta, entity, AutoSync.OnInsert);
                }
                else if (operation == "update")
                {
                    Entry entry = entries[entity];
                    List<int> changed = Changed(entity, entry).ToList();
                    string set = string.Join(", ", changed.Select(i => Quote(meta.Columns[i].Name) + " = " + Parameter(command, meta.Columns[i].GetValue(entity))));
                    IEnumerable<string> checks = meta.Columns.Select((c, i) => new { c, i })
                        .Where(x => !x.c.Attribute.IsPrimaryKey && (x.c.Attribute.UpdateCheck == UpdateCheck.Always || x.c.Attribute.UpdateCheck == UpdateCheck.WhenChanged && changed.Contains(x.i)))
                        .Select(x => Quote(x.c.Name) + " <=> " + Parameter(command, entry.Original[x.i]));
                    command.CommandText = string.Format("UPDATE {0} SET {1} WHERE {2}", table, set, string.Join(" AND ", new[] { where }.Concat(checks)));
                    if (command.ExecuteNonQuery() == 0)
                    {
                        throw new ChangeConflictException("Row not found or changed.");
                    }
                    Resync(meta, entity, AutoSync.OnUpdate);
                }
                else
                {
                    command.CommandText = string.Format("DELETE FROM {0} WHERE {1}", table, where);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Reads back the columns that AutoSync (or IsDbGenerated) says the database sets.</summary>
        private void Resync(EntityMeta meta, object entity, AutoSync when)
        {
            List<ColumnMeta> columns = meta.Columns.Where(c => !c.Attribute.IsPrimaryKey && c.Syncs(when)).ToList();
            if (columns.Count == 0 || meta.Keys.Length == 0)
            {
                return;
            }
            using (Connector.MySqlCommand command = context.Inner.CreateCommand())
            {
                command.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2}", string.Join(", ", columns.Select(c => Quote(c.Name))), Quote(meta.TableName),
                    string.Join(" AND ", meta.Keys.Select(k => Quote(k.Name) + " = " + Parameter(command, k.GetValue(entity)))));
                using (Connector.MySqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        for (int i = 0; i < columns.Count; i++)
                        {
                            columns[i].SetValue(entity, reader.GetValue(i));
                        }
                    }
                }
            }
        }

        private static string Quote(string name) => string.Join(".", name.Split('.').Select(part => "`" + part.Replace("`", "``") + "`"));

        private static string Parameter(Connector.MySqlCommand command, object value)
        {
            string name = "@p" + command.Parameters.Count;
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            return name;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }

    /// <summary>Hands each entity linq2db reads to the context's tracker, which may give back the cached instance.</summary>
    internal sealed class EntityInterceptor : EntityServiceInterceptor
    {
        private readonly ChangeTracker tracker;

        public EntityInterceptor(ChangeTracker tracker)
        {
            this.tracker = tracker;
        }

        public override object EntityCreated(EntityCreatedEventData eventData, object entity) =>
            EntityMeta.IsEntity(entity.GetType()) ? tracker.Materialized(entity) : entity;
    }

    /// <summary>
    /// A query opens the context's connection only for its own run, as a LinqConnect context does: unless the
    /// program holds the connection open (a transaction's, SubmitChanges'), it is closed again once the query's
    /// result is read.
    /// </summary>
    internal sealed class QueryConnectionCloser : ICommandInterceptor
    {
        private readonly Devart.Data.MySql.MySqlConnection connection;

        public QueryConnectionCloser(Devart.Data.MySql.MySqlConnection connection)
        {
            this.connection = connection;
        }

        private bool ForQuery => !connection.OpenedByProgram;

        public System.Data.Common.DbCommand CommandInitialized(CommandEventData eventData, System.Data.Common.DbCommand command) => command;

        public LinqToDB.Common.Option<object> ExecuteScalar(CommandEventData eventData, System.Data.Common.DbCommand command, LinqToDB.Common.Option<object> result)
        {
            if (!ForQuery) return result;
            try { return LinqToDB.Common.Option<object>.Some(command.ExecuteScalar()); }
            finally { Close(); }
        }
        public System.Threading.Tasks.Task<LinqToDB.Common.Option<object>> ExecuteScalarAsync(CommandEventData eventData, System.Data.Common.DbCommand command, LinqToDB.Common.Option<object> result, System.Threading.CancellationToken cancellationToken) =>
            System.Threading.Tasks.Task.FromResult(ExecuteScalar(eventData, command, result));

        public LinqToDB.Common.Option<int> ExecuteNonQuery(CommandEventData eventData, System.Data.Common.DbCommand command, LinqToDB.Common.Option<int> result)
        {
            if (!ForQuery) return result;
            try { return LinqToDB.Common.Option<int>.Some(command.ExecuteNonQuery()); }
            finally { Close(); }
        }
        public System.Threading.Tasks.Task<LinqToDB.Common.Option<int>> ExecuteNonQueryAsync(CommandEventData eventData, System.Data.Common.DbCommand command, LinqToDB.Common.Option<int> result, System.Threading.CancellationToken cancellationToken) =>
            System.Threading.Tasks.Task.FromResult(ExecuteNonQuery(eventData, command, result));

        public LinqToDB.Common.Option<System.Data.Common.DbDataReader> ExecuteReader(CommandEventData eventData, System.Data.Common.DbCommand command, System.Data.CommandBehavior commandBehavior, LinqToDB.Common.Option<System.Data.Common.DbDataReader> result)
        {
            if (!ForQuery) return result;
            try { return LinqToDB.Common.Option<System.Data.Common.DbDataReader>.Some(command.ExecuteReader(commandBehavior)); }
            catch
            {
                Close();
                throw;
            }
        }
        public System.Threading.Tasks.Task<LinqToDB.Common.Option<System.Data.Common.DbDataReader>> ExecuteReaderAsync(CommandEventData eventData, System.Data.Common.DbCommand command, System.Data.CommandBehavior commandBehavior, LinqToDB.Common.Option<System.Data.Common.DbDataReader> result, System.Threading.CancellationToken cancellationToken) =>
            System.Threading.Tasks.Task.FromResult(ExecuteReader(eventData, command, commandBehavior, result));
        public void AfterExecuteReader(CommandEventData eventData, System.Data.Common.DbCommand command, System.Data.CommandBehavior commandBehavior, System.Data.Common.DbDataReader dataReader) { }

        public void BeforeReaderDispose(CommandEventData eventData, System.Data.Common.DbCommand command, System.Data.Common.DbDataReader dataReader)
        {
            if (!ForQuery) return;
            dataReader.Dispose();
            Close();
        }
        public System.Threading.Tasks.Task BeforeReaderDisposeAsync(CommandEventData eventData, System.Data.Common.DbCommand command, System.Data.Common.DbDataReader dataReader)
        {
            BeforeReaderDispose(eventData, command, dataReader);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void Close()
        {
            connection.Inner.Close();
        }
    }

    /// <summary>Gives linq2db the mapping that the LinqConnect attributes describe.</summary>
    internal sealed class DevartMetadataReader : IMetadataReader
    {
        public LinqToDB.Mapping.MappingAttribute[] GetAttributes(Type type)
        {
            TableAttribute table = type.GetCustomAttribute<TableAttribute>();
            return table == null
                ? new LinqToDB.Mapping.MappingAttribute[0]
                : new LinqToDB.Mapping.MappingAttribute[] { new LinqToDB.Mapping.TableAttribute(table.Name ?? type.Name) { IsColumnAttributeRequired = true } };
        }

        public LinqToDB.Mapping.MappingAttribute[] GetAttributes(Type type, MemberInfo memberInfo)
        {
            ColumnAttribute column = memberInfo.GetCustomAttribute<ColumnAttribute>();
            if (column != null)
            {
                return new LinqToDB.Mapping.MappingAttribute[]
                {
                    new LinqToDB.Mapping.ColumnAttribute(column.Name ?? memberInfo.Name)
                    {
                        Storage = column.Storage,
                        CanBeNull = column.CanBeNull,
                        IsPrimaryKey = column.IsPrimaryKey,
                        IsIdentity = column.IsDbGenerated && column.IsPrimaryKey,
                    },
                };
            }
            AssociationAttribute association = memberInfo.GetCustomAttribute<AssociationAttribute>();
            if (association != null && EntityMeta.IsEntity(type))
            {
                AssociationMeta meta = EntityMeta.Get(type).Associations.First(a => a.Member == memberInfo);
                return new LinqToDB.Mapping.MappingAttribute[]
                {
                    new LinqToDB.Mapping.AssociationAttribute
                    {
                        ThisKey = string.Join(",", meta.ThisKey(EntityMeta.Get(type))),
                        OtherKey = string.Join(",", meta.OtherKey()),
                        CanBeNull = true,
                    },
                };
            }
            return new LinqToDB.Mapping.MappingAttribute[0];
        }

        public MemberInfo[] GetDynamicColumns(Type type) => new MemberInfo[0];

        public string GetObjectID() => "." + nameof(DevartMetadataReader) + ".";
    }
}
