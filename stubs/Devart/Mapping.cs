// Stand-in for Devart LinqConnect mapping (Devart.Data.Linq.Mapping): the attributes that the entity classes and
// the generated data contexts carry, and the mapping source that reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Data.Linq.Mapping
{
    public enum UpdateCheck { Always, Never, WhenChanged }

    [Flags]
    public enum AutoSync { Default = 0, Always = 1, Never = 2, OnInsert = 4, OnUpdate = 8 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public string Name { get; set; }
        public string Storage { get; set; }
        public string DbType { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public bool IsVersion { get; set; }
        public bool CanBeNull { get; set; } = true;
        public UpdateCheck UpdateCheck { get; set; } = UpdateCheck.Always;
        public AutoSync AutoSync { get; set; }
        public string Expression { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AssociationAttribute : Attribute
    {
        public string Name { get; set; }
        public string Storage { get; set; }
        public string ThisKey { get; set; }
        public string OtherKey { get; set; }
        public bool IsForeignKey { get; set; }
        public bool IsUnique { get; set; }
        public string DeleteRule { get; set; }
        public bool DeleteOnNull { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class FunctionAttribute : Attribute
    {
        public string Name { get; set; }
        public bool IsComposable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class ParameterAttribute : Attribute
    {
        public string Name { get; set; }
        public string DbType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DatabaseAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProviderAttribute : Attribute
    {
        public ProviderAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    public abstract class MappingSource
    {
        public MetaModel GetModel(Type dataContextType) => new MetaModel();
    }

    /// <summary>Reads the mapping from the attributes on the entity classes.</summary>
    public sealed class AttributeMappingSource : MappingSource
    {
    }

    public sealed class MetaModel
    {
        public Metadata.MetaType GetMetaType(Type type) => new Metadata.MetaType(EntityMeta.Get(type));
    }

    /// <summary>What the attributes of one entity class say: its table, columns and associations.</summary>
    internal sealed class EntityMeta
    {
        private static readonly Dictionary<Type, EntityMeta> cache = new Dictionary<Type, EntityMeta>();

        public Type Type;
        public string TableName;
        public List<ColumnMeta> Columns = new List<ColumnMeta>();
        public List<AssociationMeta> Associations = new List<AssociationMeta>();
        public ColumnMeta[] Keys;

        public static bool IsEntity(Type type) => type.GetCustomAttribute<TableAttribute>() != null;

        public static EntityMeta Get(Type type)
        {
            lock (cache)
            {
                EntityMeta meta;
                if (!cache.TryGetValue(type, out meta))
                {
                    meta = new EntityMeta(type);
                    cache[type] = meta;
                }
                return meta;
            }
        }

        private EntityMeta(Type type)
        {
            Type = type;
            TableName = type.GetCustomAttribute<TableAttribute>()?.Name ?? type.Name;
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (MemberInfo member in type.GetMembers(all).Where(m => m is PropertyInfo || m is FieldInfo))
            {
                ColumnAttribute column = member.GetCustomAttribute<ColumnAttribute>();
                if (column != null)
                {
                    Columns.Add(new ColumnMeta(member, column, Storage(type, column.Storage)));
                }
                AssociationAttribute association = member.GetCustomAttribute<AssociationAttribute>();
                if (association != null)
                {
                    Associations.Add(new AssociationMeta(member, association, Storage(type, association.Storage)));
                }
            }
            Keys = Columns.Where(c => c.Attribute.IsPrimaryKey).ToArray();
        }

        private static FieldInfo Storage(Type type, string name)
        {
            for (Type t = type; name != null && t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field;
                }
            }
            return null;
        }

        public ColumnMeta Column(string memberName) => Columns.First(c => c.Member.Name == memberName);

        public object[] KeyValues(object entity) => Keys.Select(k => k.GetValue(entity)).ToArray();

        public string KeyText(object entity) => string.Join("\u001f", KeyValues(entity).Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
    }

    internal sealed class ColumnMeta
    {
        public readonly MemberInfo Member;
        public readonly ColumnAttribute Attribute;
        private readonly FieldInfo storage;

        public ColumnMeta(MemberInfo member, ColumnAttribute attribute, FieldInfo storage)
        {
            Member = member;
            Attribute = attribute;
            this.storage = storage;
        }

        public string Name => Attribute.Name ?? Member.Name;

        public Type Type => storage?.FieldType ?? (Member as PropertyInfo)?.PropertyType ?? ((FieldInfo)Member).FieldType;

        public object GetValue(object entity) => storage != null ? storage.GetValue(entity) : Member is PropertyInfo p ? p.GetValue(entity) : ((FieldInfo)Member).GetValue(entity);

        /// <summary>Writes to the storage field (as LinqConnect does), converting the database value to the member type.</summary>
        public void SetValue(object entity, object value)
        {
            Type type = Nullable.GetUnderlyingType(Type) ?? Type;
            if (value == null || value is DBNull)
            {
                value = null;
            }
            else if (!type.IsInstanceOfType(value))
            {
                value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (storage != null)
            {
                storage.SetValue(entity, value);
            }
            else if (Member is PropertyInfo property)
            {
                property.SetValue(entity, value);
            }
            else
            {
                ((FieldInfo)Member).SetValue(entity, value);
            }
        }

        public bool Syncs(AutoSync when) => Attribute.IsDbGenerated && Attribute.AutoSync == AutoSync.Default || (Attribute.AutoSync & (AutoSync.Always | when)) != 0;
    }

    internal sealed class AssociationMeta
    {
        public readonly MemberInfo Member;
        public readonly AssociationAttribute Attribute;
        public readonly FieldInfo Storage;
        public readonly Type OtherType;
        public readonly bool IsSet;

        public AssociationMeta(MemberInfo member, AssociationAttribute attribute, FieldInfo storage)
        {
            Member = member;
            Attribute = attribute;
            Storage = storage;
            Type type = (member as PropertyInfo)?.PropertyType ?? ((FieldInfo)member).FieldType;
            IsSet = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(EntitySet<>);
            OtherType = IsSet ? type.GetGenericArguments()[0] : type;
        }

        public string[] ThisKey(EntityMeta owner) => Split(Attribute.ThisKey) ?? owner.Keys.Select(k => k.Member.Name).ToArray();

        public string[] OtherKey() => Split(Attribute.OtherKey) ?? EntityMeta.Get(OtherType).Keys.Select(k => k.Member.Name).ToArray();

        private static string[] Split(string keys) => keys?.Split(',').Select(k => k.Trim()).ToArray();
    }
}

namespace Devart.Data.Linq.Metadata
{
    using Devart.Data.Linq.Mapping;

    public sealed class MetaType
    {
        internal MetaType(EntityMeta meta)
        {
            Type = meta.Type;
            DataMembers = meta.Columns.Select(c => new MetaDataMember(c)).ToList().AsReadOnly();
        }

        public Type Type { get; }
        public System.Collections.ObjectModel.ReadOnlyCollection<MetaDataMember> DataMembers { get; }
    }

    public sealed class MetaDataMember
    {
        internal MetaDataMember(ColumnMeta column)
        {
            Member = column.Member;
            MappedName = column.Name;
            IsPrimaryKey = column.Attribute.IsPrimaryKey;
            IsDbGenerated = column.Attribute.IsDbGenerated;
            DbType = column.Attribute.DbType;
        }

        public string Name => Member.Name;
        public MemberInfo Member { get; }
        public string MappedName { get; }
        public bool IsPrimaryKey { get; }
        public bool IsDbGenerated { get; }
        public string DbType { get; }
    }
}

namespace Devart.Data.MySql.Linq.Provider
{
    /// <summary>The MySQL provider that the generated data contexts name; the stand-in has only this one.</summary>
    public sealed class MySqlDataProvider
    {
    }
}
