/*
 * Configured property value backed by the configuration database through a property handler for T,
 * which is fetched at construction. The setInDatabase flag decides where Get reads from: the
 * stored value once Set or Deserialize has marked it, otherwise the property implementation's
 * default. Set writes to the database and Delete removes the row. On success each one updates the
 * flag, reruns the property's alarm check and sends a change notification through a handler
 * created on first use. Rows are addressed by property name, parent element database id and row
 * index.
 */
using System.Runtime.Remoting.Messaging;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ElementManager
{
    public class ConfiguredValue<T> : IConfiguredValue<T>
    {
        private IPropertyHandler<T> propertyHandler;

        /// <summary>
        /// Assigned through OwningProperty. It must be set before Get, Set or Delete, and the
        /// default-value paths also need it to be a Property&lt;T&gt;.
        /// </summary>
        private IPropertyEM property;

        /// <summary>
        /// True once a value has been written or loaded from the database; Delete sets it back to
        /// false.
        /// </summary>
        private bool setInDatabase;

        protected IPropertyEM Property { get { return property; } }

        protected bool SetInDatabase { set { setInDatabase = value; } }

        protected IPropertyHandler<T> PropertyHandler { get { return propertyHandler; } }

        private EMNotificationHandlerConfiguredPropertyChanges notificationHandlerConfiguredPropertyChanges;

        internal EMNotificationHandlerConfiguredPropertyChanges NotificationHandlerConfiguredPropertyChanges
        {
            // The handler is created on first access, so subscriptions and notifications work even
            // if no handler was ever assigned.
            get { return notificationHandlerConfiguredPropertyChanges ?? (notificationHandlerConfiguredPropertyChanges = new EMNotificationHandlerConfiguredPropertyChanges()); }
            set { notificationHandlerConfiguredPropertyChanges = value; }
        }

        public ConfiguredValue(IElement parent)
        {
            // The handler lookup reports into this local result only.
            MethodResult result = new MethodResult();
            propertyHandler = parent.EM.Database.GetPropertyHandler<T>(typeof(T), ConfigDbAccess.PropertyHandlerType.NetworkElementPropertyHandler, ref result);
        }
        
        #region IConfiguredValue<T> members

        public IProperty OwningProperty
        {
            set { property = value as IPropertyEM; }
        }

        public T Get(ref MethodResult result)
        {
            T value;
            // A stored value is returned even when the database marks it as not set; in that case
            // propertyValueNotValid is added as well.
            if (setInDatabase)
            {
                NullableValue<T> nullableValue = Get(property.ParentElement.EM.Database, ref result);
                value = nullableValue.Value;
                if (nullableValue.ValueNotValid)
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                }
            }
            else
            {
                // With nothing stored, the default is returned. The result is cleared, which wipes
                // any earlier errors, only when a default is both defined and set; otherwise
                // propertyValueNotValid is added.
                value = ((property as Property<T>).PropertyImplementationCommon).GetDefaultValue();
                if (((property as Property<T>).PropertyImplementationCommon).DefaultDefined && ((property as Property<T>).PropertyImplementationCommon).DefaultSet)
                {
                    result.Clear();
                }
                else
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                }
            }
            return value;
        }

        /// <summary>
        /// This always returns true, so callers must check result. The alarm check uses its own
        /// result, so its errors never reach the caller. The notification carries the value exactly
        /// as it was passed in.
        /// </summary>
        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            Set(nullableValue, property.ParentElement.EM.Database, ref result);
            if (result.Success)
            {
                setInDatabase = true;
                MethodResult checkResult = new MethodResult();
                property.CheckForAlarms(ref checkResult);
                property.SendNotification(NotificationHandlerConfiguredPropertyChanges, nullableValue);
            }
            return true;
        }

        /// <summary>
        /// After a successful delete, setToDefault decides what subscribers see: the default value
        /// when true, or a value marked not valid when false.
        /// </summary>
        public virtual void Delete(bool setToDefault, ref MethodResult result)
        {
            propertyHandler.Delete(-1, property.Name, property.ParentElement.DatabaseId, property.GetPropertyIdentifier().RowIndex, ref result);
            if (result.Success)
            {
                setInDatabase = false;
                MethodResult checkResult = new MethodResult();
                property.CheckForAlarms(ref checkResult);
                NullableValue<T> nullableValue = new NullableValue<T>();
                if (setToDefault)
                {
                    nullableValue.Value = ((property as Property<T>).PropertyImplementationCommon).GetDefaultValue();
                }
                else
                {
                    nullableValue.ValueNotValid = true;
                }
                property.SendNotification(NotificationHandlerConfiguredPropertyChanges, nullableValue);
            }
        }

        #endregion

        /// <summary>
        /// Overridable write step. The base version writes through the handler and stores validity
        /// as the inverse of ValueNotValid.
        /// </summary>
        protected virtual bool Set(NullableValue<T> nullableValue, IConfigDbAccess database, ref MethodResult result)
        {
            propertyHandler.Write(-1, property.Name, nullableValue.Value, !nullableValue.ValueNotValid, property.ParentElement.DatabaseId, property.GetPropertyIdentifier().RowIndex, ref result);
            return true;
        }

        /// <summary>
        /// A row the handler reports as not set comes back with ValueNotValid true.
        /// </summary>
        protected virtual NullableValue<T> Get(IConfigDbAccess database, ref MethodResult result)
        {
            bool isSet;
            return new NullableValue<T>
                       {
                           Value = propertyHandler.Read(-1, property.Name, property.ParentElement.DatabaseId, property.GetPropertyIdentifier().RowIndex, out isSet, ref result),
                           ValueNotValid = !isSet
                       };
        }
        
        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            NotificationHandlerConfiguredPropertyChanges.ChangeSubscription(profile, type);
        }

        /// <summary>
        /// Only a true flag is applied; false leaves setInDatabase as it was and never clears it.
        /// </summary>
        public virtual void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
            if (setInDatabase)
            {
                SetInDatabase = setInDatabase;
            }
        }
    }
}
