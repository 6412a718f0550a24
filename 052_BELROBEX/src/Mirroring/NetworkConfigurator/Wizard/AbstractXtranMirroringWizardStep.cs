/*
 * Provides the shared checks that port mirroring wizard steps run against a selected mirroring
 * element. CheckNode, CheckRetrieveDone and CheckValidSession all add error codes to one
 * MethodResult passed by reference. CheckValidSession also resolves the destination, ingress and
 * egress ports. It stores them in private fields that subclasses read through DestinationPort,
 * IngressPorts and EgressPorts. Those properties are filled only once that method has run.
 */
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.Mirroring.NetworkConfigurator.Wizard
{
	public abstract class AbstractXtranMirroringWizardStep : WizardStepHandler<IPortMirroringDataHandler, ElementNc>
	{
		#region Fields

		/// <summary>
		/// Set only by CheckValidSession, and null until a destination address resolves there.
		/// </summary>
		IMirroringPort destinationPort;

		/// <summary>
		/// CheckValidSession appends the ingress ports it resolves here, and the list is not
		/// replaced.
		/// </summary>
		List<IMirroringPort> ingressPorts = new List<IMirroringPort>();

		List<IMirroringPort> egressPorts = new List<IMirroringPort>();

		#endregion

		#region Properties

		protected Cookie Cookie
		{
			get;
			set;
		}
		protected IMirroringElement SelectedElement
		{
			get; set;
		}

		#endregion

		#region Ctor

		protected AbstractXtranMirroringWizardStep(INetworkConfigurator nc) : base(nc)
		{
		}

		#endregion

		#region Protected Methods

		protected void CheckNode(ref MethodResult result)
		{
			// Null-conditional access makes a missing SelectedElement report nodeNotFound instead
			// of throwing. The "(unknown)" text covers the same null case in the message.
			var node = SelectedElement?.GetNode();
			if (node != null)
			{
				if (!node.ConnectionState.Equals(ConnectionState.Values.Reachable))
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeIsNotReachable));
				}
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, SelectedElement?.GetNode()?.Address.ToString() ?? "(unknown)"));
			}
		}

		protected void CheckRetrieveDone(IPortMirroringDataHandler wizardDataHandler, ref MethodResult result)
		{
			// A null RetrievedSessionElements is read as "configuration not retrieved yet". An
			// empty list passes this check.
			if (wizardDataHandler.RetrievedSessionElements == null)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.PortMirroringNotRetrieved));
			}
		}

		protected IMirroringPort DestinationPort => destinationPort;

		protected List<IMirroringPort> IngressPorts => ingressPorts;

		protected List<IMirroringPort> EgressPorts => egressPorts;

		protected void CheckValidSession(IPortMirroringDataHandler wizardDataHandler, ref MethodResult result)
		{
			// The element is looked up from the selected destination port's node address only when
			// none is set yet, so an element chosen earlier is kept.
			if (SelectedElement == null)
			{
				SelectedElement = FindElement<IMirroringElement>(wizardDataHandler.SelectedDestinationPort.NodeAddress);
				if (SelectedElement == null)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.SelectedDestinationPort.NodeAddress));
				}
			}

			// Each following block runs only while result.Success still holds, so later blocks can
			// use SelectedElement and the ports resolved before them.
			if (result.Success)
			{
				// Valid session ids run from 1 to MaxSessionId inclusive. A missing active session
				// fails the same check.
				if (wizardDataHandler.ActiveSession == null || wizardDataHandler.ActiveSession.SessionId < 1 || wizardDataHandler.ActiveSession.SessionId > SelectedElement.MaxSessionId)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.noSessionsAvailableForPortMirroring, SelectedElement.MaxSessionId, SelectedElement.Address));
				}
			}

			if (result.Success)
			{
				// Counts sessions per owner, and a session with both ingress and egress ports
				// counts twice. Take one session with both and one with ingress only: the owner's
				// count is 3, which exceeds a MaxSimultaneousSessions of 2 and adds the error.
				var sessionCountElement = new Dictionary<Address, int>();
				sessionCountElement.Add(SelectedElement.GetNode().Address, 0);
				foreach (var sessionObject in wizardDataHandler.SessionElements)
				{
					if (!sessionCountElement.ContainsKey(sessionObject.Owner))
					{
						sessionCountElement.Add(sessionObject.Owner, 0);
					}

					var count = sessionCountElement[sessionObject.Owner];

					if (sessionObject.IngressPorts.Any())
						count++;

					if (sessionObject.EgressPorts.Any())
						count++;

					sessionCountElement[sessionObject.Owner] = count;
				}

				if (sessionCountElement.ContainsKey(SelectedElement.Address) && sessionCountElement[SelectedElement.Address] > SelectedElement.MaxSimultaneousSessions)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumNumberOfSimultaneousSessionsReached, SelectedElement.Address, SelectedElement.MaxSimultaneousSessions));
				}

			}

			if (result.Success)
			{
				// The destination port must resolve and must share the selected element's load
				// owner. A port on another load owner is rejected.
				destinationPort = FindElement<IMirroringPort>(wizardDataHandler.GetSelectedDestinationPort(wizardDataHandler.ActiveSession));
				if (destinationPort == null)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.GetSelectedDestinationPort(wizardDataHandler.ActiveSession)));
				}
				else if (destinationPort.LoadOwner != SelectedElement.LoadOwner)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotMirrorPortFromOtherNode, destinationPort, SelectedElement));
				}
			}

			if (result.Success)
			{
				// Each ingress address must resolve and must share the element's load owner. The
				// loop stops at the first failure, and ports added before it stay in the list.
				foreach (var ingressPort in wizardDataHandler.GetIngressPorts(wizardDataHandler.ActiveSession))
				{
					var element = FindElement<IMirroringPort>(ingressPort);
					if (element != null)
					{
						if (element.LoadOwner != SelectedElement.LoadOwner)
						{
							result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotMirrorPortFromOtherNode, element, SelectedElement));
							break;
						}

						ingressPorts.Add(element);
					}
					else
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, ingressPort));
						break;
					}
				}
			}

			if (result.Success)
			{
				// Egress addresses go through the same resolve and load-owner checks as the
				// ingress ones.
				foreach (var egressPort in wizardDataHandler.GetEgressPorts(wizardDataHandler.ActiveSession))
				{
					var element = FindElement<IMirroringPort>(egressPort);
					if (element != null)
					{

						if (element.LoadOwner != SelectedElement.LoadOwner)
						{
							result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotMirrorPortFromOtherNode, element, SelectedElement));
							break;
						}
						egressPorts.Add(element);
					}
					else
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, egressPort));
						break;
					}


				}
			}


			if (result.Success)
			{
				// The destination port may not also appear among the source ports being mirrored.
				if (ingressPorts.Contains(destinationPort) || egressPorts.Contains(destinationPort))
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotMirrorDestinationPort));
				}
			}

			// A session must mirror at least one ingress or egress port.
			if (result.Success && ingressPorts.Count == 0 && egressPorts.Count == 0)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotMirrorNoPorts));
			}
		}

		#endregion
	}
}
