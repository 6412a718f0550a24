/*
 * Holds one property's configured value in memory, together with a dirty flag and the last value
 * saved to or loaded from the configuration database. Set and Delete change the value and mark it
 * dirty. Serialize writes dirty values through a property handler obtained lazily for the owning
 * container's handler type, and deletes the stored entry when the value equals the default.
 * Deserialize reads the value using configuration ids passed in by the container, and Revert
 * returns to the last saved or loaded value.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    [System.Diagnostics.DebuggerDisplay("Value={value}; Dirty={dirty}; Default={DefaultValue}; Owner={OwningProperty}")]
    public class NCConfiguredValue<T> : IConfiguredValue<T>, BELROBEX.ConfigurationDatabaseAccess.ISerializable
    {
        /// <summary>
        /// Fetched on the first Serialize or Deserialize and reused afterwards.
        /// </summary>
        private IPropertyHandler<T> propertyHandler;
  
        private T value;

        // use to revert after downloads
        private T serializedValue;

        private bool dirty = false;

        
        public NCConfiguredValue(GenericNCProperty<T> owningProperty, NCPropertyImplementation<T> propertyImplementation, bool setDefaultValue = true)
        {
            OwningProperty = owningProperty;
            // The starting value also becomes the saved value, so Revert before any save returns
            // to it. Because dirty starts false, the starting value is not written until it
            // changes.
            this.value = setDefaultValue ? propertyImplementation.GetDefaultValue() : default(T);
            this.serializedValue = this.value;
        }


        protected INCPropertyContainer GetOwner(IProperty property)
        {
            return property.Parent as INCPropertyContainer;
        }

        protected internal virtual bool Dirty
        {
            get
            {
                return dirty;
            }

            set
            {
                // Every assignment, including false, sets the owning container's Dirty to true
                // whenever the owning property is an INCProperty.
                dirty = value;
                INCProperty ncProperty = OwningProperty as INCProperty;
                if (ncProperty != null)
                {
                    GetOwner(ncProperty).Dirty = true;
                }
            }


        }

        /// <summary>
        /// Read from the owning property's implementation on each use; OwningProperty must be a
        /// Property&lt;T&gt;.
        /// </summary>
        private T DefaultValue { get { return (OwningProperty as Property<T>).PropertyImplementationCommon.GetDefaultValue(); } }


        public IProperty OwningProperty { get; set; }

        public T Get(ref MethodResult result)
        {
            return value;
        }

        /// <summary>
        /// Takes the value (a value marked not valid is not taken); a changed value marks the
        /// property dirty, so the next Serialize writes it.
        /// </summary>
        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            if (nullableValue == null || nullableValue.ValueNotValid)
            {
                return false;
            }
            // Uses object.Equals, so setting the same value again leaves the dirty flag untouched.
            if (!Equals(value, nullableValue.Value))
            {
                value = nullableValue.Value;
                Dirty = true;
            }
            return true;
        }

        /// <summary>
        /// Takes the default value (or the type's empty value); the next Serialize deletes the stored
        /// value, as it does for any value equal to the default.
        /// </summary>
        public void Delete(bool setToDefault, ref MethodResult result)
        {
            T newValue = setToDefault ? DefaultValue : default(T);
            if (!Equals(value, newValue))
            {
                value = newValue;
                Dirty = true;
            }
        }

        public void Update(ref MethodResult result)
        {
            throw new NotImplementedException();
        }

        protected void InitPropertyHandler(IConfigDbAccess database, ref MethodResult result)
        {
            if (propertyHandler == null)
            {
                // The handler type comes from the container that owns the property, so all
                // properties of one container share a handler type.
                ConfigDbAccess.PropertyHandlerType propertyHandlerType = GetOwner(this.OwningProperty).GetDatabasePropertyHandlerId();
                propertyHandler = database.GetPropertyHandler<T>(typeof(T), propertyHandlerType, ref result);
            }
        }

        protected IPropertyHandler<T> PropertyHandler { get { return propertyHandler; } }

        protected void SerializeToOwner(IConfigDbAccess database, int transactionId, IProperty owningProperty, ref MethodResult result)
        {
            INCPropertyContainer propertyContainerOwner = GetOwner(owningProperty);

            // Example: with a default of 0, a value of 0 removes the stored entry and a value of 5
            // writes 5.
            if (Object.Equals(value, DefaultValue))
            {
                propertyHandler.Delete(transactionId, owningProperty.Name, propertyContainerOwner.DatabaseId, "", ref result);
            }
            else
            {
                // Use write and ignore isDynamic parameter
                propertyHandler.Write(transactionId, owningProperty.Name, value, true, propertyContainerOwner.DatabaseId, "", ref result);
            }
            // Remembered as the saved value only when the write succeeded.
            if (result.Success)
            {
                this.serializedValue = this.value;
            }
        }

        public virtual void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // Nothing is written and result is left unchanged while the value is clean.
            if (dirty)
            {
                this.InitPropertyHandler(database, ref result);
                if (result.Success)
                {
                    this.SerializeToOwner(database, transactionId, this.OwningProperty, ref result);
                    // Cleared only when the handler was found and the write succeeded.
                    if (result.Success)
                    {
                        // Assigned through the field, so the container's flag is left as it is.
                        dirty = false;
                    }
                }
            }
        }

        public virtual void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            // Starts from a clean result, so any earlier errors in the passed result are
            // discarded.
            result.Clear();
            InitPropertyHandler(database, ref result);

            // The container passes the configuration ids as a list inside deserializationInfo. If
            // none is there, the result gets an InvalidContext error and the value stays as it
            // was.
            List<System.ComponentModel.INotifyPropertyChanged> configurationIds = deserializationInfo.OfType<List<System.ComponentModel.INotifyPropertyChanged>>().SingleOrDefault();
            if (configurationIds != null)
            {               
                value = propertyHandler.Read(this.OwningProperty.Name, configurationIds, ref result);
                // When the read's result contains code 1, the default value is taken and the
                // result is cleared.
                if (result.Contains(1))
                {
                    value = DefaultValue;
                    result.Clear();
                }
                serializedValue = value;
            }
            else
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidContext, "NCConfiguredValue.Deserialize()", this.OwningProperty.Name));
            }


            // The value counts as clean after every load attempt, whether or not it succeeded.
            dirty = false;
        }

        public virtual void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void Revert()
        {
            // Restores the last saved or loaded value; the Dirty assignment still marks the
            // container dirty.
            this.value = this.serializedValue;
            this.Dirty = false;
        }
    }
}
