/*
 * Holds the network given at construction, along with a firmware version and card type, for data
 * binding. When either string actually changes, it raises PropertyChanged with that property's
 * name so bound views refresh. Network is fixed after construction and raises no notification.
 */
using BELROBEX.EvveLia.ViewModel.Download;
using System;
using System.ComponentModel;

namespace BELROBEX.EvveLia.AcceptWizard
{
    public class AcceptWizardModel : INotifyPropertyChanged
    {
        private string cardType;
        private string firmwareVersion;
        private Network network;

        public AcceptWizardModel(Network network)
        {
            // A null network is rejected, so Network never returns null.
            if (network == null)
                throw new ArgumentNullException("network");

            this.network = network;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Network Network
        {
            get
            {
                return this.network;
            }
        }

        public string FirmwareVersion
        {
            get { return this.firmwareVersion; }

            set
            {
                // Assigning the current value again returns early, so no PropertyChanged is raised
                // for an unchanged value.
                if (this.firmwareVersion == value)
                    return;

                this.firmwareVersion = value;
                this.OnPropertyChanged("FirmwareVersion");
            }
        }

        public string CardType
        {
            get { return this.cardType; }

            set
            {
                if (this.cardType == value)
                    return;

                this.cardType = value;
                this.OnPropertyChanged("CardType");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and returning avoids invoking a null
            // delegate.
            if (this.PropertyChanged == null)
                return;

            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
