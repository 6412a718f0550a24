/*
 * Draws the selected service's network graph into a shared graph view model and marks a
 * measurement on it. DrawInitGraph clears the view and asks the service wizard's info object to
 * rebuild the graph, and Layout delegates to that same object. After each layout, the layout
 * element runs a command that labels the source and destination nodes. NodesSelectable flags nodes
 * that may be picked, and AddMeasurementInfo turns those flags into enabled and selected states
 * and highlights the stored route. The route methods resolve link addresses to graph items and
 * restyle them.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.LmDmWizard;
using yWorks.yFiles.UI.Model;
using BELROBEX.GUIModel;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.LabelModels;

namespace BELROBEX.Gui.LmDmAssurance
{
    public class LmDmGraph : ILmDmGraph
    {
        private IMyGraphBase graphBaseVM;
        private ILmDmMeasurementConfigData configData;
        private ICommand actionAfterLayoutCommand;
        private IServiceWizardToMiniAppInfo miniAppInfo;
        /// <summary>
        /// Holds the label added for each element, so a node is labelled at most once and its label
        /// can be removed later.
        /// </summary>
        private Dictionary<IElement, ILabel> sourceDestIcons = new Dictionary<IElement, ILabel>();

        public LmDmGraph(IMyGraphBase graphBase, ILmDmMeasurementConfigData configData)
        {
            this.graphBaseVM = graphBase;

            this.configData = configData;

            // The graph base gets its own LayoutElement only once, and the flag makes later
            // instances reuse it.
            if (!this.graphBaseVM.CreatedOtherLayout)
            {
                this.graphBaseVM.CreatedOtherLayout = true;
                this.graphBaseVM.MyLayout = new LayoutElement(this.graphBaseVM);
            }

            // Assignment replaces any command set by an earlier LmDmGraph on the same graph base,
            // so only this instance reacts after layout.
            this.graphBaseVM.MyLayout.ActionAfterLayoutCommand = this.ActionAfterLayoutCommand;
            this.graphBaseVM.MyLayout.DoActionAfterLayout = true;

        }

        public void DrawInitGraph()
        {
            // With no service there is nothing to draw, and the current graph and labels are left
            // as they are.
            if (this.configData.SelectedService == null) return;
            // Labels are forgotten before the graph model is removed and rebuilt.
            this.sourceDestIcons.Clear();
            this.graphBaseVM.RemoveGraphModel();
            GuiWizard wizard;

            if (BELROBEX.GUIModel.GuiWizardFactory.GetGuiWizard(this.configData.SelectedService.ElementAddress, out wizard))
            {
                

                // The as-cast yields null when the wizard info lacks this interface, and Layout
                // then does nothing.
                this.miniAppInfo = wizard.GetWizardInfo() as IServiceWizardToMiniAppInfo;

                if (this.miniAppInfo != null && this.configData.SelectedService.GetItsWizardData() != null)
                {
                    // Ports, extra labels and link connection colours are switched off before the
                    // graph is retrieved.
                    this.miniAppInfo.DrawPorts = false;
                    this.miniAppInfo.AddExtraLabels = false;
                    this.miniAppInfo.ConnectionColorOnLink = false;

                    this.miniAppInfo.RetrieveGraph(this.graphBaseVM,
                        this.configData.SelectedService.GetItsWizardData());
                }
            }
        }

        public void Layout()
        {
            // Does nothing until DrawInitGraph has obtained a wizard info object.
            if(this.miniAppInfo == null) return;

            this.miniAppInfo.LayoutGraph();
        }

        /// <summary>
        /// Only sets flags; nothing changes on screen until AddMeasurementInfo copies
        /// CanSelectThisNode into NodeEnabledStatus. Elements missing from the graph are skipped,
        /// and flags are never cleared here.
        /// </summary>
        public void NodesSelectable(List<IElement> edgeNodes)
        {
            foreach (var element in edgeNodes)
            {
                IModelItem iModelItem = null;

                if (this.graphBaseVM.GetElementFromGraph(element, ref iModelItem))
                {
                    var networkNodeTag = (iModelItem as ITagOwner).Tag as NetworkNodeTag;
                    if(networkNodeTag != null)
                        networkNodeTag.CanSelectThisNode = true;
                }
            }
        }

        /// <summary>
        /// Working links get AddConnectionInfo and protection links the red variant; deselecting
        /// returns both to footprint style. Addresses that resolve to no link, or to a link not in
        /// the graph, are skipped.
        /// </summary>
        public void RouteSelected(RouteBetweenNodes routeInfo, bool selected)
        {
            foreach (Address address in routeInfo.LinkAddresses)
            {
                var link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(address);
                if (link == null) continue;

                IModelItem iModelItem = null;
                if (this.graphBaseVM.GetElementFromGraph(link, ref iModelItem))
                {
                    var linkTag = (iModelItem as ITagOwner).Tag as NetworkLinkTag;
                    if (linkTag != null)
                    {
                        if (selected)
                            linkTag.AddConnectionInfo(false, false, false);
                        else
                            linkTag.AsFootprint();
                    }
                }
            }

            foreach (Address address in routeInfo.ProtectionLinkAddresses)
            {
                var link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(address);
                if (link == null) continue;

                IModelItem iModelItem = null;
                if (this.graphBaseVM.GetElementFromGraph(link, ref iModelItem))
                {
                    var linkTag = (iModelItem as ITagOwner).Tag as NetworkLinkTag;
                    if (linkTag != null)
                    {
                        if (selected)
                            linkTag.AddRedConnectionInfo(false, false);
                        else
                            linkTag.AsFootprint();
                    }
                }
            }

            // The display is redrawn once, after every link has been restyled.
            this.graphBaseVM.ItsGraphVM.InvalidateDisplays();
        }

        /// <summary>
        /// Follow-me is applied the same way to working and protection links.
        /// </summary>
        public void RouteFollowMe(RouteBetweenNodes routeInfo, bool followMe)
        {
            foreach (Address address in routeInfo.LinkAddresses)
            {
                var link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(address);
                if (link != null)
                    CustomExtensions.SetElementFollowMe(link, this.graphBaseVM, followMe);
            }

            foreach (Address address in routeInfo.ProtectionLinkAddresses)
            {
                var link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(address);
                if (link != null)
                    CustomExtensions.SetElementFollowMe(link, this.graphBaseVM, followMe);
            }

            this.graphBaseVM.ItsGraphVM.InvalidateDisplays();
        }

        public void AddMeasurementInfo()
        {
            // First pass: only nodes flagged by NodesSelectable stay enabled.
            foreach (var node in this.graphBaseVM.ItsGraphVM.Nodes)
            {
                var networkTag = (node as ITagOwner).Tag as NetworkNodeTag;
                if (networkTag != null)
                {
                    networkTag.NodeEnabledStatus = networkTag.CanSelectThisNode;
                }
            }

            var sourceNode = this.configData.SourceNode;
            var destNode = this.configData.DestNode;

            // Second pass: source and destination are always enabled but selected only if
            // selectable. For example, a source missing from the selectable list is shown enabled
            // and unselected.
            foreach (var node in this.graphBaseVM.ItsGraphVM.Nodes)
            {
                var networkTag = (node as ITagOwner).Tag as NetworkNodeTag;
                if (networkTag != null)
                {
                    if (sourceNode != null &&
                        Equals(networkTag.ItsElement, sourceNode))
                    {
                        networkTag.NodeEnabledStatus = true;
                        networkTag.ElementSelectedStatus = networkTag.CanSelectThisNode;
                    }
                    else if (destNode != null &&
                        Equals(networkTag.ItsElement, destNode))
                    {
                        networkTag.NodeEnabledStatus = true;
                        networkTag.ElementSelectedStatus = networkTag.CanSelectThisNode;
                    }
                }
            }

            RouteBetweenNodes route;
            // The stored route is highlighted but never deselected here, so clearing a route is
            // left to RouteSelected(route, false).
            if (this.configData.GetRoute(out route))
            {
                this.RouteSelected(route, true);
            }

            graphBaseVM.ItsGraphVM.InvalidateDisplays();
        }

        /// <summary>
        /// A repeat call for an already labelled element is ignored, even if sourceDest differs.
        /// Remove the label first to switch its role.
        /// </summary>
        public void AddSourceDestIcon(IElement element, int sourceDest)
        {
            if (this.sourceDestIcons.ContainsKey(element)) return;

            IModelItem iModelItem = null;
            // Elements that are not in the graph, or that map to something other than a node, get
            // no label.
            if(!this.graphBaseVM.GetElementFromGraph(element, ref iModelItem)) return;

            var node = iModelItem as INode;
            if (node == null) return;

            if (sourceDest == 0)
            {
                MyIconLabelStyle labelStyle = new MyIconLabelStyle(MyIcons.OwnerIcon(),
                        ExteriorLabelModel.North, "");
                // The label sits north of the node in the default node label style, and its text
                // is the translated source caption.
                var label = graphBaseVM.ItsGraphVM.AddLabel(node,
                    ExteriorLabelModel.North,
                    graphBaseVM.ItsGraphVM.NodeDefaults.Labels.Style,
                    GuiTranslation.Translate("AssuranceGraphSourceNode", ModuleType.Wizard));
                sourceDestIcons.Add(element, label);
            }
            else
            {
                MyIconLabelStyle labelStyle = new MyIconLabelStyle(MyIcons.NeighbourIcon(),
                        ExteriorLabelModel.North, "");
                // Same placement as the source label, but with the translated destination caption.
                var label = graphBaseVM.ItsGraphVM.AddLabel(node,
                    ExteriorLabelModel.North,
                    graphBaseVM.ItsGraphVM.NodeDefaults.Labels.Style,
                    GuiTranslation.Translate("AssuranceGraphDestNode", ModuleType.Wizard))
                    ;
                sourceDestIcons.Add(element, label);
            }
        }

        public void RemoveSourceDestIcon(IElement element)
        {
            // Does nothing for an element that has no label.
            if (!this.sourceDestIcons.ContainsKey(element)) return;

            this.graphBaseVM.ItsGraphVM.Remove(this.sourceDestIcons[element]);

            this.sourceDestIcons.Remove(element);
        }

        /// <summary>
        /// Created lazily once, so the constructor always hands the layout element the same command
        /// instance.
        /// </summary>
        private ICommand ActionAfterLayoutCommand
        {
            get
            {
                return actionAfterLayoutCommand ??
                    (
                       actionAfterLayoutCommand =
                            new RelayCommand(DoActionAfterLayout)
                    );
            }
        }

        /// <summary>
        /// Runs after layout to label the configured nodes: source with 0 and destination with 1.
        /// Nodes that already have a label are skipped by the duplicate guard.
        /// </summary>
        private void DoActionAfterLayout()
        {
            var source = this.configData.SourceNode;
            var dest = this.configData.DestNode;

            if (source != null)
            {
                this.AddSourceDestIcon(source, 0);
            }

            if (dest != null)
            {
                this.AddSourceDestIcon(dest, 1);
            }
        }
    }

}
