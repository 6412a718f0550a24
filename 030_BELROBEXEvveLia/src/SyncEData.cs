/*
 * View model for one SyncE clock-source row. Each selectable setting is held twice: as an index,
 * set from a selection, and as a string, shown as text. Setting an index notifies and runs
 * ApplyPropertyChangeCommand with this object, while setting a string only notifies its Display
 * property. Every Display property returns an empty string when isVisible is false, which is how
 * the parameterless constructor makes a blank row. Changing PortAddress runs
 * ApplySelectionChangeCommand instead, and the main constructor assigns both commands last, so
 * none of the setters it calls can run one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using GuiRD=BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class SyncEData : BaseControl
    {
        #region private members
        private int slotNumber;
        private int portNumber;
        private string portAddress;
        /// <summary>
        /// Choices in which ProvisionedQLString is looked up to derive ProvisionedQLIdx. While this
        /// is null the lookup is skipped.
        /// </summary>
        private List<string> provisionedQLItems;
        
        private string lockoutString = string.Empty;
        private string ssmEnabledString = string.Empty;
        private string usesPduString = string.Empty;
        private string clearWTRString = string.Empty;
        private string provisionedQLString = string.Empty;
        private string switchRequestString = string.Empty;

        /// <summary>
        /// Starts at -1, while the other indices start at 0. The index setters reject -1, so it
        /// stays -1 until a real choice is set.
        /// </summary>
        private int provisionedQLIndex = -1;

        private int lockoutIndex;
        private int ssmEnabledIndex;
        private int usesPduIndex;
        private int clearWTRIndex;
        private int switchRequestIndex;

        private int clockPriority;
        private int clockPriorityMinValue = 0;

        private bool isVisible;

        private List<Address> ports;
    
        #endregion
        #region properties
        public int RowNumber
        {
            get; set;
        }
        
        public ICommand ApplyPropertyChangeCommand
        {
            get;
            set;
        }

        public ICommand ApplySelectionChangeCommand
        {
            get;
            set;
        }
        
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                this.OnPropertyChanged("IsVisible");
            }
        }
        
        public int SlotNumber
        {
            get { return slotNumber; }
            set
            {
                slotNumber = value;
                this.OnPropertyChanged("DisplaySlotNumber");
            }
        }
        public string DisplaySlotNumber
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return slotNumber+"";
            }
        }
        public int PortNumber
        {
            get { return portNumber; }
            set
            {
                portNumber = value;
                this.OnPropertyChanged("DisplayPortNumber");
            }
        }
        public string DisplayPortNumber
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return portNumber + "";
            }
        }
        

        public int ClockPriority
        {
            get { return clockPriority; }
            set
            {
                // Equal values are skipped, so setting the same priority again neither notifies
                // nor applies. Only DisplayClockPriority is notified, not ClockPriority itself.
                if (value != clockPriority)
                {
                    clockPriority = value;
                    this.OnPropertyChanged("DisplayClockPriority");
                    if (ApplyPropertyChangeCommand != null)
                    {
                        ApplyPropertyChangeCommand.Execute(this);
                    }
                }
            }
        }
        public string DisplayClockPriority
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return clockPriority + "";
            }
        }

        public int ClockPriorityMinValue
        {
            get { return clockPriorityMinValue; }
            set
            {
                if (value != ClockPriorityMinValue)
                {
                    clockPriorityMinValue = value;
                    this.OnPropertyChanged("ClockPriorityMinValue");
                }
            }
        }


        public List<string> ProvisionedQLItems
        {
            get { return provisionedQLItems; }
            set
            {
                provisionedQLItems = value;
                this.OnPropertyChanged("ProvisionedQLItems");
            }
        }
        public string ProvisionedQLString
        {
            get { return provisionedQLString; }
            set
            {
                // Null and unchanged strings are ignored. The index comes from IndexOf: with items
                // ["X","Y"], "Y" gives 1, which goes through ProvisionedQLIdx and is notified and
                // applied there. A string not in the list gives -1, which that setter rejects, so
                // the old index stays while the string changes.
                if (value != null && value != provisionedQLString)
                {
                    provisionedQLString = value;
                    if (ProvisionedQLItems != null)
                    {
                        ProvisionedQLIdx = ProvisionedQLItems.IndexOf(provisionedQLString); 
                    }
                }
            }
        }


        public int ProvisionedQLIdx
        {
            get { return provisionedQLIndex; }
            set
            {
                // -1 is rejected, as is an unchanged index. Clearing a selection or picking the
                // same item again therefore neither notifies nor runs ApplyPropertyChangeCommand.
                if (value != -1 && value != provisionedQLIndex)
                {
                    provisionedQLIndex = value;
                    this.OnPropertyChanged("ProvisionedQLIdx");
                    if (ApplyPropertyChangeCommand != null)
                    {
                        ApplyPropertyChangeCommand.Execute(this);
                    }
                }
            }
        }


        public int LockoutIndex
        {
            get { return lockoutIndex; }
            set
            {
                // Same rule as ProvisionedQLIdx: -1 and repeats are dropped, and any other value
                // is stored, notified and applied. LockoutString is not derived from this index,
                // so the display text stays whatever string was last set.
                if (value != -1 && value != lockoutIndex)
                {
                    lockoutIndex = value;
                    this.OnPropertyChanged("LockoutIndex");
                    if (ApplyPropertyChangeCommand != null)
                    {
                        ApplyPropertyChangeCommand.Execute(this);
                    }
                }
            }
        }
        public string LockoutString
        {
            get { return lockoutString; }
            set
            {
                // Null and unchanged strings are dropped. New text is announced under
                // DisplayLockout, and no command runs.
                if (value != null && value != lockoutString)
                {
                    lockoutString = value;
                    this.OnPropertyChanged("DisplayLockout");
                }
            }
        }
        public string DisplayLockout
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return lockoutString;
            }
        }

        public int SsmEnabledIndex
        {
            get { return ssmEnabledIndex; }
            set
            {
                // Same filtering and apply step as LockoutIndex. The matching string is set
                // separately.
                if (value != -1 && value != ssmEnabledIndex)
                {
                    ssmEnabledIndex = value;
                    this.OnPropertyChanged("SsmEnabledIndex");
                    if (ApplyPropertyChangeCommand != null)
                    {
                        ApplyPropertyChangeCommand.Execute(this);
                    }
                }
            }
        }
        public string SsmEnabledString
        {
            get { return ssmEnabledString; }
            set
            {
                // Only DisplaySsmEnabled is notified; the index is left as it was.
                if (value != null && value != ssmEnabledString)
                {
                    ssmEnabledString = value;
                    this.OnPropertyChanged("DisplaySsmEnabled");
                }
            }
        }
        public string DisplaySsmEnabled
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return ssmEnabledString;
            }
        }

        public int UsesPduIndex
        {
            get { return usesPduIndex; }
            set
            {
                // Same filtering and apply step as LockoutIndex.
                if (value != -1 && value != usesPduIndex)
                {
                    usesPduIndex = value;
                    this.OnPropertyChanged("UsesPduIndex");
                    if (ApplyPropertyChangeCommand != null)
                    {
                        ApplyPropertyChangeCommand.Execute(this);
                    }
                }
            }
        }
        public string UsesPduString
        {
            get { return usesPduString; }
            set
            {
                if (value != null && value != usesPduString)
                {
                    usesPduString = value;
                    this.OnPropertyChanged("DisplayUsesPdu");
                }
            }
        }
        public string DisplayUsesPdu
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return usesPduString;
            }
        }
        
        public int SwitchRequestIndex
        {
            get { return switchRequestIndex; }
            set
            {
                // Same filtering and apply step as LockoutIndex.
                if (value != -1 && value != switchRequestIndex)
                {
                    switchRequestIndex = value;
                    this.OnPropertyChanged("SwitchRequestIndex");
                    if (ApplyPropertyChangeCommand != null)
                    {
                        ApplyPropertyChangeCommand.Execute(this);
                    }
                }
            }
        }
        public string SwitchRequestString
        {
            get { return switchRequestString; }
            set
            {
                if (value != null && value != switchRequestString)
                {
                    switchRequestString = value;
                    this.OnPropertyChanged("DisplaySwitchRequest");
                }
            }
        }
        public string DisplaySwitchRequest
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return switchRequestString;
            }
        }

        public int ClearWTRIndex
        {
            get { return clearWTRIndex; }
            set
            {
                // Same filtering and apply step as LockoutIndex.
                if (value != -1 && value != clearWTRIndex)
                {
                    clearWTRIndex = value;
                    this.OnPropertyChanged("ClearWTRIndex");
                    if (ApplyPropertyChangeCommand != null)
                    {
                        ApplyPropertyChangeCommand.Execute(this);
                    }
                }
            }
        }
        public string ClearWTRString
        {
            get { return clearWTRString; }
            set
            {
                if (value != null && value != clearWTRString)
                {
                    clearWTRString = value;
                    this.OnPropertyChanged("DisplayClearWTR");
                }
            }
        }
        public string DisplayClearWTR
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return clearWTRString;
            }
        }

        public string PortAddress
        {
            get { return portAddress; }
            set
            {
                // Null is ignored. There is no equality check, so assigning the current address
                // again still notifies and runs ApplySelectionChangeCommand with this object.
                if (value == null)
                {
                    return;
                }
                portAddress = value;
                this.OnPropertyChanged("PortAddress");
                if (ApplySelectionChangeCommand != null)
                {
                    ApplySelectionChangeCommand.Execute(this);
                }
            }
        }

        public List<Address> AvailablePorts
        {
            get { return ports; }
            set
            {
                // Notifies AvailablePortsStrings, the list derived from these ports, so its
                // readers rebuild it.
                ports = value;
                this.OnPropertyChanged("AvailablePortsStrings");
            }
        }

        public List<string> AvailablePortsStrings
        {   
            get
            {
                // Built fresh on each read: an empty entry first, then each port's ToString in
                // order. Two ports give ["", p1, p2], and a null list gives [""].
                List<string> result = new List<string>();
                if (AvailablePorts != null)
                {
                    foreach (Address port in AvailablePorts)
                    {
                        result.Add(port.ToString());
                    } 
                }
                result.Insert(0, string.Empty);
                return result;
            }
        }
        #endregion


        #region private methods
        #endregion
        #region constructors
        public SyncEData(
            int rowNumber, 
            int slotNumber, 
            int portNumber, 
            int clockPriority, 
            string provisionedQLString, 
            int provisionedQLIndex,
            string lockoutString,
            int lockoutIndex, 
            string ssmEnabledString, 
            int ssmEnabledIndex,
            string usesPduString,
            int usesPduIndex,
            string switchRequestString,
            int switchRequestIndex,
            string clearWTRString,
            int clearWTRIndex,
            string portAddress,
            List<Address> ports,
            ICommand applySelectionChangeCommand,
            ICommand applyPropertyChangeCommand,
            List<string> provisionedQLItems,
            int clockPriorityMinValue,
            bool isVisible = true
            )
        {
            // Fields are written directly where a setter would run a command: portAddress skips
            // the selection command, and clockPriority skips the property command. The index
            // setters still run, but both commands stay null until the last two lines, so nothing
            // is applied during construction.
            this.portAddress = portAddress;
            this.RowNumber = rowNumber;
            this.SlotNumber = slotNumber;
            this.PortNumber = portNumber;
            this.clockPriority = clockPriority;
            this.ClockPriorityMinValue = clockPriorityMinValue;
            // Items must be set before ProvisionedQLString so the string can be resolved to
            // ProvisionedQLIdx.
            this.ProvisionedQLItems = provisionedQLItems;
            this.ProvisionedQLString = provisionedQLString;
            // Each string goes straight into its field, and its index goes through the property
            // afterwards. Here the field accepts null, which its setter would refuse.
            this.lockoutString = lockoutString;
            this.LockoutIndex = lockoutIndex;
            this.ssmEnabledString = ssmEnabledString;
            this.SsmEnabledIndex = ssmEnabledIndex;
            this.usesPduString = usesPduString;
            this.UsesPduIndex = usesPduIndex;
            this.switchRequestString = switchRequestString;
            this.SwitchRequestIndex = switchRequestIndex;
            this.clearWTRString = clearWTRString;
            this.ClearWTRIndex = clearWTRIndex;
            // Defaults to true, so rows built through this constructor show their values.
            this.isVisible = isVisible;
            this.ports = ports;
            this.ApplySelectionChangeCommand = applySelectionChangeCommand;
            this.ApplyPropertyChangeCommand = applyPropertyChangeCommand;
        }

        public SyncEData()
        {
            // With isVisible false, every Display property returns an empty string, giving a blank
            // row. PortAddress stays null and the index fields keep their starting values.
            isVisible = false;
        }
        #endregion
    }
}
