using System;
using System.ComponentModel;
using BELROBEX.EvveLia.ViewModel.Download;

namespace BELROBEX.EvveLia.FallbackWizard {
    /// <summary>
    /// Model which contains all information to do a fallback for a node.
    /// This data comes from CDB
    /// </summary>
    public class FallbackWizardModel : INotifyPropertyChanged {
        private Network network;

        private string firmwareVersion;
        private string cardType;

        /// <summary>
        /// Notify when something changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// C'tor
        /// </summary>
        public FallbackWizardModel(Network network) {
            // Rejecting null here means Network never returns null, since this is the only place
            // the field is set.
            if (network == null) { throw new ArgumentNullException("network"); }

            this.network = network;
        }

        /// <summary>
        /// Get the network
        /// </summary>
        public Network Network {
            get { return network; }
        }

        /// <summary>
        /// Get/set the firmware version
        /// </summary>
        public string FirmwareVersion {
            get { return firmwareVersion; }
            set {
                // String equality compares by value, so assigning the same text raises no
                // PropertyChanged and bound views do not refresh needlessly.
                if (firmwareVersion == value) { return; }

                firmwareVersion = value;
                OnPropertyChanged("FirmwareVersion");
            }
        }

        /// <summary>
        /// Get/set the name of the card type
        /// </summary>
        public string CardType {
            get { return cardType; }
            set {
                if (cardType == value) { return; }

                cardType = value;
                // The name passed must match the property name exactly, or bindings to CardType
                // will not update.
                OnPropertyChanged("CardType");
            }
        }

        /// <summary>
        /// Helper to notify with the name of the property
        /// </summary>
        private void OnPropertyChanged(string propertyName) {
            // With no subscribers the event is null, and invoking it would throw.
            if (PropertyChanged == null) { return; }
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
