/*
 * Provides a list and a dictionary that turn their contents into an XML-serialized DataTable and
 * can read contents back from a DataTable, along with marker attributes that may be placed only on
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using Newtonsoft.Json;
using SysDataTable = System.Data.DataTable;

namespace BELROBEX.Common
{
    public class SerializableList<T> : List<T>, ISerialToTable
        where T: new()
    {
        /// <summary>
        /// Calls the one-argument ToDataTable overload with tableName, then serializes the
        /// resulting table into an XML string using the given serializer.
        /// </summary>
        public string ToDataTable(string tableName, NetDataContractSerializer serializer)
        {
            return Serialization.GetXMLSerializedValue(this.ToDataTable(tableName), serializer);
        }

        /// <summary>
        /// Returns whatever ToList&lt;T&gt; builds from the table and leaves this instance
        /// unchanged, so the caller must use the returned object.
        /// </summary>
        public object LoadFromTable(SysDataTable theValue)
        {
            return theValue.ToList<T>();
        }
    }

    /// <summary>
    /// Only the value type needs a parameterless constructor; the keys are unconstrained.
    /// </summary>
    public class SerializableDictionary<T, U> : Dictionary<T,U>, ISerialToTable
        where U : new()
    {
        public string ToDataTable(string tableName, NetDataContractSerializer serializer)
        {
            return Serialization.GetXMLSerializedValue(this.ToDataTable(tableName), serializer);
        }

        public object LoadFromTable(SysDataTable theValue)
        {
            return theValue.ToDictionary<T, U>();
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SerializeInDataTable : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SerializeAsPrimaryKeyInDataTable : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PdeProperty : Attribute
    {
        /// <summary>
        /// This property holds a Type, not a text.
        /// </summary>
        public Type Name { get; set; }

        public bool IsKey { get; set; }
    }
}
