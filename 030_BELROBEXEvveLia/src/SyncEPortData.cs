/*
 * View model for a port's SyncE on/off setting, kept as a flag, a selection index and a display
 * string that are meant to agree. portItems holds the choice texts: position 1 means enabled and
 * any other position means disabled. Both the index setter and the string setter derive
 * PortSynceEnabled from that rule, but only an index change runs ApplyCommand. The parameterless
 * constructor gives a hidden, disabled row without portItems, in which the index and string
 * setters only store the value.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using GuiRD=BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class SyncEPortData : BaseControl
    {
        #region private members
        private bool portSynceEnabled;
        private string portSynceEnabledString = string.Empty;
        /// <summary>
        /// Starts at -1, so the constructor's first assignment of 0 or 1 always counts as a change
        /// and sets PortSynceEnabled.
        /// </summary>
        private int portSynceEnabledIndex = -1;

        private bool isVisible;
        private bool isEnabled = true;

        private List<string> portItems;
        #endregion
        #region properties
        public ICommand ApplyCommand
        {
            get;
            set;
        }


        public int PortSynceEnabledIndex
        {
            get { return portSynceEnabledIndex; }
            set
            {
                if (value == -1)
                {
                    return;
                }
                if (value != portSynceEnabledIndex)
                {
                    portSynceEnabledIndex = value;
                    // Without portItems, the new index is stored silently, with no flag update,
                    // notification or command. With them, index 1 sets the flag true and any other
                    // index sets it false, so 0 and 2 both give false.
                    if (portItems != null)
                    {
                        if (portSynceEnabledIndex == 1)
                        {
                            PortSynceEnabled = true;
                        }
                        else
                        {
                            PortSynceEnabled = false;
                        }
                        this.OnPropertyChanged("PortSynceEnabledIndex");
                        if (ApplyCommand != null)
                        {
                            // Runs with this object only after the flag and the index notification
                            // are updated.
                            ApplyCommand.Execute(this);
                        } 
                    }
                }
            }
        }


        public string PortSynceEnabledString
        {
            get { return portSynceEnabledString; }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (value != portSynceEnabledString)
                {
                    portSynceEnabledString = value;
                    if (portItems != null)
                    {
                        // Compares against the second item, so portItems needs at least two
                        // entries. This path updates the flag and notifies, but it neither runs
                        // ApplyCommand nor changes PortSynceEnabledIndex.
                        if (portSynceEnabledString == portItems[1])
                        {
                            PortSynceEnabled = true;
                        }
                        else
                        {
                            PortSynceEnabled = false;
                        }
                        this.OnPropertyChanged("PortSynceEnabledString");
                    }
                }
            }
        }
        public string DisplayPortSynceEnabled
        {
            get
            {
                if (!isVisible)
                {
                    return "";
                }
                return this.PortSynceEnabledString;
            }
        }
        public bool PortSynceEnabled
        {
            get { return portSynceEnabled; }
            set
            {
                portSynceEnabled = value;
                this.OnPropertyChanged("PortSynceEnabled");
            }
        }

        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
            set
            {
                this.isVisible = value;
                this.OnPropertyChanged("IsVisible");
            }
        }


        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
                this.OnPropertyChanged("IsEnabled");
            }
        }
        #endregion

        #region constructors


        public SyncEPortData(
            bool portSynceEnabled,
            bool isvisible,
            List<string> portItems,
            ICommand applyCommand
            )
        {
            // portItems must be non-null and hold at least two entries, since one of the first two
            // is read directly. The string field is set without notification, then the index
            // through its setter. ApplyCommand is still null at that point, so construction
            // applies nothing.
            PortSynceEnabled = portSynceEnabled;
            this.portItems = portItems;
            if (portSynceEnabled)
            {
                this.portSynceEnabledString = portItems[1];
                PortSynceEnabledIndex = 1;
            }
            else
            {
                this.portSynceEnabledString = portItems[0];
                PortSynceEnabledIndex = 0;
            }
            IsVisible = isvisible;
            IsEnabled = true;
            this.ApplyCommand = applyCommand;
        }


        public SyncEPortData()
        {
            IsVisible = false;
            IsEnabled = false;
            this.ApplyCommand = null;
        }
        #endregion
    }
}
