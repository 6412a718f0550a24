/*
 * Holds the upgrade wizard's shared state. It keeps a network object that must be supplied at
 * construction, along with firmware version and card type strings. Each string setter raises
 * PropertyChanged only when the assigned value differs from the current one, so bound views
 * refresh on real changes alone.
 */
using System;
using System.ComponentModel;

namespace BELROBEX.EvveLia.UpgradeWizard
{
    public class UpgradeWizardModel : INotifyPropertyChanged
    {
        private readonly EvveLia.ViewModel.Download.Network network;
        private string firmwareVersion;
        private string cardType;

        public event PropertyChangedEventHandler PropertyChanged;

        public UpgradeWizardModel(EvveLia.ViewModel.Download.Network network)
        {
            // Rejecting null here means the Network getter can never return null.
            if (network == null)
            {
                throw new ArgumentNullException("network");
            }

            this.network = network;
        }

        public EvveLia.ViewModel.Download.Network Network
        {
            get
            {
                return network;
            }
        }

        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                // Assigning an equal string, including null to null, returns early so that no
                // change event is raised.
                if (firmwareVersion == value)
                { return; }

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
            // The event is null when nothing has subscribed, so it is skipped rather than invoked.
            if (PropertyChanged == null)
            {
                return;
            }

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
