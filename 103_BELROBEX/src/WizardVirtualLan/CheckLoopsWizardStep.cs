/*
 * Decides whether the virtual LAN being configured in the wizard would contain a loop and stores
 * the answer in HasLoops, which the create and modify steps read when marking nodes loop-aware.
 * Checkloops builds the candidate node set and hands it to the service-level loop check.
 */
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.WizardVirtualLan
{
	public class CheckLoopsWizardStep : WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan>
	{
		public CheckLoopsWizardStep(INetworkConfigurator nc)
			: base(nc)
		{

		}

		public static bool Checkloops(IVirtualLanWizardDataHandler wizardDataHandler, INetworkConfigurator nc)
		{
			// Collects the nodes of the inserted ports and the nodes attached to the inserted
			// external LANs, each added through AddIfNotInList.
			List<Address> nodesAtCreationTime = new List<Address>();
			List<Address> externalLansToCheck;

			foreach (var insertedPort in wizardDataHandler.InsertedPorts)
			{
				Address nodeOfPort = insertedPort.NodeAddress;
				nodesAtCreationTime.AddIfNotInList(nodeOfPort);
			}

			externalLansToCheck = wizardDataHandler.InsertedExternalLans;

			foreach (var externalLanAddress in externalLansToCheck)
			{
				// FindElement's result is used without a null check, so every inserted external
				// LAN address must resolve to an existing ExternalLan.
				foreach (var node in nc.FindElement<ExternalLan>(externalLanAddress).ConnectedNodes)
				{
					nodesAtCreationTime.AddIfNotInList(node.Address);
				}
			}

			return ServiceNC.Checkloops(nc, externalLansToCheck, nodesAtCreationTime);
		}

		public override void HandleThisStep(IVirtualLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			wizardDataHandler.HasLoops = CheckLoopsWizardStep.Checkloops(wizardDataHandler, NetworkConfigurator);
		}

		/// <summary>
		/// Gibt Anzahl der Loops einer Konfiguration aus
		/// </summary>
		/// <param name="elanNodeList">Liste der NetCo-Knoten (und Server) sowie ihrer Lans</param>
		/// <returns>Anzahl der Loops in der Konfiguration</returns>
		public static int GetNumberOfLoops(List<LanNode> elanNodeList)
		{
			// The topology is rebuilt on every call from the given node list.
			NetTopology netTop = NetTopology.Create(elanNodeList);
			return netTop.Loops.Count;
		}
	}
}
