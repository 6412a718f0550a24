using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace BELROBEX.Common
{
    /// <summary>
    /// Turns the lists and dictionaries that the wizards keep into DataTables and back. The tables
    /// travel over WCF inside WCFWizardData, so every cell holds a value that the DataTable writes
    /// to XML on its own (schema included):
    /// - a value the DataTable holds directly (string, numbers, bool, DateTime, TimeSpan, Guid,
    ///   byte[]) gets a column of its own type; an enum gets a column of its underlying integer
    ///   type, and a nullable value a column of its inner type with DBNull for null;
    /// - an Address gets a string column with its text (Address.ToString). Where reading that text
    ///   back with Address.FromString would not give the very same address (an id next to a name,
    ///   a number, a type without prefix), the cell holds the address's XML instead, so nothing is
    ///   lost;
    /// - anything else (lists, dictionaries, classes), every property marked SerializeInDataTable,
    ///   every column named in columnsToSerialize and a key when serializeKey is set, gets a string
    ///   column holding the XML written by a DataContractSerializer for the declared type. Such a
    ///   column is marked in its ExtendedProperties, which travel with the schema.
    /// A list or dictionary of items with public read/write properties gets one column per such
    /// property, named after it. Items without such properties (Address, enums, strings, lists)
    /// get a single column: "Address" for addresses, "Value" otherwise. A dictionary table has its
    /// key in the first column ("Key") and that column is the primary key. Tables compare strings
    /// case-sensitively, like the keys and addresses they hold. A null list or dictionary gives an
    /// empty table, and a null table reads back as an empty list or dictionary.
    /// </summary>
    public static class DataTableExtensions
    {
        #region Names

        /// <summary>
        /// Column of an address list; the same name that hand-made address tables use
        /// (typeof(Address).Name).
        /// </summary>
        public static readonly string AddressColumnName = typeof(Address).Name;

        /// <summary>
        /// Column of a list or dictionary whose items have no properties of their own.
        /// </summary>
        public const string ValueColumnName = "Value";

        /// <summary>
        /// First column of a dictionary table. When the value type has a property of that name, the
        /// key column is prefixed with underscores until the name is free.
        /// </summary>
        public const string KeyColumnName = "Key";

        /// <summary>
        /// Adds a column of the name and type.
        /// </summary>
        public static DataColumn AddColumn(this DataTable table, string columnName, Type type)
        {
            return table.Columns.Add(columnName, type);
        }

        /// <summary>
        /// Key in DataColumn.ExtendedProperties of a column whose cells hold serializer XML.
        /// </summary>
        public const string SerializedColumnProperty = "SerializeInDataTable";

        #endregion Names

        #region List to DataTable

        public static DataTable ToDataTable<T>(this List<T> list, string tableName)
        {
            bool setPK = false;
            return list.ToDataTable(tableName, setPK);
        }

        /// <summary>
        /// One row per item. With setPK, the columns of the properties marked
        /// SerializeAsPrimaryKeyInDataTable form the primary key; an item type without such a
        /// property gets no key. A list of addresses is keyed by its address column. Two items with
        /// the same key make this throw, as adding them to a keyed table would.
        /// A null item gives a row of DBNull, which reads back as a new T.
        /// </summary>
        public static DataTable ToDataTable<T>(this List<T> list, string tableName, bool setPK)
        {
            if (typeof(Address).IsAssignableFrom(typeof(T)))
            {
                // Same table as the address overload, whatever the static type of the call.
                return ToAddressTable(list == null ? null : list.Cast<Address>(), tableName, setPK);
            }

            DataTable table = CreateTable(tableName, typeof(T));
            List<ColumnMap> columns = GetWriteColumns(typeof(T), null, null, ValueColumnName);
            AddColumns(table, columns);

            if (list != null)
            {
                foreach (T item in list)
                {
                    DataRow row = table.NewRow();
                    WriteItem(row, columns, item);
                    table.Rows.Add(row);
                }
            }

            if (setPK)
            {
                DataColumn[] keyColumns = columns.Where(c => c.IsPrimaryKey).Select(c => c.Column).ToArray();
                if (keyColumns.Length > 0)
                {
                    table.PrimaryKey = keyColumns;
                }
            }

            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// A single "Address" column with one address text per row, keyed by that column when setPK
        /// is set, so that Rows.Find(address.ToString()) finds a row. The order of the list is kept.
        /// </summary>
        public static DataTable ToDataTable(this List<Address> addressList, string tableName, bool setPK)
        {
            return ToAddressTable(addressList, tableName, setPK);
        }

        private static DataTable ToAddressTable(IEnumerable<Address> addresses, string tableName, bool setPK)
        {
            DataTable table = CreateTable(tableName, typeof(Address));
            DataColumn column = table.Columns.Add(AddressColumnName, typeof(string));

            if (addresses != null)
            {
                foreach (Address address in addresses)
                {
                    DataRow row = table.NewRow();
                    row[column] = address == null ? (object)DBNull.Value : AddressToText(address);
                    table.Rows.Add(row);
                }
            }

            if (setPK)
            {
                table.PrimaryKey = new DataColumn[] { column };
            }

            table.AcceptChanges();
            return table;
        }

        #endregion List to DataTable

        #region DataTable to List

        /// <summary>
        /// One item per row, in row order. Each column fills the property of the same name; a
        /// property without a column keeps the value its constructor gave it, and a column without a
        /// property is skipped. A null table gives an empty list.
        /// </summary>
        public static List<T> ToList<T>(this DataTable table) where T : new()
        {
            List<T> list = new List<T>();
            if (table == null || table.Columns.Count == 0)
            {
                return list;
            }

            string valueColumnName = typeof(Address).IsAssignableFrom(typeof(T)) ? AddressColumnName : ValueColumnName;
            ItemReader reader = new ItemReader(table, typeof(T), null, valueColumnName, null);
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                list.Add((T)reader.Read(row));
            }
            return list;
        }

        /// <summary>
        /// Reads back a table written by ToDataTable(List&lt;Address&gt;): the "Address" column, or the
        /// first column of a table without one. A DBNull cell gives a null entry.
        /// </summary>
        public static List<Address> ToAddressList(this DataTable table)
        {
            List<Address> addresses = new List<Address>();
            if (table == null || table.Columns.Count == 0)
            {
                return addresses;
            }

            DataColumn column = table.Columns.Contains(AddressColumnName) ? table.Columns[AddressColumnName] : table.Columns[0];
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                object cell = row[column];
                addresses.Add(cell is DBNull ? null : TextToAddress(Convert.ToString(cell, CultureInfo.InvariantCulture)));
            }
            return addresses;
        }

        #endregion DataTable to List

        #region Dictionary to DataTable

        public static DataTable ToDataTable<U, T>(this Dictionary<U, T> dictionary, string tableName)
        {
            bool serializeKey = false;
            return dictionary.ToDataTable(tableName, serializeKey);
        }

        public static DataTable ToDataTable<U, T>(this Dictionary<U, T> dictionary, string tableName, bool serializeKey)
        {
            return dictionary.ToDataTable(tableName, null, serializeKey, null);
        }

        /// <summary>
        /// One row per entry: the key in the first column, the value in the columns after it.
        /// With serializeKey the key column holds the serializer's XML of the key; without it, the
        /// key is stored like any value. The properties named in ignoreProperties get no column, and
        /// those named in columnsToSerialize are serialized as if marked SerializeInDataTable.
        /// </summary>
        public static DataTable ToDataTable<U, T>(this Dictionary<U, T> dictionary, string tableName,
            List<string> ignoreProperties, bool serializeKey, List<string> columnsToSerialize)
        {
            DataTable table = CreateTable(tableName, typeof(T));
            List<ColumnMap> valueColumns = GetWriteColumns(typeof(T), ignoreProperties, columnsToSerialize, ValueColumnName);
            ColumnMap keyColumn = CreateColumnMap(GetKeyColumnName(valueColumns), null, typeof(U), serializeKey, null);

            AddColumns(table, new List<ColumnMap> { keyColumn });
            AddColumns(table, valueColumns);

            if (dictionary != null)
            {
                foreach (KeyValuePair<U, T> entry in dictionary)
                {
                    DataRow row = table.NewRow();
                    row[keyColumn.Column] = WriteCell(keyColumn, entry.Key);
                    WriteItem(row, valueColumns, entry.Value);
                    table.Rows.Add(row);
                }
            }

            table.PrimaryKey = new DataColumn[] { keyColumn.Column };
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Two string columns, "Key" and "Value", each holding the serializer's XML of the whole key
        /// and the whole value. For values that cannot be rebuilt property by property (abstract or
        /// interface types, types without a parameterless constructor). extraTypes are handed to
        /// the serializer as known types, for values whose runtime type differs from U or T.
        /// </summary>
        public static DataTable ToSerializedDataTable<U, T>(this Dictionary<U, T> dictionary, string tableName, Type[] extraTypes)
        {
            DataTable table = CreateTable(tableName, typeof(T));
            ColumnMap keyColumn = CreateColumnMap(KeyColumnName, null, typeof(U), true, extraTypes);
            ColumnMap valueColumn = CreateColumnMap(ValueColumnName, null, typeof(T), true, extraTypes);
            AddColumns(table, new List<ColumnMap> { keyColumn, valueColumn });

            if (dictionary != null)
            {
                foreach (KeyValuePair<U, T> entry in dictionary)
                {
                    DataRow row = table.NewRow();
                    row[keyColumn.Column] = WriteCell(keyColumn, entry.Key);
                    row[valueColumn.Column] = WriteCell(valueColumn, entry.Value);
                    table.Rows.Add(row);
                }
            }

            table.PrimaryKey = new DataColumn[] { keyColumn.Column };
            table.AcceptChanges();
            return table;
        }

        #endregion Dictionary to DataTable

        #region DataTable to Dictionary

        public static Dictionary<U, T> ToDictionary<U, T>(this DataTable table) where T : new()
        {
            bool serializeKey = false;
            return table.ToDictionary<U, T>(serializeKey);
        }

        /// <summary>
        /// Reads back a table written by ToDataTable(Dictionary): the key from the first column, the
        /// value from the others. serializeKey must match the write; a key column marked as
        /// serialized is read as XML in any case. Rows with a DBNull key are skipped.
        /// </summary>
        public static Dictionary<U, T> ToDictionary<U, T>(this DataTable table, bool serializeKey) where T : new()
        {
            Dictionary<U, T> dictionary = new Dictionary<U, T>();
            if (table == null || table.Columns.Count == 0)
            {
                return dictionary;
            }

            DataColumn keyColumn = table.Columns[0];
            ColumnMap keyMap = CreateReadMap(keyColumn, null, typeof(U), serializeKey, null);
            ItemReader reader = new ItemReader(table, typeof(T), keyColumn, ValueColumnName, null);

            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row[keyColumn] is DBNull)
                {
                    continue;
                }
                U key = (U)ReadCell(keyMap, row[keyColumn]);
                dictionary[key] = (T)reader.Read(row);
            }
            return dictionary;
        }

        /// <summary>
        /// Reads back a table written by ToSerializedDataTable with the same extraTypes. A DBNull
        /// value gives default(T).
        /// </summary>
        public static Dictionary<U, T> ToDeserializedDictionary<U, T>(this DataTable table, Type[] extraTypes)
        {
            Dictionary<U, T> dictionary = new Dictionary<U, T>();
            if (table == null || table.Columns.Count < 2)
            {
                return dictionary;
            }

            DataColumn keyColumn = table.Columns[0];
            DataColumn valueColumn = table.Columns.Contains(ValueColumnName) ? table.Columns[ValueColumnName] : table.Columns[1];
            ColumnMap keyMap = CreateReadMap(keyColumn, null, typeof(U), true, extraTypes);
            ColumnMap valueMap = CreateReadMap(valueColumn, null, typeof(T), true, extraTypes);

            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row[keyColumn] is DBNull)
                {
                    continue;
                }
                U key = (U)ReadCell(keyMap, row[keyColumn]);
                object value = row[valueColumn];
                dictionary[key] = value is DBNull ? default(T) : (T)ReadCell(valueMap, value);
            }
            return dictionary;
        }

        #endregion DataTable to Dictionary

        #region Dictionary copies

        /// <summary>
        /// A new dictionary with the same entries and the same key comparer; keys and values are the
        /// same instances as in the source.
        /// </summary>
        public static Dictionary<K, V> CopyToDictionary<K, V>(this Dictionary<K, V> source)
        {
            return new Dictionary<K, V>(source, source.Comparer);
        }

        /// <summary>
        /// A new dictionary from key/value pairs, for example a filtered dictionary
        /// (dictionary.Where(...).ToDictionary()). Duplicate keys throw, as with
        /// Enumerable.ToDictionary.
        /// </summary>
        public static Dictionary<K, V> ToDictionary<K, V>(this IEnumerable<KeyValuePair<K, V>> pairs)
        {
            Dictionary<K, V> dictionary = new Dictionary<K, V>();
            foreach (KeyValuePair<K, V> pair in pairs)
            {
                dictionary.Add(pair.Key, pair.Value);
            }
            return dictionary;
        }

        #endregion Dictionary copies

        #region Columns

        private enum CellKind
        {
            /// <summary> The cell holds the value itself (an enum as its underlying integer). </summary>
            Typed,
            /// <summary> The cell holds the address text, or its XML where the text loses something. </summary>
            AddressText,
            /// <summary> The cell holds the serializer's XML of the value. </summary>
            Serialized
        }

        /// <summary>
        /// How one value of an item goes to one column and back. Property is null for the key column
        /// and for the single column of items without properties.
        /// </summary>
        private sealed class ColumnMap
        {
            private DataContractSerializer serializer;

            public string Name { get; set; }
            public PropertyInfo Property { get; set; }
            public Type ValueType { get; set; }
            public CellKind Kind { get; set; }
            public Type ColumnType { get; set; }
            public bool IsPrimaryKey { get; set; }
            public IList<Type> KnownTypes { get; set; }
            public DataColumn Column { get; set; }

            public DataContractSerializer Serializer
            {
                get
                {
                    if (serializer == null)
                    {
                        serializer = CreateSerializer(ValueType, KnownTypes, null);
                    }
                    return serializer;
                }
            }
        }

        private static DataTable CreateTable(string tableName, Type itemType)
        {
            // A table without a name cannot be serialized, so the item type names it when the
            // caller gives none. Comparisons are case-sensitive and culture-independent, like the
            // Equals of the strings and addresses that a key column holds.
            DataTable table = new DataTable(string.IsNullOrEmpty(tableName) ? itemType.Name : tableName);
            table.Locale = CultureInfo.InvariantCulture;
            table.CaseSensitive = true;
            return table;
        }

        private static void AddColumns(DataTable table, List<ColumnMap> columns)
        {
            foreach (ColumnMap map in columns)
            {
                map.Column = table.Columns.Add(map.Name, map.ColumnType);
                if (map.Kind == CellKind.Serialized)
                {
                    map.Column.ExtendedProperties[SerializedColumnProperty] = bool.TrueString;
                }
            }
        }

        /// <summary>
        /// The type of the column for a value that a DataTable holds directly, or null for any other
        /// type.
        /// </summary>
        private static Type GetColumnType(Type type)
        {
            Type valueType = Nullable.GetUnderlyingType(type) ?? type;
            if (valueType.IsEnum)
            {
                valueType = Enum.GetUnderlyingType(valueType);
            }

            if ((valueType.IsPrimitive && valueType != typeof(IntPtr) && valueType != typeof(UIntPtr))
                || valueType == typeof(string)
                || valueType == typeof(decimal)
                || valueType == typeof(DateTime)
                || valueType == typeof(TimeSpan)
                || valueType == typeof(Guid)
                || valueType == typeof(byte[]))
            {
                return valueType;
            }
            return null;
        }

        /// <summary>
        /// The public instance properties that can be both read and written, first one of each name.
        /// </summary>
        private static List<PropertyInfo> GetItemProperties(Type itemType)
        {
            List<PropertyInfo> properties = new List<PropertyInfo>();
            foreach (PropertyInfo property in itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite
                    && property.GetGetMethod() != null && property.GetSetMethod() != null
                    && property.GetIndexParameters().Length == 0
                    && !properties.Any(p => string.Equals(p.Name, property.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    properties.Add(property);
                }
            }
            return properties;
        }

        /// <summary>
        /// An item type is spread over one column per property when the DataTable cannot hold it
        /// directly, it is no address and no collection, and it has properties to write.
        /// </summary>
        private static bool HasPropertyColumns(Type itemType)
        {
            return GetColumnType(itemType) == null
                && !typeof(Address).IsAssignableFrom(itemType)
                && !typeof(IEnumerable).IsAssignableFrom(itemType)
                && GetItemProperties(itemType).Count > 0;
        }

        private static ColumnMap CreateColumnMap(string name, PropertyInfo property, Type valueType, bool serialize, IList<Type> knownTypes)
        {
            ColumnMap map = new ColumnMap
            {
                Name = name,
                Property = property,
                ValueType = valueType,
                KnownTypes = knownTypes,
                IsPrimaryKey = property != null && property.IsDefined(typeof(SerializeAsPrimaryKeyInDataTable), true)
            };

            Type columnType = GetColumnType(valueType);
            if (serialize)
            {
                map.Kind = CellKind.Serialized;
                map.ColumnType = typeof(string);
            }
            else if (columnType != null)
            {
                map.Kind = CellKind.Typed;
                map.ColumnType = columnType;
            }
            else if (typeof(Address).IsAssignableFrom(valueType))
            {
                map.Kind = CellKind.AddressText;
                map.ColumnType = typeof(string);
            }
            else
            {
                map.Kind = CellKind.Serialized;
                map.ColumnType = typeof(string);
            }
            return map;
        }

        private static List<ColumnMap> GetWriteColumns(Type itemType, List<string> ignoreProperties, List<string> columnsToSerialize,
            string valueColumnName)
        {
            List<ColumnMap> columns = new List<ColumnMap>();
            if (HasPropertyColumns(itemType))
            {
                foreach (PropertyInfo property in GetItemProperties(itemType))
                {
                    if (ignoreProperties != null && ignoreProperties.Contains(property.Name))
                    {
                        continue;
                    }
                    bool serialize = property.IsDefined(typeof(SerializeInDataTable), true)
                        || (columnsToSerialize != null && columnsToSerialize.Contains(property.Name));
                    columns.Add(CreateColumnMap(property.Name, property, property.PropertyType, serialize, null));
                }
            }
            else
            {
                bool serialize = columnsToSerialize != null && columnsToSerialize.Contains(valueColumnName);
                columns.Add(CreateColumnMap(valueColumnName, null, itemType, serialize, null));
            }
            return columns;
        }

        private static string GetKeyColumnName(List<ColumnMap> valueColumns)
        {
            string name = KeyColumnName;
            while (valueColumns.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                name = "_" + name;
            }
            return name;
        }

        /// <summary>
        /// The reading counterpart of CreateColumnMap, for a column of an existing table: a column
        /// marked as serialized, or forced by the caller, is read as XML; otherwise the type of the
        /// value decides, so that a hand-made table with plain strings reads as well.
        /// </summary>
        private static ColumnMap CreateReadMap(DataColumn column, PropertyInfo property, Type valueType, bool serialized, IList<Type> knownTypes)
        {
            bool marked = serialized || IsSerializedColumn(column);
            ColumnMap map = CreateColumnMap(column.ColumnName, property, valueType, marked, knownTypes);
            if (!marked && map.Kind == CellKind.Serialized && column.DataType != typeof(string))
            {
                // A column of the value's own type, filled by hand.
                map.Kind = CellKind.Typed;
            }
            map.Column = column;
            return map;
        }

        private static bool IsSerializedColumn(DataColumn column)
        {
            object marker = column.ExtendedProperties[SerializedColumnProperty];
            return marker != null && string.Equals(marker.ToString(), bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        #endregion Columns

        #region Rows

        private static void WriteItem(DataRow row, List<ColumnMap> columns, object item)
        {
            foreach (ColumnMap map in columns)
            {
                object value = item;
                if (map.Property != null)
                {
                    value = item == null ? null : map.Property.GetValue(item, null);
                }
                row[map.Column] = WriteCell(map, value);
            }
        }

        private static object WriteCell(ColumnMap map, object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            switch (map.Kind)
            {
                case CellKind.AddressText:
                    return AddressToText((Address)value);
                case CellKind.Serialized:
                    DataContractSerializer serializer = map.Serializer;
                    if (value.GetType() != map.ValueType)
                    {
                        // A derived or boxed runtime type must be known to the serializer to be
                        // written; reading it back needs it among the known types as well (its
                        // KnownType attributes or extraTypes).
                        serializer = CreateSerializer(map.ValueType, map.KnownTypes, value.GetType());
                    }
                    return WriteXml(serializer, value);
                default:
                    Type valueType = Nullable.GetUnderlyingType(map.ValueType) ?? map.ValueType;
                    if (valueType.IsEnum)
                    {
                        return Convert.ChangeType(value, map.ColumnType, CultureInfo.InvariantCulture);
                    }
                    return value;
            }
        }

        /// <summary>
        /// Reads a non-DBNull cell back into a value of the map's type.
        /// </summary>
        private static object ReadCell(ColumnMap map, object cell)
        {
            switch (map.Kind)
            {
                case CellKind.AddressText:
                    return TextToAddress(Convert.ToString(cell, CultureInfo.InvariantCulture));
                case CellKind.Serialized:
                    return ReadXml(map.Serializer, Convert.ToString(cell, CultureInfo.InvariantCulture));
                default:
                    Type valueType = Nullable.GetUnderlyingType(map.ValueType) ?? map.ValueType;
                    if (valueType.IsInstanceOfType(cell))
                    {
                        return cell;
                    }
                    if (valueType.IsEnum)
                    {
                        string name = cell as string;
                        return name != null ? Enum.Parse(valueType, name) : Enum.ToObject(valueType, cell);
                    }
                    return Convert.ChangeType(cell, valueType, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Rebuilds the items of one table: a new item per row with its properties filled from the
        /// columns of the same name, or the value of the single value column.
        /// </summary>
        private sealed class ItemReader
        {
            private readonly Type itemType;
            private readonly List<ColumnMap> propertyColumns;
            private readonly ColumnMap valueColumn;

            public ItemReader(DataTable table, Type itemType, DataColumn keyColumn, string valueColumnName, IList<Type> knownTypes)
            {
                this.itemType = itemType;
                if (HasPropertyColumns(itemType))
                {
                    propertyColumns = new List<ColumnMap>();
                    foreach (PropertyInfo property in GetItemProperties(itemType))
                    {
                        DataColumn column = table.Columns.Contains(property.Name) ? table.Columns[property.Name] : null;
                        if (column != null && column != keyColumn)
                        {
                            propertyColumns.Add(CreateReadMap(column, property, property.PropertyType, false, knownTypes));
                        }
                    }
                }
                else
                {
                    // The named column, else the first one that is not the key.
                    DataColumn column = table.Columns.Contains(valueColumnName) ? table.Columns[valueColumnName] : null;
                    if (column == null || column == keyColumn)
                    {
                        column = table.Columns.Cast<DataColumn>().FirstOrDefault(c => c != keyColumn);
                    }
                    if (column != null)
                    {
                        valueColumn = CreateReadMap(column, null, itemType, false, knownTypes);
                    }
                }
            }

            public object Read(DataRow row)
            {
                if (propertyColumns == null)
                {
                    object cell = valueColumn == null ? DBNull.Value : row[valueColumn.Column];
                    if (cell is DBNull)
                    {
                        return itemType.IsValueType ? Activator.CreateInstance(itemType) : null;
                    }
                    return ReadCell(valueColumn, cell);
                }

                // Boxed once, so that the properties of a struct are set on the returned value.
                object item = Activator.CreateInstance(itemType);
                foreach (ColumnMap map in propertyColumns)
                {
                    object cell = row[map.Column];
                    if (cell is DBNull)
                    {
                        // A null reference or nullable is written back as null; a plain value type
                        // keeps the value its constructor gave it.
                        if (!map.ValueType.IsValueType || Nullable.GetUnderlyingType(map.ValueType) != null)
                        {
                            map.Property.SetValue(item, null, null);
                        }
                        continue;
                    }
                    map.Property.SetValue(item, ReadCell(map, cell), null);
                }
                return item;
            }
        }

        #endregion Rows

        #region Serialization

        private static readonly DataContractSerializer addressSerializer = new DataContractSerializer(typeof(Address));

        /// <summary>
        /// The text of the address when Address.FromString rebuilds exactly this address from it,
        /// else the address's XML.
        /// </summary>
        private static string AddressToText(Address address)
        {
            string text = address.ToString();
            string xml = WriteXml(addressSerializer, address);
            Address parsed = Address.FromString(text);
            if (parsed != null && parsed.GetType() == address.GetType() && WriteXml(addressSerializer, parsed) == xml)
            {
                return text;
            }
            return xml;
        }

        /// <summary>
        /// An address text never starts with '&lt;' (it starts with its prefix), so such a cell holds
        /// the address's XML.
        /// </summary>
        private static Address TextToAddress(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            if (text.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                return (Address)ReadXml(addressSerializer, text);
            }
            return Address.FromString(text);
        }

        private static DataContractSerializer CreateSerializer(Type type, IList<Type> knownTypes, Type extraType)
        {
            List<Type> types = new List<Type>();
            if (knownTypes != null)
            {
                types.AddRange(knownTypes.Where(t => t != null));
            }
            if (extraType != null && !types.Contains(extraType))
            {
                types.Add(extraType);
            }
            return new DataContractSerializer(type, types);
        }

        private static string WriteXml(XmlObjectSerializer serializer, object value)
        {
            StringBuilder xml = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(xml, settings))
            {
                serializer.WriteObject(writer, value);
            }
            return xml.ToString();
        }

        private static object ReadXml(XmlObjectSerializer serializer, string xml)
        {
            using (StringReader text = new StringReader(xml))
            using (XmlReader reader = XmlReader.Create(text))
            {
                return serializer.ReadObject(reader);
            }
        }

        #endregion Serialization
    }
}
