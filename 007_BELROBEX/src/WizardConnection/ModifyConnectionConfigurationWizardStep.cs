/*
 * Applies the modify step to an existing tunnel. It finds the tunnel by the handler's XTRAN
 * address, renames it, sets a ring priority where the topology allows, checks the HQoS settings
 * and then enables the tunnel; enabling and serialization run only while result is still
 * successful. Connections and services touched along the way are collected as changed elements,
 * and each gets one update notification at the end. Once the tunnel is found, a modify-tunnel log
 * event is written whether the step succeeds or fails.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Linq;

namespace BELROBEX.WizardConnection
{
    class ModifyConnectionConfigurationWizardStep : ConnectionWizardStep
    {
        public ModifyConnectionConfigurationWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override bool ShouldSendNotifications
        {
            get { return true; }
        }

        /// <summary>
        /// Rejects the new name when it already belongs to another tunnel; the tunnel's own entry
        /// does not count, so keeping the same name passes.
        /// </summary>
        private void ModifyConnectionName(IConnectionWizardDataHandler wizardDataHandler, ref Common.MethodResult result)
        {
            // The lookup key is an external LAN address with the TUNNEL subtype and the requested
            // name.
            var XTRANAddress = Address.CreateExternalLanAddress(AddressSubtypes.TUNNEL, wizardDataHandler.ConnectionName);
            var testDouble = this.FindElement<IXtranConnection>(XTRANAddress);
            if (testDouble != null && testDouble != this.CreatedXtranConnection)
            {
                result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.connectionAlreadyExists, XTRANAddress));
                return;
            }

            if (this.CreatedXtranConnection != null)
            {
                // The name is changed before the ring and HQoS stages, so a later failure leaves
                // the new name in place until HandleThisStep restores it.
                this.CreatedXtranConnection.ConnectionName = wizardDataHandler.ConnectionName;

                var ringType = (NCDefinitions.TopologyTypes)wizardDataHandler.SelectedTopology;

                if (result.Success)
                {
                    // Only the two protected logical ring topologies carry a ring priority, and
                    // only a ring tunnel has one to set.
                    var ringConnection = this.CreatedXtranConnection as IRingXtranConnection;
                    if (ringConnection != null &&
                        (ringType == NCDefinitions.TopologyTypes.Ring ||
                         ringType == NCDefinitions.TopologyTypes.SubRing))
                    {
                        ringConnection.RingPriority = wizardDataHandler.RingPriority;
                    }
                }

                // CheckHQosConfiguration returns whether HQoS is on and may add errors to result.
                // Only when HQoS is on and no error was added are all connections carried by this
                // tunnel's LSPs (each taken once) and their connected services marked as changed.
                bool hqosOn = this.CreatedXtranConnection.CheckHQosConfiguration(wizardDataHandler.UseHQos,
                    wizardDataHandler.HQosApplicationPriority, ref result);
                if (result.Success)
                {
                    if (hqosOn)
                    {
                        foreach (var lspConnection in this.CreatedXtranConnection.LSPs.SelectMany<ILSP, IXtranConnection>(l => l.Connections).Distinct())
                        {
                            this.AddChangedElement(lspConnection);
                            foreach (var service in lspConnection.ConnectedServices)
                            {
                                this.AddChangedElement(service);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The tunnel found here is kept in CreatedXtranConnection for ModifyConnectionName and the
        /// later stages. A missing tunnel adds connectionNotFound and returns before any log event.
        /// </summary>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            this.CreatedXtranConnection = this.FindElement<IXtranConnection>(wizardDataHandler.XTRANConnection);
            if (this.CreatedXtranConnection == null)
            {
                result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.connectionNotFound, wizardDataHandler.XTRANConnection));
                return;
            }

            // Saved so the name can be restored if any later stage fails.
            string oldName = this.CreatedXtranConnection.ConnectionName;
            ModifyConnectionName(wizardDataHandler, ref result);

            if (result.Success)
            {
                // Enable runs only after a successful rename stage.
                this.CreatedXtranConnection.Enable(ref result);
            }

            if (result.Success)
            {
                // The tunnel's state is written back into the handler, and XTRANConnection is set
                // to the tunnel's current Address.
                SerializeToDatahandler(wizardDataHandler);
                wizardDataHandler.XTRANConnection = this.CreatedXtranConnection.Address;
                base.Protocol = this.CreatedXtranConnection;
                this.AddChangedElement(this.CreatedXtranConnection);
                // Distinct gives each connection and service a single notification even when it
                // was added more than once; services that are IServiceRaps get no ServiceUpdated
                // call.
                foreach (var conn in this.ChangedElementsThisStep.OfType<IXtranConnection>().Distinct())
                {
                    conn.NotificationHandlerProperties.ConnectionUpdated(conn.Address);
                }
                foreach (var service in this.ChangedElementsThisStep.OfType<IService>().Where(s => !(s is IServiceRaps)).Distinct())
                {
                    service.NotificationHandlerProperties.ServiceUpdated(service.Address);
                }
            }
            else if (this.CreatedXtranConnection.ConnectionName != oldName)
            {
                // A failed step gives the tunnel its old name back; the rename was already passed
                // on to the network monitor.
                this.CreatedXtranConnection.ConnectionName = oldName;
            }
            // Logged on success and on failure alike, with the topology given as a readable name.
            this.AddLogEvent(cookie, LogEventCode.NCModifyTunnel, this.CreatedXtranConnection.Address,
                this.GetTopologyName(this.CreatedXtranConnection.TopologyType));
        }

        /// <summary>
        /// Three topologies get display names; any other value, for example SubRing, falls back to
        /// its enum name.
        /// </summary>
        private string GetTopologyName(NCDefinitions.TopologyTypes type)
        {
            switch (type)
            {
                case NCDefinitions.TopologyTypes.Ring:
                    return "Logical Ring";
                case NCDefinitions.TopologyTypes.Point2Point:
                    return "Point-to-Point";
                case NCDefinitions.TopologyTypes.Mesh:
                    return "MultiPoint";
                default:
                    return type.ToString();
            }
        }
    }
}
