/*
 * Backs one row of the IGMP snooping port settings; a port row carries blocked, static router,
 * router-learning-disabled and leave-mode values, and a non-port row carries only its element.
 * Each user-facing setter stores its value, records which setting changed in WhichPropertyChanged
 * and then executes ApplyCommand with the row, so the command's handler reads that field to know
 * what to apply. The Set methods change a value and notify bindings without running the command.
 * When no command is supplied, ApplyCommand falls back to a RelayCommand that does nothing.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using System.Windows.Input;
using BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
	public class IgmpSnoopingPortRowTag : ElementRowTag
	{
		private bool rowEnabled;
		private bool blockedPort;
		private bool staticRouterPort;
		private bool routerPortLearningDisabled;
        private IGMPSnoopingLeaveMode leaveMode;
        private int selectedLeaveModeIndex;
        private string selectedLeaveModeString;
        private ICommand applyCommand;
        
        

        public bool IsVirtualPort { get; private set; }
		public bool RowEnabled
		{
			// A virtual port always reports disabled; the setter still stores the value and
			// notifies.
			get { return IsVirtualPort ? false : rowEnabled; }
			set
			{
				rowEnabled = value;
				OnPropertyChanged("RowEnabled");
			}
		}
		public bool BlockedPort
		{
			get { return blockedPort; }
			set
			{
				// No property-changed notification is raised here; the change is handed to
				// ApplyCommand right after WhichPropertyChanged is set.
				blockedPort = value;
				WhichPropertyChanged = EnumProperty.eBlockedPort;
                ApplyCommand.Execute(this);
				
			}
		}
		public bool StaticRouterPort
		{
			get { return staticRouterPort; }
			set
			{
				staticRouterPort = value;
                WhichPropertyChanged = EnumProperty.eStaticRouterPort;
				ApplyCommand.Execute(this);
			}
		}

		public bool RouterPortLearningDisabled
		{
			get { return routerPortLearningDisabled; }
			set
			{
				routerPortLearningDisabled = value;
				WhichPropertyChanged = EnumProperty.eRouterPortLearningDisabled;
				ApplyCommand.Execute(this);
			}
		}

        public int SelectedLeaveModeIndex
        {
            get
            {
                return selectedLeaveModeIndex;
            }
            set
            {
                selectedLeaveModeIndex = value;
                // An out-of-range index such as -1 leaves the previous string in place, but the
                // index is still stored and the command still runs.
                if (selectedLeaveModeIndex < IgmpComboItems.LeaveModes.Count && selectedLeaveModeIndex >= 0)
                {
                    SelectedLeaveModeString = IgmpComboItems.LeaveModes[selectedLeaveModeIndex];
                }
                WhichPropertyChanged = EnumProperty.eLeaveModes;
				ApplyCommand.Execute(this);
			}
        }

        public string SelectedLeaveModeString
        {
            get
            {
                return selectedLeaveModeString;
            }
            set
            {
                selectedLeaveModeString = value;
                OnPropertyChanged("SelectedLeaveModeString");
            }

        }

		public IGMPSnoopingLeaveMode SelectedLeaveMode
		{
			get
			{
				// The stored index is turned back into an enum value, the reverse of the
				// translation done in the constructor.
				return (IGMPSnoopingLeaveMode)IgmpComboItems.LeaveModeProperty.TranslateEnumIndexToValue(SelectedLeaveModeIndex);
			}
		}

        public EnumProperty WhichPropertyChanged { get; set; }

		public enum EnumProperty
		{
			eBlockedPort,
			eStaticRouterPort,
			eRouterPortLearningDisabled,
            eLeaveModes
		}

        public bool IsPort { get; set; }

        /// <summary>
        /// Port-row constructor.
        /// </summary>
        public IgmpSnoopingPortRowTag(BELROBEX.GuiRD.IElement child,
                                      BELROBEX.GuiRD.IElement parent, 
                                      bool blockedPort, 
                                      bool staticRouterPort, 
                                      bool routerPortLearningDisabled, 
                                      IGMPSnoopingLeaveMode selectedLeaveMode,
                                      bool isVirtualPort, 
                                      ICommand applyCommand) : 
            base(child, parent, false, false, "", "")
		{
			this.blockedPort = blockedPort;
			this.staticRouterPort = staticRouterPort;
			this.routerPortLearningDisabled = routerPortLearningDisabled;
            IsVirtualPort = isVirtualPort;
            this.applyCommand = applyCommand;

            // The value goes through the property, so the leave mode's index is stored,
            // WhichPropertyChanged becomes eLeaveModes and the command stored on the previous line
            // is executed during construction.
            SelectedLeaveModeIndex = IgmpComboItems.LeaveModeProperty.TranslateEnumValueToIndex((int)selectedLeaveMode);
            IsPort = true;
		    // A port row shows its card and port name rather than the base display name.
		    ElementDisplayName = child.GetCardPortName();
		}

		/// <summary>
		/// The non-port constructor never supplies a command, so ApplyCommand on such a row is the
		/// no-op fallback.
		/// </summary>
		public IgmpSnoopingPortRowTag(BELROBEX.GuiRD.IElement element) : base(element, null, false, false, "", "")
		{
            IsPort = false;
		}

		protected override void OnDispose()
		{
		}

		public override void UpdateElementDisplayName()
        {
            // Port addresses use the card and port name, and every other address type uses the
            // base naming.
            if (ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.PortAddress)
			{
                ElementDisplayName = ItsElement.GetCardPortName();
            }
            else
            {
                base.UpdateElementDisplayName();
            }
        }

        // unsafe setters...
		public void SetBlockedPort(bool value)
		{
			// Writes the field and notifies bindings, but unlike the BlockedPort setter it does
			// not run ApplyCommand; the two methods below follow the same pattern.
			blockedPort = value;
			OnPropertyChanged("BlockedPort");
		}

		public void SetStaticRouterPort(bool value)
		{
			staticRouterPort = value;
			OnPropertyChanged("StaticRouterPort");
		}

		public void SetRouterPortLearningDisabled(bool value)
		{
			routerPortLearningDisabled = value;
			OnPropertyChanged("RouterPortLearningDisabled");
		}

		public ICommand ApplyCommand
		{
			// The fallback command is created on first read and cached in the field, so later
			// reads return the same instance.
			get { return applyCommand ?? (applyCommand = new RelayCommand<object>(param =>
			{
				NoCommand();
			})); }
			set { applyCommand = value; }
		}

		private void NoCommand()
		{
		}
	}
}
