/*
 * Holds the settings a TDM service wizard collects and keeps related settings consistent with each
 * other. Scalar settings live in the WizardData property bag under string keys, each with a
 * default for when the key is unset. Per-port lists (timeslots, port protocols, auto-timeslot
 * ports) live on the typed TdmWizardData and are exposed as dictionaries that are rebuilt on every
 * read. Changing the TDM type, protocol or a serial setting resets the port and timeslot
 * selections. Packetisation setters clear QoS settings unless they are reached through the
 * Internal* methods. Auto timeslots are recomputed whenever the selected ports, the auto-port
 * marks or the auto-slot count change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using static BELROBEX.NetworkConfigurator.Service.TdmDefines;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
	public class TdmWizardDataHandler : ServiceWizardDataHandler, ITdmWizardDataHandler
	{
		/// <summary>
		/// Overruled flag for HitLessSwitchingTimeout
		/// </summary>
		private bool overruled;
		/// <summary>
		/// Gets or sets the overruled flag for the HitLessSwitchingTimeout.
		/// </summary>
		public bool Overruled { get { return overruled; }
			set { overruled = value; } }

		#region Constructors

		public TdmWizardDataHandler() : base()
		{
			// CreateWizardDataForType is overridden below to return a TdmWizardData, so
			// TheWizardData is non-null for handlers built with this constructor.
			WizardData = CreateWizardDataForType(TdmServiceWizard.WizardType);
		}

		/// <summary>
		/// The passed data is handed to the base unchanged. If it is not a TdmWizardData,
		/// TheWizardData is null and the typed list properties throw on access.
		/// </summary>
		public TdmWizardDataHandler(WCFWizardData data) : base(data)
		{
		}

		public override WCFWizardData CreateWizardDataForType(string type)
		{
			return new TdmWizardData(type);
		}

		public static TdmWizardData CreateWizardData()
		{
			return new TdmWizardData(TdmServiceWizard.WizardType);
		}

		public override void LoadWizardData(WCFWizardData wizardData)
		{
			base.LoadWizardData(wizardData);

			// Only TdmWizardData carries these five typed lists. They are copied through the
			// private setters into this handler's own TdmWizardData; any other data type skips the
			// copy.
			if (wizardData is TdmWizardData tdmWizardData)
			{
				AvailableTimeslots = tdmWizardData.AvailableTimeslots;
				SelectedTimeslots = tdmWizardData.SelectedTimeslots;
				AutoTimeslotPorts = tdmWizardData.AutoTimeslotPorts;
				PortProtocol = tdmWizardData.PortProtocol;
				UsedHitlessSwitchingBuffersPerCard = tdmWizardData.UsedHitlessSwitchingBuffersPerCard;
			}
		}

		/// <summary>
		/// The `as` cast gives null for any other WizardData type, and every typed property
		/// dereferences the result.
		/// </summary>
		private TdmWizardData TheWizardData { get { return WizardData as TdmWizardData; } }

		#endregion // Constructors

		#region Private methods

		/// <summary>
		/// Each setter is passed false, so the QoS settings survive, unlike the public property
		/// setters, which clear them.
		/// </summary>
		public void InternalSetPacketisationParameters(int nrFramesPerPacket, int networkJitter, int pllTrackingBuffer)
		{
			SetNumFramesPerPacket(nrFramesPerPacket, false);
			SetNetworkJitter(networkJitter, false);
			SetPllTrackingBuffer(pllTrackingBuffer, false);
		}

		/// <summary>
		/// As above, QoS is kept. SetHitlessSwitchingTimeout also sets Overruled to true for any
		/// non-zero timeout.
		/// </summary>
		public void InternalSetPacketisationParametersForHitlessSwitching(int hsPathDelayDiff, int hsTimeout, int hsNumBuffers)
		{
			SetHitlessSwitchingPathDelayDifference(hsPathDelayDiff, false);
			SetHitlessSwitchingTimeout(hsTimeout, false);
			SetNumberOfBuffersForHitlessSwitching(hsNumBuffers, false);
		}

		#endregion // Private methods

		#region Properties

		public TdmType TdmType
		{
			// An unset key reads as SAToP.
			get { return (TdmType)WizardData.GetProperty<int>("TdmType", (int)TdmType.Satop); }
			set
			{
				// The new type must be written before ResetPorts runs, because ResetPorts reads
				// TdmType to choose the default PLL tracking buffer.
				if (TdmType != value)
				{
					SetTdmTypeWithoutChecks(value);
					ResetPorts();
				}
			}
		}

		/// <summary>
		/// Writes the type without calling ResetPorts, so the existing port, timeslot and protocol
		/// selections are kept.
		/// </summary>
		public void SetTdmTypeWithoutChecks(TdmType newType)
		{
			WizardData.SetProperty("TdmType", (int)newType);
		}

		public TdmProtocol TdmProtocol
		{
			// An unset key reads as whichever TdmProtocol member has the value 0.
			get { return (TdmProtocol)WizardData.GetProperty<int>("TdmProtocol", 0); }
			set
			{
				if (TdmProtocol != value)
				{
					SetTdmProtocolWithoutChecks(value);
					ResetPorts();
				}
			}
		}

		public void SetTdmProtocolWithoutChecks(TdmProtocol newType)
		{
			WizardData.SetProperty("TdmProtocol", (int)newType);
		}

		/// <summary>
		/// PortProtocolPerPort returns a fresh dictionary built from the stored list, so the edit
		/// takes effect only when it is assigned back. That assignment rebuilds the whole list.
		/// </summary>
		public void SetPortProtocol(Address portAddress, TdmProtocol tdmProtocol)
		{
			var portProtocolPerPort = PortProtocolPerPort;
			if (!portProtocolPerPort.ContainsKey(portAddress))
			{
				portProtocolPerPort.Add(portAddress, tdmProtocol);
			}
			else
			{
				portProtocolPerPort[portAddress] = tdmProtocol;
			}
			PortProtocolPerPort = portProtocolPerPort;
		}

		public OpticalLowSpeedSerialDefines.OLSFm0Mode OpticalLowSpeedFm0Mode
		{
			get { return (OpticalLowSpeedSerialDefines.OLSFm0Mode)WizardData.GetProperty("OpticalLowSpeedFm0Mode", (int)OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled); }
			set
			{
				// Unlike the serial and TDM settings, a change here leaves ports and timeslots
				// untouched.
				if (OpticalLowSpeedFm0Mode != value)
				{
					OpticalLowSpeedFm0ModeWithoutChecks(value);
				}
			}
		}

		public void OpticalLowSpeedFm0ModeWithoutChecks(OpticalLowSpeedSerialDefines.OLSFm0Mode newType)
		{
			WizardData.SetProperty("OpticalLowSpeedFm0Mode", (int)newType);
		}

		public SerialSyncType SerialSyncType
		{
			get { return (SerialSyncType)WizardData.GetProperty<int>("SerialSyncType", (int)SerialSyncType.V11); }
			set
			{
				// A change of sync type also changes how SetBaudRate derives the auto-timeslot
				// count, and it resets ports.
				if (SerialSyncType != value)
				{
					SetSerialSyncTypeWithoutChecks(value);
					ResetPorts();
				}
			}
		}

		public void SetSerialSyncTypeWithoutChecks(SerialSyncType newType)
		{
			WizardData.SetProperty("SerialSyncType", (int)newType);
		}

		public SerialAsyncInterface SerialAsyncInterface
		{
			get { return (SerialAsyncInterface)WizardData.GetProperty<int>("SerialAsyncInterface", (int)SerialAsyncInterface.Loopback); }
			set
			{
				if (SerialAsyncInterface != value)
				{
					SetSerialAsyncInterfaceWithoutChecks(value);
					ResetPorts();
				}
			}
		}

		public void SetSerialAsyncInterfaceWithoutChecks(SerialAsyncInterface newType)
		{
			WizardData.SetProperty("SerialAsyncInterface", (int)newType);
		}

		public SerialSyncInterface SerialSyncInterface
		{
			get { return (SerialSyncInterface)WizardData.GetProperty<int>("SerialSyncInterface", (int)SerialSyncInterface.X21); }
			set
			{
				if (SerialSyncInterface != value)
				{
					SetSerialSyncInterfaceWithoutChecks(value);
					ResetPorts();
				}
			}
		}

		public void SetSerialSyncInterfaceWithoutChecks(SerialSyncInterface newType)
		{
			WizardData.SetProperty("SerialSyncInterface", (int)newType);
		}

		/// <summary>
		/// The public setter clears QoS settings. InternalSetBaudRate keeps them.
		/// </summary>
		public virtual int Baudrate
		{
			get { return WizardData.GetProperty<int>("Baudrate", 0); }
			set { SetBaudRate(value, true); }
		}

		private void SetBaudRate(int value, bool clearQos)
		{
			// An equal value is a no-op, so neither the auto-timeslot count nor QoS is touched.
			if (value != Baudrate)
			{
				WizardData.SetProperty("Baudrate", value);

                // Nx64k gets one more auto timeslot than the other protocols.
                var extraTimeslot = (TdmProtocol == TdmProtocol.Nx64k) ? 1 : 0;

                // V11 example: 64000 baud gives 64000*6.6666/64000 = 6.6666, which truncates to 6;
                // adding 1 gives 7, or 8 with Nx64k. The other branch uses integer division:
                // 128000 gives 2 and 100000 gives 1, plus any extra slot. Assigning
                // NumberOfAutoTimeSlots triggers UpdateAutoTimeslots.
                if (SerialSyncType == SerialSyncType.V11)
                {
                    // Add extra timeslot to be used for cesop line coding. The timeslot will be part of the bundle
                    NumberOfAutoTimeSlots = ((int)Math.Truncate(value * 6.6666 / 64000d)) + 1 + extraTimeslot;
                }
                else
                {
                    // Add extra timeslot to be used for cesop line coding. The timeslot will be part of the bundle
                    NumberOfAutoTimeSlots = ((int)(Baudrate / 64000) + extraTimeslot);
                }

				if (clearQos)
				{
					ClearAllQosSettings();
				}
			}
		}

		public void InternalSetBaudRate(int value)
		{
			SetBaudRate(value, false);
		}

		public bool FullMode
		{
			get { return WizardData.GetProperty("FullMode", false); }
			set
			{
				if (value != FullMode)
				{
					WizardData.SetProperty("FullMode", value);
				}
			}
		}

		/// <summary>
		/// The base calls clear the available and selected ports. Selected timeslots and port
		/// protocols are replaced with empty lists, while AvailableTimeslots and AutoTimeslotPorts
		/// are not touched. The PLL buffer goes through its public setter, so QoS settings are
		/// cleared as well.
		/// </summary>
		private void ResetPorts()
		{
			ClearAvailablePorts();
			ClearSelectedPorts();
			SelectedTimeslots = new List<TdmTimeslotData>();
			PortProtocol = new List<TdmPortProtocolData>();
			PllTrackingBuffer = TdmType == TdmType.Satop ? CircuitEmulation.DEFAULT_PLL_TRACKING_BUFFER_SATOP : CircuitEmulation.DEFAULT_PLL_TRACKING_BUFFER_CESOP;
		}

		/// <summary>
		/// DifferentialClocking and ServiceCardTypes are stored on the typed data, not in the
		/// property bag.
		/// </summary>
		public bool DifferentialClocking
		{
			get { return TheWizardData.DifferentialClocking; }
			set { TheWizardData.DifferentialClocking = value; }
		}

		public bool HitlessSwitching
		{
			get { return WizardData.GetProperty("HitlessSwitching", false); }
			set
			{
				if (HitlessSwitching != value)
				{
					// This must be computed before the write, because afterwards HitlessSwitching
					// already returns the new value.
					bool switchingDisabled = HitlessSwitching && !value;

					WizardData.SetProperty("HitlessSwitching", value);

					// Setting the secondary connection to null goes through the override below,
					// which also resets the path delay difference to 0.
					if (switchingDisabled && UsedConnectionForHitlessSwitching != null)
					{
						SelectedConnections.Remove(UsedConnectionForHitlessSwitching);
						UsedConnectionForHitlessSwitching = null;
					}
				}
			}
		}

		public bool AboveMinJitterBufferSize
		{
			get
			{
				return WizardData.GetProperty<bool>("AboveMinJitterBufferSize", false);
			}
			set
			{
				WizardData.SetProperty("AboveMinJitterBufferSize", value);
			}
		}

		public ServiceCardTypes ServiceCardTypes
		{
			get { return TheWizardData.ServiceCardTypes; }
			set { TheWizardData.ServiceCardTypes = value; }
		}

		public bool SinglePath
		{
			get { return WizardData.GetProperty("SinglePath", false); }
			set { WizardData.SetProperty("SinglePath", value); }
		}

		public bool InterruptAllowed
		{
			get { return WizardData.GetProperty("InterruptAllowed", false); }
			set { WizardData.SetProperty("InterruptAllowed", value); }
		}

		public override Address UsedConnectionForHitlessSwitching
		{
			get { return base.UsedConnectionForHitlessSwitching; }
			set
			{
				// The override's PDD reset is passed clearQos false, so changing connections keeps
				// the QoS settings.
				base.UsedConnectionForHitlessSwitching = value;
				// Reset the HS PDD. Whether it is auto or manual, we reinitialize the value when switching connections.
				SetHitlessSwitchingPathDelayDifference(0, false);
			}
		}

		public override void AddSelectedConnection(Address connectionAddress)
		{
			base.AddSelectedConnection(connectionAddress);
			// Reset the HS PDD. Whether it is auto or manual, we reinitialize the value when switching connections.
			SetHitlessSwitchingPathDelayDifference(0, false);
		}

		public void EnableHitlessSwitching(Address secondaryConnection)
		{
			// Writes the flag directly, bypassing the HitlessSwitching setter and its removal
			// logic, then assigns the connection. That assignment resets the PDD.
			WizardData.SetProperty("HitlessSwitching", true);
			UsedConnectionForHitlessSwitching = secondaryConnection;
		}

		public int UsedVlanId
		{
			// -1 marks an unset VLAN ID for both the main and the hitless-switching path.
			get { return WizardData.GetProperty("UsedVlanId", -1); }
			set { WizardData.SetProperty("UsedVlanId", value); }
		}

		public int UsedVlanIdForHitlessSwitching
		{
			get { return WizardData.GetProperty("UsedVlanIdForHitlessSwitching", -1); }
			set { WizardData.SetProperty("UsedVlanIdForHitlessSwitching", value); }
		}

		public int NumberOfFramesPerPacket
		{
			get { return WizardData.GetProperty("NumberOfFramesPerPacket", CircuitEmulation.DEFAULT_NUMBER_OF_FRAMES_PER_PACKET); }
			// Unlike Baudrate, the packetisation setters have no equality check: every assignment
			// writes the value and clears QoS.
			set { SetNumFramesPerPacket(value, true); }
		}

		private void SetNumFramesPerPacket(int value, bool clearQos)
		{
			WizardData.SetProperty("NumberOfFramesPerPacket", value);
			if (clearQos)
			{
				ClearAllQosSettings();
			}
		}

		public int NetworkJitter
		{
			get { return WizardData.GetProperty("NetworkJitter", CircuitEmulation.DEFAULT_NETWORK_JITTER); }
			set { SetNetworkJitter(value, true); }
		}

		private void SetNetworkJitter(int value, bool clearQos)
		{
			WizardData.SetProperty("NetworkJitter", value);
			if (clearQos)
			{
				ClearAllQosSettings();
			}
		}

		public int PllTrackingBuffer
		{
			get { return WizardData.GetProperty("PllTrackingBuffer", CircuitEmulation.DEFAULT_PLL_TRACKING_BUFFER_SATOP); }
			set { SetPllTrackingBuffer(value, true); }
		}

		private void SetPllTrackingBuffer(int value, bool clearQos)
		{
			WizardData.SetProperty("PllTrackingBuffer", value);
			if (clearQos)
			{
				ClearAllQosSettings();
			}
		}

		public bool? IsShortHaulLink(Address port)
		{
			// If several entries share the port, the first wins. With no entry, FirstOrDefault
			// yields the default of ShortHaulLink's type.
			return SelectedTimeslots
                .Where(slot => slot.PortAddress.Equals(port))
                .Select(selectedTimeslot => selectedTimeslot.ShortHaulLink)
                .FirstOrDefault();
		}

		public void SetShortHaulLink(Address port, bool newValue)
		{
			// GetPortData adds an empty entry for a port that has none, so setting the flag also
			// creates a timeslot record for that port. The list is then assigned back through the
			// setter.
			GetPortData(port, out var tsData).ShortHaulLink = newValue;
			SelectedTimeslots = tsData;
		}

		private TdmTimeslotData GetPortData(Address port, out List<TdmTimeslotData> tsData)
		{
			tsData = SelectedTimeslots;
			TdmTimeslotData slotToModify = tsData.FirstOrDefault(selectedTimeslot => selectedTimeslot.PortAddress.Equals(port));
			if (slotToModify == null)
			{
				slotToModify = new TdmTimeslotData(port, new List<int>());
				tsData.Add(slotToModify);
			}
			return slotToModify;
		}

		public int HitlessSwitchingPathDelayDifference
		{
			get { return WizardData.GetProperty("HitlessSwitchingPathDelayDifference", 0); }
			set { SetHitlessSwitchingPathDelayDifference(value, true); }
		}

		private void SetHitlessSwitchingPathDelayDifference(int value, bool clearQos)
		{
			WizardData.SetProperty("HitlessSwitchingPathDelayDifference", value);
			if (clearQos)
			{
				ClearAllQosSettings();
			}
		}

		private List<TdmTimeslotData> AvailableTimeslots
		{
			get { return TheWizardData.AvailableTimeslots; }
			set { TheWizardData.AvailableTimeslots = value; }
		}

		private List<TdmTimeslotData> SelectedTimeslots
		{
			get { return TheWizardData.SelectedTimeslots; }
			set { TheWizardData.SelectedTimeslots = value; }
		}

		/// <summary>
		/// Merges the dictionary into the list in place. Example: list {A:"1,2", B:"5"} and
		/// dictionary {A:[3], C:[7]} give A updated to "3", C added and B removed. SingleOrDefault
		/// throws if two entries share a port. Removal runs as a second pass over a separate list,
		/// because removing from a List while enumerating it throws.
		/// </summary>
		private void UpdateTimeslotDataCollection(List<TdmTimeslotData> timeslotDataCollection, Dictionary<Address, List<int>> timeslotsPerPort)
		{
			foreach (var keyValuePair in timeslotsPerPort)
			{
				TdmTimeslotData timeslotData = timeslotDataCollection.SingleOrDefault(ts => ts.PortAddress.Equals(keyValuePair.Key));
				if (timeslotData == null)
				{
					timeslotDataCollection.Add(new TdmTimeslotData(keyValuePair.Key, keyValuePair.Value));
				}
				else
				{
					timeslotData.Timeslots = keyValuePair.Value.ToCommaSeparatedString();
				}
			}

			var itemsToRemove = new List<TdmTimeslotData>();
			foreach (TdmTimeslotData timeslotData in timeslotDataCollection)
			{
				if (!timeslotsPerPort.ContainsKey(timeslotData.PortAddress))
				{
					itemsToRemove.Add(timeslotData);
				}
			}

			foreach (TdmTimeslotData timeslotData in itemsToRemove)
			{
				timeslotDataCollection.Remove(timeslotData);
			}
		}

		public Dictionary<Address, List<int>> AvailableTimeslotsPerPort
		{
			// A fresh dictionary is built on every read, so changes to it are not stored until it
			// is assigned back. ToDictionary throws if two entries share a port address.
			get { return AvailableTimeslots.ToDictionary(tdmTimeslotData => tdmTimeslotData.PortAddress, tdmTimeslotData => ToIntList(tdmTimeslotData.Timeslots)); }
			set { UpdateTimeslotDataCollection(AvailableTimeslots, value); }
		}

		public Dictionary<Address, List<int>> SelectedTimeslotsPerPort
		{
			get { return SelectedTimeslots.ToDictionary(tdmTimeslotData => tdmTimeslotData.PortAddress, tdmTimeslotData => ToIntList(tdmTimeslotData.Timeslots)); }
			set { UpdateTimeslotDataCollection(SelectedTimeslots, value); }
		}

		private List<Address> AutoTimeslotPorts
		{
			get { return TheWizardData.AutoTimeslotPorts; }
			set { TheWizardData.AutoTimeslotPorts = value; }
		}

		private List<TdmPortProtocolData> PortProtocol
		{
			get { return TheWizardData.PortProtocol; }
			set { TheWizardData.PortProtocol = value; }
		}

		public Dictionary<Address, TdmProtocol> PortProtocolPerPort
		{
			get { return PortProtocol.ToDictionary(tdmProtocolType => tdmProtocolType.PortAddress, tdmProtocolType => tdmProtocolType.TdmProtocolType); }
			set { PortProtocol = value.Select(keyValuePair => new TdmPortProtocolData(keyValuePair.Key, keyValuePair.Value)).ToList(); }
		}

		/// <summary>
		/// Strips whitespace and braces, splits on commas and drops empty pieces. For example,
		/// "{1,2,}" yields "1", "2" and an empty piece that is discarded before
		/// ChangeToType&lt;int&gt; converts the rest. An empty string gives an empty list.
		/// </summary>
		private static List<int> ToIntList(string str)
		{
			return str.Trim().Trim(new[] { '{' }).Trim(new[] { '}' }).Split(',').Where(entry => entry.Trim().Length > 0).ChangeToType<int>();
		}

		/// <summary>
		/// Works on a copy and writes it back. Adding an already selected slot changes nothing, but
		/// the copy is still written back. The list is kept sorted after each insert.
		/// </summary>
		public void SelectTimeslot(Address portAddress, int timeslot)
		{
			var newSelectedTimeslotPerPort = SelectedTimeslotsPerPort;

			if (!newSelectedTimeslotPerPort.ContainsKey(portAddress))
			{
				newSelectedTimeslotPerPort.Add(portAddress, new List<int>());
			}

			if (!newSelectedTimeslotPerPort[portAddress].Contains(timeslot))
			{
				newSelectedTimeslotPerPort[portAddress].Add(timeslot);
				newSelectedTimeslotPerPort[portAddress].Sort();
			}

			SelectedTimeslotsPerPort = newSelectedTimeslotPerPort;
		}

		public void UnselectTimeslot(Address portAddress, int timeslot)
		{
			var newSelectedTimeslotPerPort = SelectedTimeslotsPerPort;

			// An absent port or slot leaves storage untouched. A port whose last slot is removed
			// is dropped from the dictionary, so its entry is deleted on write-back.
			if (newSelectedTimeslotPerPort.ContainsKey(portAddress) &&
				newSelectedTimeslotPerPort[portAddress].Contains(timeslot))
			{
				newSelectedTimeslotPerPort[portAddress].Remove(timeslot);
				if (newSelectedTimeslotPerPort[portAddress].Count == 0)
				{
					newSelectedTimeslotPerPort.Remove(portAddress);
				}
				SelectedTimeslotsPerPort = newSelectedTimeslotPerPort;
			}
		}

		public override void AddSelectedPorts(Address portAddress)
		{
			// The recompute runs after the base call, so it sees the port list as the base left
			// it.
			base.AddSelectedPorts(portAddress);
			UpdateAutoTimeslots();
		}

		public void MarkPortForAutoTimeslots(Address address, bool mark)
		{
			var autoTimeslotPorts = AutoTimeslotPorts;
			if (mark)
			{
				// AddIfNotInList keeps the list free of duplicates. Unmarking does not clear the
				// port's current timeslots, because UpdateAutoTimeslots only refills ports that
				// are still marked.
				autoTimeslotPorts.AddIfNotInList(address);
			}
			else
			{
				autoTimeslotPorts.Remove(address);
			}
			AutoTimeslotPorts = autoTimeslotPorts;
			UpdateAutoTimeslots();
		}

		/// <summary>
		/// Runs in three stages: drop selections of ports that are not inserted, refill marked
		/// inserted ports whose slot count is wrong, then write the result back into the stored
		/// list.
		/// </summary>
		private void UpdateAutoTimeslots()
		{
			var newSelectedTimeslot = SelectedTimeslotsPerPort;

			foreach (var selectedTimeslotPort in SelectedTimeslots)
			{
				if (!InsertedPorts.Contains(selectedTimeslotPort.PortAddress))
				{
					newSelectedTimeslot.Remove(selectedTimeslotPort.PortAddress);
				}
			}

			foreach (Address portAddress in InsertedPorts.Where(portAddress => AutoTimeslotPorts.Contains(portAddress)))
			{
				if (!newSelectedTimeslot.ContainsKey(portAddress))
				{
					newSelectedTimeslot.Add(portAddress, new List<int>());
				}
				List<int> selectedTimeslotsOfPort = newSelectedTimeslot[portAddress];

				// A selection that already has the right count is kept as it is, even if it holds
				// other slot numbers. With the unset count of -1, every marked port is cleared and
				// left empty.
				if (selectedTimeslotsOfPort.Count != NumberOfAutoTimeSlots)
				{
					// no longer the same nr of timeslots...
					selectedTimeslotsOfPort.Clear();
					// Example with a count of 3: E1 SAToP gives [0,1,2], and every other
					// combination gives [1,2,3].
					var startnr = (TdmProtocol == TdmProtocol.E1 && TdmType == TdmType.Satop) ? 0 : 1;
					// Enumerable.Range throws on a negative count, so -1 must not reach it.
					if (NumberOfAutoTimeSlots > 0)
					{
						selectedTimeslotsOfPort.AddRange(Enumerable.Range(startnr, NumberOfAutoTimeSlots));
					}
				}
			}

			// Entries are updated or added here, and entries of the ports dropped above are
			// removed from the stored list.
			List<TdmTimeslotData> newTimeslotData = SelectedTimeslots;
			foreach (var timeslot in newSelectedTimeslot)
			{
				TdmTimeslotData portTimeslot = newTimeslotData.Where(t => t.PortAddress.Equals(timeslot.Key)).FirstOrDefault();
				if (portTimeslot != null)
				{
					portTimeslot.Timeslots = timeslot.Value.ToCommaSeparatedString();
				}
				else
				{
					newTimeslotData.Add(new TdmTimeslotData(timeslot.Key, timeslot.Value));
				}
			}
			// Removes the stored entries of ports that were dropped in the first stage.
			newTimeslotData.RemoveAll(t => !newSelectedTimeslot.ContainsKey(t.PortAddress));

			SelectedTimeslots = newTimeslotData;
		}

		public override void RemoveSelectedPorts(Address portAddress)
		{
			// Timeslots are recomputed after the base removes the port, so at this point the port
			// no longer counts as inserted.
			base.RemoveSelectedPorts(portAddress);
			UpdateAutoTimeslots();
		}

		public int BundleNumber
		{
			get
			{
                // Returns CES port number.
				var selectedTimeslot = SelectedTimeslots.FirstOrDefault();
				// Only the first stored entry is consulted. With no entries, the result is -1.
				return selectedTimeslot?.BundleNumber ?? -1;
			}
			set
			{
                // Use the selected CES port number
				List<TdmTimeslotData> newTimeslotDatas = SelectedTimeslots;
				// The break limits the write to the first entry. With an empty list, nothing is
				// stored.
				foreach (var ntd in newTimeslotDatas)
				{
					ntd.BundleNumber = value;
					break;
				}
				SelectedTimeslots = newTimeslotDatas;
			}
		}

		public int NumSelectedTimeslots
		{
			get
			{
				int retVal = 0;
				// SAToP counts are fixed by protocol: T1 gives 24 and every other protocol gives
				// 32. Otherwise the count is the number of slots selected on the first inserted
				// port, or 0 if there is none.
				if (TdmType == TdmType.Satop)
				{
					switch (TdmProtocol)
					{
						case TdmProtocol.T1: retVal = 24; break;
                        case TdmProtocol.E1:
                        case TdmProtocol.Nx64k:
						default: retVal = 32; break;
					}
				}
				else
				{
					if (InsertedPorts.Count > 0 && SelectedTimeslotsPerPort.ContainsKey(InsertedPorts[0]))
					{
						retVal = SelectedTimeslotsPerPort[InsertedPorts[0]].Count;
					}
				}
				return retVal;
			}
		}

		public int NumberOfAutoTimeSlots
		{
			// -1 marks an unset count. The setter writes without an equality check and always
			// recomputes the auto timeslots.
			get { return WizardData.GetProperty("NumberOfAutoTimeSlots", -1); }
			set
			{
				WizardData.SetProperty("NumberOfAutoTimeSlots", value);
				UpdateAutoTimeslots();
			}
		}

		public List<int> UsedHitlessSwitchingBuffersPerCard
		{
			get { return TheWizardData.UsedHitlessSwitchingBuffersPerCard; }
			set { TheWizardData.UsedHitlessSwitchingBuffersPerCard = value; }
		}

		public int PacketizationDepacketizationDelay(Service.TdmDefines.CardType type)
		{
			return TdmHelper.PacketizationDepacketizationDelay(type);
		}

		public int TdmPayloadTime
		{
			get { return TdmHelper.TdmPayloadTime; }
		}

		/// <summary>
		/// This returns the same TdmHelper value as PacketizationDepacketizationDelay.
		/// MaximumIntroducedTxDelay and ExpectedIntroducedTxDelay also share one value.
		/// </summary>
		public int ExpectedIntroducedRxDelay(CardType type)
		{
			return TdmHelper.PacketizationDepacketizationDelay(type);
		}

		public int MaximumIntroducedTxDelay { get { return TdmHelper.ExpectedIntroducedTxDelay; } }

		public int ExpectedIntroducedTxDelay { get { return TdmHelper.ExpectedIntroducedTxDelay; } }

		public int HitlessSwitchingTimeout
		{
			get
			{
				var hsTimeout = WizardData.GetProperty("HitlessSwitchingTimeout", 0);
				// A stored 0 means no manual timeout. The getter then falls back to the helper's
				// value for CardType.Ns2.
				if (hsTimeout != 0)
				{
					return hsTimeout;
				}
				return TdmHelper.HitlessSwitchingTimeout(CardType.Ns2);
			}
			set { SetHitlessSwitchingTimeout(value, true); }
		}

		public int GetHitLessSwitchingTimeoutForCardType(CardType type)
		{
			var hsTimeout = WizardData.GetProperty("HitlessSwitchingTimeout", 0);
			// Overruled is held in this object rather than in WizardData, and only the setter
			// below or the Overruled property change it. When it is false, the card-specific
			// helper value is returned whatever is stored.
			return Overruled ? hsTimeout : TdmHelper.HitlessSwitchingTimeout(type);
		}

		private void SetHitlessSwitchingTimeout(int value, bool clearQos)
		{
			WizardData.SetProperty("HitlessSwitchingTimeout", value);
			Overruled = (value != 0);
			if (clearQos)
			{
				ClearAllQosSettings();
			}
		}

		public int NumberOfBuffersForHitlessSwitching
		{
			get
			{
				var buffers = WizardData.GetProperty("NumberOfBuffersForHitlessSwitching", 0);
				// 0 means unset, and the helper's HitlessSwitchingBuffer is returned instead.
				if (buffers != 0)
				{
					return buffers;
				}
				return TdmHelper.HitlessSwitchingBuffer;
			}
			set { SetNumberOfBuffersForHitlessSwitching(value, true); }
		}

		private void SetNumberOfBuffersForHitlessSwitching(int value, bool clearQos)
		{
			WizardData.SetProperty("NumberOfBuffersForHitlessSwitching", value);
			if (clearQos)
			{
				ClearAllQosSettings();
			}
		}

		public int UsedBundleBandwidth { get { return TdmHelper.UsedBundleBandwidth; } }

		public int AverageNetworkBandwidth { get { return TdmHelper.AverageNetworkBandwidth; } }

		public int JitterBufferInitialLevel(CardType type) { return TdmHelper.JitterBufferInitialLevel(type); }

		public int JitterBufferSize(CardType type) { return TdmHelper.JitterBufferSize(type); }

		#region MDU Helper Methods
		public TdmHelper TdmHelper
		{
			// A new TdmHelper bound to this handler is created on every access, so derived values
			// always reflect the current settings. Nothing is cached.
			get { return new TdmHelper(this); }
		}
		#endregion
		public bool HitlessChecksEnabled
		{
			get { return WizardData.GetProperty("HitlessChecksEnabled", false); }
			set { WizardData.SetProperty("HitlessChecksEnabled", value); }
		}

		#endregion

		public bool IsShortHaulSupported(Address tdmPort)
		{
			// True when no protocol is recorded for the port, or when the recorded protocol is
			// none of the five listed. Each PortProtocolPerPort access rebuilds the dictionary.
			return !PortProtocolPerPort.ContainsKey(tdmPort) ||
				!(PortProtocolPerPort[tdmPort] == TdmProtocol.Nx64k ||
				  PortProtocolPerPort[tdmPort] == TdmProtocol.VoicencE1 ||
                  PortProtocolPerPort[tdmPort] == TdmProtocol.E1 ||
                  PortProtocolPerPort[tdmPort] == TdmProtocol.LinpBlf ||
                  PortProtocolPerPort[tdmPort] == TdmProtocol.LinpCif);
		}
	}
}
