/*
 * Row for one SyncE clock-source entry that forwards every shown column to a SyncEData object.
 * SyncEData raises its change notifications on itself, so views bound to this row see new values
 * only after RefreshView raises them here. The constructor always leaves a SyncEData in place,
 * using a hidden placeholder when none is given, so the forwarders always have an object to read.
 */
using BELROBEX.GuiRD;
using System.Windows;

namespace BELROBEX.EvveLia
{
	public class SyncEPropsRowTag : StringRowTag
    {
        #region private members
        #endregion
        #region properties
        public IElement ItsElement
        {
            get;
            set;
        }
        public IElement ItsParentElement
        {
            get;
            set;
        }

        public SyncEData SyncEData { get; set; }

        public string PortAddress
        {
            // Reads the raw address, not a Display form, so it is not blanked for hidden rows. The
            // placeholder yields null.
            get { return SyncEData.PortAddress; }
            set
            {
            }
        }

        public string DisplaySlotNumber
        {
            get { return SyncEData.DisplaySlotNumber; }
            set
            {
            }
        }

        public string DisplayPortNumber
        {
            get { return SyncEData.DisplayPortNumber; }
            set
            {
            }
        }

        public string DisplayClockPriority
        {
            get { return SyncEData.DisplayClockPriority; }
            set
            {
            }
        }

        public string ProvisionedQLString
        {
            // Also unblanked for hidden rows; the placeholder gives an empty string.
            get { return SyncEData.ProvisionedQLString; }
            set
            {
            }
        }

        public string DisplayLockout
        {
            get { return SyncEData.DisplayLockout; }
            set
            {
            }
        }

        public string DisplaySsmEnabled
        {
            get { return SyncEData.DisplaySsmEnabled; }
            set
            {
            }
        }
        
        public string DisplayUsesPdu
        {
            get { return SyncEData.DisplayUsesPdu; }
            set
            {
            }
        }

        public string DisplaySwitchRequest
        {
            get { return SyncEData.DisplaySwitchRequest; }
            set
            {
            }
        }

        public string DisplayClearWTR
        {
            get { return SyncEData.DisplayClearWTR; }
            set
            {
            }
        }
        #endregion
        #region constructors

        #endregion
        #region public methods
        /// <summary>
        /// Raises all ten forwarded column names, including PortAddress and ProvisionedQLString.
        /// Call it after changing the underlying SyncEData.
        /// </summary>
        public void RefreshView()
        {
            this.OnPropertyChanged("DisplaySlotNumber");
            this.OnPropertyChanged("DisplayPortNumber");
            this.OnPropertyChanged("ProvisionedQLString");
            this.OnPropertyChanged("DisplayLockout");
            this.OnPropertyChanged("DisplaySsmEnabled");
            this.OnPropertyChanged("DisplayUsesPdu");
            this.OnPropertyChanged("DisplaySwitchRequest");
            this.OnPropertyChanged("DisplayClearWTR");
            this.OnPropertyChanged("PortAddress");
            this.OnPropertyChanged("DisplayClockPriority");
        }
        #endregion



        #region private methods

        #endregion
        #region constructors

        public SyncEPropsRowTag(
            string element, 
            string parentId, IElement itsElement, 
            IElement parent,
            SyncEData syncEData)
            : base(element)
        {
            ItsElement = itsElement;
            ItsParentElement = parent;

            // Only a non-empty parentId overrides the base value, and an empty string keeps it.
            // Null passes this check and is assigned.
            if (parentId != string.Empty)
            {
                ParentId = parentId;
            }

            if (syncEData != null)
            {
                this.SyncEData = syncEData;
            }
            else
            {
                // A new SyncEData has isVisible false, so every Display column of this row shows
                // an empty string.
                this.SyncEData = new SyncEData();
            }
        }
        #endregion

        protected override void OnDispose()
        {
        }
    }
}
