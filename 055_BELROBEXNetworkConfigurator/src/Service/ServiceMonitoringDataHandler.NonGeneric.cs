/*
 * Keeps the pseudowire list and the translation list of a ServiceMonitoringData object, both
 * reached through Data, and adds entries to them. Pseudowires are told apart by node address and
 * pseudowire id. Translations are told apart by node address, type and key, and are replaced
 * either one at a time or a whole node-and-type set at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceMonitoringDataHandler : MonitoringDataHandler<ServiceMonitoringData>, IPseudowireDataHandler
    {
        public ServiceMonitoringDataHandler(ServiceMonitoringData data)
            : base(data)
        {
        }

        public List<ConnectionMonitoringDataPseudoWire> PseudoWires
        {
            get { return Data.PseudoWires; }
        }

        public void AddPseudoWire(IConnectionCapableElement element, string rowIndex, Address nodeAddress, string pseudoWireId)
        {
            // Adding the same node address and pseudowire id twice does nothing, so the first
            // entry is kept along with its element and row index.
            if (PseudoWires.Any(a => a.NodeAddress.Equals(nodeAddress) && a.PseudoWireId == pseudoWireId))
            {
                return;
            }

            PseudoWires.Add(new ConnectionMonitoringDataPseudoWire(element, rowIndex, nodeAddress, pseudoWireId));
        }

        public enum TranslationTypes
        {
            PseudoWireInterfaces = 0
        }

        private List<ServiceMonitoringDataTranslation> Translations
        {
            get { return Data.Translations; }
        }

        public void AddTranslationDictionary(Address nodeAddress, TranslationTypes type, Dictionary<int, string> dictionary)
        {
            // Every translation of this node and type is replaced, so a key missing from the new
            // dictionary is dropped, and an empty dictionary simply clears them.
            Translations.RemoveAll(a => a.NodeAddress.Equals(nodeAddress) && a.Type == type);

            foreach (var key in dictionary.Keys)
            {
                Translations.Add(new ServiceMonitoringDataTranslation(nodeAddress, type, key, dictionary[key]));
            }
        }

        public void AddTranslation(Address nodeAddress, TranslationTypes type, int key, string value)
        {
            // Stored keys are compared as strings, so key 5 removes an earlier entry with key "5"
            // before the new one is added.
            Translations.RemoveAll(a => a.NodeAddress.Equals(nodeAddress) && a.Type == type && a.Key == key.ToString());

            Translations.Add(new ServiceMonitoringDataTranslation(nodeAddress, type, key, value));
        }
    }
}
