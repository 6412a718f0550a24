/*
 * Keeps a string property value in memory, writes changes through the property handler and reloads
 * the stored value during deserialization. Get only returns the cached copy, so a stored value
 * becomes visible only after Deserialize or a successful Set.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using System;
using System.Linq;

namespace BELROBEX.ElementManager.Nx0
{
    public class IpAddressConfiguredValue : ConfiguredValue<string>
    {

        private string cachedIpAddress = "";

        public IpAddressConfiguredValue(IElement parent)
            : base(parent)
        {
        }

        protected override NullableValue<string> Get(IConfigDbAccess database, ref MethodResult result)
        {
            return new NullableValue<string>(cachedIpAddress);
        }

        protected override bool Set(Common.NullableValue<string> nullableValue, ConfigurationDatabaseAccess.IConfigDbAccess database, ref Common.MethodResult result)
        {
            bool result1 = false;
            // The stored validity flag is the inverse of ValueNotValid.
            base.PropertyHandler.Write(Property.ParentElement.EM.TransactionId, Property.Name, nullableValue.Value, !nullableValue.ValueNotValid, Property.ParentElement.DatabaseId, Property.GetPropertyIdentifier().RowIndex, ref result);
            if (result.Success)
            {
                // Returns true only on a successful write that changes the cached value.
                result1 = cachedIpAddress != nullableValue.Value;
                cachedIpAddress = nullableValue.Value;
            }

            return result1;
        }

        public override void Deserialize(ConfigurationDatabaseAccess.IConfigDbAccess database, bool setInDatabase, ref Common.MethodResult result)
        {
            bool valueNotValid;
            // Passes -1 where Set passes the transaction id.
            string storedValue = base.PropertyHandler.Read(-1, Property.Name, Property.ParentElement.DatabaseId, Property.GetPropertyIdentifier().RowIndex, out valueNotValid, ref result);
            if (result.Success)
            {
                base.SetInDatabase = true;
                cachedIpAddress = storedValue;
            }

            // A missing stored property is not reported as a failure, and the cache keeps its
            // previous value.
            if (result.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.propertyNotFound))
            {
                result.Clear();
            }
        }
    }
}
