/*
 * Monitors a voice service for IP alarms on its FXS cards. Initialize and PrepareForRemoval first
 * drop every polling subscription held in ipAlarmStates. Initialize then subscribes each card
 * listed in the wizard data's card-to-instance map and keeps one VoiceCardStatus per card. A
 * property change from a card that parents one of the service's ports updates that card's status,
 * then the alarm is triggered from the state of all cards, and its severity is merged into the
 * service's local severity.
 */
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;
using BELROBEX.NetworkMonitor;


namespace BELROBEX.VoiceService.NetworkMonitor
{
    public class VoiceService : BELROBEX.NetworkMonitor.Service
    {
        private readonly VoiceServiceIpAlarm ipAlarm;
        /// <summary>
        /// Keyed by the polled card. The value keeps the instance id needed later to unsubscribe.
        /// </summary>
        private readonly ThreadsafeDictionary<IFxsCard, VoiceCardStatus> ipAlarmStates = new ThreadsafeDictionary<IFxsCard, VoiceCardStatus>();

        public VoiceService(Address address) : base(address)
        {
            ipAlarm = new VoiceServiceIpAlarm(this);
        }

        public override void Initialize(BELROBEX.WCFWizardData wizardData, BELROBEX.NetworkConfigurator.Service.ServiceMonitoringData monitoringProperties)
        {
            base.Initialize(wizardData, monitoringProperties);
            // Old subscriptions are dropped before new ones so a re-initialized service stops
            // polling cards it no longer lists. Clearing the alarm makes it reflect only the new
            // set of cards.
            UnsubscribeProperties();
            ipAlarm.Clear();
            SubscribeProperties(wizardData);
        }

        private void UnsubscribeProperties()
        {
            // The states are removed from the dictionary after unsubscribing, so cards from an
            // earlier setup keep no entries.
            foreach (var alarmState in ipAlarmStates)
            {
                alarmState.Key.UnsubscribePolling(alarmState.Value.InstandId);
            }
            ipAlarmStates.Clear();
        }

        private void SubscribeProperties(BELROBEX.WCFWizardData wizardData)
        {
            var wd = wizardData as VoiceServiceWizardData;
            IVoiceServiceWizardDataHandler handler = new VoiceServiceWizardDataHandler(wd);
            foreach (var serviceInstance in handler.CardServiceInstanceDictionary)
            {
                var result = MethodResult.OK;
                // A card address the monitor cannot resolve is skipped and gets neither a status
                // nor a subscription.
                var card = base.NetworkMonitor.GetElement<IFxsCard>(serviceInstance.Key, ref result);
                if (card == null)
                {
                    continue;
                }
                ipAlarmStates.AddIfNotExists(card, new VoiceCardStatus(serviceInstance.Value));
                card.SubscribeForPolling(serviceInstance.Value);
            }
        }

        public override void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {
            // Only changes on an element that is the parent of one of the service's ports are
            // handled.
            if (Ports.Any(port =>
            {
                var nmPort = (MonitoredNetworkElement)port;
                return object.Equals(nmPort.ElementAddress.ParentAddress, address);
            }))
            {
                var result = MethodResult.OK;
                var card = base.NetworkMonitor.GetElement<IFxsCard>(address, ref result);
                var newAlarmValue = card?.InterpretIpAddressProperty(data);
                VoiceCardStatus status;
                // Properties that give no IP alarm value, and cards that were not subscribed in
                // SubscribeProperties, leave the alarm state untouched.
                if (newAlarmValue != null && ipAlarmStates.TryGetValue(card, out status))
                {
                    status.IpAlarm = newAlarmValue.Value;
                    CheckIpAlarmState();
                }
            }
        }
        private void CheckIpAlarmState()
        {
            // Trigger receives true if at least one card reports an alarm, and false otherwise.
            var alarmActive = ipAlarmStates.Any(x => x.Value.HasAlarm);

            ipAlarm.Trigger(alarmActive);
        }

        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            // The result is whichever is higher: the base severity or the IP alarm's current
            // severity.
            return NetworkMonitorAlarmStateBase.FindHighestSeverity(base.GetLocalAlarmSeverity(),
                ipAlarm.State.Severity);
        }

        public override void PrepareForRemoval()
        {
            base.PrepareForRemoval();
            UnsubscribeProperties();
            ipAlarm.Clear();
        }
    }

    public class VoiceCardStatus
    {
        public bool IpAlarm { get; set; }
        public int InstandId { get; private set; }
        public bool HasAlarm
        {
            get
            {
                return IpAlarm;
            }
        }

        public VoiceCardStatus(int instandId)
        {
            InstandId = instandId;
        }
    }
}
