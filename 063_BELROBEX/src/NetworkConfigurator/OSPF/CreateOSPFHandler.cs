/*
 * Validates the OSPF wizard's settings and then either creates a new OSPF protocol or updates the
 * one being modified. It first runs the data handler's own validation. It then compares the new
 * settings with every other OSPF protocol in the network configurator: it checks interface counts
 * per VRF against the limit set by the VRF's owner, and it looks for inter-area ranges or external
 * summary addresses already used in the same VRF. All errors are collected in result before
 * anything changes. Only while result is still successful does it copy the wizard values onto the
 * protocol, write the protocol's address back, register it as changed and run the post-creation or
 * post-modification actions.
 */
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    public class CreateOSPFHandler : OSPFWizardStepHandler
    {
        public CreateOSPFHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IOSPFDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            if (!wizardDataHandler.IsValid(ref result))
            {
                return;
            }

            // Excludes the protocol named by CreatedProtocol, so a protocol being modified is not
            // compared with itself. The query is deferred, so each loop below enumerates
            // ProtocolList again.
            var allOSPFProtocols = NetworkConfigurator.ProtocolList.OfType<OSPF>().Where(p => !p.Address.Equals(wizardDataHandler.CreatedProtocol));
            //each and every modified instance should pass this validation
            foreach (var vrfAddress in wizardDataHandler.SelectedInterfaces.Select(i => i.Key.VRFAddress).Distinct())
            {
                // Precondition: the element that owns each selected VRF must implement
                // IOspfEnabledElement, because the property is read straight from the result of
                // the "as" cast.
                var maxNumberOSPFInterfacesPerVRF = (NetworkConfigurator.FindElement<VirtualRouter>(vrfAddress).LoadOwner as IOspfEnabledElement).MaxNumberOSPFInterfacesPerVRF;
                // Example: other OSPF protocols use 3 interfaces in this VRF, the wizard selects
                // 2, and the limit is 4. Then 3 + 2 = 5 > 4, so an error is added. A total equal
                // to the limit passes.
                if (allOSPFProtocols.SelectMany(o => o.SelectedInterfaces.Where(i => i.Key.VRFAddress.Equals(vrfAddress))).Count() + wizardDataHandler.SelectedInterfaces.Count(i => i.Key.VRFAddress.Equals(vrfAddress))  > maxNumberOSPFInterfacesPerVRF)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFMaxNumberOfInterfacesPerVRF, vrfAddress, maxNumberOSPFInterfacesPerVRF));
                }
            }

            // Each inter-area range of each selected VRF must not already appear in the same VRF
            // of another OSPF protocol.
            foreach (var newProtocolVrfDetail in wizardDataHandler.SelectedVRFs)
            {
                foreach (var range in newProtocolVrfDetail.Value.Range)
                {
                    foreach (var existingOSPFProtocol in allOSPFProtocols)
                    {
                        foreach (var vrfDetail in existingOSPFProtocol.SelectedVRFs.Values)
                        {
                            if (vrfDetail.VrfAddress.Equals(newProtocolVrfDetail.Key) && vrfDetail.Range.Contains(range))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.summarizeInterAreaRouteAlreadyUsed, range, existingOSPFProtocol.Name, vrfDetail.VrfAddress.Name));
                                // This break only leaves the loop over one protocol's VRF details.
                                // Each conflicting protocol therefore still adds its own error for
                                // the same range.
                                break;
                            }
                        }
                    }
                }
            }

            // Same conflict check as above, applied to external summary addresses instead of
            // inter-area ranges.
            foreach (var newProtocolVrfDetail in wizardDataHandler.SelectedVRFs)
            {
                foreach (var summaryNetAddress in newProtocolVrfDetail.Value.SummaryAddress)
                {
                    foreach (var existingOSPFProtocol in allOSPFProtocols)
                    {
                        foreach (var vrfDetail in existingOSPFProtocol.SelectedVRFs.Values)
                        {
                            if (vrfDetail.VrfAddress.Equals(newProtocolVrfDetail.Key) && vrfDetail.SummaryAddress.Contains(summaryNetAddress))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.summarizeExternalRouteAlreadyUsed, summaryNetAddress, existingOSPFProtocol.Name, vrfDetail.VrfAddress.Name));
                                break;
                            }
                        }
                    }
                }
            }

            // Any error from validation or the conflict checks stops here, before a protocol is
            // created or looked up, so nothing is changed.
            if (!result.Success)
            {
                return;
            }
            if (!wizardDataHandler.IsModifying)
            {
                // Creating the OSPF can report errors through result, which is why result is
                // checked again before the protocol is used.
                Protocol = InitializeOSPFOSPF(wizardDataHandler, ref result);
            }
            else
            {
                Protocol = FindElement<IOSPF>(wizardDataHandler.CreatedProtocol);
            }
            if (result.Success)
            {
                // CreationMode is true only for a newly created protocol.
                Protocol.CreationMode = !wizardDataHandler.IsModifying;
                Protocol.AreaNo = wizardDataHandler.AreaNo;
                Protocol.AreaSummarize = wizardDataHandler.AreaSummarize;
                Protocol.AutonomousSystem = wizardDataHandler.AutonomousSystem;
                Protocol.Rfc1583Compatible = wizardDataHandler.RFC1583Compatible;
                Protocol.LoadSelectedVRFs(wizardDataHandler.SelectedVRFs);
                Protocol.LoadSelectedInterfaces(wizardDataHandler.SelectedInterfaces);

                // Writing the address back lets later steps find this protocol, and lets the
                // exclusion filter at the top skip it if this step runs again.
                wizardDataHandler.CreatedProtocol = Protocol.Address;
                AddChangedElement(Protocol);

                if (wizardDataHandler.IsModifying)
                {
                    Protocol.DoPostModificationActions(cookie, ref result);
                }
                else
                {
                    Protocol.DoPostCreationActions(cookie, ref result);
                }
            }
        }
    }
}
