/*
 * Lets the user pick the ports of a TDM service in the wizard graph. For CESoP services whose
 * protocol allows it, the user can also pick single timeslots on those ports. LoadPage builds a
 * list row for each available timeslot and sets the stored selection on those rows. A click on a
 * port either selects the whole port through the base class or opens a strip of 32 timeslot ports
 * below the clicked node. TsSelected keeps tsSelected, the row tags, the wizard data handler and
 * the port's graph selection in step. CloseTs has to remove open strips before a layout or a
 * reload, because they are extra graph items this page owns.
 */
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Gui.Service;
using ITdmServicePort = BELROBEX.Gui.Service.ITdmServicePort;
using System.Windows.Media;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using System.Collections.Generic;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using BELROBEX.Common;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.PortLocationModels;
using yWorks.Support;

namespace BELROBEX.Gui.WizardService
{
	public class WizardTdmPortSelectionViewModel : WizardPortSelectionViewModel
	{
		/// <summary>
		/// Graph port whose timeslot strip is open, or null when none is open; the UpdateTsNumber,
		/// UpdateSelectedTs and UpdateAvailableTs methods do nothing while it is null.
		/// </summary>
		private IPort selectedE1Port = null;
		/// <summary>
		/// Set only by LoadPage for CESoP services whose protocol is not one of the four excluded
		/// there; while it is false, the select and deselect overrides fall back to whole-port
		/// behaviour in the base class.
		/// </summary>
		private bool tsSelection = false;
		/// <summary>
		/// Timeslot numbers chosen on each port; TsSelected selects the port in the graph when its
		/// list reaches one entry and deselects it when the list empties.
		/// </summary>
		private Dictionary<Port, List<int>> tsSelected = new Dictionary<Port, List<int>>();
		/// <summary>
		/// Timeslots the wizard data lists as free for each port; UpdateAvailableTs uses it to
		/// decide which strip ports accept clicks.
		/// </summary>
		private Dictionary<Port, List<int>> tsAvailable = new Dictionary<Port, List<int>>();

		/// <summary>
		/// For each port, maps a timeslot number to its list row, so graph clicks and stored data
		/// can tick or untick the matching row.
		/// </summary>
		Dictionary<IElement, Dictionary<int, TdmElementRowTag>> tdmRowTagsPerPort = new Dictionary<IElement, Dictionary<int, TdmElementRowTag>>();
		/// <summary>
		/// Keyed by the device node that was opened. The list always holds, in this order: the
		/// strip node, its left and right anchor ports, and the two connecting edges. OpenTs and
		/// the Update methods read these entries by index.
		/// </summary>
		private Dictionary<INode, List<IModelItem>> openTs = new Dictionary<INode, List<IModelItem>>();

		#region Contructors

		public WizardTdmPortSelectionViewModel(GuiWizard gWiz) : base(gWiz)
		{
		}

		#endregion

		#region public

		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate("TitleWizardPortSelection", ModuleType.Wizard);
			}
		}

		public override bool IsPreviousPageValid()
		{
			return true;
		}

		public override void LoadPage()
		{
			// Removes any strip left from an earlier visit before the base class reloads the
			// graph.
			CloseTs();

			base.LoadPage();

			// Page already built: keeps the existing timeslot state instead of clearing and
			// rebuilding it.
			if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
			{
				return;
			}

			tsSelection = false;
			tsSelected.Clear();
			tsAvailable.Clear();
			tdmRowTagsPerPort.Clear();
			TdmWizardDataHandler data = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
			// Non-CESoP services keep tsSelection false, so ports are selected whole.
			if (data.TdmType != TdmDefines.TdmType.Cesop)
			{
				return;
			}

			// These protocols give no timeslot choice, so the page works as a plain port
			// selection.
			if (data.TdmProtocol == TdmDefines.TdmProtocol.CLEAR_1G ||
				data.TdmProtocol == TdmDefines.TdmProtocol.Y1564 ||
				data.TdmProtocol == TdmDefines.TdmProtocol.J1_0_MODE ||
				data.TdmProtocol == TdmDefines.TdmProtocol.J1_1_MODE)
			{
				return;
			}

			tsSelection = true;
			Statics.ItsIModel.GetServices();
			foreach (KeyValuePair<Address, List<int>> pair in data.AvailableTimeslotsPerPort)
			{
				Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(pair.Key);
				if (port != null)
				{
					// The port's own row becomes a disabled three-state box, since its state
					// follows its timeslot rows.
					ElementRowTag rowTag = GetRowTag(port);
					if (rowTag != null)
					{
						rowTag.ElementSelected = false;
						rowTag.ElementSelectedEnable = false;
						rowTag.ElementSelectedThreestate = true;
					}
					
					// Both dictionaries were cleared above, so Add only collides if two addresses
					// resolve to the same Port.
					tsSelected.Add(port, new List<int>());
					tsAvailable.Add(port, new List<int>());
					if (GetRowTag(port) != null)
					{
						Dictionary<int, TdmElementRowTag> timeslots = new Dictionary<int, TdmElementRowTag>();
						
						bool t1 = port is ITdmServicePort && ((ITdmServicePort)port).Protocol == TdmDefines.TdmProtocol.T1;
						foreach (int t in pair.Value)
						{
							TdmElementRowTag rowTagItem = new TdmElementRowTag(t, port, t1);
							rowTagItem.SelectCommand = SelectCommand;
							// In modify mode the rows are shown but cannot be toggled.
							rowTagItem.ElementSelectedEnable = !ItsGuiWizard.ModifyAction;
							PortSelectionElements.Add(rowTagItem);
							timeslots.Add(t, rowTagItem);
							tsAvailable[port].Add(t);
						}
						tdmRowTagsPerPort.Add(port, timeslots);
					}
				}
			}

			// Ticks the rows of timeslots the wizard data already holds for inserted ports.
			ForceUpdateSelectedTimeslots();
		}

		public override PageVisibility IsPageVisible
		{
			get
			{
				if (ItsGuiWizard.ModifyAction)
				{
					// In modify mode the page is shown but cannot be edited.
					return PageVisibility.VisibleDisabled;
				}
				return base.IsPageVisible;
			}
		}

		public override int GetNextPageDiff()
		{
			return 1;
		}

		#endregion

		#region protected

		protected override void ExtraOnGraphLoaded()
		{
			// Selects in the newly loaded graph every port that has at least one chosen timeslot,
			// because the graph is built after the selection data.
			foreach( var element in tsSelected )
			{
				if(element.Value.Count > 0)
				{
					ElementSelected(element.Key);
				}
			}
		}

		protected override void ActionBeforeLayout()
		{
			// Strip nodes are removed before layout so that they are not placed along with the
			// real nodes.
			CloseTs();
			base.ActionBeforeLayout();
		}

		protected override IServiceWizardDataHandler GetDataHandler()
		{
			return new TdmWizardDataHandler(ItsGuiWizard.WizardData);
		}

		protected override void ReloadOtherPages()
		{
			// Marks the later TDM pages as not loaded, so they rebuild from the changed port and
			// timeslot selection.
			ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmXtranSelectionViewModel).Name), false);
			ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmParamsPageViewModel).Name), false);
			ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmPseudoWireLabelSelectionViewModel).Name), false);
			ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardTdmSummaryPageViewModel).Name), false);
		}

		protected override bool OpenNode(INode nodeView)
		{
			bool result = base.OpenNode(nodeView);
			// Once a node has actually opened, any open strip is removed.
			if(tsSelection&&result)
			{
				CloseTs();
			}
			return result;
		}
		protected override bool PortSelection(INode nodeView, IPort portView)
		{
			TwoStylesPortTag tag = portView.Tag as TwoStylesPortTag;
			// For a port without free timeslot choice, the port is marked for automatic timeslots
			// and selected whole, and then its timeslot state is read back from the data handler.
			if (!UserShouldSelectTimeSlots(tag))
			{
				if (tsSelection)
				{
					TdmWizardDataHandler wizardDataHandler = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
					wizardDataHandler.MarkPortForAutoTimeslots(tag.ItsElement.ElementAddress, true);
				}
				bool result = base.PortSelection(nodeView, portView);
				if (tsSelection)
				{
					ForceUpdateSelectedTimeslots(tag.ItsElement);
				}
				return result;
			}
			else
			{
				// Clicking the port whose strip is open closes the strip again.
				if (portView == selectedE1Port)
				{
					CloseTs();
				}
				else if (tag != null && tag.ItsElement != null && tag.ActionAllowed)
				{
					// Other ports open a strip only when their tag allows the action; false tells
					// the caller the click was not handled.
					OpenTs(nodeView, portView);
				}
				else
				{
					return false;
				}
				return true;
			}
		}

		protected override bool CloseNode(INode nodeView)
		{
			bool result = base.CloseNode(nodeView);
			if(tsSelection&&result)
			{
				CloseTs();
			}
			return result;
		}
		
		protected override bool ExtraOnClick(INode nodeView, IPort portView)
		{
			// Click on a strip port: toggles that timeslot for the port whose strip is open. It
			// returns true for any allowed strip click, even when that port's tag is missing.
			TsPortTag tag = portView != null ? portView.Tag as TsPortTag : null;
			if (tag != null && selectedE1Port != null && tag.ActionAllowed)
			{
				TwoStylesPortTag e1Tag = selectedE1Port.Tag as TwoStylesPortTag;
				if (e1Tag != null)
				{
					tag.IsSelected = !tag.IsSelected;
					TsSelected(e1Tag.ItsElement, tag.TsNumber, tag.IsSelected);
					ItsPortSelectionGraphVM.InvalidateDisplays();
				}
				return true;
			}
			return false;
		}
		
		protected override ConfiguredNode GetRelatedNode(ServiceWizardSelectionRowTag elementRowTag)
		{
			// Cast throws if the row is not an ElementRowTag; a parent that is not a Port yields
			// no node.
			Port item = ((ElementRowTag)elementRowTag).ItsParentElement as Port;
			if (item == null)
			{
				return null;
			}
			return item.GetNode() as ConfiguredNode;
		}		
		
		protected override void SelectCommandExecute(object param)
		{
			if(!tsSelection)
			{
				base.SelectCommandExecute(param);
				return;
			}

			// The bound checkbox has already changed; comparing with true treats a null
			// three-state value as a deselect.
			TdmElementRowTag item = param as TdmElementRowTag;
			if (item == null)
			{
				return;
			}
			IElement element = item.ItsParentElement;
			int ts = item.TsNumber;
			TsSelected(element, ts, item.ElementSelected == true);
			UpdateSelectedTs();
		}
		
		protected override bool CanSelectPort()
		{
			if (ItsGuiWizard.ModifyAction)
			{
				return false;
			}
			return IsPortSelectable();
		}

		protected override void SelectPort()
		{
			if(!tsSelection)
			{
				base.SelectPort();
				return;
			}

			// Applies to the focused row and to every row in the multi-selection; TsSelected
			// ignores duplicates, so a row found in both is added once.
			TdmElementRowTag rowTag = TsElementFollowMe as TdmElementRowTag;
			if (rowTag != null && TsElementFollowMe.ItsParentElement is Port)
			{
				TsSelected(TsElementFollowMe.ItsParentElement, rowTag.TsNumber, true);
			}
			foreach (ServiceWizardSelectionRowTag obj in (PortSelectionElementsSelection))
			{
				TdmElementRowTag itemRowTag = obj as TdmElementRowTag;
				if (itemRowTag != null && obj.ItsParentElement is Port)
				{
					TsSelected(obj.ItsParentElement, itemRowTag.TsNumber, true);
				}
			}
			UpdateSelectedTs();
		}

		protected override bool CanDeselectPort()
		{
			if (ItsGuiWizard.ModifyAction)
			{
				return false;
			}
			return IsPortSelectable();
		}

		protected override void DeselectPort()
		{
			if(!tsSelection)
			{
				base.DeselectPort();
				return;
			}

			TdmElementRowTag rowTag = TsElementFollowMe as TdmElementRowTag;
			if (rowTag != null && TsElementFollowMe.ItsParentElement is Port)
			{
				TsSelected(TsElementFollowMe.ItsParentElement, rowTag.TsNumber, false);
			}
			foreach (ServiceWizardSelectionRowTag obj in (PortSelectionElementsSelection))
			{
				TdmElementRowTag itemRowTag = obj as TdmElementRowTag;
				if (itemRowTag != null && obj.ItsParentElement is Port)
				{
					TsSelected(obj.ItsParentElement, itemRowTag.TsNumber, false);
				}
			}
			UpdateSelectedTs();
		}

		#endregion

		#region private

		private bool UserShouldSelectTimeSlots(TwoStylesPortTag portTag)
		{
			// A TDM port that forbids free choice never gets a strip; a null tag or a port that is
			// not TDM falls back to tsSelection.
			ITdmServicePort port = portTag?.ItsElement as ITdmServicePort;
			if (port != null && !port.UserCanFreelySelectTimeslots)
			{
				return false;
			}
			return tsSelection;
		}

		private void ForceUpdateSelectedTimeslots()
		{
			foreach (var tdmRowTagPerPort in tdmRowTagsPerPort)
			{
				Port port = tdmRowTagPerPort.Key as Port;
				if (port != null)
				{
					ForceUpdateSelectedTimeslots(port);
				}
			}
		}

		/// <summary>
		/// Syncs one port from the wizard data. For an inserted port, tsSelected is replaced by the
		/// stored list and those rows are ticked. Otherwise every previously chosen row is unticked
		/// and the port is dropped from tsSelected. Example: stored list {1, 5} gives
		/// tsSelected[port] = {1, 5} and ticks rows 1 and 5.
		/// </summary>
		private void ForceUpdateSelectedTimeslots(IElement element)
		{
			TdmWizardDataHandler wizardDataHandler = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
			// A null element, or one with no node, returns before the Port cast is used.
			if (element?.GetNode() == null)
			{
				return;
			}
			Port port = element as Port;
			if (wizardDataHandler.InsertedPorts.Contains(port.ElementAddress))
			{
				tsSelected[port] = new List<int>();
				foreach (int ts in wizardDataHandler.SelectedTimeslotsPerPort[element.ElementAddress])
				{
					tsSelected[port].Add(ts);
					if (tdmRowTagsPerPort.ContainsKey(port) && tdmRowTagsPerPort[port].ContainsKey(ts))
					{
						tdmRowTagsPerPort[port][ts].ElementSelected = true;
					}
				}
			}
			else
			{
				if(tsSelected.ContainsKey(port))
				{
					foreach (int t in tsSelected[port])
					{
						if (tdmRowTagsPerPort.ContainsKey(port) && tdmRowTagsPerPort[port].ContainsKey(t))
						{
							tdmRowTagsPerPort[port][t].ElementSelected = false;
						}
					}
				}
				tsSelected.Remove(port);
			}
		}

		private bool IsPortSelectable()
		{
			if (TsElementFollowMe == null)
			{
				return false;
			}
			ITdmServicePort tdmPort = TsElementFollowMe.ItsParentElement as ITdmServicePort;
			// Only a row whose parent is a TDM port allowing free timeslot choice can be selected
			// or deselected.
			return tdmPort != null ? tdmPort.UserCanFreelySelectTimeslots : false;
		}

		private void OpenTs(INode nodeView, IPort portView)
		{
			// White 3-pixel edges without arrows join the clicked port to both ends of the strip.
			PolylineEdgeStyle edgeStyle1 = new PolylineEdgeStyle();
			edgeStyle1.Pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.White, 3);
			edgeStyle1.SourceArrow = DefaultArrow.None;
			edgeStyle1.TargetArrow = DefaultArrow.None;
			IEdgeStyle edgeStyle = edgeStyle1;

			if (!openTs.ContainsKey(nodeView))
			{
				List<IModelItem> items = new List<IModelItem>();

				// Strip is 560 by 40, at the node's X and 20 units below the node's bottom edge.
				INode newNode = ItsPortSelectionGraphVM.CreateNode(new RectD(nodeView.Layout.X, nodeView.Layout.Y + nodeView.Layout.Height + 20, 560, 40));
				items.Add(newNode);

				IPort nonMstpPort = ItsPortSelectionGraphVM.AddPort(newNode, NodeScaledPortLocationModel.NodeTopLeftAnchored);
				items.Add(nonMstpPort);

				IPort mstpPort = ItsPortSelectionGraphVM.AddPort(newNode, NodeScaledPortLocationModel.NodeTopRightAnchored);
				items.Add(mstpPort);

				// The list is stored before the edges are added, so the edges become entries 3 and
				// 4.
				openTs.Add(nodeView, items);

				IEdge t1 = ItsPortSelectionGraphVM.CreateEdge(portView, nonMstpPort, edgeStyle);
				items.Add(t1);

				IEdge t2 = ItsPortSelectionGraphVM.CreateEdge(portView, mstpPort, edgeStyle);
				items.Add(t2);

				yWorks.yFiles.UI.Drawing.IPortStyle tsPortStyle = new TsPortStyle(new SizeD(14, 30));
				double xOff = -0.45;
				List<IPort> ports = new List<IPort>();
				// Adds 32 timeslot ports numbered 0 to 31. xOff starts at -0.45 and grows by
				// 0.9/31 each step, so port 31 lands at -0.45 + 0.9 = 0.45, an even spread.
				for (int i = 0; i < 32; i++)
				{
					TsPortTag tsPortTag = new TsPortTag(i, true);
					IPort port = ItsPortSelectionGraphVM.AddPort(
									newNode,
									NodeScaledPortLocationModel.Instance.CreateScaledParameter(new PointD(xOff, 0)),
									tsPortStyle,
									tsPortTag);
					ports.Add(port);
					xOff += 0.9 / 31;
				}
			}
			else
			{
				// Another port on the same node reuses the strip: only the two edges are swapped.
				// Removing them and appending new ones keeps them at entries 3 and 4, and the
				// strip ports are refreshed below.
				List<IModelItem> itemsET = openTs[nodeView];
				IPort nonMstpPortET = itemsET[1] as IPort;
				IPort mstpPortET = itemsET[2] as IPort;
				IEdge t1ET = itemsET[3] as IEdge;
				IEdge t2ET = itemsET[4] as IEdge;
				ItsPortSelectionGraphVM.Remove(t1ET);
				itemsET.Remove(t1ET);
				ItsPortSelectionGraphVM.Remove(t2ET);
				itemsET.Remove(t2ET);
				itemsET.Add(ItsPortSelectionGraphVM.CreateEdge(portView, nonMstpPortET, edgeStyle));
				itemsET.Add(ItsPortSelectionGraphVM.CreateEdge(portView, mstpPortET, edgeStyle));
			}
			// Sets the protocol flag, the selected marks and then the clickable timeslots on the
			// strip for the new port.
			selectedE1Port = portView;
			UpdateTsNumber();
			UpdateSelectedTs();
			UpdateAvailableTs();
		}

		private void CloseTs()
		{
			foreach (KeyValuePair<INode, List<IModelItem>> obj in openTs)
			{
				// Only the strip node, entry 0, is removed explicitly.
				INode tsNode = obj.Value[0] as INode;
				ItsPortSelectionGraphVM.Remove(tsNode);
			}
			openTs.Clear();
			selectedE1Port = null;
		}

		private void UpdateTsNumber()
		{
			if (selectedE1Port == null)
			{
				return;
			}

			INode node = selectedE1Port.Owner as INode;
			if (node == null || !openTs.ContainsKey(node))
			{
				return;
			}
			List<IModelItem> items = openTs[node];
			INode tsNode = items.Count > 0 ? items[0] as INode : null;
			if (tsNode == null)
			{
				return;
			}

			bool isT1 = false;
			TwoStylesPortTag tag = selectedE1Port.Tag as TwoStylesPortTag;
			if (tag != null)
			{
				ITdmServicePort port = tag.ItsElement as ITdmServicePort;
				isT1 = port != null && port.Protocol == TdmDefines.TdmProtocol.T1;
			}

			foreach (IPort port in tsNode.Ports)
			{
				TsPortTag tsTag = port.Tag as TsPortTag;
				if (tsTag != null)
				{
					// The T1 flag of the open port is copied to every strip port.
					tsTag.TdmProtocolIsT1 = isT1;
				}
			}
			ItsPortSelectionGraphVM.InvalidateDisplays();
		}

		private void UpdateSelectedTs()
		{
			if (selectedE1Port == null)
			{
				return;
			}

			INode node = selectedE1Port.Owner as INode;
			if (node == null || !openTs.ContainsKey(node))
			{
				return;
			}
			List<IModelItem> items = openTs[node];
			INode tsNode = items.Count > 0 ? items[0] as INode : null;
			if (tsNode == null)
			{
				return;
			}

			foreach (IPort port in tsNode.Ports)
			{
				TsPortTag tag = port.Tag as TsPortTag;
				if (tag != null)
				{
					// Marks a strip port from tsSelected, not from the wizard data.
					tag.IsSelected = IsTsSelected(selectedE1Port, tag.TsNumber);
				}
			}
			ItsPortSelectionGraphVM.InvalidateDisplays();
		}
		private void UpdateAvailableTs()
		{
			if (selectedE1Port == null)
			{
				return;
			}

			ModelItemTag tag = selectedE1Port.Tag as ModelItemTag;
			if (tag == null || !(tag.ItsElement is Port))
			{
				return;
			}
			Port port = tag.ItsElement as Port;
			if (!tsAvailable.ContainsKey(port))
			{
				return;
			}

			INode node = selectedE1Port.Owner as INode;
			if (node == null || !openTs.ContainsKey(node))
			{
				return;
			}
			List<IModelItem> items = openTs[node];
			INode tsNode = items.Count > 0 ? items[0] as INode : null;
			if (tsNode == null)
			{
				return;
			}

			foreach (IPort p in tsNode.Ports)
			{
				TsPortTag portTag = p.Tag as TsPortTag;
				if (portTag != null)
				{
					// A strip port accepts clicks only when its timeslot is in the port's
					// available list, which ExtraOnClick checks through ActionAllowed.
					portTag.ActionAllowed = tsAvailable[port].Contains(portTag.TsNumber);
				}
			}
			ItsPortSelectionGraphVM.InvalidateDisplays();
		}

		private bool IsTsSelected(IPort portView, int tsNumber)
		{
			// Tags that are not ModelItemTag, or that are not on a Port, count as not selected.
			ModelItemTag tag = portView.Tag as ModelItemTag;
			if (tag == null)
			{
				return false;
			}
			Port port = tag.ItsElement as Port;
			if (port == null)
			{
				return false;
			}
			return tsSelected.ContainsKey(port) && tsSelected[port].Contains(tsNumber);
		}

		/// <summary>
		/// Adds or removes one timeslot and keeps every view of it in step. It returns at once
		/// unless the element is a Port on a ConfiguredNode. Example: a port holding {3};
		/// deselecting 3 empties the list, so the port is deselected in the graph and removed from
		/// the selected ports. Selecting 7 on an empty list makes the count 1, so the port is
		/// selected, added and its protocol recorded.
		/// </summary>
		private void TsSelected(IElement element, int tsNumber, bool addTsNumber)
		{
			TdmWizardDataHandler wizardDataHandler = new TdmWizardDataHandler(ItsGuiWizard.WizardData);
			Port port = element as Port;
			if (!(element?.GetNode() is ConfiguredNode) || port == null)
			{
				return;
			}
			if (!tsSelected.ContainsKey(port))
			{
				tsSelected.Add(port, new List<int>());
			}
			if (!addTsNumber)
			{
				if (tsSelected[port].Contains(tsNumber))
				{
					tsSelected[port].Remove(tsNumber);
				}
				// The data handler is told to unselect even when the number was not in the local
				// list.
				wizardDataHandler.UnselectTimeslot(element.ElementAddress, tsNumber);
				if (tdmRowTagsPerPort.ContainsKey(port) && tdmRowTagsPerPort[port].ContainsKey(tsNumber))
				{
					tdmRowTagsPerPort[port][tsNumber].ElementSelected = false;
				}
				if (tsSelected[port].Count == 0)
				{
					ElementSelected(port, false);
					wizardDataHandler.RemoveSelectedPorts(element.ElementAddress);
				}
			}
			else
			{
				if (!tsSelected[port].Contains(tsNumber))
				{
					tsSelected[port].Add(tsNumber);
				}
				wizardDataHandler.SelectTimeslot(element.ElementAddress, tsNumber);
				if (tdmRowTagsPerPort.ContainsKey(port) && tdmRowTagsPerPort[port].ContainsKey(tsNumber))
				{
					tdmRowTagsPerPort[port][tsNumber].ElementSelected = true;
				}
				if (tsSelected[port].Count == 1)
				{
					ElementSelected(port);
					wizardDataHandler.AddSelectedPorts(element.ElementAddress);
					ITdmServicePort tdmPort = element as ITdmServicePort;
					if (tdmPort != null)
					{
						wizardDataHandler.SetPortProtocol(element.ElementAddress, tdmPort.Protocol);
					}
				}
			}
			// Every change, of any kind, is revalidated and marks the later pages for reload.
			DoCheckValidPortSelection();
			ReloadOtherPages();
		}
		#endregion
	}
}
