/*
 * Holds an element's properties keyed by name and offers lookup, typed value reads and writes
 * through PropertyData. Lookups either return null quietly or add propertyNotFound to a
 * MethodResult, and table-qualified identifiers are refused. Disposing the container disposes
 * every property it holds.
 */
using BELROBEX.Common.Property;
using System;
using System.Collections.Generic;

namespace BELROBEX.Common.Model
{
    public class PropertyContainer : IPropertyContainer
    {
        #region Fields

        private Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>();

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// An existing name keeps its first property; a second one with the same name is silently
        /// dropped.
        /// </summary>
        public void AddProperty(IProperty property)
        {
            if (!properties.ContainsKey(property.Name))
            {
                properties.Add(property.Name, property);
            }
        }

        public IProperty GetProperty(string propertyName)
        {
            if (properties.ContainsKey (propertyName)) {
                return properties [propertyName];
            }
            return null;
        }

        public IProperty GetProperty(string propertyName, ref MethodResult result)
        {
            if (properties.ContainsKey(propertyName))
            {
                return properties[propertyName];
            }

            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound, ToString(), propertyName));
            return null;
        }

        public IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result)
        {
           
            // Only identifiers whose TableName is exactly "" are resolved; a null TableName also
            // takes the tablesNotSupported branch.
            if (propertyIdentifier.TableName == "")
            {
                return GetProperty(propertyIdentifier.PropertyName, ref result);

            }
            else
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.tablesNotSupported));
                return null;
            }
        }

        public NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection) 
        {
                // The lookup error is discarded. A missing name and a property whose value type is
                // not T both give an empty NullableValue, for example a Property<int> read with T
                // = string.
                MethodResult result = new MethodResult();
            Property<T> resultProperty = GetProperty(propertyName, ref result) as Property<T>;
            if (resultProperty != null)
            {
                return resultProperty.GetValue(selection);
            }
            else
            {
                return new NullableValue<T>();
            }
        }

        public bool SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result)
        {
            bool ret = false;
                IProperty property = GetProperty(data.PropertyId, ref result);
                // SetPropertyData is called only when the lookup left result successful; otherwise
                // false is returned.
                if (result.Success)
                {
                    ret = property.SetPropertyData(data, setTo, ref result);
                }

            return ret;
        }

        /// <summary>
        /// Gets a copy of the list of the properties.
        /// </summary>
        public List<IProperty> Properties { get { return new List<IProperty>(properties.Values); } }

        /// <summary>
        /// This returns a copy of the keys, so callers can change the list without affecting the
        /// container.
        /// </summary>
        public List<string> GetPropertyNames()
        {
            return new List<string>(properties.Keys);
        }

        #endregion Public Methods

        /// <summary>
        /// This does nothing here; it is virtual and takes the identifier by ref, so an override
        /// can change it.
        /// </summary>
        public virtual void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
        {
           
        }    
        #region IDisposable

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            // IsDisposed makes repeated calls do nothing, and properties are disposed only when
            // disposing is true.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    foreach (IProperty p in properties.Values)
                    {
                        p.Dispose();
                    }
                }
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
