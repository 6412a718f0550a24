/*
 * Base property class of the network configuration model. It ties a property implementation to a
 * configured value that is either private (NCConfiguredValue) or shared among properties of the
 * same name (NCSharedConfiguredValue). Database Serialize and Deserialize are passed on to the
 * configured value, Dispose detaches the property from a shared value, and a successful
 * SetPropertyData notifies the implementation through OnPropertyChanged.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    [System.Diagnostics.DebuggerDisplay("{Name}={((NCConfiguredValue<T>)configuredValue).value}; Owner={Parent}")]
    public class GenericNCProperty<T> : Property<T>, BELROBEX.ConfigurationDatabaseAccess.ISerializable, INCProperty
    {
        /// <summary>
        /// Without setDefaultValue the value starts empty (default of T) instead of at the
        /// implementation's default, until it is set or read from the database.
        /// </summary>
        public GenericNCProperty(INCPropertyContainer propertyContainer, NCPropertyImplementation<T> propertyImplementation, bool shared = false, bool setDefaultValue = true)
            : base(propertyContainer, propertyImplementation)
        {
            if (shared)
            {
                // The container's FindSharedProperty decides whether a property with this name
                // already holds a shared value. NCPropertyContainer's default returns null, so
                // there each property starts its own shared value.
                GenericNCProperty<T> shPropertyCandidate = propertyContainer != null ? propertyContainer.FindSharedProperty(Name, propertyImplementation) : null;

                if (shPropertyCandidate != null)
                {
                    NCSharedConfiguredValue<T> value = shPropertyCandidate.ConfiguredValue as NCSharedConfiguredValue<T>;
                    // Joining an existing shared value marks it dirty, so the next save writes it.
                    value.AddOwningProperty(this);
                    ConfiguredValue = value;
                    value.Dirty = true;
                }
                else
                {
                    ConfiguredValue = new NCSharedConfiguredValue<T>(this, propertyImplementation);
                }
            }
            else
            {
                ConfiguredValue = new NCConfiguredValue<T>(this, propertyImplementation, setDefaultValue);
            }

            if (propertyImplementation != null)
            {
                // Gives the implementation a back reference to the container it serves.
                propertyImplementation.Owner = propertyContainer;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    // Leaves the shared value's owner list, so the value no longer refers to this
                    // disposed property.
                    NCSharedConfiguredValue<T> nCSharedConfiguredValue = this.ConfiguredValue as NCSharedConfiguredValue<T>;
                    if (nCSharedConfiguredValue != null)
                    {
                        nCSharedConfiguredValue.RemoveOwningProperty(this);
                    }
                }

                IsDisposed = true;
            }
        }

        public virtual void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // Does nothing when the configured value is not an NCConfiguredValue<T>.
            NCConfiguredValue<T> configuredValue = ConfiguredValue as NCConfiguredValue<T>;
            if (configuredValue != null)
            {
                configuredValue.Serialize(database, transactionId,  ref result, new object[]{});
            }
        }

        public virtual void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            NCConfiguredValue<T> configuredValue = ConfiguredValue as NCConfiguredValue<T>;
            if (configuredValue != null)
            {
                configuredValue.Deserialize(database, ref result, deserializationInfo);
            }
        }

        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            NCConfiguredValue<T> configuredValue = this as NCConfiguredValue<T>;
            if (configuredValue != null)
            {
                configuredValue.Unserialize(database, transactionId, ref result);
            }
        }

        public void SetParent(INCPropertyContainer newParent)
        {
            // The parent can be set only once; later calls are ignored while a parent exists.
            if (Parent == null)
            {
                this.Parent = newParent;
            }
        }

        public void RevertValue()
        {
            // Only shared values are reverted; a private value is left as it is.
            NCSharedConfiguredValue<T> nCSharedConfiguredValue = ConfiguredValue as NCSharedConfiguredValue<T>;
            if (nCSharedConfiguredValue != null)
            {
                nCSharedConfiguredValue.Revert();
            }
        }

        public override bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result, bool forced)
        {
            // The implementation is notified only after the base class accepted the data.
            bool propertyDataSet = base.SetPropertyData(data, setTo, ref result, forced);
            if (propertyDataSet)
            {
                NCPropertyImplementation<T> ncImpl = PropertyImplementationCommon as NCPropertyImplementation<T>;
                if (ncImpl != null)
                {
                    ncImpl.OnPropertyChanged();
                }
            }
            return propertyDataSet;
        }
    }
}
