/*
 * Gives the service wizard typed access to a WCFWizardData bag. Plain flags, names and numbers are
 * kept as named properties with a default for when they are unset. Lists and dictionaries live on
 * a ServiceWizardData object reached through the TheWizardData cast. Port, connection, pseudowire
 * and LSP QoS entries are found by linear search on address, node pair or id, and most setters
 * create an entry when none matches. Link usage is stored as a flat list of DAOs and regrouped per
 * link, either on every query or once into a cache that LoadWizardData and SetLinkUsage reset to
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service;

using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
	public class ServiceWizardDataHandler : WizardDataHandler, IServiceWizardDataHandler
	{

		/// <summary>
		/// Every member has an explicit integer value, so adding a member in the middle would not
		/// renumber the others. New steps take the next free number, as 29 and 30 do.
		/// </summary>
		public enum ServiceWizardStep : int
		{
			FindServiceWizards = 0,
			FindFreePorts = 1,
			GetBackEndPortsReservedBandwidth = 2,
			FindConnections = 3,
			retrieveService = 4,
			createService = 5,
			getDefaultQosSettings = 6,
			getDefaultQosSettingsForNetworkBandwidth = 7,
			getDefaultLspQosSettingsForAcBandwidth = 8,
			modifyService = 9,
			getDefaultPseudowireSettings = 10,
			checkPseudowireLabels = 11,
			checkValidPortSelection = 12,
			checkValidBackEndPortSelection = 13,
			checkValidVlanSelection = 14,
			checkValidConnectionSelection = 15,
			checkValidService = 16,
			checkForMstpModifications = 17,
			getDefaultParameterSettings = 18,
			getDetailedLinkUsage = 19,
			checkCrmiConstraints = 20,
			checkCrmiConstraintsForDefaultQosSettings = 21,
			checkVlanTaggingUntagging = 22,
			checkValidETree = 23,
			getAvailableBackendPorts = 24,
			getAvailableVlanIDsPerOwnerForSelectedVlans = 25,
            AddDefaultBackEndPorts = 26,
            getAllSwitchPorts = 27,
            checkBWBackEndPorts = 28,
            // Asked by the service wizard's QoS question page (073) after AddDefaultBackEndPorts; the configurator
            // has no handler for them (none in the sources), so it answers noHandlerFoundForWizardData.
            setDefaultMgmtPort = 29,
            setDefaultLacpPorts = 30,
        }



		/// <summary>
		/// needed to avoid the accumulation of link usages over multiple searchLinkUsage calls
		/// </summary>
		private Dictionary<Address, LinkUsage> linkUsageCache;
		/// <summary>
		/// The involved-element key that both the getter and the setter of Service use, so the two
		/// always address the same list.
		/// </summary>
		private const string ServiceString = "Service";

		public ServiceWizardDataHandler() : base()
		{
			// Replaces whatever the base constructor set with a ServiceWizardData, so the
			// TheWizardData cast succeeds and the typed list accessors work from the start.
			this.WizardData=CreateWizardDataForType("ServiceWizard");
		}

		public ServiceWizardDataHandler(WCFWizardData data) : base(data) { }

		public ServiceWizardDataHandler(string wizardType) : base(wizardType) { }

		/// <summary>
		/// Returns ServiceWizardData rather than a plain WCFWizardData, which is what every
		/// accessor going through TheWizardData expects to find.
		/// </summary>
		public override WCFWizardData CreateWizardDataForType(string type)
		{
			return new ServiceWizardData(type);
		}

		/// <summary>
		/// The null check runs before the base load, so a null argument throws without replacing
		/// the current data. The cache is cleared after the load, so the next read of LinkUsage
		/// regroups the new data's DAOs instead of returning the old data's groups.
		/// </summary>
		public override void LoadWizardData(WCFWizardData wizardData)
		{
			if (wizardData == null)
			{
				throw new Exception("WizardData is null!");
			}
			base.LoadWizardData(wizardData);

			// clear link usage cache when WCFWizardData not null
			this.linkUsageCache = null;
		}

		#region ################ Service wizard data parameters ##################################

	    /// <summary>
	    /// Uses an as-cast, so it yields null instead of throwing when WizardData is some other
	    /// type. Only some accessors below test for that null; the others dereference it directly.
	    /// </summary>
	    private ServiceWizardData TheWizardData => this.WizardData as ServiceWizardData;
        
		public string ServiceName
		{
			get { return this.WizardData.GetProperty<string>("ServiceName",""); }
			set { this.WizardData.SetProperty("ServiceName", value); }
		}

		public bool IsChildService
		{
			get { return this.WizardData.GetProperty<bool>("IsChildService",false); }
			// Setting true also clears IsParentService, so the two flags are never both true
			// through these setters. Setting false leaves the other flag alone, so both can end up
			// false.
			set 
			{
				this.WizardData.SetProperty("IsChildService", value);
				if (value)
				{
					this.WizardData.SetProperty("IsParentService", false);
				}
			}
		}

		public bool IsParentService
		{
			get { return this.WizardData.GetProperty<bool>("IsParentService",false); }
			// Mirrors IsChildService: setting true clears IsChildService, and setting false
			// changes nothing else.
			set 
			{
				this.WizardData.SetProperty("IsParentService", value);
				if (value)
				{
					this.WizardData.SetProperty("IsChildService", false);
				}
			}
		}

		public bool IsLocalService
		{
			get { return this.WizardData.GetProperty<bool>("IsLocalService",false); }
			set { this.WizardData.SetProperty("IsLocalService", value); }
		}

		public Address CreatedService
		{
			// The created service is kept as a one-entry involved-element list. The getter returns
			// the first entry, or null while the list is empty.
			get
			{
				Address address = null;
				List<Address> ports = this.WizardData.GetInvolvedElements<Address>("CreatedService");
				if (ports.Count > 0)
				{
					address = ports[0];
				}
				return address;
			}
			// The list is cleared before adding, so repeated sets replace the stored address
			// instead of accumulating entries.
			set
			{
				this.WizardData.ClearInvolvedElementList("CreatedService");
                this.WizardData.AddInvolvedElement("CreatedService", value);

			}
		}

		/// <summary>
		/// The base class's result is whatever CreatedService holds, so it is null until a service
		/// address has been stored.
		/// </summary>
		public override Address ResultingAddress { get { return this.CreatedService; } }

		public string ServiceType
		{
			get { return this.WizardData.GetProperty<string>("ServiceType",""); }
			set { this.WizardData.SetProperty<string>("ServiceType", value); }
		}

		public List<String> ServiceWizards
		{
			get { return this.WizardData.GetPropertyList<string>("ServiceWizards"); }
			set { this.WizardData.SetPropertyList<string>("ServiceWizards", value); }
		}

		/// <summary>
		/// Uses the same one-entry involved-element pattern as CreatedService, under the
		/// ServiceString key.
		/// </summary>
		public Address Service
		{
			get
			{
				Address address = null;
				List<Address> ports = this.WizardData.GetInvolvedElements<Address>(ServiceString);
				if (ports.Count > 0)
				{
					address = ports[0];
				}
				return address;
			}
			set
			{
				this.WizardData.ClearInvolvedElementList(ServiceString);
				this.WizardData.AddInvolvedElement(ServiceString, value);

			}
		}

		public List<Address> SelectedPorts
		{
			get {
				// Returns a fresh empty list when the data is missing. Anything added to that list
				// is not stored anywhere.
				if (this.TheWizardData == null)
				{
					return new List<Address>();
				}
				return this.TheWizardData.SelectedPorts;
			}
			// Calls ClearSelectedPorts first, which also empties the all-switch, backend, virtual
			// and VRF port lists. Assigning the selection therefore discards those lists too.
			set 
			{
				this.ClearSelectedPorts();
				this.TheWizardData.SelectedPorts = value; 
			}
		}

		public List<Address> SelectedVrfPorts
		{
			get {
				if (this.TheWizardData == null)
				{
					return new List<Address>();
				}
				return this.TheWizardData.SelectedVrfPorts;
			}
			// Unlike the getter, the setter has no null guard, so it throws when WizardData is not
			// a ServiceWizardData.
			set
            {
				this.TheWizardData.SelectedVrfPorts = value;
			}
		}

        public List<Address> AllSwitchPortsInTheNetwork
        {
            get
            {
                if (this.TheWizardData == null)
                {
                    return new List<Address>();
                }
                return TheWizardData.AllSwitchPortsInTheNetwork;
            }
            // The setter is not guarded like the getter. ClearSelectedPorts resets this list as
            // well.
            set
            {
                TheWizardData.AllSwitchPortsInTheNetwork = value;
            }
        }

        public List<Address> AllBackendSwitchPortsInTheNetwork
		{
			get {
				if (this.TheWizardData == null)
				{
					return new List<Address>();
				}
				return TheWizardData.AllBackendSwitchPortsInTheNetwork;
			}
			set {
				TheWizardData.AllBackendSwitchPortsInTheNetwork = value;
			}
		}

        public Dictionary<Address, Address> ExtensionCardParents
        {
            get
            {
                if (this.TheWizardData == null)
                {
                    return new Dictionary<Address, Address>();
                }
                return TheWizardData.ExtensionCardParents;
            }
            // Returns an empty dictionary when the data is missing. The setter dereferences
            // TheWizardData directly.
            set
            {
                TheWizardData.ExtensionCardParents = value;
            }
        }

        public List<Address> AllVirtualSwitchPortsInTheNetwork
		{
			get {
				if (this.TheWizardData == null)
				{
					return new List<Address>();
				}
				return TheWizardData.AllVirtualSwitchPortsInTheNetwork;
			}
			set {
				TheWizardData.AllVirtualSwitchPortsInTheNetwork = value;
			}
		}

		/// <summary>
		/// Assigns new lists instead of clearing the existing ones, so a list reference read
		/// earlier keeps its old contents. SelectedConnections and the QoS lists are left
		/// untouched.
		/// </summary>
		public virtual void ClearSelectedPorts()
		{
			this.TheWizardData.SelectedPorts = new List<Address>();
			this.TheWizardData.AllSwitchPortsInTheNetwork = new List<Address>();
			this.TheWizardData.AllBackendSwitchPortsInTheNetwork = new List<Address>();
			this.TheWizardData.AllVirtualSwitchPortsInTheNetwork = new List<Address>();
			this.TheWizardData.SelectedVrfPorts = new List<Address>();
		}

		/// <summary>
		/// InsertPort routes here, so every port the base class inserts ends up in SelectedPorts.
		/// </summary>
		public virtual void AddSelectedPorts(Address address)
		{
			this.TheWizardData.SelectedPorts.AddIfNotInList(address);
		}

		public virtual void RemoveSelectedPorts(Address address)
		{
			this.TheWizardData.SelectedPorts.Remove(address);
		}

		/// <summary>
		/// Maps the base class's port API onto SelectedPorts, so base-class code and this class
		/// share one list.
		/// </summary>
		public override void InsertPort(Address portAddress)
		{
			AddSelectedPorts(portAddress);
		}

		public override void RemovePort(Address portAddress)
		{
			RemoveSelectedPorts(portAddress);		
		}

		/// <summary>
		/// The setter goes through SelectedPorts, so assigning InsertedPorts also clears the other
		/// port lists.
		/// </summary>
		public override List<Address> InsertedPorts 
		{
			get { return SelectedPorts; }
			set { SelectedPorts = value; }
		}

		public List<Address> AvailableNodes
		{
			get { return this.TheWizardData.AvailableNodes; }
			set { this.TheWizardData.AvailableNodes = value; }
		}

		public bool NeedsBackEndPorts
		{
			get { return this.TheWizardData.NeedsBackEndPorts; }
			set { this.TheWizardData.NeedsBackEndPorts = value; }
		}

		public Dictionary<Address, Dictionary<Address, BandwidthProfile>> BackEndPortsBandwidthPerService
		{
			get { return this.TheWizardData.BackEndPortsBandwidth; }
			set { this.TheWizardData.BackEndPortsBandwidth = value; }
		}
		
		public Dictionary<Address, Tuple<Double, int>> BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth
		{
			get { return this.TheWizardData.BackEndPortsUsedBandwidthPercentage; }
			set { this.TheWizardData.BackEndPortsUsedBandwidthPercentage = value; }
		}

		public List<Address> AvailableConnections
		{
			get { return this.TheWizardData.AvailableConnections; }
			set { this.TheWizardData.AvailableConnections = value; }
		}

		public List<Address> SelectedConnections
		{
			// The null-conditional returns a new empty list when the data is missing; the setter
			// has no such guard.
			get { return this.TheWizardData?.SelectedConnections ?? new List<Address>();}
			set { this.TheWizardData.SelectedConnections = value; }
		}

		public virtual Address UsedConnectionForHitlessSwitching 
		{
			get { return this.TheWizardData == null ? null : this.TheWizardData.UsedConnectionForHitlessSwitching; }
			set { this.TheWizardData.UsedConnectionForHitlessSwitching = value; }
		}

		/// <summary>
		/// If the connection being selected is the one marked for hitless switching, the mark is
		/// removed first. For example, with hitless connection C, adding C clears the mark and then
		/// selects C. A null address skips this check and is still added, and there is no duplicate
		/// check, so adding C twice stores it twice.
		/// </summary>
		public virtual void AddSelectedConnection(Address connectionAddress)
		{
			if (connectionAddress != null && 
				this.UsedConnectionForHitlessSwitching != null &&
				connectionAddress.Equals(this.UsedConnectionForHitlessSwitching))
			{
				this.UsedConnectionForHitlessSwitching = null;
			}
			TheWizardData.SelectedConnections.Add(connectionAddress);
		}

		/// <summary>
		/// List.Remove drops only the first matching entry, so a connection added twice needs two
		/// removals.
		/// </summary>
		public void RemoveSelectedConnection (Address connectionAddress)
		{
			TheWizardData.SelectedConnections.Remove(connectionAddress);
		}

		public List<Address> SelectedConnectionNodesAndLinks
		{
			get { return this.TheWizardData.SelectedConnectionNodesAndLinks; }
			set
			{
				this.TheWizardData.SelectedConnectionNodesAndLinks = value;
			}
		}

		/// <summary>
		/// Assigns a new list, so references read earlier still hold the previous nodes and links.
		/// </summary>
		public virtual void ClearSelectedConnectionNodesAndLinks()
		{
			TheWizardData.SelectedConnectionNodesAndLinks = new List<Address>();
		}

		public List<PseudowireLabels> PseudowireSettings
		{
			get { return TheWizardData?.PseudowireSettings ?? new List<PseudowireLabels>(); }
			set { TheWizardData.PseudowireSettings = value; }
		}

		/// <summary>
		/// Matches on LspId and returns the first match, or null when no entry has that LSP id.
		/// </summary>
		public PseudowireLabels GetPseudowireSettings(int lspId)
		{
			var labels = PseudowireSettings.Where(s => s.LspId.Equals(lspId)).ToList();
			return labels.Any() ? labels[0] : null;
		}

		/// <summary>
		/// Matches on PseudowireId, not LspId, and changes only the first match. An unknown id
		/// changes nothing and creates no entry.
		/// </summary>
		public void SetPseudoWireForwardLabel(int pseudowireId, int pseudowireForwardLabel)
		{
			var labels = PseudowireSettings.Where(l => l.PseudowireId.Equals(pseudowireId)).ToList();
			if (labels.Any())
			{
				labels[0].ForwardLabel = pseudowireForwardLabel;
			}
		}

		/// <summary>
		/// Same lookup as the forward label: only the first entry with that pseudowire id is
		/// updated, and no entry is created.
		/// </summary>
		public void SetPseudoWireReverseLabel(int pseudowireId, int pseudowireReverseLabel)
		{
			var labels = PseudowireSettings.Where(l => l.PseudowireId.Equals(pseudowireId)).ToList();
			if (labels.Any())
			{
				labels[0].ReverseLabel = pseudowireReverseLabel;
			}
		}

		public List<PseudowireInfo> PseudowireInfo
        {
			get { return TheWizardData.PseudowireInfo; }
			set { TheWizardData.PseudowireInfo = value; }
		}
		#endregion

		#region ################ Service wizard data parameters (parameters) #####################

		/// <summary>
		/// Defaults to true when the property was never set, as ModifyPriorityAllowed and
		/// ETreeAvailable do. AllowUseOfHQosTunnels defaults to false.
		/// </summary>
		public bool ModifyTunnelsAllowed
		{
			get { return this.WizardData.GetProperty<bool>("ModifyTunnelsAllowed",true); }
			set { this.WizardData.SetProperty("ModifyTunnelsAllowed", value); }
		}

		public bool ModifyPriorityAllowed
		{
			get { return this.WizardData.GetProperty<bool>("ModifyPriorityAllowed", true); }
			set { this.WizardData.SetProperty("ModifyPriorityAllowed", value); }
		}

		public bool ETreeAvailable
		{
			get { return this.WizardData.GetProperty<bool>("ETreeAvailable", true); }
			set { this.WizardData.SetProperty("ETreeAvailable", value); }
		}

		public bool AllowUseOfHQosTunnels
		{
			get { return this.WizardData.GetProperty<bool>("AllowUseOfHQosTunnels", false); }
			set { this.WizardData.SetProperty("AllowUseOfHQosTunnels", value); }
		}
		
		/// <summary>
		/// Assigns new lists through the property setters, which dereference TheWizardData
		/// directly, so this throws when the data is not a ServiceWizardData.
		/// </summary>
		public void ClearAllQosSettings()
		{
			LspQosSettings = new List<LspQosSettings>();
			PortQosSettings = new List<PortQosSettings>();
		}

		public bool PortBasedCalculation
		{
			get { return this.WizardData.GetProperty<bool>("PortBasedCalculation", false); }
			set { this.WizardData.SetProperty("PortBasedCalculation", value); }
		}

		public bool HasDefaultQosParameters
		{
			get { return this.WizardData.GetProperty<bool>("HasDefaultQosParameters", false); }
			set { this.WizardData.SetProperty("HasDefaultQosParameters", value); }
		}

		public bool CanCalculateDefaultQosParameters
		{
			get { return this.WizardData.GetProperty<bool>("CanCalculateDefaultQosParameters", false); }
			set { this.WizardData.SetProperty("CanCalculateDefaultQosParameters", value); }
		}

		public int ServiceNetworkBandwidth
		{
			get { return this.WizardData.GetProperty<int>("ServiceNetworkBandwidth", 0); }
			set { this.WizardData.SetProperty("ServiceNetworkBandwidth", value); }
		}

		public int ServiceNetworkBurstSize
		{
			get { return this.WizardData.GetProperty<int>("ServiceNetworkBurstSize", 0); }
			set { this.WizardData.SetProperty("ServiceNetworkBurstSize", value); }
		}

		/// <summary>
		/// Built on every read from the stored bandwidth and burst size, both 0 when unset. Change
		/// it through those two properties.
		/// </summary>
		public BandwidthProfile ServiceNetworkBandwidthProfile
		{
			get { return new BandwidthProfile(ServiceNetworkBandwidth, ServiceNetworkBurstSize); }
		}

		public int ServicePriority
		{
			// Falls back to the ServiceNC default when unset. MaxServicePriority falls back to the
			// ServiceNC maximum in the same way.
			get { return this.WizardData.GetProperty<int>("ServicePriority", ServiceNC.DEFAULT_SERVICE_PRIORITY); }
			set { this.WizardData.SetProperty("ServicePriority", value); }
		}

		public int MaxServicePriority
		{
			get { return this.WizardData.GetProperty<int>("MaxServicePriority", ServiceNC.MAXIMUM_SERVICE_PRIORITY); }
			set { this.WizardData.SetProperty("MaxServicePriority", value); }
		}

		public List<PortQosSettings> PortQosSettings
		{
			// Returns a temporary empty list when the data is missing. Settings added to that
			// list, for example by SetPortAcBandwidth, are not stored.
			get { return TheWizardData?.PortQosSettings ?? new List<PortQosSettings>(); }
			set { TheWizardData.PortQosSettings = value; }
		}

		public List<QosMonitoringPortInformation> PortQosMonitoringInformation
		{
			get { return TheWizardData.PortQosMonitoringInformation; }
			set { TheWizardData.PortQosMonitoringInformation = value; }
		}

		/// <summary>
		/// Linear search that returns the first entry whose port equals the argument, or null. It
		/// needs PortQosMonitoringInformation to be non-null.
		/// </summary>
		public QosMonitoringPortInformation GetQosMonitoringPortInformation(Address portAddress)
		{
			QosMonitoringPortInformation foundInformation = null;
			foreach (QosMonitoringPortInformation info in this.PortQosMonitoringInformation)
			{
				if (info.PortAddress.Equals(portAddress))
				{
					foundInformation = info;
					break;
				}
			}
			return foundInformation;
		}

		public bool ConnectionsChanged
		{
			get { return this.WizardData.GetProperty<bool>("ConnectionsChanged",false); }
			set { this.WizardData.SetProperty("ConnectionsChanged",value); }
		}

		/// <summary>
		/// Builds a new dictionary on every read. ToDictionary throws an ArgumentException if two
		/// settings share a port address.
		/// </summary>
		public Dictionary<Address, BandwidthProfile> PortAcBandwidths => PortQosSettings.ToDictionary(s => s.PortAddress, s => s.GetAcBandwidth());

	    /// <summary>
	    /// Updates the first setting for the port, or appends a new one, so this method never adds
	    /// a second entry for a port that already has one. That keeps PortAcBandwidths and
	    /// PortMaximumFrameSizes free of duplicate keys.
	    /// </summary>
	    public void SetPortAcBandwidth(Address portAddress, BandwidthProfile newBandwidth)
		{
			var settings = PortQosSettings.Where(q => q.PortAddress.Equals(portAddress)).ToList();
			PortQosSettings selectedSettings;
			if (settings.Any())
			{
				selectedSettings = settings[0];
			}
			else
			{
				selectedSettings = new PortQosSettings();
				selectedSettings.PortAddress = portAddress;
				PortQosSettings.Add(selectedSettings);
			}
			selectedSettings.SetAcBandwidth(newBandwidth);
		}


		public Dictionary<Address, int> PortMaximumFrameSizes
		{
			// Reads TheWizardData directly, so unlike PortQosSettings it has no empty fallback
			// when the data is missing.
			get { return TheWizardData.PortQosSettings.ToDictionary(s => s.PortAddress, s => s.AcMaximumFrameSize); }
		}

		/// <summary>
		/// Overhead passed to the best-case and worst-case user bandwidth calculations. Subclasses
		/// can override it; here it is always zero.
		/// </summary>
		public virtual int ServiceRelatedOverhead
		{
			get { return 0; }		// by default there is no overhead in getting back portbandwidth with services
		}

		public Dictionary<Address, BandwidthProfile> PortBandWidthProfilesWithOverhead
		{
			get { return this.TheWizardData.PortBandWidthProfilesWithOverhead; }
			set { this.TheWizardData.PortBandWidthProfilesWithOverhead = value; }
		}

		
		/// <summary>
		/// Uses the same find-or-create step as SetPortAcBandwidth. A newly created setting carries
		/// only the address and this frame size.
		/// </summary>
		public void SetPortMaximumFrameSize(Address portAddress, int newMaxFrameSize)
		{
			var settings = PortQosSettings.Where(s => s.PortAddress.Equals(portAddress)).ToList();
			PortQosSettings selectedSettings = null;

			if (settings.Any())
			{
				selectedSettings = settings[0];
			}
			else
			{
				selectedSettings=new PortQosSettings();
				selectedSettings.PortAddress = portAddress;
				PortQosSettings.Add(selectedSettings);
			}
			selectedSettings.AcMaximumFrameSize=newMaxFrameSize;
		}

		public List<LspQosSettings> LspQosSettings
		{
			get { return TheWizardData.LspQosSettings; }
			set { TheWizardData.LspQosSettings = value; }
		}

		/// <summary>
		/// Looks up the LSP by source, destination and protection flag, and creates settings when
		/// none match. ProtectedPath is assigned even on a new entry because lookups compare
		/// against it; without it, a protection-path entry would not be found again.
		/// </summary>
		public void SetLspPolicerBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath, BandwidthProfile bandwidth)
		{
			LspQosSettings settings = FindSettingsForLsp(sourceNode, destinationNode, protectionPath);
			if (settings == null)
			{
				settings = new LspQosSettings(sourceNode, destinationNode);
				this.LspQosSettings.Add(settings);
			}
			settings.SetPolicerGrossBandwidthProfile(bandwidth);
			settings.ProtectedPath = protectionPath;
		}
		
		/// <summary>
		/// Returns BandwidthProfile.Empty when no LSP matches, so callers get a value instead of
		/// null.
		/// </summary>
		public BandwidthProfile GetLspPolicerGrossBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath)
		{
			BandwidthProfile foundBandwidth=BandwidthProfile.Empty;
			LspQosSettings settings=FindSettingsForLsp(sourceNode, destinationNode, protectionPath);
			if (settings!=null)
			{
				foundBandwidth=settings.GetPolicerGrossBandwidthProfile();
			}
			return foundBandwidth;
		}

		/// <summary>
		/// Same lookup as the gross variant, but reads the useful profile from the settings.
		/// Returns Empty when nothing matches.
		/// </summary>
		public BandwidthProfile GetLspPolicerUsefulBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath)
		{
			BandwidthProfile foundBandwidth = BandwidthProfile.Empty;
			LspQosSettings settings = FindSettingsForLsp(sourceNode, destinationNode, protectionPath);
			if (settings != null)
			{
				foundBandwidth = settings.GetPolicerUsefulBandwidthProfile();
			}
			return foundBandwidth;
		}

		/// <summary>
		/// Uses the shaper counterpart of the policer find-or-create step and records the
		/// protection flag the same way.
		/// </summary>
		public void SetLspShaperBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath, BandwidthProfile bandwidth)
		{
			LspQosSettings settings = FindSettingsForLsp(sourceNode, destinationNode, protectionPath);
			if (settings == null)
			{
				settings = new LspQosSettings(sourceNode, destinationNode);
				this.LspQosSettings.Add(settings);
			}
			settings.SetShaperGrossBandwidthProfile(bandwidth);
			settings.ProtectedPath = protectionPath;
		}

		/// <summary>
		/// Returns Empty when no LSP matches the source, destination and protection flag.
		/// </summary>
		public BandwidthProfile GetLspShaperGrossBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath)
		{
			BandwidthProfile foundBandwidth = BandwidthProfile.Empty;
			LspQosSettings settings = FindSettingsForLsp(sourceNode, destinationNode, protectionPath);
			if (settings != null)
			{
				foundBandwidth = settings.GetShaperGrossBandwidthProfile();
			}
			return foundBandwidth;
		}
		/// <summary>
		/// Reads the shaper's useful profile through the same lookup, with Empty as the fallback.
		/// </summary>
		public BandwidthProfile GetLspShaperUsefulBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath)
		{
			BandwidthProfile foundBandwidth = BandwidthProfile.Empty;
			LspQosSettings settings = FindSettingsForLsp(sourceNode, destinationNode, protectionPath);
			if (settings != null)
			{
				foundBandwidth = settings.GetShaperUsefulBandwidthProfile();
			}
			return foundBandwidth;
		}

		/// <summary>
		/// May return null, unlike the bandwidth getters, which substitute Empty.
		/// </summary>
		public LspQosSettings GetLspQosSettings(Address sourceNode, Address destinationNode, bool protectionPath)
		{
			return FindSettingsForLsp(sourceNode, destinationNode, protectionPath);
		}

		/// <summary>
		/// Returns WizardData's own list, so adding to the result changes the stored remarks.
		/// </summary>
		public List<ErrorCode> Remarks => WizardData.Remarks;

		/// <summary>
		/// Derives user bandwidth from the policer gross CIR and ServiceRelatedOverhead. When no
		/// LSP matches, the CIR of the Empty profile is used.
		/// </summary>
		public int GetLspUserBandwidthBestCase(Address sourceNode, Address destinationNode, bool protectionPath)
		{
			return BandwidthProfile.GetBestCaseUserBw(this.GetLspPolicerGrossBandwidthProfile(sourceNode, destinationNode, protectionPath).Cir, this.ServiceRelatedOverhead);
		}
		
		public int GetLspUserBandwidthWorstCase(Address sourceNode, Address destinationNode, bool protectionPath)
		{
			return BandwidthProfile.GetWorstCaseUserBw(this.GetLspPolicerGrossBandwidthProfile(sourceNode, destinationNode, protectionPath).Cir, this.ServiceRelatedOverhead);
		}

		/// <summary>
		/// Linear search that returns the first entry matching all three keys. Direction matters:
		/// settings for A to B are not found when asking for B to A.
		/// </summary>
		private LspQosSettings FindSettingsForLsp(Address fromAddress, Address toAddress, bool protection)
		{
			LspQosSettings foundSettings = null;
			foreach (LspQosSettings ls in this.LspQosSettings)
			{
				if ((ls.FromNodeAddress.Equals(fromAddress)) && (ls.ToNodeAddress.Equals(toAddress)) && (ls.ProtectedPath == protection))
				{
					foundSettings = ls;
					break;
				}
			}
			return foundSettings;
		}

		public PacketSizePreset PacketSize
		{
			// Stored as an int and cast back to the enum, so an unset value reads as the preset
			// whose value is 0.
			get { return (PacketSizePreset)this.WizardData.GetProperty<int>("PacketSize", 0); }
			set { this.WizardData.SetProperty("PacketSize", (int)value); }
		}
		public int CustomPacketSizeSmallPacketsPercentage
		{
			// When unset, the custom mix is 100 percent small packets and 0 percent medium and
			// large.
			get { return this.WizardData.GetProperty<int>("CustomPacketSizeSmallPacketsPercentage", 100); }
			set { this.WizardData.SetProperty("CustomPacketSizeSmallPacketsPercentage", value); }
		}

		public int CustomPacketSizeMediumPacketsPercentage
		{
			get { return this.WizardData.GetProperty<int>("CustomPacketSizeMediumPacketsPercentage", 0); }
			set { this.WizardData.SetProperty("CustomPacketSizeMediumPacketsPercentage", value); }
		}

		public int CustomPacketSizeLargePacketsPercentage
		{
			get { return this.WizardData.GetProperty<int>("CustomPacketSizeLargePacketsPercentage", 0); }
			set { this.WizardData.SetProperty("CustomPacketSizeLargePacketsPercentage", value); }
		}

		public int CustomPacketSizeMediumPacketsSize
		{
			// Default medium packet size used when none has been stored.
			get { return this.WizardData.GetProperty<int>("CustomPacketSizeMediumPacketsSize", 594); }
			set { this.WizardData.SetProperty("CustomPacketSizeMediumPacketsSize", value); }
		}

		public int AveragePacketSize
		{
			// Recomputed on every read from the preset, the three percentages, the medium size and
			// ServiceMaximumFrameSize, so changing any of them changes the result.
			get { return ServiceNC.CalculatePacketSize(PacketSize, CustomPacketSizeSmallPacketsPercentage, CustomPacketSizeMediumPacketsPercentage, CustomPacketSizeLargePacketsPercentage, CustomPacketSizeMediumPacketsSize, ServiceMaximumFrameSize); }
		}

		public int ServiceMaximumFrameSize
		{
			// Default frame size used when none has been stored; AveragePacketSize reads it.
			get { return this.WizardData.GetProperty<int>("ServiceMaximumFrameSize", 1522); }
			set { this.WizardData.SetProperty("ServiceMaximumFrameSize", value); }
		}


		/// <summary>
		/// Scans the flat DAO list on every call instead of using the cache, and merges all DAOs
		/// for the link into a new LinkUsage. For example, two DAOs for link L give one LinkUsage
		/// holding both. Returns null when the link has no DAO.
		/// </summary>
		private LinkUsage LinkUsagesForLink(Address link)
		{
			List<LinkUsageDAO> usages = this.TheWizardData.LinkUsages.Where(l => l.LinkAddress.Equals(link)).ToList();

			if (usages.Any())
			{
				LinkUsage retVal=new LinkUsage(usages[0].LinkAddress);
				foreach(LinkUsageDAO dao in usages)
				{
					retVal.AddLinkUsage(dao);
				}
				return retVal;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The LinkAddress argument is passed as an Address, so the lookup compares it against each
		/// DAO's LinkAddress in the same way.
		/// </summary>
		public LinkUsage GetLinkUsageForLink(LinkAddress linkAddress)
		{
			return LinkUsagesForLink(linkAddress);
		}

		/// <summary>
		/// Null means the link has no usage data, which keeps it apart from a real capacity of 0.
		/// GetLinkCapacityL1 and GetReservedBandwidth follow the same rule.
		/// </summary>
		public long? GetLinkCapacityL2(Address linkAddress)
		{
			var usage = this.LinkUsagesForLink(linkAddress);
			if (usage != null)
			{
				return usage.LinkCapacityLayer2;
			}
			return null;
		}

		public long? GetLinkCapacityL1(Address linkAddress)
		{
			var usage = this.LinkUsagesForLink(linkAddress);
			if (usage != null)
			{
				return usage.LinkCapacityLayer1;
			}
			return null;
		}

		public double? GetReservedBandwidth(Address linkAddress)
		{
			var usage = this.LinkUsagesForLink(linkAddress);
			if (usage != null)
			{
				return usage.ReservedBandwidth;
			}
			return null;
		}

		/// <summary>
		/// The flag picks the forward or reverse total. An unknown link yields
		/// BandwidthProfile.Empty.
		/// </summary>
		public BandwidthProfile GetTotalUsedForwardBandwidth(Address linkAddress, bool forward)
		{
			BandwidthProfile foundBandwidthProfile=BandwidthProfile.Empty;
			var usage = this.LinkUsagesForLink(linkAddress);
			if (usage != null)
			{
				foundBandwidthProfile = forward
					? usage.TotalForwardBandwidthProfile
					: usage.TotalReverseBandwidthProfile;
			}
			return foundBandwidthProfile;
		}

		/// <summary>
		/// Returns a new empty dictionary when the link is unknown. Otherwise it returns the
		/// LinkUsage's own per-tunnel dictionary for the chosen direction.
		/// </summary>
		public Dictionary<Address, BandwidthProfile> GetDetailedBandwidthProfilePerTunnel(Address linkAddress, bool forward)
		{
			Dictionary<Address, BandwidthProfile> result=new Dictionary<Address, BandwidthProfile> ();
			var usage = this.LinkUsagesForLink(linkAddress);
			if (usage != null)
			{
				result = forward
					? usage.ForwardBandwidthProfilePerTunnel
					: usage.ReverseBandwidthProfilePerTunnel;
			}
			return result;
		}

		/// <summary>
		/// Same pattern as the per-tunnel lookup, but keyed by service and then by a second
		/// address.
		/// </summary>
		public Dictionary<Address, Dictionary<Address, BandwidthProfile>> GetDetailedBandwidthProfilePerService(Address linkAddress, bool forward)
		{
			Dictionary<Address, Dictionary<Address, BandwidthProfile>> result = new Dictionary<Address, Dictionary<Address, BandwidthProfile>>();
			var usage = this.LinkUsagesForLink(linkAddress);
			if (usage != null)
			{
				result = forward
					? usage.ForwardBandwidthProfilePerService
					: usage.ReverseBandwidthProfilePerService;
			}
			return result;
		}

		private bool HasLinkUsages
		{
			// Tests for null before Any(), so a missing list counts as having no usages.
			get { return TheWizardData.LinkUsages != null && TheWizardData.LinkUsages.Any(); }
		}

		/// <summary>
		/// This flattens the DAOs of every given LinkUsage into one list and replaces the stored
		/// LinkUsages. It also clears linkUsageCache so it is rebuilt from the new usages.
		/// </summary>
		public void SetLinkUsage(IEnumerable<LinkUsage> usage)
		{
			// Throws if usage is null, because the foreach runs before anything is stored.
			var daoList = new List<LinkUsageDAO>();
			foreach (LinkUsage lu in usage)
			{
				daoList.AddRange(lu.Daos);
			}
			this.LinkUsages = daoList;
			this.linkUsageCache = null;
		}

		/// <summary>
		/// Reading this builds the cache if needed. OfType keeps only keys that are LinkAddress
		/// instances and drops every other address type.
		/// </summary>
		public List<BELROBEX.Common.LinkAddress> GetAllKnownLinksWithUsage
		{
			get { return this.LinkUsage.Keys.OfType<LinkAddress>().ToList(); }
		}

		/// <summary>
		/// The setter is private, so only SetLinkUsage replaces the list, and it always resets the
		/// cache at the same time.
		/// </summary>
		public List<LinkUsageDAO> LinkUsages
		{
			get
			{
				return TheWizardData.LinkUsages;
			}
			private set
			{
				TheWizardData.LinkUsages = value;
			}
		}

		/// <summary>
		/// The cache is built lazily on first access by merging every LinkUsageDAO with the same
		/// link address into one LinkUsage. It is then reused until LoadWizardData or SetLinkUsage
		/// sets it back to null. Each DAO is added exactly once per build, which keeps the usages from piling up
		/// over repeated reads.
		/// </summary>
		private Dictionary<Address, LinkUsage> LinkUsage
		{
			get
			{
				if (this.linkUsageCache == null)
				{
					this.linkUsageCache = new Dictionary<Address, LinkUsage>();
					foreach (LinkUsageDAO dao in this.LinkUsages)
					{
						// Creates one LinkUsage per distinct link address the first time that
						// address appears, so later DAOs for it merge into the same object.
						if (!this.linkUsageCache.ContainsKey(dao.LinkAddress))
						{
							this.linkUsageCache.Add(dao.LinkAddress, new LinkUsage(dao.LinkAddress));
						}
						this.linkUsageCache[dao.LinkAddress].AddLinkUsage(dao);
					}
				}
				return this.linkUsageCache;
			}
		}

		/// <summary>
		/// LinkUsage.Values is evaluated once on the calling thread before the loop starts, so the
		/// lazy cache build does not run in parallel. The ThreadsafeDictionary takes the adds from
		/// several threads at once, and the copy at the end gives callers a plain Dictionary.
		/// </summary>
		public void GetLinkDetail(out Dictionary<Address, LinkDetailForGui> guiLinkDetail)
		{
			ThreadsafeDictionary<Address, LinkDetailForGui> tempDict = new ThreadsafeDictionary<Address, LinkDetailForGui>();

			System.Threading.Tasks.Parallel.ForEach(LinkUsage.Values, linkUsage =>
			{
				LinkDetailForGui linkDetail = new LinkDetailForGui()
				{
					LinkCapacityL1 = linkUsage.LinkCapacityLayer1,
					LinkCapacityL2 = linkUsage.LinkCapacityLayer2,
					LinkReservedBandwidths = linkUsage.ReservedBandwidth,
					TotalForwardBandwidthProfile = linkUsage.TotalForwardBandwidthProfile,
					TotalReverseBandwidthProfile = linkUsage.TotalReverseBandwidthProfile
				};

				// Keys come from the cache, which holds one LinkUsage per link address, so no key
				// is added twice.
				tempDict.Add(linkUsage.LinkAddress, linkDetail);
			});

			guiLinkDetail = new Dictionary<Address, LinkDetailForGui>(tempDict);
		}
		
		/// <summary>
		/// Returns the stored list itself, so changes to it persist in the wizard data.
		/// </summary>
		public List<string> ConflictingMstpRegions
		{
			get
			{
				return TheWizardData.ConflictingMstpRegions;
			}
			set
			{
				TheWizardData.ConflictingMstpRegions = value;
			}
		}

		/// <summary>
		/// Pass-through to the data object with no null guard, so it fails when WizardData is not a
		/// ServiceWizardData.
		/// </summary>
		public List<MstpModificationInfo> MstpModifications
		{
			get
			{
				return TheWizardData.MstpModifications;
			}
			set
			{
				TheWizardData.MstpModifications = value;
			}
		}

		#endregion
	}
}
