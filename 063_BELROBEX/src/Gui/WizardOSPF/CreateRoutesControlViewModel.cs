/*
 * A view model for a wizard page that keeps an editable list of network addresses, each wrapped in
 * a StringRowTag and seeded from the strings passed to the constructor. The add command takes the
 * text typed into NetworkAdress and appends it. Its can-execute check decides whether adding is
 * allowed and writes a translated reason to Message when it refuses. The delete command removes
 * the first item of AddressCollectionSelection and is enabled only while that selection holds
 * something. ControlValid is fixed to true, so this page never reports itself as invalid.
 */
using System.Collections.Generic;

using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using System.Collections.ObjectModel;
using BELROBEX.EvveLia;
using System;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF {
	public class CreateRoutesControlViewModel : BaseControl {

		#region Properties
		public ObservableCollection<StringRowTag> AddressCollection {
			get { return addressCollection; }
			set { addressCollection = value; }
		}

		public ObservableCollection<StringRowTag> AddressCollectionSelection {
			get { return addressCollectionSelection; }
			set { addressCollectionSelection = value; }
		}


		/// <summary>
		/// Return Control is valid
		/// </summary>
		public override bool ControlValid {
			// Always true: no address list state can mark the page invalid.
			get {
				return true;
			}
		}

		public string NetworkAdress {
			get {
				return networkAdress;
			}

			set {
				networkAdress = value;
				OnPropertyChanged("NetworkAdress");
			}
		}

		public string Message {
			get {
				return message;
			}
			set {
				message = value;
				OnPropertyChanged("Message");
				// ShowMessage is raised together with Message so that anything bound to it
				// refreshes whenever the text changes, including when it is cleared.
				OnPropertyChanged("ShowMessage");
			}
		}

		public bool ExternalRoutes{
			get {
				return externalRoutes;
			}
			set {
				externalRoutes = value;
				OnPropertyChanged("ExternalRoutes");
			}
		}


		#endregion Properties

		#region Fields
		private ObservableCollection<StringRowTag> addressCollection = new ObservableCollection<StringRowTag>();
		private ObservableCollection<StringRowTag> addressCollectionSelection = new ObservableCollection<StringRowTag>();
		/// <summary>
		/// The constructor overwrites this default with its extRoute argument.
		/// </summary>
		private bool externalRoutes = true;
		private string message = String.Empty;
		private string networkAdress;
		private bool formLoaded = false;
		#endregion Fields

		#region constructor
		public CreateRoutesControlViewModel(bool extRoute, List<string> addresses) {
			this.ExternalRoutes = extRoute;
			// This replaces the field-initialised collection. A null addresses list makes the
			// foreach throw.
			this.AddressCollection = new ObservableCollection<StringRowTag>();
			foreach (string address in addresses) {
				StringRowTag address1 = new StringRowTag(address);
				this.AddressCollection.Add(address1);
			}
		}
		#endregion constructor

		#region Commands
		#region AddCommand
		private ICommand addCommand;
		public ICommand AddCommand {
			get {
				// The command is created on first access and cached. Later reads return the same
				// instance, bound to AddAddress and CanAddAddress.
				return addCommand ?? (addCommand = new RelayCommand(() => this.AddAddress(), () => this.CanAddAddress ));
			}
		}


		private void AddAddress() {
			StringRowTag row = new StringRowTag(NetworkAdress);
			this.AddressCollection.Add(row);
			// The field is reset to the mask placeholder, which CanAddAddress rejects, so adding
			// stays disabled until a new address is entered.
			this.NetworkAdress = "_._._._/_";
		}

		private bool CanAddAddress {
			get {
				Message = String.Empty;
				if (string.IsNullOrEmpty(NetworkAdress) || NetworkAdress == "0.0.0.0/0" || NetworkAdress== "_._._._/_") {
					return false;
				}
				MethodResult result = MethodResult.OK;
				IPAddressHelper helper = IPAddressHelper.FromString(NetworkAdress, ref result);
				if (!result.Success) {
					return false;
				}
				if (helper.IsNetworkAdress == false) {
					this.Message = GuiRD.GuiTranslation.Translate("WizardInvalidNetworkAddress");
					return false;
				}
				foreach (StringRowTag address in this.AddressCollection) {
					// Duplicates are found by plain string equality with each row's DisplayName,
					// so only identical text counts as already present.
					if (address.DisplayName == NetworkAdress) {
						this.Message = GuiRD.GuiTranslation.Translate("WizardNetworkAddressAlreadyInList");
						return false;
					}
				}
				if (this.AddressCollection.Count >= 9) {
					this.Message = GuiRD.GuiTranslation.Translate("WizardOSPFMaxRanges");
					return false;
				}
				return true;
			}
		}
		#endregion AddCommand
		
		#region DeleteCommand
		private ICommand deleteCommand;
		public ICommand DeleteCommand {
			get {
				return deleteCommand ?? (deleteCommand = new RelayCommand(() => this.DeleteAddress(), () => this.CanDeleteAddress));
			}
		}


		private void DeleteAddress() {
			// Indexing [0] would throw on an empty selection. CanDeleteAddress keeps the command
			// disabled in that case.
			this.AddressCollection.Remove(this.AddressCollectionSelection[0]);
			this.NetworkAdress = "0.0.0.0/0";
		}

		private bool CanDeleteAddress {
			get {
				if (this.AddressCollectionSelection.Count == 0) {
					return false;
				}
				return true;
			}
		}
		#endregion DeleteCommand
		#endregion Commands

		
		public void FormLoaded() {
			formLoaded = true;
		}

		private string Translate(string key) {
			return GuiTranslation.Translate(key, ModuleType.Wizard);
		}
	}
}
