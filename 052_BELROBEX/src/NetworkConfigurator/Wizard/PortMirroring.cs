using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	/// <summary>
	///     Interface for getting/setting the wizard specific data, based on IWizardDataHandler interface
	/// </summary>
	public interface IPortMirroringDataHandler : IWizardDataHandler
	{
		/// <summary>
		///     Gets or sets the wizard step
		/// </summary>
		/// <value>The wizard step.</value>
		PortMirroringDataHandler.PortMirroringWizardStep WizardStep { get; set; }

		/// <summary>
		///	Gets or sets the active session identifier
		/// </summary>
		/// <value>The active session identifier</value>
		SessionObjectIdentifier ActiveSession { get; set;  }

		List<Address> AvailableNodes { get; set; }

		Address CreatedProtocol { get; set; }

		/// <summary>
		///     Gets or sets the selected node address. 
		/// </summary>
		/// <value>The selected node address.</value>
		Address SelectedNode { get; set; }

		/// <summary>
		///     Gets or sets the AvailableDestinationPorts available.
		/// </summary>
		/// <value>The available destination port addresses.</value>
		List<Address> AvailableDestinationPorts { get; set; }

		/// <summary>
		///     Gets or sets the available source ports.
		/// </summary>
		/// <value>The available source port addresses.</value>
		List<Address> AvailableSourcePorts { get; set; }

		/// <summary>
		///     Gets or sets the selected destination port.
		/// </summary>
		/// <value>The selected destination port address</value>
		Address SelectedDestinationPort { get; set; }

		/// <summary>
		///		Gets or sets the list of SessionElements.
		/// </summary>
		/// <value>
		///		The list of SessionElements.
		/// </value>
		List<SessionObject> SessionElements { get; set;}

		/// <summary>
		///		Gets or sets the list of RetrievedSessionElements.
		/// </summary>
		/// <value>
		///		The list of RetrievedSessionElements.
		/// </value>
		List<SessionObject> RetrievedSessionElements { get; set; }

		/// <summary>
		///		Clears the list of sessions. 
		/// </summary>
		void ClearSessionElements();

		/// <summary>
		///		Clears the list of retrieved sessions. 
		/// </summary>
		void ClearRetrievedSessionElements();

		/// <summary>
		///     Gets the retrieved session elements.
		/// </summary>
		/// <returns>The list of retrieved sessions element</returns>
		List<SessionObject> GetRetrievedSessionElements();

		/// <summary>
		///     Sets the retrieved session elements.
		/// </summary>
		/// <param name="sessionElements">The session elements.</param>
		void SetRetrievedSessionElements(List<SessionObject> sessionElements);

		/// <summary>
		///     Gets the destination port for a given session based on its identifier.
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <returns>The destination port, or null for when no session is found</returns>
		Address GetSelectedDestinationPort(SessionObjectIdentifier mirrorSessionIdentifier);

		/// <summary>
		///     Sets the destination port for a given session, by its identifier
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void SetSelectedDestinationPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///     Clears the list of available destination ports
		/// </summary>
		void ClearAvailableDestinationPorts();

		/// <summary>
		///     Adds the available destination port.
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		void AddAvailableDestinationPort(Address portAddress);

		/// <summary>
		///     Gets the available destination ports.
		/// </summary>
		/// <returns>The list of available destination ports for a given node</returns>
		List<Address> GetAvailableDestinationPorts();

		/// <summary>
		///     Sets the available destination ports.
		/// </summary>
		/// <param name="portAddresses">The list of port addresses.</param>
		void SetAvailableDestinationPorts(List<Address> portAddresses);

		/// <summary>
		///		Clears the list of available source ports.
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void ClearAvailableSourcePorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Adds the available source port to the current SessionObject, based on matching mirror session identifier
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void AddAvailableSourcePort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Remove the specified port from sources for the given session
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void RemoveSourcePort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Gets the list of source ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <returns>List of addresses of ingress ports for a given session</returns>
		List<Address> GetSourcePorts(SessionObjectIdentifier mirrorSessionIdentifier);

		/// <summary>
		///		Clears the list of ingress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void ClearIngressPorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Adds the given port to the list of ingress ports for a given mirror session
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void AddIngressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Removes the ingress port from the list of its list of ingress ports for a given mirror session.
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void RemoveIngressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Return a list of ingress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <returns>List of ingress ports addresses for the given mirror session</returns>
		List<Address> GetIngressPorts(SessionObjectIdentifier mirrorSessionIdentifier);

		/// <summary>
		///		Add given list of addresses to the list of ingress ports for a given mirror session. 
		///		Returns warning if one or more of the port addresses in list is not a valid member of the list of available ports
		/// </summary>
		/// <param name="ingressAddresses">The ingress addresses.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void SetIngressPorts(List<Address> ingressAddresses, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Sets whether a port is enabled as an ingress port
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		/// <param name="result">The result.</param>
		void SetIngressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, bool enabled, ref MethodResult result);

		/// <summary>
		///		Determines whether the port is enabled as a source port
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		bool IsPortIngressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier);

		/// <summary>
		///		Clears the list of egress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void ClearEgressPorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Adds the given port to the list of egress ports for a given mirror session
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void AddEgressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Removes the egress port from the list of egress ports for a given mirror session.
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void RemoveEgressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

		/// <summary>
		///		Gets list of egress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <returns>List of port addresses for a given mirror session</returns>
		List<Address> GetEgressPorts(SessionObjectIdentifier mirrorSessionIdentifier);

		/// <summary>
		///		Add given list of addresses to the list of egress ports for a given mirror session. 
		///		Returns warning if one or more of the port addresses in list is not a valid member of the list of available ports
		/// </summary>
		/// <param name="egressAddresses">The egress addresses.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		void SetEgressPorts(List<Address> egressAddresses, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);


		/// <summary>
		///		Sets whether a port is enabled as an egress port
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		/// <param name="result">The result.</param>
		void SetEgressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, bool enabled, ref MethodResult result);

		/// <summary>
		///		Determines whether the port is enabled as an egress port
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <returns>Boolean, determining if a given port is an egress port</returns>
		bool IsPortEgressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier);

		/// <summary>
		///		Removes the session.
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		void RemoveSession(SessionObjectIdentifier mirrorSessionIdentifier);
	}

	/// <summary>
	///     A class for encapsulating wizard data for the port mirroring wizard
	/// </summary>
	public class PortMirroringDataHandler : WizardDataHandler, IPortMirroringDataHandler
	{
		/// <summary>
		/// Stored in the wizard data as an int, so reordering or inserting members changes the
		/// meaning of any stored step value.
		/// </summary>
		public enum PortMirroringWizardStep
		{
			retrieveCurrentConfiguration,
			getAvailableNodes,
			getAvailableDestinationPorts,
			getAvailableSourcePorts,
			applyConfiguration,
			selectedDestinationPort
		}

		/// <summary>
		///     Allow to create an empty instance of the data retrieved from a WCF call
		/// </summary>
		/// <param name="type">The type.</param>
		public override WCFWizardData CreateWizardDataForType(string type)
		{
			return new PortMirroringWizardData(type);
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="PortMirroringDataHandler" /> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public PortMirroringDataHandler(WCFWizardData data)
			: base(data)
		{ }

		/// <summary>
		///     Initializes a new instance of the <see cref="PortMirroringDataHandler" /> class.
		/// </summary>
		public PortMirroringDataHandler()
		{ }

		/// <summary>
		///     Initializes a new instance of the <see cref="PortMirroringDataHandler" /> class.
		/// </summary>
		/// <param name="wizardType">Type of the wizard.</param>
		public PortMirroringDataHandler(string wizardType)
			: base(wizardType)
		{ }

		/// <summary>
		/// Throws on null or on any data type other than PortMirroringWizardData. The base data
		/// must be loaded first, because every property below writes through CastedWizardData,
		/// which reads WizardData.
		/// </summary>
		public override void LoadWizardData(WCFWizardData wizardData)
		{
			if (wizardData == null)
				throw new Exception("WizardData is null!");

			if (!(wizardData is PortMirroringWizardData))
				throw new Exception("Invalid WizardData object. Wrong type.");

			base.LoadWizardData(wizardData);

			var castedWizardData = wizardData as PortMirroringWizardData;
			this.ActiveSession = castedWizardData.ActiveSession;
			this.SelectedNode = castedWizardData.SelectedNode;
			this.AvailableDestinationPorts = castedWizardData.AvailableDestinationPorts;
			this.AvailableSourcePorts = castedWizardData.AvailableSourcePorts;
			this.AvailableNodes = castedWizardData.AvailableNodes;
			this.SelectedDestinationPort = castedWizardData.SelectedDestinationPort;
			this.SessionElements = castedWizardData.SessionElements;
			this.RetrievedSessionElements = castedWizardData.RetrievedSessionElements;
		}

		/// <summary>
		/// Gives null when WizardData is not PortMirroringWizardData, and every member that uses it
		/// then throws.
		/// </summary>
		private PortMirroringWizardData CastedWizardData
		{
			get
			{
				return WizardData as PortMirroringWizardData;
			}	
		}

		/// <summary>
		///     Gets or sets the wizard step
		/// </summary>
		/// <value>The wizard step.</value>
		public PortMirroringWizardStep WizardStep
		{
			get { return (PortMirroringWizardStep)WizardData.WizardStep; }
			set { WizardData.WizardStep = (int)value; }
		}

		/// <summary>
		/// Gets or sets the currently active session identifier.
		/// </summary>
		/// <value>
		/// The currently active session identifier;
		/// </value>
		public SessionObjectIdentifier ActiveSession
		{
			get { return CastedWizardData.ActiveSession; }
			// Stores a copy of the identifier, so later changes to the caller's object do not move
			// the active session.
			set { CastedWizardData.ActiveSession = value == null ? null : new SessionObjectIdentifier(value); }
		}

		/// <summary>
		///     Gets or sets the selected node.
		/// </summary>
		public Address SelectedNode
		{
			get { return CastedWizardData.SelectedNode; }
			set { CastedWizardData.SelectedNode = value; }
		}

		/// <summary>
		///     Gets or sets the available destination ports.
		/// </summary>
		public List<Address> AvailableDestinationPorts
		{
			get { return CastedWizardData.AvailableDestinationPorts; }
			set { CastedWizardData.AvailableDestinationPorts = value; }
		}

		/// <summary>
		///     Gets or sets the available source ports.
		/// </summary>
		public List<Address> AvailableSourcePorts
		{
			get { return CastedWizardData.AvailableSourcePorts; }
			set { CastedWizardData.AvailableSourcePorts = value; }
		}

		/// <summary>
		///     Gets or sets the selected destination port.
		/// </summary>
		/// <value>
		///     The selected destination port address
		/// </value>
		public Address SelectedDestinationPort
		{
			get { return CastedWizardData.SelectedDestinationPort; }
			set { CastedWizardData.SelectedDestinationPort = value; }
		}

		/// <summary>
		/// Gets or sets the the list of session elements.
		/// </summary>
		/// <value>
		/// The the list of session elements.
		/// </value>
		public List<SessionObject> SessionElements
		{
			get { return CastedWizardData.SessionElements; }
			set { CastedWizardData.SessionElements = value; }
		}
		/// <summary>
		///		Gets or sets the list of retrieved session elements.
		/// </summary>
		public List<SessionObject> RetrievedSessionElements
		{
			get { return CastedWizardData.RetrievedSessionElements; }
			set { CastedWizardData.RetrievedSessionElements = value; }
		}

		/// <summary>
		/// Throws when ActiveSession matches no entry in SessionElements, because session is null
		/// then.
		/// </summary>
		public override Address ResultingAddress
		{
			get
			{
				SessionObject session;
				this.TryGetSession(ActiveSession, out session);
				return session.DestinationPort;
			}
		}

		/// <summary>
		/// The text contains the active session's destination port, so it carries the same
		/// precondition as ResultingAddress.
		/// </summary>
		public override string FinishedReport
		{
			get { return "created or modified mirroring: " + this.ResultingAddress; }
		}

		/// <summary>
		/// Reading gives the destination port, while setting only replaces the "Created Mirroring
		/// Protocol" involved-element entry, so a value that has been set is not read back.
		/// </summary>
		public Address CreatedProtocol
		{
			get { return this.ResultingAddress; }
			set
			{
				WizardData.ClearInvolvedElementList("Created Mirroring Protocol");
				WizardData.AddInvolvedElement("Created Mirroring Protocol", value);
			}
		}

		/// <summary>
		///     Gets or sets the available nodes.
		/// </summary>
		/// <value>The available nodes.</value>
		public List<Address> AvailableNodes
		{
			get { return CastedWizardData.AvailableNodes; }
			set { CastedWizardData.AvailableNodes = value; }
		}

		/// <summary>
		///		Clears the list of session. 
		/// </summary>
		public void ClearSessionElements()
		{
			CastedWizardData.SessionElements.Clear();
		}

		/// <summary>
		///		Clears the list of retrieved sessions. 
		/// </summary>
		public void ClearRetrievedSessionElements()
		{
			CastedWizardData.RetrievedSessionElements.Clear();
		}

		/// <summary>
		///     Gets the retrieved session elements.
		/// </summary>
		public List<SessionObject> GetRetrievedSessionElements()
		{
			return CastedWizardData.RetrievedSessionElements;
		}

		/// <summary>
		///     Sets the retrieved session elements.
		/// </summary>
		/// <param name="sessionElements">The session elements.</param>
		public void SetRetrievedSessionElements(List<SessionObject> sessionElements)
		{
			CastedWizardData.RetrievedSessionElements = sessionElements;
		}

		/// <summary>
		///     Looks up the session matching the given mirror session identifier.
		/// </summary>
		/// <returns>True if a matching session was found</returns>
		private bool TryGetSession(SessionObjectIdentifier mirrorSessionIdentifier, out SessionObject obj)
		{
			// A session is matched on both SessionId and Owner. If more than one entry matches,
			// SingleOrDefault throws instead of picking one. A null identifier also throws here.
			obj = CastedWizardData.SessionElements.SingleOrDefault(s => s.SessionId == mirrorSessionIdentifier.SessionId && s.Owner.Equals(mirrorSessionIdentifier.Owner));
			return obj != null;
		}

		/// <summary>
		/// Gives null when no session matches.
		/// </summary>
		public Address GetSelectedDestinationPort(SessionObjectIdentifier mirrorSessionIdentifier)
		{
			SessionObject obj;
			return this.TryGetSession(mirrorSessionIdentifier, out obj) ? obj.DestinationPort : null;
		}

		/// <summary>
		///     Sets the selected destination port for a given mirroring session.
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		public void SetSelectedDestinationPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				if (CastedWizardData.AvailableDestinationPorts.Contains(portAddress))
				{
					obj.DestinationPort = portAddress;
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
			}

		}
		/// <summary>
		///		Clears the list of available destination ports
		/// </summary>
		public void ClearAvailableDestinationPorts()
		{
			CastedWizardData.AvailableDestinationPorts.Clear();
		}

		/// <summary>
		///     Adds the available destination port.
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		public void AddAvailableDestinationPort(Address portAddress)
		{
			CastedWizardData.AvailableDestinationPorts.Add(portAddress);
		}

		/// <summary>
		///     Gets the available destination ports.
		/// </summary>
		/// <returns>The list of available port addresses.</returns>
		public List<Address> GetAvailableDestinationPorts()
		{
			return CastedWizardData.AvailableDestinationPorts;
		}

		/// <summary>
		///     Sets the available destination ports.
		/// </summary>
		/// <param name="portAddresses">The list of available port addresses.</param>
		public void SetAvailableDestinationPorts(List<Address> portAddresses)
		{
			CastedWizardData.AvailableDestinationPorts = portAddresses;
		}

		
		/// <summary>
		///		Clears the list of available source ports.
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		public void ClearAvailableSourcePorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				obj.IngressPorts.Clear();
				obj.EgressPorts.Clear();
			}
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Adds the available source port to given current SessionObject, based on matching mirror session identifier
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="result">The result.</param>
		public void AddAvailableSourcePort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			// Adds the port as both ingress and egress, skipping whichever list already holds it.
			// A port outside AvailableSourcePorts adds an error code and changes nothing.
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				if (CastedWizardData.AvailableSourcePorts.Contains(portAddress))
				{
					obj.IngressPorts.AddIfNotInList(portAddress);
					obj.EgressPorts.AddIfNotInList(portAddress);
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalMirroringSourcePort));
					return;
				}
			}
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Remove the specified port from all lists of sources for the given session
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void RemoveSourcePort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			// Removes the port from both direction lists; a port that is in neither list is not an
			// error.
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				obj.IngressPorts.Remove(portAddress);
				obj.EgressPorts.Remove(portAddress);
			}
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Gets the list of source ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <returns> List of addresses of source ports for a given session</returns>
		public List<Address> GetSourcePorts(SessionObjectIdentifier mirrorSessionIdentifier)
		{
			SessionObject obj;
			// Returns a new list, the union of the ingress and egress ports without duplicates, so
			// changing it does not change the session. Gives null when no session matches.
			return this.TryGetSession(mirrorSessionIdentifier, out obj) ? obj.IngressPorts.Union(obj.EgressPorts).ToList() : null;
		}

		/// <summary>
		///		Clears the list of ingress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void ClearIngressPorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
				obj.IngressPorts.Clear();
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Adds the given port to the list of ingress ports for a given mirror session
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void AddIngressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				// A port already used for egress counts as valid for ingress even when it is no
				// longer in AvailableSourcePorts. A duplicate adds the same error code as an
				// invalid port.
				if (!obj.IngressPorts.Contains(portAddress) && (CastedWizardData.AvailableSourcePorts.Contains(portAddress) || obj.EgressPorts.Contains(portAddress)))
				{
					obj.IngressPorts.Add(portAddress);
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalMirroringSourcePort));
				}
			}
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Removes the ingress port from the list of its list of ingress ports for a given mirror session.
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void RemoveIngressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
				obj.IngressPorts.Remove(portAddress);
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Return a list of ingress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public List<Address> GetIngressPorts(SessionObjectIdentifier mirrorSessionIdentifier)
		{
			SessionObject obj;
			// Returns the session's own list, so the caller's changes apply to the session
			// directly.
			return this.TryGetSession(mirrorSessionIdentifier, out obj) ? obj.IngressPorts : null;
		}

		/// <summary>
		///		Add given list of addresses to the list of ingress ports for a given mirror session. 
		///		Returns warning if one or more of the port addresses in list is not a valid member of the list of available ports
		/// </summary>
		/// <param name="ingressAddresses">The ingress addresses.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void SetIngressPorts(List<Address> ingressAddresses, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			// Replaces the list by reference, with no check against the available ports.
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
				obj.IngressPorts = ingressAddresses;
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));

		}

		/// <summary>
		///		Sets whether a port is enabled as a source port
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		public void SetIngressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, bool enabled, ref MethodResult result)
		{
			// Both branches repeat the session lookup, so a missing session adds the error code
			// once, here only.
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				if (enabled)
					this.AddIngressPort(portAddress, mirrorSessionIdentifier, ref result);
				else
					this.RemoveIngressPort(portAddress, mirrorSessionIdentifier, ref result);
			}
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Determines whether [is port ingress enabled] [the specified port address].
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public bool IsPortIngressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier)
		{
			SessionObject obj;
			return this.TryGetSession(mirrorSessionIdentifier, out obj) && obj.IngressPorts.Contains(portAddress);
		}

		/// <summary>
		///		Clears the list of egress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void ClearEgressPorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
				obj.EgressPorts.Clear();
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));

		}

		/// <summary>
		///		Adds the given port to the list of egress ports for a given mirror session
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void AddEgressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				// Mirrors the ingress rule: a port already used for ingress counts as valid for
				// egress, and a duplicate adds the not-valid error code.
				if (!obj.EgressPorts.Contains(portAddress) && (CastedWizardData.AvailableSourcePorts.Contains(portAddress) || obj.IngressPorts.Contains(portAddress)))
				{
					obj.EgressPorts.Add(portAddress);
				}
				else
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalMirroringSourcePort));
				}
			}
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Removes the egress port from the list of egress ports for a given mirror session.
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void RemoveEgressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
				obj.EgressPorts.Remove(portAddress);
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Gets list of egress ports for a given mirror session
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public List<Address> GetEgressPorts(SessionObjectIdentifier mirrorSessionIdentifier)
		{
			SessionObject obj;
			// Returns the session's own list, so the caller's changes apply to the session
			// directly.
			return this.TryGetSession(mirrorSessionIdentifier, out obj) ? obj.EgressPorts : null;
		}

		/// <summary>
		///		Add given list of addresses to the list of egress ports for a given mirror session. 
		///		Returns warning if one or more of the port addresses in list is not a valid member of the list of available ports
		/// </summary>
		/// <param name="egressAddresses">The egress addresses.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void SetEgressPorts(List<Address> egressAddresses, SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result)
		{
			SessionObject obj;
			// Replaces the list by reference, with no check against the available ports.
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
				obj.EgressPorts = egressAddresses;
			else
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
		}

		/// <summary>
		///		Sets whether a port is enabled as an egress port
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		public void SetEgressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, bool enabled, ref MethodResult result)
		{
			SessionObject obj;
			if (this.TryGetSession(mirrorSessionIdentifier, out obj))
			{
				if (enabled)
					this.AddEgressPort(portAddress, mirrorSessionIdentifier, ref result);
				else
					this.RemoveEgressPort(portAddress, mirrorSessionIdentifier, ref result);
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringMirrorSessionNotValid));
			}
		}

		/// <summary>
		///		Determines whether [is port egress enabled] [the specified port address].
		/// </summary>
		/// <param name="portAddress">The port address.</param>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public bool IsPortEgressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier)
		{
			SessionObject obj;
			return this.TryGetSession(mirrorSessionIdentifier, out obj) && obj.EgressPorts.Contains(portAddress);
		}

		/// <summary>
		///		Removes the session.
		/// </summary>
		/// <param name="mirrorSessionIdentifier">The mirror session identifier.</param>
		public void RemoveSession(SessionObjectIdentifier mirrorSessionIdentifier)
		{
			// Copies the identifier and removes every SessionElements entry that equals the copy,
			// so the removal depends on SessionObject.Equals accepting a SessionObjectIdentifier.
			// No error is reported when nothing matches.
			var id = new SessionObjectIdentifier(mirrorSessionIdentifier);
			SessionElements.RemoveAll(session => session.Equals(id));
		}
	}

}
