/*
 * Builds the scenarios that load, modify and unload an optical low speed serial service on the
 * ports inserted into it. Load and unload first take the base class scenario. They then combine
 * one per-port scenario for each inserted port of the node that implements the optical serial port
 * interface. Modify reconfigures only when the node has a CSM, the old service is an
 * OpticalLowSpeedSerial and a relevant setting differs. It then unloads the old service's ports on
 * the old node and afterwards loads the new service's ports, in that order.
 */
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    public class ServiceOpticalLowSpeedSerialScenarioCreator
        : ServiceScenarioCreator<IServiceOpticalLowSpeedSerial>,
          IServiceOpticalLowSpeedSerialScenarioCreator
    {
        public ServiceOpticalLowSpeedSerialScenarioCreator(IServiceOpticalLowSpeedSerial service)
            : base(service)
        {
        }

        public override Scenario ExternalServiceLoad(INode node)
        {
            Scenario serviceLoadScenario = base.ExternalServiceLoad(node);
            serviceLoadScenario.AddComment("LOAD: External Service Optical Low Speed Serial: load config to all ports");

            // The port load steps are combined into the base scenario instead of being returned
            // separately, so the caller gets one scenario for the whole load.
            serviceLoadScenario.Combine(LoadInsertedPorts(node, Service));
            return serviceLoadScenario;
        }

        public override Scenario ModifyServiceParameters(INode node, IService oldService)
        {
            Scenario serviceModifyScenario = base.ModifyServiceParameters(node, oldService);

            var csm = node.CSM;

            // Without a CSM on the node, no reconfiguration is added and only the base modify
            // scenario is returned.
            if (csm != null)
            {
                var oldOpticalLowSpeedSerial = oldService as OpticalLowSpeedSerial;
                // If the old service is of another type, the cast yields null and the ports are
                // left untouched.
                if (oldOpticalLowSpeedSerial != null)
                {
                    INode oldNode = null;
                    // IsServiceModified fills oldNode. It stays null only when the old service did
                    // not involve this node, and in that case the method returns false, so
                    // UnLoadInsertedPorts is never reached with a null node.
                    if (IsServiceModified(node, oldOpticalLowSpeedSerial, ref oldNode))
                    {
                        serviceModifyScenario.AddComment("MODIFY: Optical Serial : Changes Detected: Start reconfiguration!");
                        // The unload uses the old node and the old service, so the settings
                        // removed are the ones that were loaded before. It is combined ahead of
                        // the load of the new settings on the same ports.
                        serviceModifyScenario.Combine(UnLoadInsertedPorts(oldNode, oldService));
                        serviceModifyScenario.Combine(LoadInsertedPorts(node, Service));
                        serviceModifyScenario.AddComment("MODIFY: Optical Serial : Changes Detected: reconfiguration Done!");
                    }
                }
            }
            return serviceModifyScenario;
        }

        /// <summary>
        /// Checks whether the optical low speed serial is modified
        /// </summary>
        /// <param name="node"> Contacted node</param>
        /// <param name="oldOpticalLowSpeedSerial"> Old service</param>
        /// <param name="oldNode">Old service node</param>
        private bool IsServiceModified(INode node, OpticalLowSpeedSerial oldOpticalLowSpeedSerial, ref INode oldNode)
        {
            INCPort oldLoopBackPort = null;
            oldNode = null;
            bool modified = false;
            // The old service's node is found by address equality rather than by reference.
            INode oldServiceNode = oldOpticalLowSpeedSerial.AllInvolvedNodes.FirstOrDefault(n => n.Address.Equals(node.Address));

            if (oldServiceNode != null)
            {
                // Only the first inserted port on that node is compared, so any further ports on
                // the same node take no part in the short haul check.
                oldLoopBackPort = oldOpticalLowSpeedSerial.InsertedPorts.FirstOrDefault(port => port.Node == oldServiceNode);
                oldNode = oldServiceNode;
            }

            // The new service's port on the contacted node is looked up by reference equality with
            // node.
            INCPort loopbackPort = Service.InsertedPorts.FirstOrDefault(port => port.Node == node);

            // If the old service has no node or port matching this node, the result stays false.
            // For example, two synchronous services with the same baud rate, loopback and short
            // haul setting but a different Fm0Mode also give false.
            if (oldServiceNode != null && oldLoopBackPort != null)
            {
                // The FM0 mode and the asynchronous clocking count as a change only when the new
                // service is asynchronous, the synchronous clocking only when it is synchronous.
                modified = oldOpticalLowSpeedSerial.Baudrate != Service.Baudrate ||
                           oldOpticalLowSpeedSerial.Synchronisation != Service.Synchronisation ||
                           oldOpticalLowSpeedSerial.LoopBackMode != Service.LoopBackMode ||
                           oldOpticalLowSpeedSerial.IsShortHaulLink(oldLoopBackPort) != Service.IsShortHaulLink(loopbackPort) ||
                           (Service.Synchronisation == OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous && (oldOpticalLowSpeedSerial.Fm0Mode != Service.Fm0Mode || oldOpticalLowSpeedSerial.ClockingAsync != Service.ClockingAsync)) ||
                           (Service.Synchronisation == OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous && oldOpticalLowSpeedSerial.ClockingSync != Service.ClockingSync);
            }

            return modified;
        }

        /// <summary>
        /// Returns scenario which will apply parameters on all inserted ports (local + remote)
        /// </summary>
        private Scenario LoadInsertedPorts(INode node, IService service)
        {
            Scenario s = new Scenario(node.Address, true);

            // OfType skips inserted ports that are not optical serial ports, and if none are left
            // the scenario holds no steps. The port list comes from the service parameter, but the
            // termination is built from the creator's own Service.
            foreach (var optSerPort in service.GetInsertedPorts(node, false).OfType<INCPortServiceOpticalLowSpeedSerial>())
            {
                s.AddComment("LOAD: Optical Serial : load Optical Low Speed Serial {0} for port {1}", Service, optSerPort);
                s.Combine(optSerPort.LoadOpticalLowSpeedSerialService(Service.GetServiceTermination(optSerPort)));
            }

            return s;
        }

        /// <summary>
        /// Returns scenario which will unapply parameters on all inserted ports (local + remote)
        /// </summary>
        private Scenario UnLoadInsertedPorts(INode node, IService service)
        {
            var s = new Scenario(node.Address, true);

            foreach (var optSerPort in service.GetInsertedPorts(node, false).OfType<INCPortServiceOpticalLowSpeedSerial>())
            {
                // A port whose card reports conflicting card types is skipped with an error trace
                // instead of being unloaded, and the remaining ports are still processed.
                if (!optSerPort.Card.HasConflictingCardTypes())
                {
                    // The termination is built from the node's own port with the same address,
                    // looked up in node.PortList. If none matches, thisPort is null and is passed
                    // on as it is.
                    var thisPort = node.PortList.OfType<INCPortServiceOpticalLowSpeedSerial>().FirstOrDefault(p => p.Address.Equals(optSerPort.Address));

                    s.AddComment("UNLOAD: Removing Optical Serial {0} from port {1}", Service, optSerPort);
                    // The cast lets the old service build its own termination. For a service of
                    // another type, nothing is combined for that port.
                    var mySerivce = service as IServiceOpticalLowSpeedSerial;
                    if (mySerivce != null)
                    {
                        s.Combine(optSerPort.UnloadOpticalLowSpeedSerialService(mySerivce.GetServiceTermination(thisPort)));
                    }
                }
                else
                {
                    Logging.Write(BELROBEX.Common.KnownTracer.WCF, TracingLevel.Error, "Skipping PrePseudowireUnLoad on port {0} because of conflicting card types", optSerPort);
                }
            }

            return s;
        }

        public override Scenario ExternalServiceUnload(INode node)
        {
            // Mirrors ExternalServiceLoad: the base scenario comes first, then the per-port unload
            // steps for this service on the node.
            Scenario serviceUnLoadScenario = base.ExternalServiceUnload(node);
            serviceUnLoadScenario.AddComment("UNLOAD: External Service Optical Low Speed Serial: Unload config to all ports");
            serviceUnLoadScenario.Combine(UnLoadInsertedPorts(node, Service));
            return serviceUnLoadScenario;
        }
    }
}
