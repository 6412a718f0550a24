/*
 * Wraps the network-monitor WCF service for client code and also serves as the object that
 * receives the service's duplex callbacks. Each operation with a MethodResult parameter follows
 * the same steps: set result to MethodResult.OK, call Connect(), forward the arguments through
 * Client, and let the service's reply overwrite result. On any exception the connection is closed,
 * a generalNMException entry with an operation label and the exception text is appended to result,
 * and a fallback value is returned instead of throwing. Callers therefore check result rather than
 * catching exceptions. Each callback method raises its matching event when a handler is attached,
 * and logs anything a handler throws instead of passing it back to WCF.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using BELROBEX.Common;
using BELROBEX.Links;

namespace BELROBEX
{
	/// <summary>
	/// ConcurrencyMode.Multiple lets WCF deliver several callbacks at the same time on different
	/// threads. UseSynchronizationContext = false stops them being posted to the creating thread's
	/// synchronization context. Every event raised below therefore fires on a WCF worker thread,
	/// possibly concurrently with other events. Handlers that touch UI or shared state must marshal
	/// or lock on their own.
	/// </summary>
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WCFNetworkMonitorClient : WCFClient<IWCFNetworkMonitor>, IWCFNetworkMonitorCallback, IWCFNetworkMonitor
	{
		/// <summary>
		/// Binds the wrapper to the named endpoint configuration. The second argument, true, goes
		/// unchanged to the WCFClient base constructor, which decides what it controls.
		/// </summary>
		public WCFNetworkMonitorClient(string endpointName)
			: base(endpointName, true)
		{ }

		/// <summary>
		/// Builds a new wrapper from an existing one through the base copy constructor. The body is
		/// empty and events are fields of this class, so no handlers are carried over. Subscribers
		/// must attach again to the new instance.
		/// </summary>
		public WCFNetworkMonitorClient(WCFNetworkMonitorClient client)
			: base(client)
		{ }

		~WCFNetworkMonitorClient()
		{
			// This is the finalizer side of the dispose pattern. Passing false tells Dispose it
			// runs on the finalizer thread, where other managed objects may already have been
			// finalized and must not be touched.
			Dispose(false);
		}

		/// <summary>
		/// This method shows the pattern that every forwarding method below repeats; only the
		/// operation label, the arguments and the fallback return value differ between them.
		/// </summary>
		public void AddService(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
		{
			// The assignment must come first. C# requires an out variable to be assigned before it
			// is read, and the catch block calls AddErrorCode on result even when Connect throws
			// before the service is reached.
			result = MethodResult.OK;
			try
			{
				// Connect runs before every operation. After an earlier failure has run
				// CloseConnection, the next call begins here again rather than reusing the closed
				// channel.
				Connect();
				// On a normal return, the out argument is overwritten by the service's own
				// MethodResult, so OK survives only if the service reports it.
				Client.AddService(wizardData, monitoringProperties, cookie, out result);
			}
			catch (Exception exception)
			{
				// A WCF channel that has faulted cannot carry further calls. The connection is
				// closed after any failure — in Connect, in transport, or in the service — so the
				// closed channel is never reused.
				CloseConnection();
				// The label names the operation, and exception.ToString() carries the exception
				// type, message and stack trace. The caller learns which call failed and why
				// without an exception leaving this method.
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddService", exception.ToString()));
			}
		}

        /// <summary>
        /// Deleting and checking deletability are separate calls, so the service's answer from
        /// CanDeleteService can be out of date by the time DeleteService runs.
        /// </summary>
        public void DeleteService(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.DeleteService(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "DeleteService", exception.ToString()));
			}
		}

        public void CanDeleteService(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.CanDeleteService(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "CanDeleteService", exception.ToString()));
			}
		}

        /// <summary>
        /// The wizard data and monitoring properties are forwarded as given. Nothing here compares
        /// them with the existing service at that address.
        /// </summary>
        public void ModifyService(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.ModifyService(address, wizardData, monitoringProperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "ModifyService", exception.ToString()));
			}
		}

        /// <summary>
        /// On failure this returns false, the same value as a genuine refusal. A caller that
        /// ignores result cannot tell "not allowed" from "could not ask".
        /// </summary>
        public Boolean IsServiceModificationAllowed(Address address, ServiceModificationType modificationType, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
                return Client.IsServiceModificationAllowed(address, modificationType, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "IsServiceModificationAllowed", exception.ToString()));
                // The fallback is only reached through the catch block, after CloseConnection and
                // the error entry.
                return false;
			}
		}

        /// <summary>
        /// This is the single-item form of AddConnections below. Both send wizard data and
        /// monitoring properties together with the caller's cookie.
        /// </summary>
        public void AddConnection(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.AddConnection(wizardData, monitoringProperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddConnection", exception.ToString()));
			}
		}

        /// <summary>
        /// Like ModifyService, the target is identified only by address, and the new settings
        /// replace whatever the service applies; nothing is merged on this side.
        /// </summary>
        public void ModifyConnection(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.ModifyConnection(address, wizardData, monitoringProperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "ModifyConnection", exception.ToString()));
			}
		}

        /// <summary>
        /// CanDeleteConnection reports only through result, not through a return value, so callers
        /// read the answer from the MethodResult entries.
        /// </summary>
        public void CanDeleteConnection(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.CanDeleteConnection(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "CanDeleteConnection", exception.ToString()));
			}
		}

        public void DeleteConnection(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.DeleteConnection(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "DeleteConnection", exception.ToString()));
			}
		}

        /// <summary>
        /// Only the cookie is sent. As with the other void operations, success or failure is
        /// visible only through result.
        /// </summary>
        public void NetworkConfiguratorStarted(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.NetworkConfiguratorStarted(cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "NetworkConfiguratorStarted", exception.ToString()));
			}
		}

        /// <summary>
        /// On failure this reports AlarmSeverity.None. Only the error code in result shows that
        /// the state is unknown.
        /// </summary>
        public AlarmSeverity GetState(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetState(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetState", exception.ToString()));
				return AlarmSeverity.None;
			}
		}

        /// <summary>
        /// The profile is forwarded unchanged and is not validated here. Any error from the service
        /// arrives in result in the same way as a connection failure, just without the
        /// generalNMException entry.
        /// </summary>
        public void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.Subscribe(address, profile, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "Subscribe", exception.ToString()));
			}
		}

        /// <summary>
        /// Unsubscribe takes the same argument shape as Subscribe, so callers usually pass the same
        /// address and profile they subscribed with.
        /// </summary>
        public void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.Unsubscribe(address, profile, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "Unsubscribe", exception.ToString()));
			}
		}

        /// <summary>
        /// No old address is passed: only newAddress and the cookie reach the service.
        /// </summary>
        public void ChangeConnectionName(Address newAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.ChangeConnectionName(newAddress, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "ChangeConnectionName", exception.ToString()));
			}
		}

        /// <summary>
        /// Both lists go to the service in one call. This method does not check that the lists are
        /// non-null or of equal length, or that entries at the same index belong together.
        /// </summary>
        public void AddConnections(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.AddConnections(wizardData, monitoringproperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddConnections", exception.ToString()));
			}
		}

        /// <summary>
        /// This is the batch form of AddService. A failure anywhere in the transport yields one
        /// error entry for the whole batch, not one per item.
        /// </summary>
        public void AddServices(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.AddServices(wizardData, monitoringproperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddServices", exception.ToString()));
			}
		}

        /// <summary>
        /// Takes no cookie. On failure it returns false, identical to a real negative answer, so
        /// result must be checked before trusting the value.
        /// </summary>
        public Boolean IsOmsProxy(out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.IsOmsProxy(out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "IsOmsProxy", exception.ToString()));
				return false;
			}
		}

        /// <summary>
        /// Returns the address the service assigns to the new measurement. On failure it returns
        /// null, so callers must check result, or test for null, before using the address.
        /// </summary>
        public Address CreateMeasurement(string name, MeasurementParameters param, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.CreateMeasurement(name, param, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "CreateMeasurement", exception.ToString()));
				// Null is only produced by the catch block. Any non-null address came from the
				// service.
				return null;
			}
		}

        public void DeleteMeasurement(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.DeleteMeasurement(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "DeleteMeasurement", exception.ToString()));
			}
		}

        /// <summary>
        /// A null return marks a failed call. Any dictionary that comes back, empty or not, was
        /// produced by the service.
        /// </summary>
        public Dictionary<Address, MeasurementSummary> GetAllMeasurements(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetAllMeasurements(cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetAllMeasurements", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// Returns null on failure, so a caller editing parameters should not pass the result
        /// straight back to the service without a null check.
        /// </summary>
        public MeasurementParameters GetMeasurementParameters(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetMeasurementParameters(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetMeasurementParameters", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// Start and stop are independent calls with no local state. Calling StopMeasurement
        /// without a prior start is passed to the service as is.
        /// </summary>
        public void StartMeasurement(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.StartMeasurement(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "StartMeasurement", exception.ToString()));
			}
		}

        public void StopMeasurement(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.StopMeasurement(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "StopMeasurement", exception.ToString()));
			}
		}

        /// <summary>
        /// The address here is the measurement's. The returned dictionary is keyed by result
        /// addresses, which GetResultDetails and DeleteMeasurementResult then take.
        /// </summary>
        public Dictionary<Address, ResultSummary> GetMeasurementResults(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetMeasurementResults(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetMeasurementResults", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// Returns null on failure, like the other object-returning calls in this class.
        /// </summary>
        public ResultDetails GetResultDetails(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetResultDetails(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetResultDetails", exception.ToString()));
				return null;
			}
		}

        public void DeleteMeasurementResult(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.DeleteMeasurementResult(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "DeleteMeasurementResult", exception.ToString()));
			}
		}

        /// <summary>
        /// Despite its name, this returns nothing. Any answer from the service arrives only through
        /// result.
        /// </summary>
        public void MeasurementsRunning(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.MeasurementsRunning(cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "MeasurementsRunning", exception.ToString()));
			}
		}

        /// <summary>
        /// Sends the measurement address and the chosen result addresses and returns the service's
        /// exported bytes. Returns null on failure, so callers must test before writing the data
        /// anywhere.
        /// </summary>
        public Byte[] ExportMeasurementResults(Address measurementAddress, List<Address> measurementResultAddresses, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.ExportMeasurementResults(measurementAddress, measurementResultAddresses, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "ExportMeasurementResults", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// Returns -1 on failure. A limit test such as running &lt; max then becomes, for example,
        /// 0 &lt; -1, which is false, so callers should check result before treating -1 as a limit.
        /// </summary>
        public int GetMaxMeasurementsPerNode(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetMaxMeasurementsPerNode(out result);
            }
            catch (Exception exception)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetMaxMeasurementsPerNode", exception.ToString()));
                return -1;
            }
        }

        /// <summary>
        /// Returns null on failure; the fully qualified List type here is the same
        /// System.Collections.Generic.List imported at the top.
        /// </summary>
        public System.Collections.Generic.List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetAllGroups(cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetAllGroups", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// The group is looked up by name here, while the other group operations take an Address.
        /// </summary>
        public GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetGroup(groupName, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetGroup", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// The elements list is passed by reference to the proxy and is not copied or checked here.
        /// The owning group address decides where the new group is placed, and that is decided by
        /// the service.
        /// </summary>
        public void CreateGroup(System.String groupName, Address owningGroupAddress, System.Collections.Generic.List<Address> elements, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.CreateGroup(groupName, owningGroupAddress, elements, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "CreateGroup", exception.ToString()));
			}
		}

        /// <summary>
        /// The group is identified by its current address. The GroupRenamed callback later reports
        /// both old and new addresses.
        /// </summary>
        public void RenameGroup(Address group, String newName, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.RenameGroup(group, newName, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "RenameGroup", exception.ToString()));
			}
		}

        /// <summary>
        /// deleteChildGroups and groupElementMoveMode are forwarded unchanged. What happens to
        /// child groups and member elements is decided entirely by the service.
        /// </summary>
        public void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.DeleteGroup(group, deleteChildGroups, groupElementMoveMode, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "DeleteGroup", exception.ToString()));
			}
		}

        /// <summary>
        /// The single and list forms of add and remove are separate service operations, not loops
        /// over one another.
        /// </summary>
        public void AddGroupElement(Address group, Address element, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.AddGroupElement(group, element, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddGroupElement", exception.ToString()));
			}
		}

        public void AddGroupElements(Address group, System.Collections.Generic.List<Address> elements, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.AddGroupElements(group, elements, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddGroupElements", exception.ToString()));
			}
		}

        public void RemoveGroupElement(Address group, Address element, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.RemoveGroupElement(group, element, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "RemoveGroupElement", exception.ToString()));
			}
		}

        public void RemoveGroupElements(Address group, System.Collections.Generic.List<Address> elements, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.RemoveGroupElements(group, elements, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "RemoveGroupElements", exception.ToString()));
			}
		}

        /// <summary>
        /// The move mode is forwarded unchanged; this overload and its list form both take it,
        /// while the two MoveGroupElement(s)ToGroup methods do not.
        /// </summary>
        public void MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.MoveGroupElementFromGroup(group, element, groupElementMoveMode, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				// The error entry is labelled "MoveGroupElementToRootGroups", not with this
				// method's name. Anything that searches errors or logs by label must use that
				// text.
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "MoveGroupElementToRootGroups", exception.ToString()));
			}
		}

        public void MoveGroupElementsFromGroup(Address group, System.Collections.Generic.List<Address> elements, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.MoveGroupElementsFromGroup(group, elements, groupElementMoveMode, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				// The error entry is labelled "MoveGroupElementsToRootGroups", not with this
				// method's name.
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "MoveGroupElementsToRootGroups", exception.ToString()));
			}
		}

        public void MoveGroupElementToGroup(Address group, Address element, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.MoveGroupElementToGroup(group, element, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				// The error entry is labelled "MoveGroupElementFromRootGroups", not with this
				// method's name.
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "MoveGroupElementFromRootGroups", exception.ToString()));
			}
		}

        public void MoveGroupElementsToGroup(Address group, System.Collections.Generic.List<Address> elements, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.MoveGroupElementsToGroup(group, elements, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				// The error entry is labelled "MoveGroupElementsFromRootGroups", not with this
				// method's name.
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "MoveGroupElementsFromRootGroups", exception.ToString()));
			}
		}

        /// <summary>
        /// Returns the service's Int32 for the new link, or -1 on failure, so -1 is treated as a
        /// failure value. The link type is a free string forwarded unchanged.
        /// </summary>
        public Int32 CreateLink(LinkAddress linkAddress, String linkType, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.CreateLink(linkAddress, linkType, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "CreateLink", exception.ToString()));
				return -1;
			}
		}

        /// <summary>
        /// Links are identified by LinkAddress rather than Address, both here and in the link
        /// callbacks.
        /// </summary>
        public void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.DeleteLink(linkAddress, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "DeleteLink", exception.ToString()));
			}
		}

        /// <summary>
        /// Returns null on failure; an empty list can only come from the service.
        /// </summary>
        public System.Collections.Generic.List<LinkData> GetAllLinks(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetAllLinks(cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetAllLinks", exception.ToString()));
				return null;
			}
		}

        public LinkData GetLink(LinkAddress address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetLink(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetLink", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// Returns the state of one link as PropertyData, or null on failure.
        /// </summary>
        public PropertyData GetLinkState(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetLinkState(linkAddress, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetLinkState", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// Returns states for all links keyed by LinkAddress, or null on failure.
        /// </summary>
        public Dictionary<LinkAddress, PropertyData> GetAllLinkStates(Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetAllLinkStates(cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetAllLinkStates", exception.ToString()));
				return null;
			}
		}

        /// <summary>
        /// Takes no cookie and reports only through result. If the call fails, the connection is
        /// closed as for any other operation.
        /// </summary>
        public void Stop(out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.Stop(out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "Stop", exception.ToString()));
			}
		}

        /// <summary>
        /// The key and value are plain strings forwarded unchanged. Nothing here checks the key
        /// against known settings.
        /// </summary>
        public void UpdateComponentSetting(String settingKey, String value, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.UpdateComponentSetting(settingKey, value, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "UpdateComponentSetting", exception.ToString()));
			}
		}

        /// <summary>
        /// Returns string.Empty on failure, which looks the same as an empty setting value. Check
        /// result before treating an empty string as the stored value.
        /// </summary>
        public String GetComponentSetting(String settingKey, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				return Client.GetComponentSetting(settingKey, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "GetComponentSetting", exception.ToString()));
				return string.Empty;
			}
		}

        /// <summary>
        /// componentId, ipAddress and port are forwarded without validation; parsing and range
        /// checks, if any, happen in the service.
        /// </summary>
        public void SwitchServer(Int32 componentId, String ipAddress, Int32 port, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.SwitchServer(componentId, ipAddress, port, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "SwitchServer", exception.ToString()));
			}
		}

        /// <summary>
        /// Follows the same pattern: Connect is called first, so a failure to reach the service is
        /// itself reported in result as generalNMException.
        /// </summary>
        public void CheckWCFConnections(out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.CheckWCFConnections(out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "CheckWCFConnections", exception.ToString()));
			}
		}

        /// <summary>
        /// Trace has no MethodResult. On failure it returns a fixed message text in place of trace
        /// output, and the exception is discarded, so its cause is not kept anywhere.
        /// </summary>
        public String Trace(String tracer, String parameters)
        {
            try
            {
                Connect();
                return Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                CloseConnection();
                // Callers cannot tell this text from genuine trace output except by comparing
                // strings.
                return "Exception while connecting to server!";
            }
        }

		#region IWCFNetworkMonitorCallback Members

		/// <summary>
		/// Each delegate and event pair below matches one callback method, which raises the event
		/// with its arguments passed through unchanged. Handlers run on WCF threads, as set by the
		/// CallbackBehavior on the class.
		/// </summary>
		public delegate void AlarmSeverityChangedDelegate(Address address, AlarmSeverity severity);
		public event AlarmSeverityChangedDelegate AlarmSeverityChangedEvent;

		public delegate void ConnectionStateChangedDelegate(Address address, PropertyData data);
		public event ConnectionStateChangedDelegate ConnectionStateChangedEvent;

		public delegate void AlarmStateChangedDelegate(Address address, PropertyData data);
		public event AlarmStateChangedDelegate AlarmStateChangedEvent;

		public delegate void MeasurementAddedDelegate(Address address, MeasurementSummary summary);
		public event MeasurementAddedDelegate MeasurementAddedEvent;

		public delegate void MeasurementDeletedDelegate(Address address);
		public event MeasurementDeletedDelegate MeasurementDeletedEvent;

		public delegate void MeasurementSummaryChangedDelegate(Address address, MeasurementSummary summary);
		public event MeasurementSummaryChangedDelegate MeasurementSummaryChangedEvent;

		public delegate void ResultAddedDelegate(Address address, ResultSummary summary);
		public event ResultAddedDelegate ResultAddedEvent;

		public delegate void ResultDeletedDelegate(Address address);
		public event ResultDeletedDelegate ResultDeletedEvent;

		public delegate void ResultSummaryChangedDelegate(Address address, ResultSummary summary);
		public event ResultSummaryChangedDelegate ResultSummaryChangedEvent;

		public delegate void ResultDetailsChangedDelegate(Address address, ResultDetails details);
		public event ResultDetailsChangedDelegate ResultDetailsChangedEvent;

		/// <summary>
		/// Handlers receive the two counts exactly as the service sent them; nothing here checks or
		/// combines them.
		/// </summary>
		public delegate void TileNotificationDelegate(Int32 amountOfRunningMeasurement, Int32 amountOfFailedMeasurement);
		public event TileNotificationDelegate TileNotificationEvent;

		public delegate void GroupCreatedDelegate(Address group, GroupData data);
		public event GroupCreatedDelegate GroupCreatedEvent;

		/// <summary>
		/// Handlers get both the old and the new group address.
		/// </summary>
		public delegate void GroupRenamedDelegate(Address oldGroup, Address newGroup);
		public event GroupRenamedDelegate GroupRenamedEvent;

		public delegate void GroupDeletedDelegate(Address group);
		public event GroupDeletedDelegate GroupDeletedEvent;

		/// <summary>
		/// The list arrives as received. Every handler gets the same instance, so a handler that
		/// changes it affects those that run after it.
		/// </summary>
		public delegate void GroupElementsAddedDelegate(Address group, List<Address> elements);
		public event GroupElementsAddedDelegate GroupElementsAddedEvent;

		public delegate void GroupElementsRemovedDelegate(Address group, List<Address> elements);
		public event GroupElementsRemovedDelegate GroupElementsRemovedEvent;

		public delegate void ConfiguredPropertyChangeDelegate(Address address, PropertyData data);
		public event ConfiguredPropertyChangeDelegate ConfiguredPropertyChangeEvent;

		public delegate void LinkAddedDelegate(LinkData linkData);
		public event LinkAddedDelegate LinkAddedEvent;

		public delegate void LinkDeletedDelegate(LinkAddress linkAddress);
		public event LinkDeletedDelegate LinkDeletedEvent;

		/// <summary>
		/// The null check skips the call when no handler is attached. The catch stops a handler's
		/// exception from travelling back into the WCF callback dispatch and logs it at Error level
		/// on the WCF tracer instead.
		/// </summary>
		public void AlarmSeverityChanged(Address address, AlarmSeverity severity)
		{
			try
			{
				if (AlarmSeverityChangedEvent != null)
				{
					// Invoke runs the attached handlers in order. If one throws, the handlers
					// after it are not run for this notification.
					AlarmSeverityChangedEvent.Invoke(address, severity);
				}
			}
			catch (Exception exception)
			{
				// Only the text of the exception is kept. The notification itself is not retried
				// or queued.
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Connection state arrives as PropertyData and is handed on without interpretation.
		/// </summary>
		public void ConnectionStateChanged(Address address, PropertyData data)
		{
			try
			{
				if (ConnectionStateChangedEvent != null)
				{
					ConnectionStateChangedEvent.Invoke(address, data);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		public void AlarmStateChanged(Address address, PropertyData data)
		{
			try
			{
				if (AlarmStateChangedEvent != null)
				{
					AlarmStateChangedEvent.Invoke(address, data);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// The summary object reaches handlers as received; the same applies to every callback
		/// below that carries data.
		/// </summary>
		public void MeasurementAdded(Address address, MeasurementSummary summary)
		{
			try
			{
				if (MeasurementAddedEvent != null)
				{
					MeasurementAddedEvent.Invoke(address, summary);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		public void MeasurementDeleted(Address address)
		{
			try
			{
				if (MeasurementDeletedEvent != null)
				{
					MeasurementDeletedEvent.Invoke(address);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		public void MeasurementSummaryChanged(Address address, MeasurementSummary summary)
		{
			try
			{
				if (MeasurementSummaryChangedEvent != null)
				{
					MeasurementSummaryChangedEvent.Invoke(address, summary);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Results have their own added, deleted and changed callbacks, parallel to those for
		/// measurements.
		/// </summary>
		public void ResultAdded(Address address, ResultSummary summary)
		{
			try
			{
				if (ResultAddedEvent != null)
				{
					ResultAddedEvent.Invoke(address, summary);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		public void ResultDeleted(Address address)
		{
			try
			{
				if (ResultDeletedEvent != null)
				{
					ResultDeletedEvent.Invoke(address);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		public void ResultSummaryChanged(Address address, ResultSummary summary)
		{
			try
			{
				if (ResultSummaryChangedEvent != null)
				{
					ResultSummaryChangedEvent.Invoke(address, summary);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Unlike the summary callbacks, this carries full ResultDetails, the same type
		/// GetResultDetails returns.
		/// </summary>
		public void ResultDetailsChanged(Address address, ResultDetails details)
		{
			try
			{
				if (ResultDetailsChangedEvent != null)
				{
					ResultDetailsChangedEvent.Invoke(address, details);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Declared virtual, like the group callbacks below, so a subclass may override it. An
		/// override that does not call this base method will not raise TileNotificationEvent.
		/// </summary>
		public virtual void TileNotification(Int32 amountOfRunningMeasurement, Int32 amountOfFailedMeasurement)
		{
			try
			{
				if (TileNotificationEvent != null)
				{
					TileNotificationEvent.Invoke(amountOfRunningMeasurement, amountOfFailedMeasurement);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// A subclass override must call this base method for GroupCreatedEvent handlers to run.
		/// </summary>
		public virtual void GroupCreated(Address group, GroupData data)
		{
			try
			{
				if (GroupCreatedEvent != null)
				{
					GroupCreatedEvent.Invoke(group, data);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

        /// <summary>
        /// Both addresses are passed through as received. Handlers that store data under the old
        /// group address can move it to the new one.
        /// </summary>
        public virtual void GroupRenamed(Address oldGroup, Address newGroup) 
        {
			try
			{
				if (GroupRenamedEvent != null)
				{
					GroupRenamedEvent.Invoke(oldGroup, newGroup);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Only the group address is sent.
		/// </summary>
		public virtual void GroupDeleted(Address group)
		{
			try
			{
				if (GroupDeletedEvent != null)
				{
					GroupDeletedEvent.Invoke(group);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

        /// <summary>
        /// The same list instance reaches every handler.
        /// </summary>
        public virtual void GroupElementsAdded(Address group, List<Address> elements)
		{
			try
			{
				if (GroupElementsAddedEvent != null)
				{
					GroupElementsAddedEvent.Invoke(group, elements);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

        /// <summary>
        /// As with GroupElementsAdded, the list instance is shared by all handlers for this
        /// notification.
        /// </summary>
        public virtual void GroupElementsRemoved(Address group, List<Address> elements)
		{
			try
			{
				if (GroupElementsRemovedEvent != null)
				{
					GroupElementsRemovedEvent.Invoke(group, elements);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Not virtual, unlike the group callbacks, so subclasses cannot change how this event is
		/// raised.
		/// </summary>
		public void ConfiguredPropertyChange(Address address, PropertyData data)
		{
			try
			{
				if (ConfiguredPropertyChangeEvent != null)
				{
					ConfiguredPropertyChangeEvent.Invoke(address, data);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Carries the full LinkData, the same type GetLink returns, so handlers do not need a
		/// follow-up call.
		/// </summary>
		public void LinkAdded(LinkData linkData)
		{
			try
			{
				if (LinkAddedEvent != null)
				{
					LinkAddedEvent.Invoke(linkData);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		/// <summary>
		/// Only the LinkAddress is sent.
		/// </summary>
		public void LinkDeleted(LinkAddress linkAddress)
		{
			try
			{
				if (LinkDeletedEvent != null)
				{
					LinkDeletedEvent.Invoke(linkAddress);
				}
			}
			catch (Exception exception)
			{
				Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exception.ToString());
			}
		}

		#endregion

		#region IWCFNetworkMonitor Members


		/// <summary>
		/// The protocol operations use the same pattern as the service and connection operations
		/// above. The batch form sends both lists in one call, and failures produce a single error
		/// entry.
		/// </summary>
		public void AddProtocols(List<WCFWizardData> wizardData, List<MonitoringData> monitoringProperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.AddProtocols(wizardData, monitoringProperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddProtocols", exception.ToString()));
			}
		}

		/// <summary>
		/// This is the single-item form of AddProtocols, with the same argument pairing.
		/// </summary>
		public void AddProtocol(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.AddProtocol(wizardData, monitoringProperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "AddProtocol", exception.ToString()));
			}
		}

		/// <summary>
		/// Unlike services and connections, there is no matching CanDeleteProtocol call here.
		/// </summary>
		public void DeleteProtocol(Address address, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.DeleteProtocol(address, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "DeleteProtocol", exception.ToString()));
			}
		}

		/// <summary>
		/// Identified by address; the settings are forwarded unchanged, as in ModifyService and
		/// ModifyConnection.
		/// </summary>
		public void ModifyProtocol(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				Connect();
				Client.ModifyProtocol(address, wizardData, monitoringProperties, cookie, out result);
			}
			catch (Exception exception)
			{
				CloseConnection();
				result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalNMException, "ModifyProtocol", exception.ToString()));
			}
		}
		#endregion
	}
}
