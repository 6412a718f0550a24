/*
 * Network monitor protocol for a voice protocol app that keeps one registration state per FXS port
 * and raises a single aggregated registration alarm. Initialize drops the old polling
 * subscriptions and states, rebuilds the port list from the wizard data's port dictionary, and
 * then subscribes polling for each account in the monitoring data. OnPropertyChanged updates the
 * primary or redundant flag of a port's state and re-evaluates the alarm. The alarm is on while
 * any port's state has HasAlarm. PrepareForRemoval undoes the subscriptions and clears the alarm.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;

using BELROBEX.NetworkMonitor;

using BELROBEX.NetworkMonitor.Protocol;


using System;
using System.Linq;

namespace BELROBEX.VoiceProtocolApp.NetworkMonitor
{
	/// <summary>
	/// Voice Protocol APP
	/// </summary>
	public class VoiceProtocolApp : BELROBEX.NetworkMonitor.Protocol.Protocol
	{
		public VoiceProtocolApp(Address address)
			: base(address)
		{
			registrationAlarm = new VoiceProtocolAppRegistrationAlarm(this);
		}

		/// <summary>
		/// Intializes the Voice Protocol APP. This wipes all existing configuration and initializes it from the given data.
		/// </summary>
		/// <param name="wizardData"></param>
		/// <param name="monitoringProperties"></param>
		public override void Initialize(ProtocolWizardData wizardData, ProtocolMonitoringData monitoringProperties)
		{
			base.Initialize(wizardData, monitoringProperties);

			// This must run before the states are cleared, because it needs each stored
			// HasRedundancy flag to know whether redundant polling was also subscribed for that
			// port.
			UnsubscribeProperties();
			registrationAlarmStates.Clear();
			registrationAlarm.Clear();

			RemoveAllPorts();
			AddFxsPortsToProtocol(wizardData);


			SubscribeProperties(monitoringProperties);
		}


		private void UnsubscribeProperties()
		{
			foreach (var fxsPortAlarmState in registrationAlarmStates)
			{
				fxsPortAlarmState.Key.UnsubscribePolling(false);

				if (fxsPortAlarmState.Value.HasRedundancy)
					fxsPortAlarmState.Key.UnsubscribePolling(true);
			}
		}

		private void SubscribeProperties(ProtocolMonitoringData monitoringProperties)
		{
			var handler = new VoiceProtocolAppMonitoringDataHandler((VoiceProtocolAppMonitoringData)monitoringProperties);
			foreach (var account in handler.NonRedundantAccounts)
			{
				MethodResult subscriptionResult = MethodResult.OK;
				IFxsPort fxsPort = NetworkMonitor.GetElement<IFxsPort>(account.PortAddress, ref subscriptionResult);
				fxsPort.SubscribeForPolling(false);

				// The state returned by AddIfNotExists gets HasRedundancy false, and the redundant
				// loop below may later set it to true.
				registrationAlarmStates
					.AddIfNotExists(fxsPort, new LineAccountStatus())
					.HasRedundancy = false;
			}

			foreach (var account in handler.RedundantAccounts)
			{   
				// Single needs exactly one state whose port address matches, so a redundant
				// account's port must already have gained a state from a non-redundant account in
				// the loop above, or this call throws.
				var fxsPortAlarmState =
					registrationAlarmStates.Single(
						kvp => kvp.Key.ElementAddress.Equals(account.PortAddress));
				fxsPortAlarmState.Value.HasRedundancy = true;
				fxsPortAlarmState.Key.SubscribeForPolling(true);
			}
		}

		private void AddFxsPortsToProtocol(ProtocolWizardData wizardData)
		{
			VoiceProtocolAppWizardDataHandler handler = new VoiceProtocolAppWizardDataHandler((VoiceProtocolAppWizardData)wizardData);

			foreach (var portProperties in handler.FxsPortPropertiesDictionary)
			{
				MethodResult result = MethodResult.OK;
				Port port = NetworkMonitor.GetElement<Port>(portProperties.Key, ref result);

				AddPort(port);
			}
		}

		#region Registration alarm handling

		readonly VoiceProtocolAppRegistrationAlarm registrationAlarm;

		readonly ThreadsafeDictionary<IFxsPort, LineAccountStatus> registrationAlarmStates = new ThreadsafeDictionary<IFxsPort, LineAccountStatus>();


		public override void OnPropertyChanged(Address address, PropertyData data, Selection selection)
		{
			// The changed address must be the parent of one of this protocol's port elements; that
			// parent is then looked up as the FXS port.
			if (Ports.Any(port => Equals(port.ElementAddress.ParentAddress, address)))
			{
				MethodResult result = MethodResult.OK;

				IFxsPort fxsPort = NetworkMonitor.GetElement<IFxsPort>(address, ref result);

				// A null result leaves all states unchanged.
				bool? alarmState = fxsPort?.InterpretRegistrationProperty(data);

				if (alarmState != null)
				{
					LineAccountStatus fxsPortAlarmState;
					// The last dot-separated part of RowIndex is read as the account number, and 9
					// or above counts as redundant, matching the split in the monitoring data
					// handler; for example, a RowIndex ending in ".10" updates
					// RedundantRegistrationAlarm.
					bool isRedundantAlarm = int.Parse(data.RowIndex.Split('.').Last()) >= 9;

					// Ports that got no state in SubscribeProperties are ignored.
					if (registrationAlarmStates.TryGetValue(fxsPort, out fxsPortAlarmState))
					{
						if (isRedundantAlarm)
						{
							fxsPortAlarmState.RedundantRegistrationAlarm = alarmState.Value;
						}
						else
						{
							fxsPortAlarmState.RegistrationAlarm = alarmState.Value;
						}

						CheckRegistrationAlarmState();
					}
				}
			}
		}

		private void CheckRegistrationAlarmState()
		{
			// One alarm covers the whole protocol: it is triggered while at least one port is in
			// alarm and released once none is.
			var alarm = registrationAlarmStates.Any(x => x.Value.HasAlarm);
			registrationAlarm.Trigger(alarm);
		}

		/// <summary>
		/// Gets the highest severity of all alarm states in the protocol.
		/// </summary>
		/// <returns>highest severity of alarms</returns>
		public override AlarmSeverity GetLocalAlarmSeverity()
		{
			// The registration alarm's severity is added to the base protocol's local severity,
			// and the higher of the two is reported.
			return NetworkMonitorAlarmStateBase.FindHighestSeverity(
				base.GetLocalAlarmSeverity(),
				registrationAlarm.State.Severity
				);
		}

		#endregion

		#region BelrobexObservable

		public override void PrepareForRemoval()
		{
			UnsubscribeProperties();
			registrationAlarm.Clear();
		}

		public override void CheckRemoval(ref MethodResult result)
		{
		}

		#endregion
	}

	public class LineAccountStatus
	{
		public bool RegistrationAlarm { get; set; }
		public bool? RedundantRegistrationAlarm { get; set; }
		public bool HasRedundancy { get; set; }

		/// <summary>
		/// While RedundantRegistrationAlarm is null only the primary flag counts; otherwise both
		/// flags must be set for an alarm. For example, true with null gives an alarm, and true
		/// with false gives none.
		/// </summary>
		public bool HasAlarm => RegistrationAlarm && (RedundantRegistrationAlarm ?? true);
	}
}
