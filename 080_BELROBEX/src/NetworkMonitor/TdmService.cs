/*
 * Monitors one TDM circuit-emulation service. Initialize reads the bundle number, TDM type and
 * hitless flag from the wizard data. For each member port it creates a bundle status row on the
 * port's card, subscribes to card and port changes, and pushes the current values through
 * OnPropertyChanged. OnPropertyChanged keeps the latest value per element address in dictionaries
 * and re-evaluates the matching alarm, so a condition on any one card or port keeps its alarm
 * raised. GetLocalAlarmSeverity merges those alarms with the connections' severities,
 * UpdateLocalAlarmSeverity turns the result into the connection-down and one-path-down alarms, and
 * PrepareForRemoval clears every alarm and deletes the status rows.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkMonitor {
   /// <summary>
   /// The nested enum holds the raw values of the packets-received column; OnPropertyChanged treats
   /// False (2) as packet loss.
   /// </summary>
   class E1IfmTdmopBundleEthRxPacketsReceived
   {
      public enum Values
      {
         True = 1,
         False = 2
      }
   }

   /// <summary>
   /// These empty classes serve only as names: typeof(...).Name gives the table and column
   /// identifiers used in requests and the strings compared with incoming PropertyName values, so
   /// renaming one changes the identifier sent to the device.
   /// </summary>
   public class E1IfmTdmopBundleEthRxFrameWithLInd
   {
   }

   public class E1IfmTdmopBundleEthRxFrameWithMInd
   {
   }

   public class E1IfmTdmopBundleEthRxFrameWithRInd
   {
   }

   public class E1IfmTdmopBundleStatusTable
   {
   }

   public class E1IfmTdmopBundleState
   {
   }

   /// <summary>
   /// Clock source values used by the clocking checks: RxClock is counted as a master and
   /// AdaptiveClockRecovery as a slave.
   /// </summary>
   public class E1IfmE1TxClockSource
   {
      public enum Values
      {
         E1IfmE1AdaptiveClockRecovery = 1,
         E1IfmE1RxClock = 2,
         E1IfmE1SystemClock = 3
      }
   }

   public class E1IfmTdmopCESoPBundleIdForClockRecovery
   {
   }

   [DebuggerDisplay("{this.ElementAddress} ({this.tdmServiceBundleId})")]
   public class TdmService : Service
   {
      #region Private Members

      /// <summary>
      /// Bundle number as text; it is the suffix matched against incoming row indexes and the
      /// second part of the status row id.
      /// </summary>
      private string tdmServiceBundleId;
      private TdmDefines.TdmType tdmType;
      private bool hitlessSwitchingEnabled;
      /// <summary>
      /// Set by GetLocalAlarmSeverity when hitless switching is on and exactly one connection is at
      /// Major; UpdateLocalAlarmSeverity reads it afterwards.
      /// </summary>
      private bool tunnelDown;

      /// <summary>
      /// Built anew on each call from the seven property-driven alarms; the connection-down and
      /// one-path-down alarms are left out because UpdateLocalAlarmSeverity sets them from the
      /// severity this list feeds into.
      /// </summary>
      private List<ServiceAlarmState> AlarmStates
      {
         get
         {
            return new List<ServiceAlarmState>
                   {
                      aisLofLosAlarmState,
                      raiAlarmState,
                      clockingAlarmState,
                      clockBundleAlarmState,
                      bundleStateAlarmState,
                      rbitAlarmState,
                      lossOfEthernetPacketsAlarmState
                   };
         }
      }

      /// <summary>
      /// Latest value per element address. Clock fields are keyed by port address and bundle fields
      /// by the address reported with the data, which is the card address for values read in
      /// Initialize. Entries are never removed, so an alarm stays raised until the offending
      /// address reports a clear value.
      /// </summary>
      private readonly Dictionary<Address, int> clockModes = new Dictionary<Address, int>();
      private readonly Dictionary<Address, uint> lBits = new Dictionary<Address, uint>();
      private readonly Dictionary<Address, uint> mBits = new Dictionary<Address, uint>();
      private readonly Dictionary<Address, uint> rBits = new Dictionary<Address, uint>();
      private readonly Dictionary<Address, int> lossOfEthernetPackets = new Dictionary<Address, int>();
      private readonly Dictionary<Address, int> bundleStates = new Dictionary<Address, int>();
      private readonly Dictionary<Address, uint> clockBundleId = new Dictionary<Address, uint>();

      private readonly ServiceClockingAlarm clockingAlarmState;
      private readonly ServiceClockBundleAlarm clockBundleAlarmState;
      private readonly ServiceAisAlarm aisLofLosAlarmState;
      private readonly ServiceRaiAlarm raiAlarmState;
      private readonly ServiceRbitAlarm rbitAlarmState;
      private readonly BundleStatusAlarm bundleStateAlarmState;
      private readonly ServiceLossOfEthernetPacketsAlarm lossOfEthernetPacketsAlarmState;
      private readonly ServiceConnectionDownAlarmState serviceConnectionDownAlarmState;
      private readonly HitlessSwitchingOnePathDown hitlessSwitchingOnePathDown; 
      #endregion

      public TdmService(Address address) : base(address)
      {
         clockingAlarmState = new ServiceClockingAlarm(this);
         clockBundleAlarmState = new ServiceClockBundleAlarm(this);
         aisLofLosAlarmState = new ServiceAisAlarm(this);
         raiAlarmState = new ServiceRaiAlarm(this);
         bundleStateAlarmState = new BundleStatusAlarm(this);
         rbitAlarmState = new ServiceRbitAlarm(this);
         lossOfEthernetPacketsAlarmState = new ServiceLossOfEthernetPacketsAlarm(this);
         serviceConnectionDownAlarmState = new ServiceConnectionDownAlarmState(this);
         hitlessSwitchingOnePathDown = new HitlessSwitchingOnePathDown(this);
      }
      #region Private Methods

      /// <summary>
      /// Reads the five bundle status columns of one row in a single request and replays each
      /// returned value through OnPropertyChanged under the card address, so initial values follow
      /// the same alarm path as later notifications.
      /// </summary>
      private void GetBundlePropertyData(INode node, Address cardAddress, string bundleRowId)
      {
         var cookie = new Cookie {IsAdmin = true, IsTrusted = true};
         var identifiers = new List<PropertyIdentifier>();

         identifiers.Add(new PropertyIdentifier(typeof(E1IfmTdmopBundleStatusTable).Name, typeof(E1IfmTdmopBundleEthRxFrameWithLInd).Name, bundleRowId));
         identifiers.Add(new PropertyIdentifier(typeof(E1IfmTdmopBundleStatusTable).Name, typeof(E1IfmTdmopBundleEthRxFrameWithMInd).Name, bundleRowId));
         identifiers.Add(new PropertyIdentifier(typeof(E1IfmTdmopBundleStatusTable).Name, typeof(E1IfmTdmopBundleEthRxFrameWithRInd).Name, bundleRowId));
         identifiers.Add(new PropertyIdentifier(typeof(E1IfmTdmopBundleStatusTable).Name, typeof(E1IfmTdmopBundleEthRxPacketsReceived).Name, bundleRowId));
         identifiers.Add(new PropertyIdentifier(typeof(E1IfmTdmopBundleStatusTable).Name, typeof(E1IfmTdmopBundleState).Name, bundleRowId));

         var properties = new List<PropertyData>();

         MethodResult result;

         foreach (var propertyData in node.ElementManager.GetPropertyValues(cardAddress, identifiers, Selection.Measured, cookie, out result))
         {
            OnPropertyChanged(cardAddress, propertyData, Selection.Measured);
         }
      } 
      #endregion

      #region Public Methods

      public override void Initialize(WCFWizardData wizardData, ServiceMonitoringData monitoringProperties)
      {
         base.Initialize(wizardData, monitoringProperties);

         var monitor = NetworkMonitor;

         var cookie = new Cookie {IsAdmin = true, IsTrusted = true};

         var wizard = new TdmWizardDataHandler(wizardData);
         // Stored as text because incoming data is matched to this bundle by the end of its row
         // index.
         tdmServiceBundleId = wizard.BundleNumber.ToString();
         tdmType = wizard.TdmType;
         hitlessSwitchingEnabled = wizard.HitlessSwitching;

         foreach (var selectedPort in wizard.SelectedPorts)
         {
            var result = MethodResult.OK;
            var cardAddress = selectedPort.ParentAddress;

            var node = monitor.GetElement<Node>(selectedPort.NodeAddress, ref result);
            monitor.GetElement<Card>(cardAddress, ref result);
            var port = monitor.GetElement<Port>(selectedPort, ref result);

            // Only ports that belong to this service get a status row, subscriptions and an
            // initial read.
            if (Ports.Contains(port))
            {
               // Row id is the card id and the bundle number, e.g. card 3 and bundle 12 give
               // "3.12"; UnsubscribeProperties rebuilds the same id to delete the row.
               var rowId = string.Format("{0}.{1}", cardAddress.Id, wizard.BundleNumber);

               // The row is created before the subscription and the initial read that refer to it.
               node.ElementManager.CreatePropertyTableRow(cardAddress, typeof(E1IfmTdmopBundleStatusTable).Name, rowId, Selection.Measured, cookie, out result);
               node.ElementManager.Subscribe(cardAddress, NotificationProfile.AllPropertyChanges, false, cookie, out result);
               GetBundlePropertyData(node, cardAddress, rowId);

               node.ElementManager.Subscribe(selectedPort, NotificationProfile.AllPropertyChanges, false, cookie, out result);

               // Clock source and clock-recovery bundle id are read once here and forwarded only
               // when the read succeeded; later changes come through the port subscription made
               // above.
               var clockData = node.ElementManager.GetPropertyValue(selectedPort, new PropertyIdentifier(typeof(E1IfmE1TxClockSource).Name), Selection.Measured, cookie, out result);
               if (result.Success)
               {
                  OnPropertyChanged(selectedPort, clockData, Selection.Measured);
               }

               var cesopData = node.ElementManager.GetPropertyValue(selectedPort, new PropertyIdentifier(typeof(E1IfmTdmopCESoPBundleIdForClockRecovery).Name), Selection.Measured, cookie, out result);
               if (result.Success)
               {
                  OnPropertyChanged(selectedPort, cesopData, Selection.Measured);
               }
            }
         }
      }

      /// <summary>
      /// Port-level and bundle-level data are handled independently: the first block runs only for
      /// addresses of this service's ports, the second only for rows of this bundle, so one call
      /// can update both.
      /// </summary>
      public override void OnPropertyChanged(Address address, PropertyData data, Selection selection)
      {
         var tracingLevel = TracingLevel.Debug;

         if (Ports.Any(port => Equals(port.ElementAddress, address)))
         {
            var calculateAlarms = false;
            if (data.PropertyName == typeof(E1IfmE1TxClockSource).Name)
            {
               clockModes[address] = (int)((GenericPropertyData<int>)data).Value;
               calculateAlarms = true;
            }

            if (data.PropertyName == typeof(E1IfmTdmopCESoPBundleIdForClockRecovery).Name)
            {
               clockBundleId[address] = ((GenericPropertyData<uint>)data).Value;
               calculateAlarms = true;
            }

            // Both clocking checks rerun whenever either port field changes, since the clock
            // bundle check reads both dictionaries.
            if (calculateAlarms)
            {
               RecalculateClockingAlarmState();
               CheckClockBundleAlarmState();
            }
         }

         // The row index must end with ".<bundle number>", so bundle "1" does not match "3.12".
         if (data.RowIndex.EndsWith("." + tdmServiceBundleId))
         {
            if (data.PropertyName == typeof(E1IfmTdmopBundleEthRxFrameWithLInd).Name)
            {
               lBits[address] = ((GenericPropertyData<uint>)data).Value;
               // Trigger is true while any address holds a nonzero count; e.g. {cardA: 0, cardB:
               // 5} keeps the alarm raised until cardB reports 0.
               var trigger = lBits.Any(pair => pair.Value != 0);
               Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "TdmService_{0} L-Bit alarm Trigger={1}",
                   new object[] { tdmServiceBundleId, trigger.ToString() });
               aisLofLosAlarmState.Trigger(trigger);
            }
            else if (data.PropertyName == typeof(E1IfmTdmopBundleEthRxFrameWithMInd).Name)
            {
               mBits[address] = ((GenericPropertyData<uint>)data).Value;
               var trigger = mBits.Any(pair => pair.Value != 0);
               Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "TdmService_{0} M-Bit alarm Trigger={1}",
                   new object[] { tdmServiceBundleId, trigger.ToString() });
               raiAlarmState.Trigger(trigger);
            }
            else if (data.PropertyName == typeof(E1IfmTdmopBundleEthRxFrameWithRInd).Name)
            {
               rBits[address] = ((GenericPropertyData<uint>)data).Value;
               var trigger = rBits.Any(pair => pair.Value != 0);
               Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "TdmService_{0} R-Bit alarm Trigger={1}",
                   new object[] { tdmServiceBundleId, trigger.ToString() });
               rbitAlarmState.Trigger(trigger);
            }
            else if (data.PropertyName == typeof(E1IfmTdmopBundleState).Name)
            {
               bundleStates[address] = ((GenericPropertyData<int>)data).Value;
               // Only a bundle state value of 1 counts as faulty.
               var trigger = bundleStates.Any(pair => pair.Value == 1);
               Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "TdmService_{0} BundleState alarm Trigger={1}",
                   new object[] { tdmServiceBundleId, trigger.ToString() });
               bundleStateAlarmState.Trigger(trigger);
            }
            else if (data.PropertyName == typeof(E1IfmTdmopBundleEthRxPacketsReceived).Name)
            {
               Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "TdmService_{0} Loss Of Ethernet Packet alarm");
               // Stores 1 when the column reports False (2) and 0 otherwise, so the alarm stays
               // raised while any address has stopped receiving packets.
               lossOfEthernetPackets[address] = ((GenericPropertyData<int>)data).Value
                       == (int)E1IfmTdmopBundleEthRxPacketsReceived.Values.False
                  ? 1
                  : 0;
               var trigger = lossOfEthernetPackets.Any(pair => pair.Value == 1);
               Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "TdmService_{0} Loss Of Ethernet Packet alarm Trigger={1} address={2}",
                   new object[] { tdmServiceBundleId, trigger.ToString(), address });
               lossOfEthernetPacketsAlarmState.Trigger(trigger);
            }
            else
            {
               Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "TdmService_{0} received unhandled event for {1}", tdmServiceBundleId, data.PropertyName);
            }
         }
      }

      /// <summary>
      /// Without hitless switching, the result is the highest of the seven local alarms and every
      /// connection. With it, connections are combined by their least severe value, never above
      /// Major. If exactly one connection is at Major, the result becomes Minor and tunnelDown is
      /// set. E.g. connections at Major and None give Minor with tunnelDown true, and two at Major
      /// give Major. With no connections, the start value Major stands. The local alarm maximum is
      /// then applied on top.
      /// </summary>
      public override AlarmSeverity GetLocalAlarmSeverity()
      {
         var localAlarmSeverity = AlarmStates.Max(state => state.State.Severity);

         var severity = AlarmSeverity.None;
         if (hitlessSwitchingEnabled)
         {
            severity = AlarmSeverity.Major;
            foreach (var connection in Connections)
            {
               severity = connection.GetLocalAlarmSeverity() < severity
                  ? connection.GetLocalAlarmSeverity()
                  : severity;
            }

            if (Connections.Count(x => x.GetLocalAlarmSeverity() == AlarmSeverity.Major) == 1)
            {
               tunnelDown = true;
               severity = AlarmSeverity.Minor;
            }
            else
            {
               tunnelDown = false;
            }

            severity = severity > localAlarmSeverity ? severity : localAlarmSeverity;

            return severity;
         }

         // The result is the highest of the local alarms and all connections.
         severity = localAlarmSeverity;
         foreach (var connection in Connections)
         {
            severity = connection.GetLocalAlarmSeverity() > severity
               ? connection.GetLocalAlarmSeverity()
               : severity;
         }

         return severity;
      }

      /// <summary>
      /// GetLocalAlarmSeverity must run first because it refreshes tunnelDown. Above Minor, the
      /// connection-down alarm is raised and one-path-down is cleared. At Minor or below,
      /// one-path-down follows tunnelDown, so this method never leaves both raised.
      /// </summary>
      public override void UpdateLocalAlarmSeverity()
      {
         var severity = GetLocalAlarmSeverity();
         if (severity > AlarmSeverity.Minor)
         {
            serviceConnectionDownAlarmState.Raise();
            hitlessSwitchingOnePathDown.Clear();
         }
         else
         {
            serviceConnectionDownAlarmState.Clear();
            if (tunnelDown)
            {
               hitlessSwitchingOnePathDown.Raise();
            }
            else
            {
               hitlessSwitchingOnePathDown.Clear();
            }
         }
      }

      /// <summary>
      /// Needs clock modes from at least two ports; with fewer it returns and leaves the alarm as
      /// it was. Satop alarms on more than one RxClock port. Cesop alarms on more than one RxClock
      /// or more than one AdaptiveClockRecovery port, and any other type clears the alarm. E.g. two
      /// Satop ports both on RxClock give master = 2 and raise it.
      /// </summary>
      private void RecalculateClockingAlarmState()
      {
         if (clockModes.Count < 2)
         {
            return;
         }

         var master = 0;
         var slave = 0;

         var trigger = false;
         foreach (var pair in clockModes)
         {
            if (pair.Value == (int)E1IfmE1TxClockSource.Values.E1IfmE1RxClock)
            {
               master++;
            }
            if (pair.Value == (int)E1IfmE1TxClockSource.Values.E1IfmE1AdaptiveClockRecovery)
            {
               slave++;
            }
         }

         if (tdmType == TdmDefines.TdmType.Satop )
         {
            if (master > 1)
            {
               trigger = true;
            }
         }
         else if (tdmType == TdmDefines.TdmType.Cesop)
         {
            if (master > 1 || slave > 1)
            {
               trigger = true;
            }
         }

         clockingAlarmState.Trigger(trigger);
      }

      /// <summary>
      /// Raises the alarm when any Satop port uses adaptive clock recovery with a clock-recovery
      /// bundle id of 0; both fields must be known for that port. Like the clocking check, it does
      /// nothing until two ports have reported a clock mode.
      /// </summary>
      private void CheckClockBundleAlarmState()
      {
         var triggerCount = 0;
         if (clockModes.Count < 2)
         {
            return;
         }
         foreach (var port in Ports)
         {
            var address = port.ElementAddress;
            if (clockModes.ContainsKey(address) &&
                clockBundleId.ContainsKey(address) &&
                clockModes[address] == (int)E1IfmE1TxClockSource.Values.E1IfmE1AdaptiveClockRecovery &&
                tdmType == TdmDefines.TdmType.Satop &&
                clockBundleId[address] == 0)
            {
               triggerCount++;
            }
         }
         clockBundleAlarmState.Trigger(triggerCount > 0);
      }

      /// <summary>
      /// Clears all nine alarms before the base removal, then deletes this bundle's status rows
      /// from each card.
      /// </summary>
      public override void PrepareForRemoval()
      {
         aisLofLosAlarmState.Clear();
         raiAlarmState.Clear();
         clockingAlarmState.Clear();
         bundleStateAlarmState.Clear();
         clockBundleAlarmState.Clear();
         rbitAlarmState.Clear();
         lossOfEthernetPacketsAlarmState.Clear();
         serviceConnectionDownAlarmState.Clear();
         hitlessSwitchingOnePathDown.Clear();
         base.PrepareForRemoval();

         UnsubscribeProperties();
      }

      private void UnsubscribeProperties()
      {
         var tracingLevel = TracingLevel.Debug;
         var cookie = new Cookie { IsAdmin = true, IsTrusted = true };
         foreach (var card in Cards)
         {
            MethodResult result;
            var node = card.Parent as Node;
            if (node == null)
            {
               return;
            }
            // Same card-id.bundle pattern as the row created in Initialize.
            var rowId = string.Format("{0}.{1}", card.Id, tdmServiceBundleId);
            node.ElementManager.DeletePropertyTableRow(card.ElementAddress, typeof(E1IfmTdmopBundleStatusTable).Name, rowId, Selection.Measured, cookie, out result);
            Logging.Write(KnownTracer.NetworkMonitor, tracingLevel, "{0} Unsubscribe row: {1}", new object[] { typeof(E1IfmTdmopBundleStatusTable).Name, rowId });
         }
      }

      #endregion

   }
}
