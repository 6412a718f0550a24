/*
 * Keeps one licence as a licence type plus an optional network-element address, persisted as a row
 * in the configuration database. The database id is -1 until the licence is stored. Serialize
 * inserts a row only while the id is -1 and keeps the returned id. Deserialize fills the type and
 * address of an object built with the id-only constructor, from a record whose id matches.
 * Unserialize deletes the row by id. InUse lives only in memory and is never written to the row.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using System;

namespace BELROBEX.LicenseManager
{
    public class License : ISerializable
    {
        private int databaseId;
        private LicenseType licenseType;
        private Address elementAddress;
        private bool inUse;

        public License(LicenseType licenseType, Address elementAddress)
        {
            this.licenseType = licenseType;
            this.elementAddress = elementAddress;
            this.databaseId = -1;
            inUse = false;
        }

        /// <summary>
        /// Leaves the type and address at their defaults until Deserialize fills them from a record
        /// with this id.
        /// </summary>
        public License(int databaseId)
        {
            this.databaseId = databaseId;
        }

        public int DatabaseId
        {
            get { return this.databaseId; }
        }

        public LicenseType LicenseType
        {
            get { return this.licenseType; }
        }

        public Address ElementAddress
        {
            get { return elementAddress; }
        }

        public bool InUse
        {
            get { return this.inUse; }
            set { this.inUse = value; }
        }

        /// <summary>
        /// Rebuilds an address by walking up the element tree: each parent link is resolved
        /// recursively, and an element with no parent gets a new right address as its parent. The
        /// address type is parsed from the description of the element type's address type; if the
        /// text doesn't parse, TryParse leaves addressType at its default. Any exception in the
        /// lookups adds a deserialize-failed error to result and returns null. Examples are a
        /// missing record or an XtranId with no value.
        /// </summary>
        private Address GetElementAddress(IConfigDbAccess database, int elementId, ref MethodResult result)
        {
            try
            {
                Belrobex_Networkelement networkelement = database.GetNetworkElement(-1, elementId, ref result);
                Belrobex_Networkelement_Type elementType = database.GetNetworkElementType(-1, networkelement.Lnk_Belrobex_Networkelement_Types, ref result);
                AddressType addressType;
                Enum.TryParse(database.GetNetworkElementAddressType(-1, elementType.Lnk_Belrobex_Networkelement_AddressTypes, ref result).NetworkElement_AddressType_Descr, out addressType);
                Address parentAddress;
                if (networkelement.Lnk_Belrobex_NetworkElements.HasValue)
                {
                    parentAddress = GetElementAddress(database, networkelement.Lnk_Belrobex_NetworkElements.Value, ref result);
                }
                else
                {
                    parentAddress = Address.CreateAddress(AddressType.RightAddress);
                }

                return Address.CreateAddress(parentAddress, networkelement.NetworkElement_XtranId.Value, networkelement.NetworkElement_Name, networkelement.NetworkElement_Number, addressType);
            }
            catch (Exception)
            {
                result.AddErrorCode((ErrorCode)new IMMethodResult(IMErrorCode.deserializeFailed, "deserializationError"));
                return null;
            }
        }

        /// <summary>
        /// A null link means the licence is bound to no element, so any earlier address is dropped.
        /// </summary>
        private void SetElementAddress(IConfigDbAccess database, int? elementLink, ref MethodResult result)
        {
            if (elementLink.HasValue)
            {
                this.elementAddress = GetElementAddress(database, elementLink.Value, ref result);
            }
            else
            {
                this.elementAddress = null;
            }
        }

        /// <summary>
        /// Only unsaved licences are inserted, so a second call does not add a duplicate row. With
        /// an address, the element is looked up by that address inside the same transaction and its
        /// id becomes the row's link. Without one, the link stays unset.
        /// </summary>
        public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            if (this.databaseId == -1)
            {
                var newRecord = new Belrobex_License();
                newRecord.License_Type = (int)LicenseType;
                if (elementAddress != null)
                {
                    var elementAdr = database.GetNetworkElementByAddress(transactionId, elementAddress, ref result);
                    newRecord.Lnk_Belrobex_NetworkElement = elementAdr.NetworkElement_Id;
                }
                this.databaseId = database.InsertLicense(transactionId, newRecord, ref result);
            }
        }

        public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            Belrobex_License licenseRecord = deserializationInfo[0] as Belrobex_License;
            // The failure is recorded up front. It is replaced by OK only when the record exists,
            // its id equals this licence's id and its type value is a defined LicenseType.
            // Otherwise result keeps the failure and no field changes.
            result.AddErrorCode((ErrorCode)new IMMethodResult(IMErrorCode.deserializeFailed, "deserializationError"));
            if (licenseRecord != null && licenseRecord.License_Id == this.databaseId && Enum.IsDefined(typeof(LicenseType), licenseRecord.License_Type))
            {
                result = MethodResult.OK;
                this.licenseType = (LicenseType)licenseRecord.License_Type;
                // Runs after result was reset to OK, so an address lookup failure is the only
                // error left in result.
                SetElementAddress(database, licenseRecord.Lnk_Belrobex_NetworkElement, ref result);
            }
        }

        /// <summary>
        /// Deletes by the stored id; a licence that was never saved passes -1.
        /// </summary>
        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            database.DeleteLicense(transactionId, this.DatabaseId, ref result);
        }
    }
}
