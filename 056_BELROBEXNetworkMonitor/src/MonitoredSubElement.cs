/*
 * Tracks alarm states per controller card for a part of a monitored owner element. AddNode
 * resolves a node through the network monitor, registers its active controller card once and lets
 * the derived class initialize it. RaiseAlarm and ClearAlarm keep that card's list of state codes
 * and then ask the owner to recompute its local severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkMonitor
{
    public abstract class MonitoredSubElement
    {
        /// <summary>
        /// Keys are added only by AddNode, each with an empty list of raised state codes.
        /// </summary>
        private IDictionary<ICSM, List<int>> csms = new Dictionary<ICSM, List<int>>();

        protected MonitoredSubElement(IMonitoredElement owner)
        {
            this.Owner = owner;
        }

        public IMonitoredElement Owner
        {
            get;
            private set;
        }

        internal IDictionary<ICSM, List<int>> CSMs
        {
            get { return csms; }
        }

        public INetworkMonitor NetworkMonitor
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<INetworkMonitor>();
            }
        }

        public void AddNode(Address nodeAddress)
        {
            var result = new MethodResult();
            var node = this.NetworkMonitor.GetElement<INode>(nodeAddress, ref result);
            ICSM csm = node.GetActiveControllerCard(ref result);    //csm can be null
            // A card already registered through another node is neither re-added nor
            // re-initialized.
            if (csm != null && !csms.ContainsKey(csm))
            {
                csms.Add(csm, new List<int>());
                this.InitializeCSM(csm);
            }
        }

        public abstract void InitializeCSM(ICSM csm);

        public abstract void Cleanup();

        public virtual void ClearAlarm(ICSM csm, int state)
        {
            // The card must already be a key, or the dictionary indexer throws
            // KeyNotFoundException; removing a state that is not present changes nothing but still
            // triggers the owner update.
            csms[csm].Remove(state);
            this.UpdateOwnerLocalAlarmSeverity();
        }

        public virtual void RaiseAlarm(ICSM csm, int state)
        {
            // Keeps each state at most once per card, so raising the same state twice needs only
            // one clear.
            if (!csms[csm].Contains(state))
            {
                csms[csm].Add(state);
            }
            this.UpdateOwnerLocalAlarmSeverity();
        }

        public virtual void UpdateOwnerLocalAlarmSeverity()
        {
            this.Owner.UpdateLocalAlarmSeverity();
        }

        public abstract bool CombinedState { get; }
    }
}
