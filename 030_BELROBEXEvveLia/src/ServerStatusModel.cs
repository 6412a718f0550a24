/*
 * Represents a node in a tree of server status entries for display. Each node holds a name, a
 * Status, child nodes and flags about reachability, replication and redundancy. Setting Name or
 * Status raises PropertyChanged for that property and for the string derived from it, so bound
 * views also refresh TranslatedName and StatusString. The endpoint and daemon properties raise no
 * notification, so changing them later does not by itself refresh a bound TranslatedName.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    public class ServerStatusModel : INotifyPropertyChanged
    {
        private string name;
        private Status status;

        public ObservableCollection<ServerStatusModel> Children { get; set; }

        /// <summary>
        /// Name is used for linking where translation is not needed
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                NotifyOfPropertychange("Name");
                NotifyOfPropertychange("TranslatedName");
            }
        }
        public string TranslatedName
        {
            get
            {
                // A non-null EndpointAddressUri wins even when daemon values are also set. The
                // translated text is used as a format string with one argument.
                if (EndpointAddressUri != null)
                {
                    return string.Format(GuiTranslation.Translate(NamePrefixKey, ModuleType.MainApp), EndpointAddressUri);
                }
                else if (DaemonId != null && DaemonAddress != null)
                {
                    // This branch needs both the id and the address, passed as arguments zero and
                    // one.
                    return string.Format(GuiTranslation.Translate(NamePrefixKey, ModuleType.MainApp), DaemonId, DaemonAddress);
                }
                else if (NamePrefixKey != null)
                {
                    return GuiTranslation.Translate(NamePrefixKey, ModuleType.MainApp);
                }
               
                // Reached only when no prefix key is set, so the untranslated Name is shown.
                return Name;
            }
        }

        public Status Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                NotifyOfPropertychange("Status");
                NotifyOfPropertychange("StatusString");
            }
        }

        public string StatusString
        {
            get
            {
                // The enum member's name is the translation key, looked up under Dashboard rather
                // than MainApp.
                return GuiTranslation.Translate(Status.ToString(), ModuleType.Dashboard);
            }
        }
      
        public RedundancySetup RedundancySetup { get; set; }

        /// <summary>
        /// The host address only is reachable over DCN
        /// </summary>
        public bool NotReachableOverDCN { get; set; }

        /// <summary>
        /// The host address only is reachable over public network LAN.
        /// Alarm is issued to technician
        /// </summary>
        public bool NotReachableOverLAN { get; set; }

        public bool ReplicationNOK { get; set; } // replication in NOK state, alarm triggered at technician

        public bool DatabasesCantBeSynced { get; set; }

        public bool BothServersRunning { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Raises the event only when at least one handler is subscribed.
        /// </summary>
        private void NotifyOfPropertychange(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public Object EndpointAddressUri { get; internal set; }

        public string NamePrefixKey { get; internal set; }

        public Uri DaemonAddress { get; internal set; }

        public Object DaemonId { get; internal set; }
    }
}
