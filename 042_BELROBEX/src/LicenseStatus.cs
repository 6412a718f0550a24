using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// The licence manager's answer to RetrieveLicenceInformation: the licence file it read (CD key, folder,
    /// name, whether one was found), the tile severity, and per licence type the number of licences the file
    /// grants, the elements that consumed (reserved) one and those that use one. An addon's licence is held
    /// for no element: its address is null.
    /// </summary>
    [DataContract]
    public class LicenseStatus
    {
        [DataMember]
        private Dictionary<LicenseType, int> numberOfAvailableLicenses = new Dictionary<LicenseType, int>();

        [DataMember]
        private Dictionary<LicenseType, List<Address>> consumedLicenses = new Dictionary<LicenseType, List<Address>>();

        [DataMember]
        private Dictionary<LicenseType, List<Address>> usedLicenses = new Dictionary<LicenseType, List<Address>>();

        [DataMember]
        public string CDKey { get; set; }

        [DataMember]
        public string LicenseFilePath { get; set; }

        [DataMember]
        public string LicenseFileName { get; set; }

        [DataMember]
        public bool LicenseFileFound { get; set; }

        [DataMember]
        public LicensesTileSeverity TileSeverity { get; set; }

        /// <summary>
        /// The licence types the status reports, with or without licences.
        /// </summary>
        public List<LicenseType> AvailableLicenses
        {
            get { return new List<LicenseType>(numberOfAvailableLicenses.Keys); }
        }

        public void SetLicenses(LicenseType licenseType, int available, List<Address> consumed, List<Address> used)
        {
            numberOfAvailableLicenses[licenseType] = available;
            consumedLicenses[licenseType] = consumed;
            usedLicenses[licenseType] = used;
        }

        public int GetNumberOfAvailableLicenses(LicenseType licenseType)
        {
            int available;
            return numberOfAvailableLicenses.TryGetValue(licenseType, out available) ? available : 0;
        }

        public List<Address> GetConsumedLicenses(LicenseType licenseType)
        {
            List<Address> consumed;
            return consumedLicenses.TryGetValue(licenseType, out consumed) ? consumed : new List<Address>();
        }

        public List<Address> GetUsedLicenses(LicenseType licenseType)
        {
            List<Address> used;
            return usedLicenses.TryGetValue(licenseType, out used) ? used : new List<Address>();
        }

        /// <summary>
        /// Whether the element (null: an addon) uses its licence of this type, rather than only holding it.
        /// </summary>
        public bool ReportsUsedLicenseFor(Address address, LicenseType licenseType)
        {
            return GetUsedLicenses(licenseType).Contains(address);
        }
    }
}
