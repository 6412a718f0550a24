/*
 * Holds the Ethernet-specific wizard behaviour shared by all Ethernet service types. Specific
 * wizard steps are routed to their step handlers, and the handler's DefaultVlan and ETree flag are
 * copied onto the created service. When a port is inserted, its tag/untag config is found or
 * built, and from it the egress VLAN, the user VLAN and the ETree mode are applied. When a port is
 * removed, the service gives up the ingress conversions it had claimed. The static
 * CheckAndUpdateForDisabledOptions marks options already claimed by other services, and it is
 * shared with the check wizard step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public abstract class ServiceWizardEthernetBase<TPortType, TDatahandlerType, TServiceType> : ServiceWizard<TPortType, TDatahandlerType, TServiceType>
        where TPortType : class, INCPortServiceEthernetBase
        where TDatahandlerType : class, IDatahandlerServiceWizardEthernet
        where TServiceType : Service.Ethernet
    {
        public ServiceWizardEthernetBase(INetworkConfigurator owner)
            : base(owner)
        {
        }


        protected override void SetInitialProperties(TServiceType created, TDatahandlerType wizardDataHandler, ref MethodResult result)
        {
            base.SetInitialProperties(created, wizardDataHandler, ref result);

            // InsertPortIntoService later reads createdService.DefaultVlan when it builds a
            // default untag config.
            created.DefaultVlan = wizardDataHandler.DefaultVlan;
            created.ETreeEnabled = wizardDataHandler.ETreeEnabled;
        }

        /// <summary>
        /// A null SpecificWizardStep, or a value not handled by either case, falls through to the
        /// base handler lookup.
        /// </summary>
        public override WizardStepHandler<TDatahandlerType, TServiceType> FindHandler(TDatahandlerType wizardDataHandler)
        {
            if (wizardDataHandler.SpecificWizardStep != null)
            {
                switch (wizardDataHandler.SpecificWizardStep)
                {
                    case ServiceEthernetWizardStep.findFreeVlanIds:
                        return new GetFreeVIDsWizardStep<TDatahandlerType, TServiceType>(Owner);
                    case ServiceEthernetWizardStep.checkAndUpdateDisabledVlanTagUntagConfig:
                        // CreatedService may be null here. The step then treats every Ethernet
                        // service on a port as another service.
                        return new CheckAndUpdateDisabledVlanTagUntagConfigWizardStep<TDatahandlerType, TServiceType>(Owner, wizardDataHandler.CreatedService);
                }
            }

            return base.FindHandler(wizardDataHandler);
        }

        public static string WizardType
        {
            // Always returns the name of ServiceWizardEthernet, whatever generic arguments the
            // subclass uses.
            get { return typeof (ServiceWizardEthernet).Name; }
        }

        public override Type ServiceTypeHandler
        {
            get { return typeof(Service.ServiceTypeEthernet); }
        }

        public override TDatahandlerType GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Because of the 'as' cast, the result is null when TDatahandlerType cannot hold a
            // DatahandlerServiceWizardEthernet.
            return new DatahandlerServiceWizardEthernet(wizardData) as TDatahandlerType;
        }

        protected override void InsertPortIntoService(TServiceType createdService, INCPort port, TDatahandlerType wizardData, ref MethodResult result)
        {
            base.InsertPortIntoService(createdService, port, wizardData, ref result);
            Dictionary<Address, int> vlanPerNode = wizardData.VlanPerNode;
            // -1 means no user VLAN. It is replaced only when VlanPerNode has an entry for the
            // port's node.
            var userVlan = -1;
            if (vlanPerNode.ContainsKey(port.Node.Address))
            {
                userVlan = vlanPerNode[port.Node.Address];
            }
            createdService.IsLocalService = wizardData.IsLocalService;
            //Set VLAN-Tag/Untag-Configuration
            Dictionary<Address, EthernetPortVlanTagUntagConfig> tagUntagConfigPerPortAddress = wizardData.VlanTagUntagConfigPerPort;
            // A config is built only when the port has none yet, the service is not a child
            // service, and the port is an INCPortServiceEthernet.
            if (!wizardData.VlanTagUntagConfigPerPort.ContainsKey(port.Address) && !wizardData.IsChildService && port is INCPortServiceEthernet)
            {
                Dictionary<Address, EthernetPortVlanTagUntagConfig> configPerPort = wizardData.VlanTagUntagConfigPerPort;
                EthernetPortVlanTagUntagConfig config;
                // Front switch ports of a VLAN-based service that is new and not a parent get a
                // strict default. That default untags egress on DefaultVlan, drops untagged and
                // priority-tagged ingress, and is then relaxed wherever other services already own
                // those options. All other ports get a plain config on their node's VLAN.
                if (wizardData.VlanBased && port.IsSwitchPort && !port.IsBackEndPort && !wizardData.IsParentService && !wizardData.IsReconfigurationCreatedFromPort)
                {
                    config = new EthernetPortVlanTagUntagConfig(port.Address, createdService.DefaultVlan) { EgressConvertMode = Service.EthernetDefines.VlanTagConversionMode.Untag, IngressConvertPriotagged = Service.EthernetDefines.IngressConvertMode.Drop, IngressConvertUntagged = Service.EthernetDefines.IngressConvertMode.Drop };
                    CheckAndUpdateForDisabledOptions(createdService.Address, port, config);
                }
                else
                {
                    int vlanid = wizardData.GetNodeVlan(port.Address.NodeAddress);
                    config = new EthernetPortVlanTagUntagConfig(port.Address, vlanid);
                }

                // Add would throw on a duplicate key, but the ContainsKey check above rules that
                // out. The dictionary is then written back through the property setter.
                configPerPort.Add(port.Address, config);
                wizardData.VlanTagUntagConfigPerPort = configPerPort;
            }
            // Read the dictionary again so that a config inserted just above is seen.
            tagUntagConfigPerPortAddress = wizardData.VlanTagUntagConfigPerPort;
            if (tagUntagConfigPerPortAddress.ContainsKey(port.Address))
            {
                // By default, the egress VLAN is the node's user VLAN, or -1.
                int egressVlan = userVlan;
                // A stored egress VLAN that is positive and not 4097 takes over. The user VLAN
                // keeps that value only for an untagging egress on a VLAN other than the handler's
                // DefaultVlan. For example, with DefaultVlan 10, an Untag egress on 20 gives
                // userVlan 20, while one on 10 gives -1.
                if (tagUntagConfigPerPortAddress[port.Address].EgressConvertVlan > 0 &&
                    tagUntagConfigPerPortAddress[port.Address].EgressConvertVlan != 4097)
                {
                    egressVlan = tagUntagConfigPerPortAddress[port.Address].EgressConvertVlan;
                    if (egressVlan != wizardData.DefaultVlan && tagUntagConfigPerPortAddress[port.Address].EgressConvertMode == Service.EthernetDefines.VlanTagConversionMode.Untag)
                    {
                        userVlan = egressVlan;
                    }
                    else
                        userVlan = -1;
                }
                createdService.SetVlanTagUntagConfig(port.Address,
                                                     new VlanServiceTagUntagConversionConfig(
                                                         tagUntagConfigPerPortAddress[port.Address].IngressConvertUntagged,
                                                         tagUntagConfigPerPortAddress[port.Address].IngressConvertPriotagged,
                                                         tagUntagConfigPerPortAddress[port.Address].IngressConvertDoubletagged,
                                                         (int)tagUntagConfigPerPortAddress[port.Address].EgressConvertMode,
                                                         egressVlan));
            }
            // The user VLAN is recorded against the port's LoadOwner. -1 is passed when none was
            // derived.
            createdService.SetUserVlan(((INCPortServiceEthernet)port).LoadOwner, userVlan);

            //Set ETree Mode                        

            Dictionary<Address, PortETreeMode> portModes = wizardData.PortsETreeModes;
            // ETree mode is set only for ports that have an entry in PortsETreeModes. Any problem
            // is reported through result.
            if (portModes.ContainsKey(port.Address))
            {
                createdService.SetPortETreeMode(port, portModes[port.Address], ref result);
            }
        }


        /// <summary>
        /// This function tries to check whether some options are disabled,
        /// and if so the port config will be updated accordingly.
        /// </summary>
        /// <param name="service">the service</param>
        /// <param name="port">the port</param>
        /// <param name="config">the configuration</param>
        public static void CheckAndUpdateForDisabledOptions(Address service, INCPort port, EthernetPortVlanTagUntagConfig config)
        {
            // Covers every Ethernet service on the port, including the service being edited.
            foreach (Ethernet service2 in port.Services.OfType<Service.Ethernet>())
            {
                // This check runs even for the service's own entry, so any service without
                // double-tagging support locks the double-tagged option.
                if (!service2.IsDoubleTaggingSupported)
                    config.IngressConvertDoubletagged = EthernetDefines.IngressConvertMode.ControlledByOtherService;
                // Only services other than the one named by service can claim options here. A null
                // service makes all of them count as others.
                if (service == null || !service.Equals(service2.Address))
                {
                    var otherVlanTagUntagConfigPerPort = service2.GetVlanServiceTagUntagConversionConfig(port);
                    // Another service already tags untagged frames, so it owns that option. On
                    // front switch ports, egress is also forced to Keep. When several services
                    // match, the last one's address is the one kept.
                    if (otherVlanTagUntagConfigPerPort.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        config.IngressConvertUntagged = EthernetDefines.IngressConvertMode.ControlledByOtherService;
                        config.IngressConvertUntaggedServiceAddress = service2.Address;
                        if (port.IsSwitchPort && !port.IsBackEndPort)
                        {
                            config.EgressConvertMode = EthernetDefines.VlanTagConversionMode.Keep;
                        }
                    }
                    if (otherVlanTagUntagConfigPerPort.IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        config.IngressConvertPriotagged = EthernetDefines.IngressConvertMode.ControlledByOtherService;
                        config.IngressConvertPriorityTaggedServiceAddress = service2.Address;
                    }
                    if (otherVlanTagUntagConfigPerPort.IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        config.IngressConvertDoubletagged = EthernetDefines.IngressConvertMode.ControlledByOtherService;
                        config.IngressConvertDoubleTaggedServiceAddress = service2.Address;
                    }
                }
            }
        }

        /// <summary>
        /// Releases this service's ingress claims on the port. Each frame kind it was tagging
        /// becomes Drop, and the rest become ControlledByOtherService. The egress mode is kept and
        /// the egress VLAN is set to 0. All of this happens before the base removal.
        /// </summary>
        protected override void RemovePortFromService(TServiceType createdService, INCPort port, TDatahandlerType wizardData, ref MethodResult result)
        {
            if (createdService.VlanTagUntagConfigPerPortAddress.ContainsKey(port.Address))
            {
                EthernetDefines.IngressConvertMode untagged = createdService.VlanTagUntagConfigPerPortAddress[port.Address].IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag
                               ? EthernetDefines.IngressConvertMode.Drop
                               : EthernetDefines.IngressConvertMode.ControlledByOtherService;
                EthernetDefines.IngressConvertMode priorityTagged = createdService.VlanTagUntagConfigPerPortAddress[port.Address].IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag
                               ? EthernetDefines.IngressConvertMode.Drop
                               : EthernetDefines.IngressConvertMode.ControlledByOtherService;
                EthernetDefines.IngressConvertMode doubleTagged = createdService.VlanTagUntagConfigPerPortAddress[port.Address].IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag
                               ? EthernetDefines.IngressConvertMode.Drop
                               : EthernetDefines.IngressConvertMode.ControlledByOtherService;
                int mode = createdService.VlanTagUntagConfigPerPortAddress[port.Address].EgressTagConversionMode;
                int egressid = 0;
                createdService.SetVlanTagUntagConfig(port.Address, new VlanServiceTagUntagConversionConfig(untagged, priorityTagged, doubleTagged, mode, egressid));
            }
            base.RemovePortFromService(createdService, port, wizardData, ref result);
        }
    }
}
