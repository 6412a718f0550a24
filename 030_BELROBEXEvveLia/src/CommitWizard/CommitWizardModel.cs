/*
 * Holds the data a commit wizard binds to: a network object that is required at construction and
 * never replaced, plus firmware version and card type strings whose setters raise PropertyChanged
 * only when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace BELROBEX.EvveLia.CommitWizard {
	public class CommitWizardModel : INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;


		private BELROBEX.EvveLia.ViewModel.Download.Network network;
		private string firmwareVersion;
		private string cardType;

		public CommitWizardModel(BELROBEX.EvveLia.ViewModel.Download.Network network) {
			// Rejecting null here means the Network getter can never return null.
			if (network == null) {
				throw new ArgumentNullException("network");
			}
			this.network = network;
		}

		public BELROBEX.EvveLia.ViewModel.Download.Network Network {
			get {
				return network;
			}
		}

		public string FirmwareVersion {
			get {
				return firmwareVersion;
			}

			set {
				// String == compares contents, so setting an equal value, or null over null,
				// returns without notifying bound views.
				if (firmwareVersion == value) {
					return;
				}

				firmwareVersion = value;
				OnPropertyChanged("FirmwareVersion");
			}
		}

		public string CardType {
			get {
				return cardType;
			}

			set {
				if (cardType == value) {
					return;
				}

				cardType = value;
				OnPropertyChanged("CardType");
			}
		}

		private void OnPropertyChanged(string propertyName) {
			if (PropertyChanged == null) {
				return;
			}

			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
    }
}
