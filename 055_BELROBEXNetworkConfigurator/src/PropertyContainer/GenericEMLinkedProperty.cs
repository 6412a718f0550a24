/*
 * A property whose configured value lives either in the configuration database or in the element
 * manager, chosen on each call by whether the owning port's node is measured. Measured nodes use
 * the inherited database Serialize and Deserialize. Otherwise values are written to and read from
 * the IWCFElementManager under the owner address given at construction, and the wrapped
 * NCConfiguredValue's dirty flag decides whether a write is needed.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public class GenericEMLinkedProperty<T> : GenericNCProperty<T>
    {
        private IWCFElementManager elementManager;
        private Address ownerAddress;

        public GenericEMLinkedProperty(INCPropertyContainer parent, NCPropertyImplementation<T> propertyImplementation, Address ownerAddress, IWCFElementManager elementManager)
            : base(parent, propertyImplementation)
        {
            this.ownerAddress = ownerAddress;
            this.elementManager = elementManager;
        }

        /// <summary>
        /// Reads true when the configured value is not an NCConfiguredValue, so such values are
        /// always written; in that case the setter does nothing.
        /// </summary>
        private bool Dirty
        {
            get
            {
                bool result = true;

                // The setter passes through to NCConfiguredValue.Dirty, which also flags the
                // owning container.
                NCConfiguredValue<T> nCConfiguredValue = this.ConfiguredValue as NCConfiguredValue<T>;
                if (nCConfiguredValue != null)
                {
                    result = nCConfiguredValue.Dirty;
                }

                return result;
            }

            set
            {
                NCConfiguredValue<T> nCConfiguredValue = this.ConfiguredValue as NCConfiguredValue<T>;
                if (nCConfiguredValue != null)
                {
                    nCConfiguredValue.Dirty = value;
                }
            }
        }


        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // Parent is expected to be an INCPort; the same test picks the path in Deserialize.
            if((this.Parent as INCPort).Node.IsMeasured)
            {
                base.Serialize(database, transactionId, ref result, serializationInfo);
            }
            else if (Dirty)
            {
                Cookie cookie = new Cookie();
                cookie.IsTrusted = true;

                GenericPropertyData<T> data = new GenericPropertyData<T>();
                data.PropertyName = this.Name;
                // The configured value is sent by property name to the element manager.
                data.Value = this.GetValue(Selection.Configured).Value;

                // Writes only to the element manager model (SetTo.SuppliedValue), not to the device;
                // the out parameter replaces the caller's result.
                elementManager.SetPropertyValue(ownerAddress, data, SetTo.SuppliedValue, cookie, out result);

                if (result.Success)
                {
                    // Cleared only on success, so a failed write is attempted again on the next
                    // Serialize.
                    Dirty = false;
                }
            }
        }

        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            if ((this.Parent as INCPort).Node.IsMeasured)
            {
                base.Deserialize(database, ref result, deserializationInfo);
            }
            else
            {
                // The configured value is read from the element manager by property name; a null
                // or differently typed reply leaves the current value unchanged.
                PropertyIdentifier propertyIdentifier = new PropertyIdentifier();
                propertyIdentifier.PropertyName = this.Name;

                GenericPropertyData<T> data = elementManager.GetPropertyValue(ownerAddress, propertyIdentifier, Selection.Configured, new Cookie(), out result) as GenericPropertyData<T>;

                if (result.Success && data != null)
                {
                    this.SetPropertyDataWithValidation(data, SetTo.SuppliedValue, ref result);
                    // Cleared after setting, so the value just loaded counts as unchanged and is
                    // not written back to the element manager.
                    Dirty = false;
                }
            }
        }
    }
}
