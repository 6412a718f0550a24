/*
 * Defines the tree-node type for the VRF protocol category, the view model behind the custom VRF
 * protocol list, and the VRF protocol element itself. Selecting a row in the view model sets the
 * selected protocol, which enables the service IP command. That command looks up the wizard
 * registered as "GuiServiceIPModifyWizard", points it at the selected protocol's address and opens
 * it in a dialog. The protocol element hands out VRF wizard data handlers, reusing a cached one
 * when it can. It also turns child addresses into model children: ports and VLANs are added as
 * children, and a node is recorded as extra content.
 */
using System;
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRF;
using System.Linq;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.Gui.VRF
{
    /// <summary>
    /// TEMPLATE
    /// This class defines how the guimodel should represent the backplane in the treeview. New types are added AFTER the graph expanded with more information
    /// </summary>
    [GuiModel.Model.HelperClasses.Order(Order = 350, DisplayNameKey = "VirtualRouterType")]
    public class VirtualRouterType : ProtocolType
    {
        #region Constructor
        /// <summary>
        /// TEMPLATE
        /// </summary>
        /// <param name="guimodel"></param>
        /// <param name="elementAddress"></param>
        public VirtualRouterType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Init)
        {
            // Each construction registers a "Generic" expander group for this type, at index 0,
            // with the shared model.
            Statics.ItsIModel.AddExpanderGroup(this.GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }
        #endregion

        #region Methods
        /// <summary>
        /// TEMPLATE
        /// </summary>
        /// <returns></returns>
        public static List<AMenuItem> GetContextMenu()
        {
            // A new list is built on every call, so a caller can change it without affecting later
            // calls; it holds the configure-element and show-layer-3-map entries.
            return new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuShowLayer3"), true, EnumCommand.ncViewSelectedMap)
            };
        }
        #endregion

        #region Properties

        public override ProtocolCategory ProtocolCategory
        {
            // VRF entries are always grouped under layer 3, whatever the instance.
            get { return ProtocolCategory.Layer3; }
        }

        /// <summary>
        /// TEMPLATE
        /// </summary>
        public override bool LoadProtocolChildren()
        {
            // Always reports true and does no loading of its own.
            return true;
        }

        #endregion
    }
} // End of namespace BELROBEX.Gui.VRF

namespace BELROBEX.Gui.VRF
{
	using System.Collections.ObjectModel;

	using GalaSoft.MvvmLight.Command;

	using BELROBEX.Common;
	using BELROBEX.GUIModel;
	using BELROBEX.EvveLia;
	using BELROBEX.GuiRD;
	using BELROBEX.NetworkConfigurator;
    using System;

	using ICommand = System.Windows.Input.ICommand;

	/// <summary>
	/// The create, modify, delete and type-graph commands are supplied from outside through setters
	/// that raise PropertyChanged. Only the service IP command is created here.
	/// </summary>
	public class VRFCustomProtocolControlVM : LoadableBaseControl, ICustomProtocolControl
	{
		#region Fields

		private ICommand createCommand;

		private ICommand modifyCommand;

		private ICommand deleteCommand;

		private ICommand showTypeGraphCommand;

		private ProtocolListMode mode;

		/// <summary>
		/// Written through the SelectedRowTag setter, or cleared directly by
		/// ResetProtocolSelection.
		/// </summary>
		private ProtocolRowTag selectedRowTag;

        private ICommand modifyServiceIPCommand;

		#endregion

		#region Constructors and Destructors

		public VRFCustomProtocolControlVM()
		{
			
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Set from the selected row or cleared on reset; CanModifyServiceIP reads it each time the
		/// command's availability is queried.
		/// </summary>
		public Protocol SelectedProtocol { get; set; }

		public ProtocolRowTag SelectedRowTag
		{
			get
			{
				return selectedRowTag;
			}
			set
			{
				// The same value or null returns early, so the setter never clears a selection;
				// clearing is done by ResetProtocolSelection.
				if (selectedRowTag == value)
				{
					return;
				}

				if (value == null)
				{
					return;
				}

				// The protocol is assigned before the field and the notification, so listeners
				// already see the matching SelectedProtocol when SelectedRowTag changes.
				SelectedProtocol = value.Protocol;
				selectedRowTag = value;

				OnPropertyChanged("SelectedRowTag");

				if (SelectedProtocolRowTagCommand != null)
				{
					// The externally supplied command receives the new row tag only after the
					// change notification, and only when one has been assigned.
					SelectedProtocolRowTagCommand.Execute(selectedRowTag);
				}
			}
		}

        /// <summary>
        /// The command to modify the serviceIP on a VRF instance
        /// </summary>
        public ICommand ModifyServiceIPCommand
        {
            get
            {
                // Created once on first access. Its can-execute lambda rereads SelectedProtocol on
                // every query, so the command becomes available as soon as a row has been
                // selected.
                return modifyServiceIPCommand ?? (modifyServiceIPCommand = new RelayCommand(ModifyServiceIPCommandExecute, () => CanModifyServiceIP));
            }
        }

        /// <summary>
        /// Defines whether we can execute the ModifyServiceIPCommand
        /// This depends on if: there is a selected VRF instance
        /// </summary>
        private bool CanModifyServiceIP
        {
            get
            {
                return SelectedProtocol != null;
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Executes the ModifyServiceIP command.
        /// Opens the wizard to modify the service IP of the selected VRF instance.
        /// </summary>
        private void ModifyServiceIPCommandExecute()
        {
            // Repeats the can-execute check, because Execute can be called without a prior
            // CanExecute query.
            if (SelectedProtocol != null)
            {
                // The lookup is by name string; it must match the name GuiServiceIPModifyWizard
                // passes to its base constructor.
                GuiWizard guiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiServiceIPModifyWizard");
                if (guiWizard != null)
                {
                    guiWizard.ModifyAction = false;
                    // The wizard's RetrieveData and RetrieveLayer3Data build their requests from
                    // ElementAddress, so this decides which VRF instance the dialog edits.
                    guiWizard.ElementAddress = SelectedProtocol.ElementAddress;
                    guiWizard.ClearData = false;
                    // The dialog is owned by the main window, and its title is translated from the
                    // Wizard module.
                    new WizardDialogViewModel(guiWizard, Statics.Icon) { WizardTitle = GuiTranslation.Translate("WizardVrfGlobalServiceIPModify", ModuleType.Wizard) }.ShowWindow(Statics.MainWindow);
                }
                else
                {
                    // A missing wizard is only logged; the user gets no message.
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: WizardVrfGlobalServiceIPModify Not Found");
                }
            }
        }
        #endregion

        /// <summary>
        /// Only Protocol elements are deleted; any other element is ignored without notice.
        /// Deletion runs on a background worker, and when it finishes the load control's
        /// BwGetNodesDoneEvent handler is called.
        /// </summary>
        protected override void BWDeleteElement(IElement element, LoadControlViewModel loadControlVM)
		{
			if (element is Protocol)
			{
				var bwDelPCount = new BWDeleteProtocol(element.ElementAddress, Statics.UserCookie);
				bwDelPCount.BwDoneEvent += loadControlVM.BwGetNodesDoneEvent;
				bwDelPCount.RunWorkerAsync();
			}
		}

		#region Implementation of ICustomProtocolControl

		public ICommand CreateCommand
		{
			get
			{
				return createCommand;
			}

			set
			{
				createCommand = value;
				OnPropertyChanged("CreateCommand");
			}
		}

		public ICommand ModifyCommand
		{
			get
			{
				return modifyCommand;
			}

			set
			{
				modifyCommand = value;
				OnPropertyChanged("ModifyCommand");
			}
		}

		public ICommand DeleteCommand
		{
			get
			{
				return deleteCommand;
			}

			set
			{
				deleteCommand = value;
				OnPropertyChanged("DeleteCommand");
			}
		}

		public ICommand ShowTypeGraphCommand
		{
			get
			{
				return showTypeGraphCommand;
			}

			set
			{
				showTypeGraphCommand = value;
				OnPropertyChanged("ShowTypeGraphCommand");
			}
		}

		/// <summary>
		/// Get-only, so bindings keep the same collection instance across UpdateProtocols calls.
		/// </summary>
		public ObservableCollection<ProtocolRowTag> Protocols { get; } = new ObservableCollection<ProtocolRowTag>();

		public ProtocolListMode Mode
		{
			get
			{
				return mode;
			}

			set
			{
				mode = value;
				OnPropertyChanged("Mode");
			}
		}

		public ICommand SelectedProtocolRowTagCommand { get; set; }

		public void UpdateProtocols(System.Collections.Generic.IList<ProtocolRowTag> protocolRowTags)
		{
			// Clearing first means the list shows exactly the passed tags afterwards, not a merge
			// with the previous contents.
			Protocols.Clear();

			foreach (ProtocolRowTag protocolRowTag in protocolRowTags)
			{
				// Duplicates are dropped using ProtocolRowTag equality, keeping the first
				// occurrence. For example, input [a, b, a] yields [a, b].
				if (!Protocols.Contains(protocolRowTag))
				{
					Protocols.Add(protocolRowTag);
				}
			}
		}

		public BaseControl GetPropertiesControl()
		{
			// Returning null means this control offers no properties panel.
			return null;
		}

		public IElementMonitor GetMonitoringControl()
		{
			// We do not currently support custom monitoring control
			return null;
		}

		/// <summary>
		/// Empty because this view model subscribes to no graph events.
		/// </summary>
		public void RemoveGraphEvents()
		{
		}

		public void RetrieveGraph(IMyGraphBase graphBase)
		{
			// We do not currently support custom monitoring control
		}

		public void ResetProtocolSelection()
		{
			// Writes the field directly to get past the setter's null guard. As a result,
			// SelectedProtocolRowTagCommand is not executed on reset.
			selectedRowTag = null;
			SelectedProtocol = null;

			OnPropertyChanged("SelectedRowTag");
		}

		/// <summary>
		/// Intentionally does nothing for VRF.
		/// </summary>
		public void UpdateElement(Protocol protocol)
		{
		}

        #endregion

    }
}

namespace BELROBEX.Gui.VRF
{
    /// <summary>
    /// TEMPLATE
    /// </summary>
    public class VirtualRouter : Protocol
    {
        #region Constructor
        /// <summary>
        /// TEMPLATE
        /// </summary>
        /// <param name="guimodel"></param>
        /// <param name="databaseId"></param>
        /// <param name="protocolName"></param>
        /// <param name="protAdd"></param>
        public VirtualRouter(BELROBEX.GUIModel.Model guimodel, int databaseId, string protocolName, Address protAdd)
            : base(guimodel, EnumLedStatus.Init, protAdd)
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// PROTECTED
        /// </summary>
        /// <param name="createNew"></param>
        /// <returns></returns>
        public override WizardDataHandler GetDatahandler(bool createNew = false)
        {  
            // With createNew set to true, both cached sources are skipped and a fresh empty
            // handler is returned.
            if (!createNew)
            {
                if (ItsWizardDataHandler != null)
                {

                    // The handler stored by SetDatahandler is returned itself, so callers share
                    // and change that one instance.
                    return ItsWizardDataHandler;
                }
                else if (ItsWizardData != null)
                {
                    // A new wrapper is built on each call and not cached, so changes made to it do
                    // not carry over to the next call.
                    return new VrfDataHandler(ItsWizardData as VrfWizardData);
                }
            }
            return new VrfDataHandler();
        }

        /// <summary>
        /// PROTECTED
        /// </summary>
        /// <param name="wcfWizardData"></param>
        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            // Replaces the cached handler that later GetDatahandler(false) calls return.
            ItsWizardDataHandler = new VrfDataHandler(wcfWizardData as VrfWizardData);
        }

        /// <summary>
        /// TEMPLATE
        /// </summary>
        /// <returns></returns>
        public static List<AMenuItem> GetContextMenu()
        {
            // Provides view, modify and delete entries; the delete entry uses the network-element
            // delete command.
            return new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"),          true, EnumCommand.ncViewSelectedMap),
                new AMenuItem(GuiTranslation.Translate("ContextMenuModify"),        true, EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"),        true, EnumCommand.ncDeleteNetworkElement)
            };
        }
        /// <summary>
        /// PUBLIC
        /// </summary>
        /// <param name="childs"></param>
        public override void ProcessProtocolChilds(List<Address> childs)
        {
            // Passed by reference to every AddToChildren call in the loop below.
            MethodResult methodResult = MethodResult.OK;

            // Loop throught the childs
            foreach (Address childAddress in childs)
            {
                // Works by address type; addresses of any other type are skipped.
                if (childAddress.AddressType == AddressType.NodeAddress)
                {
                    // We have a PRIMARY/ALT 10GbE. Coresponding slot is full with a card but only in the model. Time to add it to the model for real.
                    ConfiguredNode configuredCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(childAddress);
                    if (configuredCard != null)
                    {
                        // A node is not added as a child; its address text is stored as extra
                        // content instead. If there are several node addresses, the last one that
                        // resolves wins.
                        ElementExtraContent = configuredCard.ElementAddress.ToString();
                    }
                }
                else if (childAddress.AddressType == AddressType.PortAddress)
                {
                    // We have a Port with VLAN's add it to the model for real.
                    Port portChild = Statics.ItsIModel.ModelGetConfiguredElement<Port>(childAddress);
                    if (portChild != null)
                    {
                        // Only addresses that resolve to a configured Port in the model are added.
                        AddToChildren(portChild, ref methodResult);
                    }
                }
                else if (childAddress.AddressType == AddressType.ServiceAddress)
                {
                    // We have a VLAN. Add it to the model for real.
                    Vlan vlan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(childAddress);
                    if (vlan != null)
                    {
                        // As with ports, a service address that does not resolve to a configured
                        // Vlan is skipped.
                        AddToChildren(vlan, ref methodResult);
                    }
                }
            }

            // We are done loading all children.
            ElementChildrenLoaded = true;
        }

        /// <summary>
        /// PROTECTED
        /// </summary>
        public override void SetExtraContent()
        {
        }
        #endregion
    }
}
