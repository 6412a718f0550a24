/*
 * Holds the state a reset wizard shares across its pages. The network is fixed at construction and
 * must not be null. The firmware version and card type are settable strings that raise
 * PropertyChanged only when their value actually changes, so bound views refresh without redundant
 * updates.
 */
using System;
using System.ComponentModel;
using BELROBEX.EvveLia.ViewModel.Download;

namespace BELROBEX.EvveLia.ResetWizard
{
    public class ResetWizardModel : INotifyPropertyChanged
    {
        private Network network;
        private string firmwareVersion;
        private string cardType;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null network throws at once, so the Network getter never returns null.
        /// </summary>
        public ResetWizardModel(Network network)
        {
            if (network == null)
            {
                throw new ArgumentNullException("network");
            }

            this.network = network;
        }

        public Network Network
        {
            get { return network; }
        }

        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                // The string comparison is by content, so assigning an equal string raises no
                // event.
                if (firmwareVersion == value)
                {
                    return;
                }
                firmwareVersion = value;
                OnPropertyChanged("FirmwareVersion");
            }
        }

        public string CardType
        {
            get { return cardType; }
            set
            {
                if (cardType == value)
                {
                    return;
                }
                cardType = value;
                OnPropertyChanged("CardType");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, the change is stored silently and no event args are created.
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
