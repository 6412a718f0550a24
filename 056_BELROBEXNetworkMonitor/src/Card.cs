/*
 * Models a card that holds a list of services; on a property change it logs the address, property
 * name and row index, then passes the same arguments to each service in list order.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkMonitor
{
    public class Card : MonitoredNetworkElement
    {
        #region Members

        /// <summary>
        /// Filled from outside through Services, which returns this same list object; the
        /// constructor leaves it empty.
        /// </summary>
        private readonly List<Service> services = new List<Service>();
        public List<Service> Services => services;

        #endregion

        public Card(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData)
        {
        }

        public override void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, "OnPropertyChanged.Card: Address={0}, PropName={1}, RowIndex={2}", address, data.PropertyName, data.RowIndex);
            foreach (Service s in Services)
            {
                s.OnPropertyChanged(address, data, selection);
            }
        }
    }
}
