/*
 * Wizard page for choosing the ports of a serial-over-Ethernet service and setting each selected
 * port to slave or master. Selection can come from table row commands, the select and deselect
 * buttons, or clicks on ports in the graph, and all three paths end the same way. A newly selected
 * port row gets the slave entry, an enabled combo and its mode written to the wizard data; a
 * deselected row has its combo cleared and disabled. CheckPortMasterSlaveMode then asks the model
 * to run wizard step 100 and caches the validity and first error text, which IsValid and
 * PageMessage return. During bulk selection, MultipleSelection holds that check back until the
 * loop ends, so the model is validated once.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System.Collections.Generic;
using System.Diagnostics;
using yWorks.yFiles.UI.Model;
using yWorks.Support;
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DevExpress.Xpf.Core;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardService
{
	#region SerialEthernetWizardPortSelectionViewModel
	public class WizardSerialEthernetPortSelectionViewModel : WizardPortSelectionViewModel
	{
		public WizardSerialEthernetPortSelectionViewModel(GuiWizard gWiz)												: base(gWiz) { }

		public override bool HasMasterSlaveInd					{ get { return true; } }
        public override bool ETreeEnabled                       { get { return false; } }
		#region WizardPage
		/// <summary>
		/// Starts false, so the page reports invalid until CheckPortMasterSlaveMode has succeeded
		/// once.
		/// </summary>
		private bool isValid;
		private string pageMessage;

		public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardPortSelection"); } }

		public override bool IsPreviousPageValid()
		{
			return true;
		}

		private ICommand masterSlaveUpdateCommand;

		public override ICommand GetMasterSlaveUpdateCommand()
		{
			return MasterSlaveUpdateCommand;
		}

		public override bool IsValid()
		{
			// Only returns the cached result under a wait cursor; validation itself happens in
			// CheckPortMasterSlaveMode.
			using (new OverrideCursor(Cursors.Wait))
			{
				return isValid;
			}
		}

		public override string PageMessage()
		{
			if (!this.isValid)
			{
				return pageMessage;
			}
			return string.Empty;
		}

		public override void LoadPage()
		{
			base.LoadPage();

			// When the page content was already loaded, the rows are left as they are instead of
			// being rebuilt from the wizard data.
			if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
			{
				return;
			}
			// Master Slave connection init
			SerialEthernetComboBoxItems.MasterSlaveModes = new List<string>{	GuiTranslation.Translate(SerialEthernetWizardDataHandler.MasterSlaveModes.eSlave.ToString()),
																				GuiTranslation.Translate(SerialEthernetWizardDataHandler.MasterSlaveModes.eMaster.ToString())};

			// Restores saved modes: a true flag means master (combo index 1) and false means slave
			// (index 0), matching the order of the list built above.
			SerialEthernetWizardDataHandler handler = new SerialEthernetWizardDataHandler(this.ItsGuiWizard.WizardData as SerialEthernetWizardData);

            foreach (KeyValuePair<Common.Address, bool> portMode in handler.SelectedModePerPort)
            {
                foreach (ServiceWizardSelectionRowTag rowTag in PortSelectionElements)
                {
                    // Ports whose address has no row are skipped, and the inner loop stops at the
                    // first matching row.
                    if (rowTag.ItsElement.ElementAddress.Equals(portMode.Key))
                    {
                        rowTag.MasterSlaveEnabled = true;
                        if (portMode.Value)
                        {
                            rowTag.MasterSlaveIndication = SerialEthernetComboBoxItems.MasterSlaveModes[1];
                            rowTag.MasterSlaveIndex = 1;
                        }
                        else
                        {
                            rowTag.MasterSlaveIndication = SerialEthernetComboBoxItems.MasterSlaveModes[0];
                            rowTag.MasterSlaveIndex = 0;
                        }
                        break;
                    }
                }
            }
		}

		public override int GetNextPageDiff()
		{
			return 1;
		}

		#endregion

		protected override IServiceWizardDataHandler GetDataHandler()
		{
			return new SerialEthernetWizardDataHandler(this.ItsGuiWizard.WizardData as SerialEthernetWizardData);
		}

		/// <summary>
		/// The select and deselect buttons are enabled only while a followed element exists.
		/// </summary>
		private bool IsPortSelectable()
		{
			if (TsElementFollowMe == null)
			{
				return false;
			}

			return true;
		}

        protected override void SelectCommandExecute(Object param)
        {
            // Ignores a parameter that is not a selection row tag or has no element.
            ServiceWizardSelectionRowTag rowTag = param as ServiceWizardSelectionRowTag;
            if (rowTag == null || rowTag.ItsElement == null)
            {
                return;
            }
            // If a port is selected, ElementSelected has to be true
            ElementSelected(rowTag.ItsElement, true, true);
            SetMasterSlaveColumn(rowTag);
        }

		protected override bool CanSelectPort()
		{
			return IsPortSelectable();
		}

		protected override void SelectPort()
		{
            // Times the whole selection, including the base work, for the debug log.
            Stopwatch stopWatch = Stopwatch.StartNew();
			// While this is true, CheckPortMasterSlaveMode returns at once, so the many row
			// updates below cause no model validation until the single check at the end.
			MultipleSelection = true;
			Mouse.OverrideCursor = Cursors.Wait;

			base.SelectPort();

			// Only Port elements get a master/slave setting, and newly selected ports always
			// default to slave.
			if (TsElementFollowMe != null && TsElementFollowMe.ItsElement is Port)
			{
				TsElementFollowMe.MasterSlaveIndication = SerialEthernetComboBoxItems.MasterSlaveModes[0];
				TsElementFollowMe.MasterSlaveIndex = 0;
				TsElementFollowMe.MasterSlaveEnabled = true;
				SetPortmodeForPort(TsElementFollowMe.ItsElement.ElementAddress, SerialEthernetWizardDataHandler.MasterSlaveModes.eSlave);
			}
			foreach (ServiceWizardSelectionRowTag rowTag in PortSelectionElementsSelection)
			{
				if (rowTag.ItsElement is Port)
				{
					rowTag.MasterSlaveIndication = SerialEthernetComboBoxItems.MasterSlaveModes[0];
					rowTag.MasterSlaveIndex = 0;
					rowTag.MasterSlaveEnabled = true;
					SetPortmodeForPort(rowTag.ItsElement.ElementAddress, SerialEthernetWizardDataHandler.MasterSlaveModes.eSlave);
				}
			}

			MultipleSelection = false;

			CheckPortMasterSlaveMode();
			Mouse.OverrideCursor = null;
            stopWatch.Stop();
            Logging.Write(KnownTracer.GUI,
                    TracingLevel.Debug,
                    "SerialEthernet SelectPort: time {0}",
                    stopWatch.ElapsedMilliseconds);
		}

		protected override bool CanDeselectPort()
		{
			return IsPortSelectable();
		}

		protected override void DeselectPort()
		{
			// Uses the same suppression as SelectPort, so only one validation runs after all rows
			// are cleared.
			MultipleSelection = true;
			Mouse.OverrideCursor = Cursors.Wait;

			base.DeselectPort();

			if (TsElementFollowMe != null && TsElementFollowMe.ItsElement is Port)
			{
				TsElementFollowMe.MasterSlaveIndication = string.Empty;
				// Index -1 marks a row with no mode; MasterSlaveUpdate returns without action for
				// such rows.
				TsElementFollowMe.MasterSlaveIndex = -1;
				TsElementFollowMe.MasterSlaveEnabled = false;
			}
			foreach (ServiceWizardSelectionRowTag rowTag in PortSelectionElementsSelection)
			{
				if (rowTag.ItsElement is Port)
				{
					rowTag.MasterSlaveIndication = string.Empty;
					rowTag.MasterSlaveIndex = -1;
					rowTag.MasterSlaveEnabled = false;
				}
			}

			MultipleSelection = false;

			CheckPortMasterSlaveMode();
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// The base handles the graph click first, and the row then mirrors the resulting
		/// ElementSelected state; the method returns true in every case.
		/// </summary>
		protected override bool PortSelection(INode nodeView, IPort portView)
		{
			TwoStylesPortTag portTag = portView.Tag as TwoStylesPortTag;
			base.PortSelection(nodeView, portView);
			ServiceWizardSelectionRowTag rowTag = GetRowTag(portTag.ItsElement) as ServiceWizardSelectionRowTag;
			if (rowTag != null)
			{
				if (rowTag.ElementSelected == true)
				{
					rowTag.MasterSlaveIndication = SerialEthernetComboBoxItems.MasterSlaveModes[0];
					rowTag.MasterSlaveIndex = 0;
					rowTag.MasterSlaveEnabled = true;
					SetPortmodeForPort(rowTag.ItsElement.ElementAddress, SerialEthernetWizardDataHandler.MasterSlaveModes.eSlave);
				}
				else
				{
					rowTag.MasterSlaveIndication = string.Empty;
					rowTag.MasterSlaveIndex = -1;
					rowTag.MasterSlaveEnabled = false;
				}
				CheckPortMasterSlaveMode();
			}

			return true;
		}

		#region Master/Slave ComboBox
		public ICommand MasterSlaveUpdateCommand
		{
			get
			{
				// Created on first access and cached, so every caller shares one command instance.
				return masterSlaveUpdateCommand ?? (masterSlaveUpdateCommand = new RelayCommand<ServiceWizardSelectionRowTag>(MasterSlaveUpdate));
			}
		}

		private void MasterSlaveUpdate(ServiceWizardSelectionRowTag rowTag)
		{
			// Index 0 stores slave and any other index stores master; -1 means the row is
			// deselected, so nothing is stored or checked.
			if (rowTag.MasterSlaveIndex == -1)
			{
				return;
			}
			if (rowTag.MasterSlaveIndex == 0)
			{
				SetPortmodeForPort(rowTag.ItsElement.ElementAddress, SerialEthernetWizardDataHandler.MasterSlaveModes.eSlave);
			}
			else
			{
				SetPortmodeForPort(rowTag.ItsElement.ElementAddress, SerialEthernetWizardDataHandler.MasterSlaveModes.eMaster);
			}
			CheckPortMasterSlaveMode();
		}

		/// <summary>
		/// Like PortSelection, this validates again after both select and deselect.
		/// </summary>
		private void SetMasterSlaveColumn(ElementRowTag rowTag)
		{
			// Rows that are not selection row tags are ignored, and validation runs after both
			// selecting and deselecting.
			ServiceWizardSelectionRowTag psRowTag = rowTag as ServiceWizardSelectionRowTag;
			if (psRowTag != null)
			{
				if (rowTag.ElementSelected == true)
				{
					psRowTag.MasterSlaveIndication = SerialEthernetComboBoxItems.MasterSlaveModes[0];
					psRowTag.MasterSlaveIndex = 0;
					psRowTag.MasterSlaveEnabled = true;
					SetPortmodeForPort(psRowTag.ItsElement.ElementAddress, SerialEthernetWizardDataHandler.MasterSlaveModes.eSlave);
					CheckPortMasterSlaveMode();
				}
				else
				{
					psRowTag.MasterSlaveIndication = string.Empty;
					psRowTag.MasterSlaveIndex = -1;
					psRowTag.MasterSlaveEnabled = false;
					CheckPortMasterSlaveMode();
				}
			}
		}

		private void SetPortmodeForPort(Address portAddress, SerialEthernetWizardDataHandler.MasterSlaveModes mode)
		{
			// A new handler is made on each call over the same WizardData, so the mode is kept in
			// the wizard data, with false for slave and true for master.
			SerialEthernetWizardDataHandler handler = new SerialEthernetWizardDataHandler(this.ItsGuiWizard.WizardData as SerialEthernetWizardData);
			if (mode == SerialEthernetWizardDataHandler.MasterSlaveModes.eSlave)
			{
				handler.SetSelectedMode(portAddress, false);
			}
			else
			{
				handler.SetSelectedMode(portAddress, true);
			}
		}

		/// <summary>
		/// Passes a whole map of port address to master flag to the handler in one call.
		/// </summary>
		private void SetPortmodeForPort(Dictionary<Address, bool> portModes)
		{
			SerialEthernetWizardDataHandler handler = new SerialEthernetWizardDataHandler(this.ItsGuiWizard.WizardData as SerialEthernetWizardData);
			handler.SetSelectedMode(portModes);
		}

		private void CheckPortMasterSlaveMode()
		{
			if (this.MultipleSelection)
			{
				return;
			}
			MethodResult result = MethodResult.OK;
			SerialEthernetWizardDataHandler handler = new SerialEthernetWizardDataHandler(this.ItsGuiWizard.WizardData as SerialEthernetWizardData);
			// The step number is set on the wizard data before the model is asked to run the step,
			// and the result tells whether the current port modes are accepted.
			handler.WizardData.WizardStep = 100;
			Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out result);
			if (!result.Success)
			{
				isValid = false;
                // Only the text of the first error code is kept for PageMessage.
                pageMessage = result.ErrorCodes[0].ErrorText;
				return;
			}
			else
			{
				pageMessage = string.Empty;
				isValid = true;
			}
		}

		#endregion
	}

	#endregion
}
