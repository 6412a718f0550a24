/*
 * Row model for one license type with its available, reserved and used counts, held as strings for
 * display. Setting LicenseTypeId also fills LicenseType with the translated name of the enum
 * value, and the three counts raise change notifications when set.
 */
using BELROBEX.GuiRD;
using BELROBEX.GuiRD.Common;

namespace BELROBEX.EvveLia
{
    #region LicenseTypeModel Class

    public class LicenseTypeModel : RowTag
    {
        private LicenseType licenseType;
        private string licensesAvailable;
        private string licensesReserved;
        private string licensesUsed;

        public LicenseType LicenseTypeId { 
            get
            {
                return licenseType;
            }
            set
            {
                licenseType = value;
                // LicenseType is a plain auto-property, so this update raises no change
                // notification.
                this.LicenseType = GuiTranslation.Translate(licenseType.ToString());
            }
        }
        public string LicenseType { get; set; }

        public string LicensesAvailable
        {
            get { return licensesAvailable; }
            set
            {
                licensesAvailable = value;
                OnPropertyChanged("LicensesAvailable");
            }
        }

        public string LicensesReserved
        {
            get { return licensesReserved; }
            set
            {
                licensesReserved = value;
                OnPropertyChanged("LicensesReserved");
            }
            
        }

        public string LicensesUsed
        {
            get { return licensesUsed; }
            set
            {
                licensesUsed = value;
                OnPropertyChanged("LicensesUsed");
            }
            
        }

        /// <summary>
        /// The base row gets the enum name and the used count as text; e.g. available 10, reserved
        /// 2, used 3 give "10", "2" and "3".
        /// </summary>
        public LicenseTypeModel(LicenseType licenseType, int available, int reserved, int used)
            :base (licenseType.ToString(), used.ToString())
        {
            LicenseTypeId = licenseType;
            LicensesAvailable = available.ToString();
            LicensesReserved = reserved.ToString();
            LicensesUsed = used.ToString();
        }
    }
    #endregion
}
