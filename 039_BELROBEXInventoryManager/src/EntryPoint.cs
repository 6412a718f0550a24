/*
 * Models one network entry point: it holds its configured addressing, SNMP security and
 * deployment-range settings as properties and drives the polling of the nodes reached through it.
 * The constructor registers the properties and builds its helpers (state helper, commit helpers,
 * first-node pinger and poller), taking any helper supplied in StartupParameters and creating a
 * default for each one left null. Start leaves standby, starts the version updater thread, sets up
 * the SNMP manager and begins polling; the pinger callbacks then either register the front node
 * and request a repoll, or move to the other address and hand over to a backup entry point. A
 * deployment range change stops polling, pushes new node addresses, reboots nodes, swaps the
 * static route and restarts polling after a computed delay. Passwords are cached in fields and
 * backed by the user manager; when it falls back to a default password, a default-password alarm
 * is raised.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.Common.Extensions;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.InventoryManager.Download;
using BELROBEX.InventoryManager.Helpers;
using BELROBEX.IocContainer;
using BELROBEX.SNMP;

namespace BELROBEX.InventoryManager
{
	/// <summary>
	/// Description of EntryPoint.
	/// </summary>
	public partial class EntryPoint : NetworkElementIM, IEntryPoint
	{
		/// <summary>
		/// Comes from StartupParameters.SnmpStub and may be null; InitSnmp creates an SNMPManager
		/// only while this is null, and UpdatePasswords nulls it to force a new one.
		/// </summary>
		private ISNMP snmpManager;
		/// <summary>
		/// Created anew by every StartVersionUpdating call and aborted by StopVersionUpdating.
		/// </summary>
		private Thread versionUpdaterThread;
		/// <summary>
		/// Raised when a first-node check reports an invalid remote user and cleared on any other
		/// result or a successful ping.
		/// </summary>
		private readonly EntryPointSnmpPasswordAlarmState entryPointSnmpPasswordAlarmState;
		/// <summary>
		/// Raised or cleared each time a public password getter runs, depending on whether it
		/// returned the default password.
		/// </summary>
		private readonly EntryPointSnmpDefaultPasswordAlarmState entryPointSnmpDefaultPasswordAlarmState;
		/// <summary>
		/// Loop condition of RunVersionUpdater; StopVersionUpdating sets it false before aborting
		/// the thread.
		/// </summary>
		private bool versionUpdaterThreadRunning;
		/// <summary>
		/// Built once in the constructor and shared by the version updater loop and the
		/// DownloadSettings property.
		/// </summary>
		private VersionValidator versionValidator;
		/// <summary>
		/// Selects the redundant instead of the configured address and gateway; change it through
		/// UseRedundant so the active-address information properties stay in step.
		/// </summary>
		private bool useRedundant;
		/// <summary>
		/// Reflects only StartPolling and StopPolling; IsPolling also asks the helpers.
		/// </summary>
		private bool isPolling;
		/// <summary>
		/// Cached passwords; an empty value means not yet loaded, so the getters fetch it from the
		/// user manager.
		/// </summary>
		private string privPassword = string.Empty;
		private string authPassword = string.Empty;
		private string userPassword = string.Empty;
		/// <summary>
		/// Runs from construction; it is stopped when the poll state reaches UpToDate and restarted
		/// when the state leaves Standby, so the log shows the time to become ready.
		/// </summary>
		private readonly Stopwatch stopwatchToReady = Stopwatch.StartNew();
		/// <summary>
		/// Raised after each real poll-state change; ForceRepollAll clears all subscribers before
		/// adding its own.
		/// </summary>
		private event Action MyPollStateChanged;

		#region StartupParameters ( definition )
		/// <summary>
		/// Optional helpers injected at construction; every member left null is replaced by a
		/// default implementation in the constructor.
		/// </summary>
		public class StartupParameters
		{
			public ISNMP SnmpStub { get; set; } = null;
			public IEntryPointStateHelper EntryPointStateHelper { get; set; } = null;
			public ICommitCallbacksHelper CommitCallbacksHelper { get; set; } = null;
			public IFirstNodePinger FirstNodePinger { get; set; } = null;
			public IEntryPointPoller EntryPointPoller { get; set; } = null;
			public ICommitCallbacksHelper CommitRepollAfterTrapHelper { get; set; } = null;
		}
		#endregion StartupParameters ( definition )

		#region EntryPoint
		/// <summary>
		/// The order of assignments matters: EntryPointPoller must be set before the default
		/// CommitRepollAfterTrapHelper is built, because that helper's callback is
		/// EntryPointPoller.ForceRepoll.
		/// </summary>
		public EntryPoint( StartupParameters startupParameters )
		{
			this.snmpManager = startupParameters.SnmpStub;
			this.ModelNotifier = new WCFModelNotifier( this );
			this.NotificationHandlerStateChanges = new IMNotificationHandlerStateChanges();
			
			// Add properties to entry point
			this.AddProperty(new DatabaseProperty<string>(this, new EntryPointIpAddress()));
			// Properties given a second argument carry a separate value object alongside the
			// property identifier.
			this.AddProperty(new DatabaseProperty<string>(this, new ConfiguredGateway(), new ConfiguredGatewayValue()));
			this.AddProperty(new DatabaseProperty<string>(this, new EntryPointName()));
			this.AddProperty(new DatabaseProperty<string>(this, new BackupEntryPointName(), new BackupEntryPointNameValue()));
			this.AddProperty(new DatabaseProperty<string>(this, new DeploymentRangeStartIpAddress()));
			this.AddProperty(new DatabaseProperty<string>(this, new DeploymentRangeMask()));
			this.AddProperty(new DatabaseProperty<bool>(this, new UseSNMPv2Network()));
			this.AddProperty(new DatabaseProperty<string>(this, new SNMPCommunityNetwork()));
			this.AddProperty(new DatabaseProperty<string>(this, new SNMPUserNetwork()));
			// Poll state lives in an Information property, read and written through MyPollState as
			// an int.
			this.AddProperty(new Information<int>(this, new PollState(), new PollStateValue()));
			this.AddProperty(new DatabaseProperty<string>(this, new RedundantIpAddress(), new RedundantIpAddressValue()));
			this.AddProperty(new DatabaseProperty<string>(this, new RedundantGateway(), new RedundantGatewayValue()));
			// Active address and gateway are stored as Information properties, updated by the
			// UseRedundant setter.
			this.AddProperty(new Information<string>(this, new ActiveDcnIpAddress(), new ActiveDcnIpAddressValue()));
			this.AddProperty(new Information<string>(this, new ActiveDcnGateway(), new ActiveDcnGatewayValue()));

			this.versionValidator = new VersionValidator();

			this.entryPointSnmpPasswordAlarmState = new EntryPointSnmpPasswordAlarmState(this);
			this.entryPointSnmpDefaultPasswordAlarmState = new EntryPointSnmpDefaultPasswordAlarmState(this);

			// set startupParameters
			this.EntryPointStateHelper = startupParameters.EntryPointStateHelper ?? new EntryPointStateHelper(this, this.SetNewPollstateCallback);
			// The condition passed here checks ConnectionState, which this class overrides to
			// always return UpToDate.
			this.CommitCallbacksHelper = startupParameters.CommitCallbacksHelper ?? new CommitCallbacksHelper(TimeSpan.FromMilliseconds(25), () => this.ConnectionState == NodeConnectionState.Values.UpToDate, NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks);
			// The pinger reports success, failure and a check result through the three callbacks
			// defined below.
			this.FirstNodePinger = startupParameters.FirstNodePinger ?? new FirstNodePinger(this, InventoryManager.PING_INTERVAL, this.FirstNodePingSuccesCallback, this.FirstNodePingFailedCallback, this.CheckEntryPointAlarm);
			this.EntryPointPoller = startupParameters.EntryPointPoller ?? new EntryPointPoller(this, InventoryManager.ENTRYPOINT_POLL_INTERVAL, InventoryManager.DCN_RECONFIGURATION_TIMEOUT);
			// Repolls after traps go through a second helper with the same 25 ms setting whose
			// callback forces the poller to repoll.
			this.CommitRepollAfterTrapHelper = startupParameters.CommitRepollAfterTrapHelper ?? new CommitCallbacksHelper(TimeSpan.FromMilliseconds(25), this.EntryPointPoller.ForceRepoll);
		}

		/// <summary>
		/// Handed to the state helper; returns true only when the state actually changed, so
		/// callers log only real transitions.
		/// </summary>
		private bool SetNewPollstateCallback(PollState.Values value)
		{
			if(this.MyPollState != value)
			{
				this.MyPollState = value;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// On a successful ping the front node's main address is read over SNMP by appending "0" to
		/// the OID, and a node model is created for it.
		/// </summary>
		private void FirstNodePingSuccesCallback(int nodeId)
		{
			entryPointSnmpPasswordAlarmState.Clear();

			// Read front node deployment ip:
			var result = MethodResult.OK;
			var nodeMainIpAddressSnmp = new DcnNodeMainIpAddressSNMP();
			string deploymentIpAddress;
			// The lock serializes this read with other users of the shared SNMP manager.
			lock(this.SnmpManager)
			{
				deploymentIpAddress = this.SnmpManager.Read<string>(this.IpAddress, nodeMainIpAddressSnmp.GetOid() + "0", nodeMainIpAddressSnmp.GetSNMPType(), ref result);
			}

			// An empty or all-zero address is counted as a failed read even when the SNMP call
			// itself succeeded.
			if(string.IsNullOrEmpty(deploymentIpAddress) || deploymentIpAddress == "0.0.0.0")
			{
				result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIpReadFailure, nodeId, this.IpAddress));
			}

			if(result.Success)
			{
				// The new model is not kept here; the GetChildById lookup below expects to find it
				// among this entry point's children.
				new NodeMeasuredModel(nodeId, deploymentIpAddress, this, "", true);
			}
			else
			{
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"Read of Front Node {nodeId} deployment ip on {this.IpAddress} failed. Result={result}");
			}

			// The read error is cleared so that a node already present can still be found and
			// connected.
			result.Clear();
			INodeMeasuredModel firstNode = GetChildById<INodeMeasuredModel>(nodeId, ref result);
			if(result.Success && (firstNode != null))
			{
				// Front node detected, send entrypoint to connecting:
				firstNode.ConnectionState = NodeConnectionState.Values.Connecting;
				
				// Changing entrypoint state notifies all front nodes ConnectionState changed
				if(this.EntryPointStateHelper.NotifyChildrenStateChange(new[] { firstNode }))
				{
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPoint {this} state change to {this.MyPollState} because First node detected {firstNode}");
				}

				// Maps the entry point address plus the node's element address to the node for
				// later lookups.
				InventoryManager.IM.RegisterNodeIpTranslation(this.IpAddress, firstNode.GetElementAddress(), firstNode);

				// Asks for a repoll through the trap-repoll helper, whose callback forces
				// EntryPointPoller to repoll.
				CommitRepollAfterTrapHelper.RequestCommitCallback(true);
			}
		}

		/// <summary>
		/// With no redundant address the primary is always used; with one, each failure flips
		/// between them, so three failures go redundant, primary, redundant.
		/// </summary>
		private void FirstNodePingFailedCallback(MethodResult result)
		{
			if(string.IsNullOrEmpty(this.RedundantIpAddress))
			{
				this.UseRedundant = false;
			}
			else
			{
				this.UseRedundant = !this.UseRedundant;
			}

			// With a backup entry point the work moves there; otherwise all node models under this
			// entry point are dropped.
			if(this.BackupEntryPoint != null)
			{
				this.SwitchToBackupEntryPoint();
			}
			else
			{
				this.RemoveAllDiscoveredNodes();
			}
		}

		/// <summary>
		/// Only the invalid-remote-user code raises the password alarm; every other result,
		/// including other errors, clears it.
		/// </summary>
		private void CheckEntryPointAlarm(MethodResult result)
		{
			if(result.SimpleCode == (int)IMErrorCode.InvalidRemoteUser)
			{
				entryPointSnmpPasswordAlarmState.Raise();
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"Network is not accessible via the supplied security parameters of entrypoint {this} ({this.IpAddress}).");
			}
			else
			{
				entryPointSnmpPasswordAlarmState.Clear();
			}
		}

		/// <summary>
		/// Leaves standby first and notifies with an empty node list, then starts the version
		/// thread and polling.
		/// </summary>
		public void Start()
		{
			// Changing entrypoint state notifies all front nodes ConnectionState to Discovered
			this.EntryPointStateHelper.SetStandby(false);
			if(this.EntryPointStateHelper.NotifyChildrenStateChange(new INodeMeasuredModel[0]))
			{
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPoint {this} state change to {this.MyPollState} because Polling started");
			}

			this.StartVersionUpdating();
			InitSnmp(true);
		}

		/// <summary>
		/// Initializes the the snmp. Previous SnmpManager settings are retained, if not null.
		/// </summary>
		/// <param name="startPolling">If set to <c>true</c> polling will be started after SnmpManager is configured.</param>
		private void InitSnmp(bool startPolling)
		{
			// Pushes the configured SNMP version, community, user and both passwords to the
			// inventory manager before any manager is created.
			InventoryManager.IM.SetNetworkSecurityParameters(GetPropertyValue<UseSNMPv2Network, bool>(Selection.Configured), GetPropertyValue<SNMPCommunityNetwork, string>(Selection.Configured), GetPropertyValue<SNMPUserNetwork, string>(Selection.Configured), GetAuthPassword(), GetPrivPassword());
			// An existing manager, such as an injected stub, is kept and not reconfigured.
			if(this.snmpManager == null)
			{
				this.snmpManager = new SNMPManager(InventoryManager.SNMPSOCKET_TIMEOUT, InventoryManager.NUMBER_OF_SEND_RETRIES, 0, InventoryManager.SNMP_SEND_INTERVAL, this.SecurityParameters);
			}

			if(startPolling)
			{
				this.StartPolling();
			}
		}

		/// <summary>
		/// Auth, Priv or Both selects which passwords are stored; a failed store adds to result but
		/// does not stop the SNMP reset below.
		/// </summary>
		public void UpdatePasswords(string password, PasswordType type, ref MethodResult result)
		{
			if((type == PasswordType.Auth) || (type == PasswordType.Both))
			{
				this.SetAuthPassword(password, ref result);
			}

			if((type == PasswordType.Priv) || (type == PasswordType.Both))
			{
				this.SetPrivPassword(password, ref result);
			}

			// re-init snmpManager to make sure no "old" logged in SNMPv3 sessions exist:
			this.snmpManager = null;
			// Rebuilds the manager without starting polling; polling that is already running is
			// not restarted here.
			this.InitSnmp(false);

			// Every node gets the new security parameters and its own password alarm is cleared.
			foreach(var node in GetChildren<NodeMeasuredModel>(ref result))
			{
				node.UpdateSnmpManager(SecurityParameters);
				node.SnmpPasswordAlarmState.Clear();
			}
		}

		/// <summary>
		/// For a routed entry point the range is reached through the active gateway; otherwise the
		/// entry point address itself is the next hop.
		/// </summary>
		private void AddRoute(DeploymentRange range)
		{
			// In case of routing the redundant flag MUST be verified before adding static route.
			// -> This must be done by the calling method!
			var gatewayIp = this.IsRouted ? this.Gateway : this.IpAddress;
			this.RouteTableHelper.AddRoute(range.IpRangeStart.ToString(), range.IpRangeMask.ToString(), gatewayIp, true);
		}

		private void DeleteRoute(DeploymentRange range)
		{
			this.RouteTableHelper.DeleteRoute(range.IpRangeStart.ToString(), range.IpRangeMask.ToString());
		}

		/// <summary>
		/// Runs once thanks to IsDisposed; any cleanup exception is logged and swallowed so
		/// base.Dispose still runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(!this.IsDisposed)
			{
				if(disposing)
				{
					try
					{
						StopPolling();
						StopVersionUpdating();
						this.entryPointSnmpPasswordAlarmState?.Clear();
						this.entryPointSnmpDefaultPasswordAlarmState?.Clear();

						if(this.snmpManager != null)
						{
							this.snmpManager.Dispose();
						}

						if(this.RouteTableHelper != null)
						{
							// The deployment range route is removed only outside Standby and only
							// for a non-empty range.
							if((this.MyPollState != PollState.Values.Standby) && !this.DeploymentRange.IsEmpty)
							{
								this.RouteTableHelper.DeleteRoute(this.DeploymentRange.IpRangeStart.ToString(), this.DeploymentRange.IpRangeMask.ToString());
							}
							// IpAddress depends on UseRedundant, so the flag is set false then
							// true to delete the host route of both the configured and the
							// redundant address; it stays true afterwards.
							if(this.IsRouted)
							{
								// delete all static host routes in case of DCN re-configuration:
								this.UseRedundant = false;
								if(!string.IsNullOrEmpty(this.IpAddress))
								{
									this.RouteTableHelper.DeleteRoute(this.IpAddress, "255.255.255.255");
								}
								this.UseRedundant = true;
								if(!string.IsNullOrEmpty(this.IpAddress))
								{
									this.RouteTableHelper.DeleteRoute(this.IpAddress, "255.255.255.255");
								}
							}
						}
					}
					catch(Exception e)
					{
						Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, e.ToString());
					}
				}

				base.Dispose(disposing);
				this.IsDisposed = true;
			}
		}

		/// <summary>
		/// After the base removal, removing a node makes the state helper re-evaluate with the
		/// remaining nodes.
		/// </summary>
		public override void RemoveFromChildren(BELROBEX.Common.Model.INetworkElement element, ref MethodResult result)
		{
			base.RemoveFromChildren(element, ref result);

			// after RemoveFromChildren changing entrypoint state notifies reminding front nodes ConnectionState to Disoovered,
			// in case of removing last node discovered link addresses will be also removed
			if(element is INodeMeasuredModel)
			{
				var cards = GetAllChildrenOfType<INodeMeasuredModel>(false).ToList<INodeMeasuredModel>();
				if(this.EntryPointStateHelper.NotifyChildrenStateChange(cards))
				{
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPoint {this.Parent} state change to {this.MyPollState} because Node was removed. Nodes={cards.ToCommaSeparatedString()}");
				}
			}
		}

		public override ISNMP SnmpManager
		{
			get
			{
				return this.snmpManager;
			}
		}

		/// <summary>
		/// Active address: the redundant one while UseRedundant is set, else the configured one.
		/// </summary>
		public override string IpAddress
		{
			get
			{
				if(this.UseRedundant)
				{
					return this.RedundantIpAddress;
				}
				return this.ConfiguredIpAddress;
			}
		}

		public string ConfiguredIpAddress
		{
			get
			{
				// Get the current value of this property:
				return GetPropertyValue<string>(typeof(EntryPointIpAddress).Name, Selection.Configured).Value;
			}
		}

		public string RedundantIpAddress
		{
			get
			{
				// Get the current value of this property:
				return GetPropertyValue<string>(typeof(RedundantIpAddress).Name, Selection.Configured).Value;
			}
		}

		/// <summary>
		/// The getter computes the active address while the setter writes the stored information
		/// property, so reading does not return what was last set.
		/// </summary>
		public string ActiveDcnIpAddress
		{
			get
			{
				return this.IpAddress;
			}
			set
			{
				Information<string> infoIpAddress = this.GetProperty(typeof(ActiveDcnIpAddress).Name) as Information<string>;
				infoIpAddress.Value = value;
			}
		}

		/// <summary>
		/// Same pattern as ActiveDcnIpAddress: reads the computed gateway and writes the
		/// information property.
		/// </summary>
		public string ActiveGateway
		{
			get
			{
				return this.Gateway;
			}
			set
			{
				Information<string> infoIpAddress = this.GetProperty(typeof(ActiveDcnGateway).Name) as Information<string>;
				infoIpAddress.Value = value;
			}
		}

		public string ConfiguredGateway
		{
			get
			{
				// Get the current value of this property:
				return GetPropertyValue<string>(typeof(ConfiguredGateway).Name, Selection.Configured).Value;
			}
		}

		public string RedundantGateway
		{
			get
			{
				// Get the current value of this property:
				return GetPropertyValue<string>(typeof(RedundantGateway).Name, Selection.Configured).Value;
			}
		}

		/// <summary>
		/// Follows UseRedundant, so switching addresses can also change IsRouted.
		/// </summary>
		public string Gateway
		{
			get
			{
				// Get the current value of this property:
				if(this.UseRedundant)
				{
					return this.RedundantGateway;
				}
				return this.ConfiguredGateway;
			}
		}

		/// <summary>
		/// Routed means the active gateway is set; an empty redundant gateway makes the entry point
		/// unrouted while UseRedundant is on.
		/// </summary>
		public bool IsRouted
		{
			get
			{
				return !string.IsNullOrEmpty(this.Gateway);
			}
		}

		/// <summary>
		/// Built fresh on every access from the configured properties; it calls the public password
		/// getters, so reading it also raises or clears the default-password alarm.
		/// </summary>
		public override SNMPSecurityParameters SecurityParameters
		{
			get
			{
				var snmpSecurityParameters = new SNMPSecurityParameters();

				var result = new MethodResult();
				var pd = this.GetProperty(typeof(UseSNMPv2Network).Name).GetPropertyData(Selection.Configured, ref result);
				snmpSecurityParameters.UseSNMPv2 = ((GenericPropertyData<bool>)pd).Value;

				result = new MethodResult();
				pd = this.GetProperty(typeof(SNMPCommunityNetwork).Name).GetPropertyData(Selection.Configured, ref result);
				snmpSecurityParameters.SNMPCommunity = ((GenericPropertyData<string>)pd).Value;

				result = new MethodResult();
				pd = this.GetProperty(typeof(SNMPUserNetwork).Name).GetPropertyData(Selection.Configured, ref result);
				snmpSecurityParameters.SNMPUser = ((GenericPropertyData<string>)pd).Value;

				snmpSecurityParameters.SNMPAuthPassword = this.GetAuthPassword();
				snmpSecurityParameters.SNMPPrivPassword = this.GetPrivPassword();

				return snmpSecurityParameters;
			}
		}

		/// <summary>
		/// Entry points have nothing to refresh themselves; node data is polled by the helpers.
		/// </summary>
		public override void Update(CancellationToken token, ref MethodResult result)
		{
			// do nothing
		}

		/// <summary>
		/// Fixed at UpToDate, which keeps the default commit helper's condition always true.
		/// </summary>
		public override NodeConnectionState.Values ConnectionState { get => NodeConnectionState.Values.UpToDate; }

		public IEntryPointStateHelper EntryPointStateHelper { get; }

		public ICommitCallbacksHelper CommitCallbacksHelper { get; }

		public ICommitCallbacksHelper CommitRepollAfterTrapHelper { get; }

		public IFirstNodePinger FirstNodePinger { get; }

		public IEntryPointPoller EntryPointPoller { get; }

		/// <summary>
		/// SingleOrDefault throws if more than one child node is marked as first node and returns
		/// null if none is.
		/// </summary>
		public INodeMeasuredModel FirstNode { get => this.GetAllChildrenOfType<INodeMeasuredModel>(false).SingleOrDefault(n => n.IsFirstNode); }

		public VersionValidator VersionValidator { get => this.versionValidator; }

		#region Deployment range

		/// <summary>
		/// A stored "empty" marks an unset value and is returned as null.
		/// </summary>
		private string DeploymentRangeStartIpAddress
		{
			get
			{
				// Get the current value of this property:
				string ip = GetPropertyValue<string>(typeof(DeploymentRangeStartIpAddress).Name, Selection.Configured).Value;
				if(ip == "empty")
				{
					return null;
				}
				
				return ip;
			}
		}

		private string DeploymentRangeMask
		{
			get
			{
				// Get the current value of this property:
				string mask = GetPropertyValue<string>(typeof(DeploymentRangeMask).Name, Selection.Configured).Value;
				if(mask == "empty")
				{
					return null;
				}

				return mask;
			}
		}

		/// <summary>
		/// A new DeploymentRange is built from the stored strings on each access.
		/// </summary>
		public DeploymentRange DeploymentRange { get => new DeploymentRange(this.DeploymentRangeStartIpAddress, this.DeploymentRangeMask); }

		/// <summary>
		/// An invalid range is ignored without an error; a missing start or mask is stored as
		/// "empty".
		/// </summary>
		public void SetDeploymentRange(DeploymentRange range, ref MethodResult result)
		{
			if(range.IsValid)
			{
				this.SetPropertyValue<DeploymentRangeStartIpAddress, string>(range.IpRangeStart?.ToString() ?? "empty", SetTo.SuppliedValue, ref result);
				this.SetPropertyValue<DeploymentRangeMask, string>(range.IpRangeMask?.ToString() ?? "empty", SetTo.SuppliedValue, ref result);
			}
		}

		/// <summary>
		/// Runs only on a successful incoming result; the range is checked against all entry
		/// points, then new node addresses are computed from the nodes' current ones.
		/// </summary>
		public void ChangeDeploymentRange(DeploymentRange range, ref MethodResult result)
		{
			if(result.Success)
			{
				var verifier = new DeploymentRangeVerifier(this, InventoryManager.IM.EntryPoints.Values);
				verifier.Verify(range, ref result);
				
				// for more current information query ip assignments of reachable nodes:
				if(result.Success)
				{
					var ipReservations = new IpRangeReservationManager(this);
					var currentAssignments = ipReservations.GetCurrentNodeIpAssignments();
					var assignments = ipReservations.GetNodeIpAssignments(range, currentAssignments);
					this.ApplyNewDeploymentRange(range, assignments, ref result);
				}
			}
		}

		/// <summary>
		/// Resets to a fixed default range after the same check against all entry points, with node
		/// addresses computed for the cleared state.
		/// </summary>
		public void ClearDeploymentRange(ref MethodResult result)
		{
			var defaultRange = new DeploymentRange("10.255.0.0/16");
			
			var verifier = new DeploymentRangeVerifier(this, InventoryManager.IM.EntryPoints.Values);
			verifier.Verify(defaultRange, ref result);

			if(result.Success)
			{
				var ipReservations = new IpRangeReservationManager(this);
				var currentAssignments = ipReservations.GetCurrentNodeIpAssignments();
				var assignments = ipReservations.GetClearedNodeIpAssignments(currentAssignments);
				this.ApplyNewDeploymentRange(defaultRange, assignments, ref result);
			}
		}

		/// <summary>
		/// A null assignment set means the range cannot hold all nodes; the error reports the
		/// range, the node count and zero.
		/// </summary>
		private void ApplyNewDeploymentRange(DeploymentRange range, NodeIpAssignments assignments, ref MethodResult result)
		{
			if(result.Success)
			{
				var allNodes = this.GetAllChildrenOfType<INodeMeasuredModel>(false).ToList<INodeMeasuredModel>();
				if(assignments == null)
				{
					result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeIsTooSmall, range.ToString(), allNodes.Count, 0));
					return;
				}

				// Stays null when no node is rebooted, so polling restarts at once; otherwise it
				// holds the delay before restarting.
				int? waitForPollCycle = null;
				try
				{
					this.StopPolling();

					// Nodes in UpToDate can change their own address; every other node needs a
					// reachable neighbour to do it for them.
					var allReachables = allNodes.Where(n => n.ConnectionState == NodeConnectionState.Values.UpToDate).ToList();
					Dictionary<INodeMeasuredModel, INodeMeasuredModel> addressChangeNeighbours = null;
					if(result.Success)
					{
						// Each unreachable node is paired with a reachable neighbour; one without
						// a neighbour fails the whole change before any setting is written.
						addressChangeNeighbours = allNodes
						.Where(n => n.ConnectionState != NodeConnectionState.Values.UpToDate)
						.ToDictionary(n => n, n => this.GetNeighbourNode(n, allReachables));

						if(addressChangeNeighbours.Any(kvp => kvp.Value == null))
						{
							result.AddErrorCode(new IMMethodResult(IMErrorCode.deploymentRangeNeighbourNodeNotFound, addressChangeNeighbours.First().Key));
						}
					}

					// The old range is kept to compare with the new one and to delete its route.
					var oldDeploymnentRange = this.DeploymentRange;
					this.SetDeploymentRange(range, ref result);
					// A backup entry point is given the same range.
					this.BackupEntryPoint?.SetDeploymentRange(range, ref result);

					var assignedNodes = new List<INodeMeasuredModel>();
					var rebootedNodes = new List<INodeMeasuredModel>();
					// Stops at the first error; reachable nodes set their own address, others are
					// changed through their neighbour.
					foreach(var newAssignedNode in assignments.Reservations)
					{
						if(!result.Success)
						{
							break;
						}

						if(newAssignedNode.Key.ConnectionState == NodeConnectionState.Values.UpToDate)
						{
							if(newAssignedNode.Key.ChangeDeploymentIp(newAssignedNode.Value, ref result))
							{
								assignedNodes.Add(newAssignedNode.Key);
							}
						}
						else
						{
							if(addressChangeNeighbours[newAssignedNode.Key].ChangeNeighbourDeploymentIp(newAssignedNode.Key, newAssignedNode.Value, ref result))
							{
								rebootedNodes.Add(newAssignedNode.Key);
							}
						}
					}

					// make sure neighbour node(s) are up and running before reboot first node(s):
					if(rebootedNodes.Any())
					{
						// Zero makes the finally block wait only CommitDefaultDelay before polling
						// restarts.
						waitForPollCycle = 0;
						foreach(var node in rebootedNodes)
						{
							if(!result.Success)
							{
								break;
							}

							addressChangeNeighbours[node].RebootNeighbourNode(node, ref result);
						}
					}

					if(assignedNodes.Any())
					{
						// make sure node(s) are rebooted after potential deveation of used routes before adjusting deployment ip
						waitForPollCycle = (assignedNodes.Count * InventoryManager.CommitNodeDelay) + InventoryManager.CommitDefaultDelay;
						foreach(var node in assignedNodes)
						{
							if(!result.Success)
							{
								break;
							}

							node.RebootNode(TimeSpan.FromMilliseconds(waitForPollCycle.Value), ref result);
						}
					}

					if(result.Success && assignedNodes.Any())
					{
						// Nodes that neither took a new address nor were rebooted are set to
						// Connecting, then leftovers are cleaned up.
						foreach(var node in allNodes.Except(assignedNodes).Except(rebootedNodes))
						{
							node.ConnectionState = NodeConnectionState.Values.Connecting;
						}

						this.CheckForUndiscoveredNodes();
					}

					// The stored range is compared with the old one, and the route is swapped only
					// when it changed.
					if(result.Success && !this.DeploymentRange.Equals(oldDeploymnentRange))
					{
						// delete old deployment range and add new / changed range:
						if(!oldDeploymnentRange.IsEmpty)
						{
							this.DeleteRoute(oldDeploymnentRange);
						}

						if(!this.DeploymentRange.IsEmpty)
						{
							this.AddRoute(this.DeploymentRange);
						}
					}
				}
				finally
				{
					// The finally block makes polling resume even when a step above throws.
					if(waitForPollCycle == null)
					{
						// if no wait for poll cycle is required, start polling now:
						this.StartPolling();
					}
					else
					{
						// if wait for poll cycle is required, restart polling after wait expires:
						Task.Delay(waitForPollCycle.Value + InventoryManager.CommitDefaultDelay).ContinueWith(t => this.StartPolling());
					}
				}
			}
		}

		/// <summary>
		/// Gets the neighbour node. First search for the node that has the node in linked/reachable nodes list, otherwise find the closed node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="allNodes">All nodes.</param>
		/// <returns></returns>
		private INodeMeasuredModel GetNeighbourNode(INodeMeasuredModel node, List<INodeMeasuredModel> allNodes)
		{
			// Try to find a neighbour node (reachable via optical links)
			var myLinkedNodes = node.GetAllChildrenOfType<ILinkEndPoint>(true).Where(lep => lep.MyLink != null).SelectMany(lep => lep.MyLink.Nodes).NonNulls().Distinct(new AddressEqualityComparer());
			// First looks for a candidate whose address appears on one of this node's links;
			// failing that, a candidate whose own links name this node's address; null when
			// neither exists.
			var neighbour = allNodes.FirstOrDefault(n => myLinkedNodes.Contains(n.GetElementAddress()));

			if(neighbour != null)
			{
				return neighbour;
			}
			else
			{
				return allNodes.FirstOrDefault(n => n.GetAllChildrenOfType<ILinkEndPoint>(true).FirstOrDefault(l => l.MyLink?.Nodes.Contains(node.GetElementAddress()) ?? false) != null);
			}
		}

		#endregion Deployment range

		public EntryPointData Data
		{
			get
			{
				// Snapshot of the current settings and poll state, built on each access.
				return new EntryPointData(this.EntryPointName, this.ActiveDcnIpAddress, this.ConfiguredIpAddress, this.RedundantIpAddress, this.DeploymentRangeStartIpAddress, this.DeploymentRangeMask, (int)this.MyPollState, this.BackupEntryPointName, this.Gateway, this.ConfiguredGateway, this.RedundantGateway, this.Number);
			}
		}

		public PollState.Values MyPollState
		{
			get
			{
				// The int stored in the PollState property is cast straight to the enum.
				var property = this.GetProperty(typeof(PollState).Name) as Information<int>;
				return (PollState.Values)property.Value;
			}
			private set
			{
				var property = this.GetProperty(typeof(PollState).Name) as Information<int>;
				// Only a real change logs, updates the value and raises the event.
				if(property.Value != (int)value)
				{
					if(value == PollState.Values.UpToDate)
					{
						// On reaching UpToDate the time since leaving Standby (or since
						// construction) is logged with node and link counts.
						this.stopwatchToReady.Stop();

						var nodes = this.GetAllChildrenOfType<NodeMeasuredModel>(false);
						var linkData = new List<LinkAddress>();
						this.GetAllMeasuredLinkAddresses(linkData);
						Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Entrypoint {this} up to date in {this.stopwatchToReady.Elapsed}s. Found {nodes.Count()} nodes, {linkData.Count} links.");
					}
					else if(property.Value == (int)PollState.Values.Standby)
					{
						// Leaving Standby starts the ready-time measurement again.
						this.stopwatchToReady.Restart();
					}

					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "EntryPoint {2} state change: {0} -> {1}", (PollState.Values)property.Value, value, this);
					// The value is written before the event fires, so handlers such as
					// ForceRepollAllReadyCallback see the new state.
					property.Value = (int)value;

					if(this.MyPollStateChanged != null)
					{
						this.MyPollStateChanged();
					}
				}
			}
		}

		public bool IsPolling
		{
			get
			{
				// True if this flag or any of the pinger, poller or first node helper reports
				// polling.
				return this.isPolling || this.FirstNodePinger.IsPolling || this.EntryPointPoller.IsPolling || this.FirstNode?.FirstNodeHelper.IsPolling == true;
			}
		}

		#region Properties

		public string EntryPointName
		{
			get
			{
				// Get the current value of this property:
				return this.GetPropertyValue<string>(typeof(EntryPointName).Name, Selection.Configured).Value;
			}
		}

		public string BackupEntryPointName
		{
			get
			{
				// Get the current value of this property:
				return this.GetPropertyValue<string>(typeof(BackupEntryPointName).Name, Selection.Configured).Value;
			}
			// Errors from storing the value are dropped.
			set
			{
				var result = new MethodResult();
				// Set the configured value of this property:
				this.SetPropertyValue<BackupEntryPointName, string>(value, SetTo.SuppliedValue, ref result);
			}
		}

		public DownloadSettings DownloadSettings
		{
			get
			{
				// Download settings are kept on the shared version validator.
				return this.versionValidator.DownloadSettings;
			}
			set
			{
				this.versionValidator.DownloadSettings = value;
			}
		}

		#endregion Properties

		#region IInventoryManagerEntryPoint

		public override void NotifyTrapReceived(INetworkElementIM reporter, INetworkElementIM source)
		{
			// Lets the state helper react to the trap, then always requests a repoll; the log is
			// written only if the state changed.
			var stateChanged = this.EntryPointStateHelper.NotifyTrapReceived();
			this.CommitRepollAfterTrapHelper.RequestCommitCallback(false);
			if(stateChanged)
			{
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPoint {this} state change to {this.MyPollState} because Trap was received");
			}
		}

		public IEntryPoint BackupEntryPoint { get; set; }

		/// <summary>
		/// Resolved from the IoC container on every access.
		/// </summary>
		public IRouteTableHelper RouteTableHelper { get => IoContainer.Container.GetInstanceOf<IRouteTableHelper>(); }

		public bool UseRedundant
		{
			get
			{
				return this.useRedundant;
			}
			set
			{
				// Only a real change updates the active address and gateway information; by then
				// IpAddress and Gateway already read the new flag.
				if(this.useRedundant != value)
				{
					this.useRedundant = value;
					this.ActiveDcnIpAddress = this.IpAddress;
					this.ActiveGateway = this.Gateway;
				}
			}
		}
		#endregion // IInventoryManagerEntryPoint
		#region Version updating

		/// <summary>
		/// Validates versions in a loop, sleeping VERSION_UPDATE_INTERVAL between runs; each result
		/// is dropped, and an exception ends the loop with a warning.
		/// </summary>
		private void RunVersionUpdater()
		{
			this.versionUpdaterThreadRunning = true;
			try
			{
				while(this.versionUpdaterThreadRunning)
				{
					var result = MethodResult.OK;
					this.versionValidator.Update(this, ref result);
					Thread.Sleep(InventoryManager.VERSION_UPDATE_INTERVAL);
				}
			}
			catch(ThreadAbortException)
			{
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Version updater thread stopped.");
			}
			catch(Exception ex)
			{
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Version updater thread stopped with exception: {0}", ex.ToString());
			}
		}
		#endregion //Version updating

		public void ForceRepollAll()
		{
			// In Standby nothing happens; otherwise cached node values are invalidated, the state
			// helper is told, and the poller repolls.
			var currentPollstate = this.MyPollState;
			if(currentPollstate != PollState.Values.Standby)
			{
				var result = MethodResult.OK;
				var nodes = this.GetChildren<INodeMeasuredModel>(ref result);
				foreach(var node in nodes)
				{
					node.InvalidateCachedPropertyValues(true);
				}

				if(this.EntryPointStateHelper.NotifyChildrenStateChange(nodes))
				{
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPoint {this} state change to {this.MyPollState} because Forced repoll. Nodes={nodes.ToCommaSeparatedString()}");
				}

				this.EntryPointPoller.ForceRepoll();

				// When not already UpToDate, alarms are refreshed once UpToDate is reached; the
				// assignment to null drops any other subscribers.
				if(currentPollstate != PollState.Values.UpToDate)
				{
					this.MyPollStateChanged = null;
					this.MyPollStateChanged += this.ForceRepollAllReadyCallback;
				}
			}
		}

		/// <summary>
		/// Unsubscribes itself at the first UpToDate change and then updates the alarm state of
		/// every descendant.
		/// </summary>
		private void ForceRepollAllReadyCallback()
		{
			if(this.MyPollState == PollState.Values.UpToDate)
			{
				this.MyPollStateChanged -= this.ForceRepollAllReadyCallback;

				var netelements = this.GetAllChildrenOfType<INetworkElementIM>(true);
				foreach(var ne in netelements)
				{
					ne.UpdateAlarmState();
				}
			}
		}

		/// <summary>
		/// Starts the pinger, the poller and, if a first node exists, its helper, then marks
		/// polling on.
		/// </summary>
		public void StartPolling()
		{
			this.FirstNodePinger.StartPolling();
			this.EntryPointPoller.StartPolling();
			this.FirstNode?.FirstNodeHelper?.StartPolling();
			this.isPolling = true;
		}
		public void StartVersionUpdating()
		{
			// Each call starts a new thread named after the entry point.
			this.versionUpdaterThread = new Thread(this.RunVersionUpdater);
			this.versionUpdaterThread.Name = "Version updater thread for entrypoint " + this.EntryPointName;
			this.versionUpdaterThread.Start();
		}

		/// <summary>
		/// Starts the download status thread. Waits 5 seconds for route update to take effect.
		/// </summary>
		/// <param name="addresses">The addresses.</param>
		public void StartDownloadStatusThread(IEnumerable<Address> addresses, DownloadPhase downloadPhase, ref MethodResult result)
		{
			// Elements that cannot be found are skipped; the first found element not in the Done
			// phase adds an error and ends the scan, leaving earlier elements already set to the
			// new phase.
			var validAddresses = new List<Address>();
			foreach(var address in addresses)
			{
				var x = new MethodResult();
				var ne = this.GetElement<NetworkElementIM>(address, ref x);
				if(x.Success)
				{
					if(ne.GetDownloadPhase() == DownloadPhase.Done)
					{
						ne.SetDownloadPhase(downloadPhase);
						validAddresses.Add(address);
					}
					else
					{
						result.AddErrorCode(new IMMethodResult(IMErrorCode.downloadInProgress, address));
						break;
					}
				}
			}

			// only start status thread if not empty
			if(result.Success && validAddresses.Count != 0)
			{
				ThreadPool.QueueUserWorkItem(x =>
				{
					try
					{
						var addrs = x as IEnumerable<Address>;
						var keepOnGoing = true;

						// Waits five seconds before the first poll, then repeats full passes over
						// all addresses until every element reports its status complete.
						Thread.Sleep(5000);
						Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "Download status thread started");
						while(keepOnGoing)
						{
							var tempResult = new MethodResult();
							keepOnGoing = false;
							foreach(var address in addrs)
							{
								Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "Download status thread polling address {0}", address);
								tempResult.Clear();
								var ne = this.GetElement<NetworkElementIM>(address, ref tempResult);
								if(tempResult.Success)
								{
									// Any element returning false keeps the loop going; elements
									// no longer found do not.
									keepOnGoing |= !ne.UpdateVersionStatusProperties(ref tempResult);
								}
							}
						}
						Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "Download status thread ended");
					}
					catch(Exception e)
					{
						Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Download status thread stopped with exception {0}", e.ToString());
					}
				}, validAddresses);
			}
		}

		/// <summary>
		/// Null-conditional calls because the first node or its helper may be absent.
		/// </summary>
		public void StopPolling()
		{
			this.FirstNodePinger?.StopPolling();
			this.EntryPointPoller?.StopPolling();
			this.FirstNode?.FirstNodeHelper?.StopPolling();
			this.isPolling = false;
		}

		public void StopVersionUpdating()
		{
			// Clearing the flag ends the loop at its next check; Abort interrupts a running sleep.
			this.versionUpdaterThreadRunning = false;
			if(null != this.versionUpdaterThread)
			{
				this.versionUpdaterThread.Abort();
			}
		}

		public void ConfigureXtranNetworkRoute()
		{
			// add route to network elements
			if(this.DeploymentRange.IsValid && !this.DeploymentRange.IsEmpty)
			{
				this.AddRoute(this.DeploymentRange);
			}
		}

		/// <summary>
		/// Stops polling and drops all nodes before starting the backup, then stops the version
		/// thread and enters standby.
		/// </summary>
		public void SwitchToBackupEntryPoint()
		{
			this.StopPolling();
			this.RemoveAllDiscoveredNodes();
			this.BackupEntryPoint.Start();
			this.StopVersionUpdating();
			this.EntryPointStateHelper.SetStandby(true);
			Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"EntryPoint {this} state change to {this.MyPollState} because Switching to backup entrypoint {this.BackupEntryPoint}.");
		}

		private void RemoveAllDiscoveredNodes()
		{
			var result = new MethodResult();
			// Each node is disposed, then a commit callback is requested so the removal is
			// published.
			foreach(var node in GetChildren<NodeMeasuredModel>(ref result))
			{
				node.Dispose();
			}
			this.CommitCallbacksHelper.RequestCommitCallback(true);
		}

		/////////////////////////////////////////
		/// ISerializable
		///
		public virtual void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
		{
			// A single string argument becomes the element name; otherwise the name is empty.
			string oiInfo = "";
			if(serializationInfo.Length == 1)
			{
				oiInfo = serializationInfo[0] as string;
			}

			//Insert Network-Element/Row into DB, Xtran-Id = Id
			var networkelement = new Belrobex_Networkelement();
			networkelement.NetworkElement_Number = -1;
			networkelement.NetworkElement_Name = oiInfo;
			networkelement.NetworkElement_XtranId = Id;
			networkelement.Lnk_Belrobex_NetworkElements = null;
			networkelement.Lnk_Belrobex_Components = InventoryManager.IM.Id;

			// A Number of -1 marks a new entry point: after the insert its Xtran id and Number are
			// set to the new database id.
			DatabaseId = database.InsertNetworkElement(transactionId, networkelement, "Root", ref result);
			//Update NetworkelementId row, Xtran-Id == NetworkelementId
			if(Number == -1)
			{
				networkelement.NetworkElement_XtranId = DatabaseId;
				database.UpdateNetworkElement(transactionId, networkelement, ref result);
				Number = DatabaseId;
			}
		}

		public virtual void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
		{
			var result_loop = new MethodResult();

			// Number is taken from the database id before the properties are read.
			Number = DatabaseId;
			// Errors are collected into result and the per-step result is cleared, so one failing
			// property does not stop the rest.
			List<string> propertiesFromDb = this.GetPropertiesFromDb(database, ref result_loop);
			if(!result_loop.Success)
			{
				result.AddErrorCode(result_loop.Errors);
				result_loop.Clear();
			}
			
			// all properties must be available since SerializeComponent does not serialize default properties in case of missing properties
			foreach(IPropertyIM p in this.Properties)
			{
				// A property is flagged as stored when the list holds its name and row index
				// joined by a dot.
				p.Deserialize(database, propertiesFromDb.Contains(p.Name + "." + p.GetPropertyIdentifier().RowIndex), ref result_loop);
				if(!result_loop.Success)
				{
					result.AddErrorCode(result_loop.Errors);
					result_loop.Clear();
				}
			}

			// Routed entry points get host routes for the configured address and, when both are
			// set, for the redundant address and gateway.
			if(this.IsRouted)
			{
				// add configured static host routes:
				this.RouteTableHelper.AddRoute(this.ConfiguredIpAddress, "255.255.255.255", this.ConfiguredGateway, true);
				if(!string.IsNullOrEmpty(this.RedundantIpAddress) && !string.IsNullOrEmpty(this.RedundantGateway))
				{
					this.RouteTableHelper.AddRoute(this.RedundantIpAddress, "255.255.255.255", this.RedundantGateway, true);
				}
			}

			var methodResultPw = MethodResult.OK;
			// When the user manager has no entry, the returned password is written back so an
			// entry exists again.
			var privPw = this.GetPrivPassword(ref methodResultPw);
			if(!methodResultPw.Success && methodResultPw.Contains((int)IMErrorCode.IpTranslationNotFound))
			{
				// reset DCN credentials
				this.SetPrivPassword(privPw, ref result);
			}

			methodResultPw = MethodResult.OK;
			var authPw = this.GetAuthPassword(ref methodResultPw);
			if(!methodResultPw.Success && methodResultPw.Contains((int)IMErrorCode.IpTranslationNotFound))
			{
				// reset DCN credentials
				this.SetAuthPassword(authPw, ref result);
			}

			Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Deserialize EntryPoint {0} finished : result = {1}", this.EntryPointName, result);
		}
		/// <summary>
		/// When the stored SNMP user matches one specific legacy user name, the user and both
		/// passwords are replaced with the defaults; errors are dropped.
		/// </summary>
		public void PostDeserializeActions()
		{
			if(this.SecurityParameters.SNMPUser == "otn_rwuser")
			{
				var methodResult = new MethodResult();
				this.GetProperty(typeof(SNMPUserNetwork).Name).SetPropertyData(new GenericPropertyData<string>(DEFINES.SNMP_USER_BUNKERHILL), SetTo.SuppliedValue, ref methodResult);
				this.SetAuthPassword(DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL, ref methodResult);
				this.SetPrivPassword(DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL, ref methodResult);
			}
		}

		public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
		{
			// Removes this entry point's row by its database id.
			database.DeleteNetworkElement(transactionId, DatabaseId, ref result);
		}

		public List<string> GetPropertiesFromDb(IConfigDbAccess database, ref MethodResult result)
		{
			// Returns the names of properties configured in the database for this element.
			return database.GetConfiguredPropertiesForPropertyType(-1, ConfigDbAccess.PropertyHandlerType.NetworkElementPropertyHandler, DatabaseId, ref result);
		}

		public void GetAllMeasuredLinkAddresses(List<LinkAddress> linkData)
		{
			// Appends each link reached from any descendant endpoint to the caller's list,
			// skipping links already in it.
			var linkEndPoints = this.GetAllChildrenOfType<ILinkEndPoint>(true);
			foreach(var elep in linkEndPoints)
			{
				var link = elep.MyLink;
				if((link != null) && !linkData.Contains(link))
				{
					linkData.Add(link);
				}
			}
		}

		public void CheckForUndiscoveredNodes()
		{
			// discoveredNodes holds the nodes whose state is not Discovered; links that none of
			// them reference are removed.
			var allNodes = this.GetAllChildrenOfType<INodeMeasuredModel>(false).ToList();
			var discoveredNodes = allNodes.Where(n => n.ConnectionState != NodeConnectionState.Values.Discovered);

			// Delete discovered link between existing and non-existing nodes
			var removedLinks = false;
			// Links are grouped by the endpoints that use them, ignoring endpoints without a link.
			var includedLinks = allNodes.SelectMany(n => n.GetAllChildrenOfType<ILinkEndPoint>(true)).GroupBy(e => e.MyLink).Where(kvp => kvp.Key != null);
			var validLinkedNeighbors = discoveredNodes.SelectMany(n => n.GetAllChildrenOfType<ILinkEndPoint>(true)).Select(e => e.MyLink).NonNulls().Distinct().ToList();
			foreach(var link in includedLinks.Except(validLinkedNeighbors, (g, link) => g.Key.Equals(link)))
			{
				if(link.First().RemoveLink(link.Key))
				{
					removedLinks = true;
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Removed link {link.Key}, because both neighbours are not reachable.");
				}
			}

			// Nodes still in the Discovered state are treated as unreachable and lose their cards
			// below.
			var unreachables = allNodes.Where(n => n.ConnectionState == NodeConnectionState.Values.Discovered).ToList();
			if(unreachables.Any())
			{
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "CheckForUndiscoveredNodes(): Unreachables=" + unreachables.ToCommaSeparatedString());
			}

			foreach(var discoveredNode in unreachables)
			{
				var cards = discoveredNode.GetAllChildrenOfType<INetworkElementIM>(false).ToList();
				if(cards.Count > 0)
				{
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Removing {cards.Count} cards from undiscovered node {discoveredNode.GetElementAddress()}.");

					// remove all interface modules which were discovered on card
					var measuredCards = cards.OfType<ICardMeasuredModel>().ToList();
					foreach(var measuredCard in measuredCards)
					{
						removedLinks = true;
						discoveredNode.RemoveMeasuredCard(measuredCard);
					}

					// remove all other elements which were discovered at parent node
					var unmeasuredCards = cards.ToList().Except(measuredCards);
					foreach(var unmeasuredCard in unmeasuredCards)
					{
						Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Undetected card {0}", unmeasuredCard.GetElementAddress());
						removedLinks = true;
						var methodResult = MethodResult.OK;
						discoveredNode.RemoveFromChildren(unmeasuredCard, ref methodResult);
						unmeasuredCard.Dispose();
					}
				}
			}

			// An unreachable node named by no kept link is disposed as isolated.
			var linkedNodesAddrs = validLinkedNeighbors.SelectMany(e => e.Nodes).Distinct().ToList();
			var isolatedNodes = unreachables.Where(n => !linkedNodesAddrs.Contains(n.GetElementAddress()));
			foreach(var isolatedNode in isolatedNodes)
			{
				removedLinks = true;
				Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, $"Dispose isolated node {isolatedNode.GetElementAddress()}, because no links exist to this node.");

				isolatedNode.Dispose();
			}

			// One commit callback is requested if anything was removed.
			if(removedLinks)
			{
				this.CommitCallbacksHelper.RequestCommitCallback(false);
			}
		}

		#region SNMP access

		public void SetAuthPassword(string authPassword, ref MethodResult result)
		{
			var methodResult = new MethodResult();
			// Stored in the user manager under the entry point name plus a suffix; the cache is
			// updated only when that succeeds.
			InventoryManager.IM.UserManager.AddOrModifyUser(this.EntryPointName + ":Auth", authPassword, InventoryManager.IM.TrustedCookie, out methodResult);
			if(methodResult.Success)
			{
				this.authPassword = authPassword;
			}
			else
			{
				result.AddErrorCodes(methodResult);
			}
		}

		/// <summary>
		/// Gets Auth password. In case of any error returns default password.
		/// </summary>
		private string GetAuthPassword(ref MethodResult result)
		{
			// A cached password skips the user manager.
			if(!string.IsNullOrEmpty(this.authPassword))
			{
				return this.authPassword;
			}
			else
			{
				// read from user manager:
				var securePassword = InventoryManager.IM.UserManager.GetPassword(this.EntryPointName + ":Auth", InventoryManager.IM.TrustedCookie, out result);
				if(result.Success)
				{
					// Caches the fetched password for later calls.
					return this.authPassword = securePassword;
				}
				else
				{
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"GetAuthPassword(): {this.Name} result={result}.");
					// The default is returned without caching, so the next call asks the user
					// manager again.
					return DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL;
				}
			}
		}

		/// <summary>
		/// Gets Auth password. In case of any error returns default password.
		/// and raises default password alarm.
		/// </summary>
		public string GetAuthPassword()
		{
			var result = MethodResult.OK;
			var pw = this.GetAuthPassword(ref result);
			// Any result equal to the default, whether fetched or fallen back to, raises the
			// alarm; SecurityParameters calls this before the priv getter, so the priv result
			// decides the final alarm state.
			if(pw == DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL)
			{
				this.entryPointSnmpDefaultPasswordAlarmState.Raise();
			}
			else
			{
				this.entryPointSnmpDefaultPasswordAlarmState.Clear();
			}

			return pw;
		}

		public void SetPrivPassword(string privPassword, ref MethodResult result)
		{
			var methodResult = new MethodResult();
			// Same storage rule as the auth password, under the Priv suffix.
			InventoryManager.IM.UserManager.AddOrModifyUser(this.EntryPointName + ":Priv", privPassword, InventoryManager.IM.TrustedCookie, out methodResult);
			if(methodResult.Success)
			{
				this.privPassword = privPassword;
			}
			else
			{
				result.AddErrorCodes(methodResult);
			}
		}

		/// <summary>
		/// Gets Priv password. In case of any error returns default password.
		/// </summary>
		private string GetPrivPassword(ref MethodResult result)
		{
			// Same lookup, caching and fallback as the auth password.
			if(!string.IsNullOrEmpty(this.privPassword))
			{
				return this.privPassword;
			}
			else
			{
				// read from user manager:
				var securePassword = InventoryManager.IM.UserManager.GetPassword(this.EntryPointName + ":Priv", InventoryManager.IM.TrustedCookie, out result);
				if(result.Success)
				{
					return this.privPassword = securePassword;
				}
				else
				{
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"GetPrivPassword(): {this.Name} result={result}.");
					return DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL;
				}
			}
		}

		/// <summary>
		/// Gets Priv password. In case of any error returns default password.
		/// and raises default password alarm.
		/// </summary>
		public string GetPrivPassword()
		{
			var result = MethodResult.OK;
			var pw = this.GetPrivPassword(ref result);
			// Shares the default-password alarm with the auth getter; the last call decides
			// whether it is raised.
			if(pw == DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL)
			{
				this.entryPointSnmpDefaultPasswordAlarmState.Raise();
			}
			else
			{
				this.entryPointSnmpDefaultPasswordAlarmState.Clear();
			}

			return pw;
		}

		public void SetUserPassword(string password, ref MethodResult result)
		{
			var methodResult = new MethodResult();
			// Same storage rule, under the UserAuth suffix.
			InventoryManager.IM.UserManager.AddOrModifyUser(this.EntryPointName + ":UserAuth", password, InventoryManager.IM.TrustedCookie, out methodResult);
			if(methodResult.Success)
			{
				this.userPassword = password;
			}
			else
			{
				result.AddErrorCodes(methodResult);
			}
		}

		/// <summary>
		/// Gets User password. In case of any error returns default password.
		/// </summary>
		private string GetUserPassword(ref MethodResult result)
		{
			// Same lookup as the other passwords; on failure the default auth password is
			// returned.
			if(!string.IsNullOrEmpty(this.userPassword))
			{
				return this.userPassword;
			}
			else
			{
				// read from user manager:
				var securePassword = InventoryManager.IM.UserManager.GetPassword(this.EntryPointName + ":UserAuth", InventoryManager.IM.TrustedCookie, out result);
				if(result.Success)
				{
					return this.userPassword = securePassword;
				}
				else
				{
					Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, $"GetUserPassword(): {this.Name} result={result}.");
					return DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL;
				}
			}
		}

		public string GetUserPassword()
		{
			// No alarm handling here, unlike the auth and priv getters.
			var result = MethodResult.OK;
			return this.GetUserPassword(ref result);
		}

		#endregion SNMP access

		#endregion

		public override string ToString()
		{
			// Shown as the entry point name in the log messages above.
			return this.EntryPointName;
		}
	}
}
