using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.WizardVirtualLan
{
	/// <summary>
	/// WizardStep-Handler zur Modifikation eines virtuellen LAN.
	/// </summary>
	internal class ModifyVirtualLanWizardStep : VirtualLanWizardStepHandler
	{
		/// <summary>
		/// Nodes touched by port or connection changes and by VID edits, kept without duplicates.
		/// </summary>
		private List<INode> affectedNode = new List<INode>();

		/// <summary>
		/// Initializes a new instance of the ModifyVirtualLanWizardStep class.
		/// </summary>
		/// <param name="nc"></param>
		public ModifyVirtualLanWizardStep(INetworkConfigurator nc)
			: base(nc)
		{

		}

		/// <summary>
		/// Modifiziert ein virtuelles LAN wenn sich beim Neu-Konfigurieren herausstellt dass andere Ports angesteckt oder entsteckt wurden, als vorher.
		/// </summary>
		/// <param name="wizardDataHandler">Wizarddaten die an diesem Schritt verarbeitet werden</param>
		/// <param name="cookie">Cookie der Transaktion</param>
		/// <param name="result">(Rückgabe-Paramater) Ergebnis der Methode.</param>
		public override void HandleThisStep(IVirtualLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			// Null when no VLAN exists at the given address; the first check reports that.
			Protocol = FindElement<VirtualLan>(wizardDataHandler.CreatedVirtualLan);

			List<IVLanConnectedPort> removedPorts = new List<IVLanConnectedPort>();
			List<IVLanConnectedPort> insertedPorts = null;
			List<INode> involvedNodes = null;
			List<ExternalLan> removedExternalLans = new List<ExternalLan>();
			List<ExternalLan> insertedExternalLans = null;
			List<IConnection> involvedConnections = null;

			#region CHECKS

			if (Protocol == null)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanNotFound, wizardDataHandler.CreatedVirtualLan));
			}

			// Prüfung: Darf der gegebene Name nicht von einem anderen Service verwendet werden
			if (result.Success)
			{
				// A rename is allowed unless a different VLAN already uses the name. The VLAN
				// finding itself under its own name is fine.
				VirtualLan serviceUsingNewName = FindElement<VirtualLan>(Address.CreateServiceAddress(VirtualLan.VirtualLanServiceType,wizardDataHandler.VirtualLanName,AddressSubtypes.VLAN));
				if ((serviceUsingNewName != null) && (serviceUsingNewName != Protocol))
					result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanAlreadyExists, wizardDataHandler.VirtualLanName));

				// Works on the VLAN's current nodes, before any port or connection changes are
				// applied.
				SetNodesLoopAwareIfLoopIsDetected(Protocol, wizardDataHandler);
			}

			//check if VID was altered
			if (result.Success && Protocol.UsedVID != wizardDataHandler.UsedVLanID)
			{
				// The VID is fixed after creation. The tagging logic below compares connection
				// VIDs against Protocol.UsedVID.
				result.AddErrorCode(new NCMethodResult(NCErrorCode.modifyVirtualLanVIDCannotBeModified));
			}

			#endregion CHECKS

			#region Determine modifications

			//Ermittelt die geänderten/entfernten/eingefügten Ports
			if (result.Success)
			{
				involvedNodes = new List<INode>(Protocol.InsertedNodes);
				involvedConnections = Protocol.ConnectionList;

				// Working copy. After the loop it holds only ports new to the service. Example:
				// service has A and B, wizard has B and C; A is removed and C inserted.
				List<Address> tempInsertedPorts = new List<Address>(wizardDataHandler.InsertedPorts);

				// alle Ports die im Service eingefügt sind auf Änderungen überprüfen.
				foreach (IVLanConnectedPort port in Protocol.InsertedPorts)
				{
					// Prüfungen Ja: redundanten Port feststellen, NEIN: entfernten Port feststellen
					if (!wizardDataHandler.InsertedPorts.Contains(port.Address))
					{
						// Port soll entfernt aus Service werden.
						removedPorts.Add(port);
						involvedNodes.Remove(port.Node);
					}
					else
					{
						// Port wurde bereits in den service eingefügt, dieser muss also nicht erneut eingefügt werden.
						tempInsertedPorts.Remove(port.Address);
					}
				}

				// Es müssen nur die neu hinzugefügten Ports werden eingefügt, die bereits beteiligten loeschen.
				insertedPorts = FindElements<IVLanConnectedPort>(tempInsertedPorts, ref result);

				// Knoten der neuen Ports zu den beteiligten Knoten hinzufügen.
				foreach (IVLanConnectedPort port in insertedPorts)
				{
					if (!involvedNodes.Contains(port.Node))
						involvedNodes.Add(port.Node);
				}
			}


			//Ermittelt die geänderten/entfernten/eingefügten Connections
			if (result.Success)
			{
				List<Address> tempInsertedConnections = new List<Address>(wizardDataHandler.InsertedExternalLans);
				List<Address> tempInsertedConnectionsForTagging = new List<Address>(wizardDataHandler.InsertedExternalLansForTagging);

				// alle Connections die im Service eingefügt sind auf Änderungen überprüfen.
				foreach (ExternalLan connection in Protocol.ConnectionList)
				{
					// Überprüfung ob das externe LAN vom Anwender als ElanTagged markiert wurde, ansonsten muss bei evtl. vorhandener VID die VID entfernt werden.
					if (!tempInsertedConnectionsForTagging.Contains(connection.Address) && connection.Vid == Protocol.UsedVID)
					{
						connection.Vid = 1;
						AddExternalLanToChangedElements(connection);
					}
					else if (tempInsertedConnectionsForTagging.Contains(connection.Address) && connection.Vid == 1)
					{
						connection.Vid = Protocol.UsedVID;
						AddExternalLanToChangedElements(connection);
					}

					// Prüfung Ja: redundante Connection feststellen, NEIN: entfernte Connection feststellen
					if (!wizardDataHandler.InsertedExternalLans.Contains(connection.Address))
					{
						// Connection soll entfernt aus Service werden.
						removedExternalLans.Add(connection);
						involvedConnections.Remove(connection);
					}
					else
					{
						// Connection wurde bereits in den service eingefügt, diese muss also nicht erneut eingefügt werden.
						tempInsertedConnections.Remove(connection.Address);
					}
				}

				// Es müssen nur die neu hinzugefügten Connections eingefügt werden, die bereits beteiligten loeschen.
				insertedExternalLans = FindElements<ExternalLan>(tempInsertedConnections, ref result);

				// Überprüfung ob das externe LAN vom Anwender als ElanTagged markiert wurde, ansonsten muss bei evtl. vorhandener VID die VID entfernt werden.
				foreach (ExternalLan connection in insertedExternalLans)
				{
					// The same tagging rule is applied to connections that are new to the service.
					if (tempInsertedConnectionsForTagging.Contains(connection.Address) && connection.Vid == 1)
					{
						connection.Vid = Protocol.UsedVID;
						AddExternalLanToChangedElements(connection);
					}
					else if (connection.Vid == Protocol.UsedVID && !tempInsertedConnectionsForTagging.Contains(connection.Address))
					{
						connection.Vid = 1;
						AddExternalLanToChangedElements(connection);
					}
				}

				// Neue Connections zu den beteiligten Connections hinzufügen.
				involvedConnections.AddRange(insertedExternalLans);

				// Knoten aller beteiligten Connections ermitteln
				foreach (IConnection connection in involvedConnections)
				{
					foreach (INode node in connection.ConnectedNodes)
					{
						if (!involvedNodes.Contains(node))
							involvedNodes.Add(node);
					}
				}
			}

			// The capacity check runs before any port or connection is removed or inserted. VID
			// edits above have already been applied at this point.
			if (result.Success && !ConnectionEvaluation.IsFittingConnectionList(involvedConnections, involvedNodes))
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionListContainsInvalidNeighbouringConnections));
			}

			#endregion Determine modifications

			if (result.Success)
			{
				// The rename is applied only after all checks passed.
				Protocol.ServiceName = wizardDataHandler.VirtualLanName;

				#region Process Changes


				// Ports entfernen (Port übergeben, da die Adresse evtl. durch die Typänderung nicht mehr gültig ist)
				foreach (IVLanConnectedPort port in removedPorts)
				{
					Protocol.RemovePort(port, true, ref result);

					if (!this.affectedNode.Contains(port.Node))
					{
						this.affectedNode.Add(port.Node);
					}

					if (!result.Success)
					{
						break;
					}
				}
			}


			if (result.Success)
			{
				// Connections entfernen
				foreach (ExternalLan con in removedExternalLans)
				{
					Protocol.RemoveConnection(con, ref result);
					if (!result.Success)
						break;

					// Beteiligte Nodes hinzufügen
					foreach (INode node in con.ConnectedNodes)
					{
						if (!this.affectedNode.Contains(node))
						{
							this.affectedNode.Add(node);
						}
					}
				}
			}


			if (result.Success)
			{
				// Ports hinzufügen
				foreach (IVLanConnectedPort port in insertedPorts)
				{
					Protocol.InsertPort(port, true, ref result);

					if (!this.affectedNode.Contains(port.Node))
					{
						this.affectedNode.Add(port.Node);
					}

					if (!result.Success)
					{
						// Falls nicht alle Ports eingefügt werden konnten (also Fehlermeldung) stoppen.
						break;
					}
				}
			}

			if (result.Success)
			{
				// Connections hinzufügen
				foreach (ExternalLan con in insertedExternalLans)
				{
					Protocol.InsertConnection(con, ref result);

					if (!result.Success)
					{
						// Falls nicht alle Connections eingefügt werden konnten (also Fehlermeldung) stoppen.
						break;
					}
					else
					{
						// Each new connection is reserved right after insertion. Its nodes are
						// recorded only if both steps succeed.
						Protocol.ReserveExternalLan(con, ref result);
						if (!result.Success)
						{
							// Falls nicht alle Connections reserviert werden konnten (also Fehlermeldung) stoppen.
							break;
						}
					}

					// Beteiligte Nodes merken
					foreach (INode node in con.ConnectedNodes)
					{
						if (!this.affectedNode.Contains(node))
						{
							this.affectedNode.Add(node);
						}
					}
				}
			}

			#endregion Process Changes

			if (result.Success)
			{

				// Cookie aktualisieren
				AddChangedElement(Protocol);
				AddLogEvent(cookie, LogEventCode.NCModifyVirtualLan, Protocol.Address);
			}
		}

		/// <summary>
		/// Records the LAN as changed and its connected nodes as affected.
		/// </summary>
		private void AddExternalLanToChangedElements(ExternalLan externalLan)
		{
			AddChangedElement(externalLan);

			// Beteiligte Nodes hinzufügen
			foreach (INode node in externalLan.ConnectedNodes)
			{
				if (!this.affectedNode.Contains(node))
				{
					this.affectedNode.Add(node);
				}
			}
		}

	}
}
