// Stand-in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration: the named configuration entries,
// their collections and the type lookup that the logging settings are built from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>Marks a class built from configuration with the kind of entry that describes it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        public ConfigurationElementTypeAttribute(Type configurationType) => ConfigurationType = configurationType;

        public Type ConfigurationType { get; }
    }

    public class NamedConfigurationElement
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// An &lt;add name="..." type="..." /&gt; entry. Attributes the subclass does not know stay in Attributes,
    /// are handed to the object built and are written back unchanged.
    /// </summary>
    public class NameTypeConfigurationElement : NamedConfigurationElement
    {
        public string TypeName { get; set; }

        public Type Type
        {
            get => TypeResolver.Resolve(TypeName);
            set => TypeName = value == null ? null : value.FullName + ", " + value.Assembly.GetName().Name;
        }

        public NameValueCollection Attributes { get; } = new NameValueCollection();

        internal virtual void ReadXml(XElement element)
        {
            Attributes.Clear();
            foreach (XAttribute attribute in element.Attributes())
            {
                Attributes[attribute.Name.LocalName] = attribute.Value;
            }
            Name = Take("name");
            TypeName = Take("type");
        }

        internal XElement ToXml()
        {
            XElement element = new XElement("add", new XAttribute("name", Name ?? ""));
            element.SetAttributeValue("type", TypeName);
            WriteXml(element);
            foreach (string key in Attributes)
            {
                element.SetAttributeValue(key, Attributes[key]);
            }
            return element;
        }

        /// <summary>Writes the subclass's own attributes and child elements.</summary>
        internal virtual void WriteXml(XElement element)
        {
        }

        /// <summary>Removes a known attribute from Attributes and returns its value (null when absent).</summary>
        protected string Take(string key)
        {
            string value = Attributes[key];
            Attributes.Remove(key);
            return value;
        }

        /// <summary>Creates the configured type, through its NameValueCollection constructor when it has one.</summary>
        protected T CreateInstance<T>() where T : class
        {
            Type type = Type;
            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                throw new ConfigurationErrorsException("The type '" + TypeName + "' of '" + Name + "' is not a loadable " + typeof(T).Name + ".");
            }
            return type.GetConstructor(new[] { typeof(NameValueCollection) }) != null
                ? (T)Activator.CreateInstance(type, new NameValueCollection(Attributes))
                : (T)Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// Entries kept in order and found by name. Adding a name already held replaces that entry;
    /// enumeration walks a copy, so entries may be removed while enumerating.
    /// </summary>
    public class NamedElementCollection<T> : IEnumerable<T> where T : NamedConfigurationElement
    {
        private readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public void Add(T element)
        {
            int index = items.FindIndex(item => item.Name == element.Name);
            if (index >= 0)
            {
                items[index] = element;
            }
            else
            {
                items.Add(element);
            }
        }

        public T Get(string name) => items.FirstOrDefault(item => item.Name == name);

        public bool Contains(string name) => Get(name) != null;

        /// <summary>Compares by name, so a new reference entry finds an equal one already held.</summary>
        public bool Contains(T element) => element != null && Contains(element.Name);

        public void Remove(string name) => items.RemoveAll(item => item.Name == name);

        public IEnumerator<T> GetEnumerator() => items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Finds a configured type. A name whose version or key does not match the loaded assembly is still
    /// found by its full type name and simple assembly name.
    /// </summary>
    internal static class TypeResolver
    {
        public static Type Resolve(string typeName)
        {
            if (string.IsNullOrWhiteSpace(typeName))
            {
                return null;
            }
            Type type = Type.GetType(typeName, false);
            string[] parts = typeName.Split(',');
            if (type == null && parts.Length > 1)
            {
                try
                {
                    type = Assembly.Load(parts[1].Trim()).GetType(parts[0].Trim(), false);
                }
                catch (Exception)
                {
                }
            }
            return type;
        }
    }
}
