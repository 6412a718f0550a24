using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Pseudowire of a service, carried by one LSP between two WAN ports; like the LSP it hands
    /// monitoring setup and teardown to the CSM of each node it is added to.
    /// </summary>
    public class Pseudowire : MonitoredSubElement
    {
        public Pseudowire(int id, int lspId, IMonitoredElement owner, IPort sourcePort, IPort destinationPort)
            : base(owner)
        {
            Id = id;
            LspId = lspId;
            SourcePort = sourcePort;
            DestinationPort = destinationPort;
        }

        public int Id { get; private set; }

        public int LspId { get; private set; }

        public IPort SourcePort { get; private set; }

        public IPort DestinationPort { get; private set; }

        /// <summary>
        /// The LSP that carries the pseudowire: the one of its LspId among the LSPs of the owning
        /// service's connections; null when none of them holds it.
        /// </summary>
        public LSP Lsp
        {
            get
            {
                Service service = Owner as Service;
                return service == null ? null : service.Connections.SelectMany(c => c.Lsps).FirstOrDefault(lsp => lsp.LspId == LspId);
            }
        }

        public INode SourceNode
        {
            // Resolved on every read from the port's parent, as for the LSP.
            get { return SourcePort.GetParent<INode>(); }
        }

        public INode DestinationNode
        {
            get { return DestinationPort.GetParent<INode>(); }
        }

        public FullPropertyIdentifier PseudoWireOperationalStatus { get; set; }

        /// <summary>
        /// True as soon as any CSM holds Active or Initialization; with no CSMs it is false.
        /// </summary>
        public override bool CombinedState
        {
            get
            {
                foreach (var csm in CSMs.Keys)
                {
                    if (CSMs[csm].Contains(MonitoringStates.Active) || CSMs[csm].Contains(MonitoringStates.Initialization))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The owning service raises or clears its pseudowire alarm from the pseudowires' states.
        /// </summary>
        public override void UpdateOwnerLocalAlarmSeverity()
        {
            var service = Owner as Service;
            if (service != null)
            {
                service.CheckPseudowireAlarm();
            }
            base.UpdateOwnerLocalAlarmSeverity();
        }

        public override void InitializeCSM(ICSM csm)
        {
            csm.InitializePseudowireMonitoring(this);
        }

        public override void Cleanup()
        {
            foreach (var csm in CSMs.Keys)
            {
                csm.CleanupPseudowireMonitoring(this);
            }
        }
    }
}
