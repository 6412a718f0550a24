/*
 * Base class for OSPF wizard steps. It adds two helpers to the generic step handler: one builds a
 * new OSPF and stores it in Protocol, and the other copies Protocol's settings into the data
 * handler. Subclasses supply HandleThisStep.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    public abstract class OSPFWizardStepHandler : WizardStepHandler<IOSPFDataHandler, IOSPF>, IOSPFWizardStepHandler
    {
        public override abstract void HandleThisStep(IOSPFDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
        public OSPFWizardStepHandler(INetworkConfigurator nc) : base(nc) { }

        /// <summary>
        /// Sets Protocol as well as returning it. The OSPF constructor can report errors through
        /// result, so callers check result before using the protocol.
        /// </summary>
        protected virtual IOSPF InitializeOSPFOSPF(IOSPFDataHandler dataHandler, ref MethodResult result)
        {
            Protocol = new OSPF(NetworkConfigurator, dataHandler.Name, ref result);
            return Protocol;
        }

        protected void SerializeProtocolToDataHandler(IOSPFDataHandler dataHandler)
        {
            if (Protocol != null)
            {
                dataHandler.Name = Protocol.Name;
                dataHandler.AreaNo = Protocol.AreaNo;
                dataHandler.AreaSummarize = Protocol.AreaSummarize;
                dataHandler.AutonomousSystem = Protocol.AutonomousSystem;
                dataHandler.RFC1583Compatible = Protocol.Rfc1583Compatible;
                // SelectedVRFs are rekeyed by the Address of each key so the data handler works
                // with addresses. When Protocol is null, nothing is copied.
                dataHandler.SelectedVRFs = Protocol.SelectedVRFs.ToDictionary(s => s.Key.Address, t => t.Value);
                dataHandler.SelectedInterfaces = Protocol.SelectedInterfaces;
            }
        }
    }
}
