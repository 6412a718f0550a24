/*
 * Specializes the generic service wizard for circuit emulation (TDM) services. Wizard step 1 gets
 * a port finder that filters TDM ports. Later steps copy the wizard data onto the CircuitEmulation
 * being built and set or clear timeslots as ports go in or out. After connections are inserted,
 * the hitless switching secondary path is validated. Within SetInitialProperties, the timeslot
 * reset compares the service's current values with the new wizard data, so it must run before
 * those values are overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class TdmServiceWizard : ServiceWizard<ITdmServicePort, ITdmWizardDataHandler, CircuitEmulation>
    {
        public TdmServiceWizard(INetworkConfigurator owner) : base(owner) { }

        /// <summary>
        /// Gives the class name "TdmServiceWizard", taken from the type itself so it follows a
        /// rename.
        /// </summary>
        public static string WizardType
        {
            get { return typeof(TdmServiceWizard).Name; }
        }

        public override Type ServiceTypeHandler
        {
            get { return typeof(ServiceTypeTdm); }
        }

        public override ITdmWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new TdmWizardDataHandler(wizardData);
        }

        /// <summary>
        /// The base class resolves the handler for the current step first; only step 1 is replaced
        /// here, so every other step keeps the base handler.
        /// </summary>
        public override WizardStepHandler<ITdmWizardDataHandler, CircuitEmulation> FindHandler(ITdmWizardDataHandler wizardDataHandler)
        {
            var result = base.FindHandler(wizardDataHandler);
            int wizardStep = wizardDataHandler.WizardData.WizardStep;

            switch (wizardStep)
            {
                case 1:
                    result = new FindAvailableTdmPortsWizardHandler(Owner);
                    break;
            }

            // Handlers that don't implement the step interface, whether from the base or from step
            // 1, are returned without a back-reference to this wizard.
            var thisStep = result as IServiceWizardStep<ITdmWizardDataHandler, CircuitEmulation>;
            if (thisStep != null)
                thisStep.ServiceWizard = this;

            return result;
        }

        protected override void SetInitialProperties(CircuitEmulation created, ITdmWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.SetInitialProperties(created, wizardDataHandler, ref result);

            // Compares the service's old settings with the new wizard values. For example, a
            // serial service created with one baud rate and now requested with another clears the
            // timeslots on every inserted port. A change from CEP to SAToP does the same. No other
            // change of type triggers the clear.
            if (((created.TdmType == TdmDefines.TdmType.CEP) && (wizardDataHandler.TdmType == TdmDefines.TdmType.Satop))
                || ((created.TdmProtocol == TdmDefines.TdmProtocol.Serial) && (wizardDataHandler.Baudrate != created.Baudrate))
                || ((created.TdmProtocol == TdmDefines.TdmProtocol._10GCEPoXoCoMUX) && (wizardDataHandler.Baudrate != created.Baudrate)))
            {
                //If CEP doesn't supports RTP header-> Service type is changed to SAToP. 
                //Timeslots should be cleared, because all timeslots of CEP serice are automatically set to "used timeslots" and if checkboxt in dialog says, that all timeslots are used, an inconsistency can occur.
                //We don't know, which timeslots were user-selected and which ones are set automatically -> we simply clear all timeslots and select "Used timeslots will be determined automatically" checkbox in the GUI dialog.
                //Note: RS530 doesn't support 1544k timeslots -> as soon as serial type is changed, the timeslots must be cleared to prevent using non-supported timeslots in next steps of wizard.
                foreach (INCPort port in created.InsertedPorts)
                    created.ClearUsedTimeSlots(port, ref result);
            }

            // From here on the wizard values overwrite the service, so the comparison above would
            // no longer see any difference.
            created.TdmType = wizardDataHandler.TdmType;
            created.TdmProtocol = wizardDataHandler.TdmProtocol;
            created.DifferentialClocking = wizardDataHandler.DifferentialClocking;

            // xstream HitlessSwitching settings
            created.HitlessSwitching = wizardDataHandler.HitlessSwitching;
            created.NumberOfBuffersForHitlessSwitching = wizardDataHandler.NumberOfBuffersForHitlessSwitching;
            created.Overruled = wizardDataHandler.Overruled;
            created.HitlessSwitchingTimeout = wizardDataHandler.HitlessSwitchingTimeout;

            // SONET/SDH settings
            created.SinglePath = wizardDataHandler.SinglePath;
            created.InterruptAllowed = wizardDataHandler.InterruptAllowed;
            created.PllTrackingBuffer = wizardDataHandler.PllTrackingBuffer;

            //serial settings
            created.SerialSyncType = wizardDataHandler.SerialSyncType;
            created.SerialAsyncInterface = wizardDataHandler.SerialAsyncInterface;
            created.SerialSyncInterface = wizardDataHandler.SerialSyncInterface;
            created.Baudrate = wizardDataHandler.Baudrate;
            created.FullMode = wizardDataHandler.FullMode;

            //optical settings
            created.OpticalLowSpeedFm0Mode = wizardDataHandler.OpticalLowSpeedFm0Mode;
        }

        protected override void DoPostConnectionInsertionActions(CircuitEmulation created, ITdmWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.DoPostConnectionInsertionActions(created, wizardDataHandler, ref result);

            // With hitless switching on, steps 1, 3, 12 and 23 skip the check entirely. Step 15
            // only validates and then undoes its changes (enable false). Every other step
            // validates and keeps the secondary connection.
            if (wizardDataHandler.HitlessSwitching)
            {
                if ((wizardDataHandler.WizardData.WizardStep != 12) &&
                    (wizardDataHandler.WizardData.WizardStep != 15) &&
                    (wizardDataHandler.WizardData.WizardStep != 3) &&
                    (wizardDataHandler.WizardData.WizardStep != 1) &&
                    (wizardDataHandler.WizardData.WizardStep != 23))
                {
                    CheckAndEnableHitlessSwitching(created, wizardDataHandler, true, ref result);
                }
                else if (wizardDataHandler.WizardData.WizardStep == 15)
                {
                    CheckAndEnableHitlessSwitching(created, wizardDataHandler, false, ref result);
                }
            }
            else
            {
                // With hitless switching off, the secondary path is dropped, so no stale backup
                // connection stays on the service.
                created.SecondaryConnection = null;
            }

            // Copied on every call, whatever the hitless setting and step.
            created.HitlessChecksEnabled = wizardDataHandler.HitlessChecksEnabled;
        }
        
        /// <summary>
        /// SetPropertiesAfterPortInsertion is called after ports are inserted into the service
        /// </summary>
        public override void SetPropertiesAfterPortInsertion(CircuitEmulation created, ITdmWizardDataHandler wizardDataHandler, ServiceWizardStage stage, ref MethodResult result)
        {
            base.SetPropertiesAfterPortInsertion(created, wizardDataHandler, stage, ref result);

            // xstream settings
            created.SetNetworkJitter(wizardDataHandler.NetworkJitter, ref result);

            // Only the PathConversion stage asks for the frames-per-packet divider to be limited;
            // every other stage passes false.
            bool limitDevider = stage == ServiceWizardStage.PathConversion;
            created.SetNumberOfFramesPerPacket(wizardDataHandler.NumberOfFramesPerPacket, limitDevider, ref result);

            //check remaining number of buffers on card
            List<int> hitlessSwitchingBuffersPerCard = new List<int>();
            foreach (INCPort port in created.InsertedPorts)
            {
                // A null value means the wizard has no short-haul choice for this port yet. In
                // that case the service's current setting is written back into the wizard;
                // otherwise the wizard's choice is pushed into the service. Either way the two
                // agree afterwards.
                bool? isShortHaulLink = wizardDataHandler.IsShortHaulLink(port.Address);
                if (isShortHaulLink == null)
                {
                    wizardDataHandler.SetShortHaulLink(port.Address, created.IsShortHaulLink(port));
                }
                else
                {
                    created.SetShortHaulLink(port, isShortHaulLink.Value);    
                }
                
                // Ports without a parent card add no entry, so the buffer list is not
                // index-aligned with InsertedPorts in that case.
                var card = port.GetParent<Card>();
                if (card != null)
                {
                    // Sums the hitless switching buffers of every other TDM service on the card's
                    // ports; the service being built is excluded, so the wizard sees what the rest
                    // of the card already uses. Two inserted ports on one card give two entries
                    // with the same sum.
                    int bufCurrentService =
                        card.PortList.SelectMany(currentPort => currentPort.Services.OfType<ITdmService>())
                            .Where(service => service != created)
                            .Sum(tdmService => tdmService.NumberOfBuffersForHitlessSwitching);
                    hitlessSwitchingBuffersPerCard.Add(bufCurrentService);
                }
            }
            wizardDataHandler.UsedHitlessSwitchingBuffersPerCard = hitlessSwitchingBuffersPerCard;

            // The hitless parameters are checked only when hitless switching is requested, while
            // the jitter buffer check always runs.
            if (wizardDataHandler.HitlessSwitching)
            {
                created.CheckHitlessSwitchingParameters(ref result);
            }

            created.CheckJitterBufferSizeParameters(ref result);
        }

        /// <summary>
        /// Fills in a default delay difference only when none is set (zero) and both paths are
        /// Xtran connections with exactly one LSP each. Example: route counts 7 and 4 give a
        /// difference of 3, so the value becomes 250 + 10 × 3 = 280. The absolute value makes the
        /// order of the paths irrelevant.
        /// </summary>
        private void SetDefaultHitlessSwitchingPathDelayDifference(CircuitEmulation created)
        {
            if (created.HitlessSwitchingPathDelayDifference == 0)
            {
                var primaryConnection = created.PrimaryConnection as IXtranConnection;
                var secondaryConnection = created.SecondaryConnection as IXtranConnection;

                if ((primaryConnection != null) && (secondaryConnection != null) &&
                    (primaryConnection.LSPs.Count == 1) && (secondaryConnection.LSPs.Count == 1))
                {
                    int hopDifference = primaryConnection.LSPs[0].Route.Count -
                                        secondaryConnection.LSPs[0].Route.Count;

                    if (hopDifference < 0)
                        hopDifference = hopDifference * -1;

                    created.HitlessSwitchingPathDelayDifference = 250 +
                                                                  (10 * hopDifference);
                }
            }
        }

        /// <summary>
        /// Makes the wizard's chosen connection the secondary path, then records errors for a
        /// missing, identical or primary-less pair. With enableHitlessSettings false the call is a
        /// dry run: a connection it inserted is removed again and the delay difference is restored.
        /// </summary>
        private void CheckAndEnableHitlessSwitching(CircuitEmulation created, ITdmWizardDataHandler wizardDataHandler, bool enableHitlessSettings, ref MethodResult result)
        {
            // A null lookup skips the insertion part, so the checks below run against the
            // service's existing primary and secondary.
            var selectedConnectionForHitless = Owner.FindElement<IXtranConnection>(wizardDataHandler.UsedConnectionForHitlessSwitching);

            if (created == null)
                return;

            // only changed on service level
            created.HitlessSwitchingPathDelayDifference = wizardDataHandler.HitlessSwitchingPathDelayDifference;
            // Saves the wizard-supplied value before SetDefaultHitlessSwitchingPathDelayDifference
            // may replace a zero, so a dry run can put it back at the end.
            var hitlessSwitchingPathDelayDifference = created.HitlessSwitchingPathDelayDifference;
            bool connectionIsTemporaryInserted = false;

            if (selectedConnectionForHitless != null)
            {
                // inserte connection if it's not inserted in the service
                if (!created.ConnectionList.Contains(selectedConnectionForHitless))
                {
                    created.InsertConnection(selectedConnectionForHitless, ref result);

                    // Marked as temporary only after a successful insert, so the cleanup removes
                    // nothing this method didn't add.
                    if (result.Success)
                    {
                        connectionIsTemporaryInserted = true;
                        created.SecondaryConnection = selectedConnectionForHitless;
                    }
                }
                else if ((selectedConnectionForHitless != created.SecondaryConnection) && (created.ConnectionList.Count > 1))
                {
                    // set connection able to overwrite
                    created.SecondaryConnection = selectedConnectionForHitless;
                }

                SetDefaultHitlessSwitchingPathDelayDifference(created);
            }

            // further checks
            if (((created.PrimaryConnection != null) && (created.SecondaryConnection == null)) ||
                ((created.PrimaryConnection != null) && (created.SecondaryConnection != null) &&
                   (created.PrimaryConnection.Equals(created.SecondaryConnection))))
            {
                // A primary without a secondary is reported with the same error code as two
                // identical connections.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServicePrimaryAndSecondaryConnectionsAreIdentical));
            }

            if ((created.PrimaryConnection == null) && (created.SecondaryConnection != null))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServiceHitlessSwitchingWithoutPrimaryPath));
            }

            // Even distinct connections are rejected when their first LSPs are identical, since
            // the secondary would then not be a separate path.
            if ((created.PrimaryConnection != null) && (created.SecondaryConnection != null) &&
                (created.PrimaryConnection.LSPs.First().IsIdenticalTo(created.SecondaryConnection.LSPs.First())))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.circuitEmulationServicePrimaryAndSecondaryConnectionsAreIdentical));
            }

            //cleanup
            if (!enableHitlessSettings)
            {
                //remove temporary connection
                if (connectionIsTemporaryInserted)
                    created.RemoveConnection(selectedConnectionForHitless, ref result);

                // Restores the value saved before the default calculation, undoing any default
                // computed during the dry run.
                created.HitlessSwitchingPathDelayDifference = hitlessSwitchingPathDelayDifference;
            }
        }

        /// <summary>
        /// Serial and 10GCEPoXoCoMUX ports are marked for automatic timeslots before the base
        /// insertion and always take the user's selected timeslots. CEoXoX ports get timeslots 1
        /// and 2 and CEloXoX ports get timeslot 2, whatever was selected. Other protocols use the
        /// selection only for CEP. For example, a SAToP port on another protocol gets no timeslots
        /// set here.
        /// </summary>
        protected override void InsertPortIntoService(CircuitEmulation createdService, INCPort port, ITdmWizardDataHandler wizardData, ref MethodResult result)
        {
            bool specialAlignment = false;
            if ((wizardData.TdmProtocol == TdmDefines.TdmProtocol.Serial) || (wizardData.TdmProtocol == TdmDefines.TdmProtocol._10GCEPoXoCoMUX))
            {
                wizardData.MarkPortForAutoTimeslots(port.Address, true);
                specialAlignment = true;
            }

            base.InsertPortIntoService(createdService, port, wizardData, ref result);
            if (wizardData.TdmProtocol == TdmDefines.TdmProtocol.CEoXoX)
            {
                createdService.SetUsedTimeslots(port, new List<int> { 1, 2 }, ref result);
            }
            else if (wizardData.TdmProtocol == TdmDefines.TdmProtocol.CEloXoX)
            {
                createdService.SetUsedTimeslots(port, new List<int> { 2 }, ref result);
            }
            else
            {
                var allTimeslotsPerPort = wizardData.SelectedTimeslotsPerPort;
                // The ContainsKey guard leaves a port with no selection untouched instead of
                // failing on the lookup.
                if (allTimeslotsPerPort.ContainsKey(port.Address) &&
                    ((wizardData.TdmType == TdmDefines.TdmType.CEP) || specialAlignment))
                {
                    createdService.SetUsedTimeslots(port, allTimeslotsPerPort[port.Address], ref result);
                }
            }
        }

        /// <summary>
        /// Reverses InsertPortIntoService: it removes the automatic-timeslot mark and empties the
        /// port's used timeslots before the base class removes the port. The timeslots are reset
        /// only when the service has an entry for that port.
        /// </summary>
        protected override void RemovePortFromService(CircuitEmulation createdService, INCPort port, ITdmWizardDataHandler wizardData, ref MethodResult result)
        {
            if ((wizardData.TdmProtocol == TdmDefines.TdmProtocol.Serial) || (wizardData.TdmProtocol == TdmDefines.TdmProtocol._10GCEPoXoCoMUX))
            {
                wizardData.MarkPortForAutoTimeslots(port.Address, false);
            }

            if (createdService.UsedTimeslots.ContainsKey(port))
            {
                createdService.SetUsedTimeslots(port, new List<int>(), ref result);
            }

            base.RemovePortFromService(createdService, port, wizardData, ref result);
        }
    }
}
