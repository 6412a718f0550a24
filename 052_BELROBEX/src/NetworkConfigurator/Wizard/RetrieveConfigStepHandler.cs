/*
 * Reads the mirroring sessions of the selected node and of its cards into both the working and the
 * retrieved session lists. The wizard runs it for its retrieve step, and the aggregated-port check
 * runs it on a fresh data handler.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	internal class RetrieveConfigStepHandler : AbstractXtranMirroringWizardStep
	{

		public RetrieveConfigStepHandler(INetworkConfigurator nc)
			: base(nc)
		{
		}

		public override void HandleThisStep(IPortMirroringDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			// Clearing first means a failed or skipped read leaves empty lists, not sessions from
			// an earlier node.
			wizardDataHandler.ClearAvailableDestinationPorts();
			wizardDataHandler.ClearSessionElements();
			wizardDataHandler.ClearRetrievedSessionElements();

			if (wizardDataHandler.SelectedNode != null) // if the selected node is not null
			{	
				SelectedElement = FindElement<IMirroringElement>(wizardDataHandler.SelectedNode);
				CheckNode(ref result);
				if (result.Success)
				{
					SelectedElement = FindElement<IMirroringElement>(wizardDataHandler.SelectedNode);
					var sessionObjList = SelectedElement.RetrieveMirroringTables(ref result);
					if (result.Success)
					{
						// Two separate lists are built, so adding or removing sessions in one
						// leaves the other unchanged, though the session objects are shared.
						wizardDataHandler.RetrievedSessionElements = sessionObjList.ToList();
						wizardDataHandler.SessionElements = sessionObjList.ToList();
					}

					var node = FindElement<INode>(wizardDataHandler.SelectedNode);
					if (node != null)
					{
						var elements = node.GetAllChildrenOfType<IMirroringElement>(true);
						foreach (var e in elements)
						{
							// Only cards without conflicting detected types add sessions; other
							// mirroring elements keep the flag false and are skipped.
							var card = e as Card;
							bool isCardNonConflicting = false;
							if (card != null)
							{
								isCardNonConflicting = !card.HasConflictingDetectedCardTypes();
							}

							if (isCardNonConflicting)
							{
								var sessionObjListCard = e.RetrieveMirroringTables(ref result);
								if (result.Success)
								{
									wizardDataHandler.RetrievedSessionElements.AddRange(sessionObjListCard);
									wizardDataHandler.SessionElements.AddRange(sessionObjListCard);
								}
							}
						}
					}


				}
					
			}
			else
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound));
			}
		}
	}
}
