/*
 * Draws the network graph of a selected connection, controls which of its nodes can be chosen, and
 * labels the source and destination nodes. The constructor creates a layout element once per graph
 * view model and gives it a command that adds the source and destination labels. NodesSelectable
 * marks nodes as selectable, and AddMeasurementInfo then turns those marks into enabled and
 * selected states, so it relies on being called after NodesSelectable. The sourceDestIcons map
 * records which element already carries a label, which keeps each element to one label and lets
 * RemoveSourceDestIcon find it.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System.Collections.Generic;
using System.Windows.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.Support;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
  public interface ILspPingAndTraceGraph
  {
    void DrawInitGraph();
    void Layout();
    void NodesSelectable(List<IElement> edgeNodes);
    void AddMeasurementInfo();
    void AddSourceDestIcon(IElement element, int sourceDest);
    void RemoveSourceDestIcon(IElement element);
  }

  public class LspPingAndTraceGraph : ILspPingAndTraceGraph
  {
    IMyGraphBase graphBaseVM;
    ILspPingAndTraceMeasurementConfigData configData;
    IWizardToMiniAppInfo miniAppInfo;
    Dictionary<IElement, ILabel> sourceDestIcons = new Dictionary<IElement, ILabel>();

    public LspPingAndTraceGraph(IMyGraphBase graphBase, ILspPingAndTraceMeasurementConfigData configData)
    {
      this.graphBaseVM = graphBase;
      this.configData = configData;
      // The layout element is created only by the first instance built over this view model. Later
      // instances reuse it but still set their own after-layout command on it.
      if (!graphBaseVM.CreatedOtherLayout)
      {
        graphBaseVM.CreatedOtherLayout = true;
        graphBaseVM.MyLayout = new LayoutElement(graphBaseVM);
      }
      graphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
      graphBaseVM.MyLayout.DoActionAfterLayout = true;
    }

    public void DrawInitGraph()
    {
      // Without a connection nothing is cleared, so the previous graph and labels stay.
      if (configData.SelectedConnection == null)
        return;
      // Label entries are dropped along with the graph model, so labels can be added again to the
      // new graph.
      sourceDestIcons.Clear();
      this.graphBaseVM.RemoveGraphModel();
      GuiWizard aGuiWizard;
      if (GuiWizardFactory.GetGuiWizard(this.configData.SelectedConnection.ElementAddress, out aGuiWizard))
      {
        // If the wizard info is not an IWizardToMiniAppInfo, this becomes null and Layout does
        // nothing.
        miniAppInfo = aGuiWizard.GetWizardInfo() as IWizardToMiniAppInfo;
        if (miniAppInfo!=null && configData.SelectedConnection.GetItsWizardData() != null)
        {
          miniAppInfo.AddExtraLabels = false;
          miniAppInfo.RetrieveGraph(this.graphBaseVM, configData.SelectedConnection.GetItsWizardData());
        }
      }
    }

    public void Layout()
    {
      if (miniAppInfo == null)
        return;
      miniAppInfo.LayoutGraph();
    }

    public void NodesSelectable(List<IElement> edgeNodes)
    {
      foreach (IElement element in edgeNodes)
      {
        IModelItem modelItem = null;
        // Elements that are not found in the graph are skipped. This loop only ever sets the flag
        // to true and never clears it.
        if (!graphBaseVM.GetElementFromGraph(element, ref modelItem))
          continue;
        NetworkNodeTag nodeTag = modelItem.Tag as NetworkNodeTag;
        if (nodeTag != null)
          nodeTag.CanSelectThisNode = true;
      }
    }

    public void AddMeasurementInfo(){
      //We do a cycle through all nodes and allow to select only the right ones.       
      foreach (INode node in graphBaseVM.ItsGraphVM.Nodes)
      {
        NetworkNodeTag nodeTag = node.Tag as NetworkNodeTag;
        if (nodeTag != null)
        {
          nodeTag.NodeEnabledStatus = nodeTag.CanSelectThisNode;
        }
      }
      //Set Source and SourceDest
      IElement sourceNode = this.configData.SourceNode, destNode = this.configData.DestNode;
      // Second pass: the source and destination are enabled even when not selectable, but shown as
      // selected only if selectable. A node that equals both is handled by the source branch.
      foreach (INode node in graphBaseVM.ItsGraphVM.Nodes)
      {
        NetworkNodeTag nodeTag = node.Tag as NetworkNodeTag;
        if (nodeTag != null)
        {
          if (sourceNode != null && Equals(nodeTag.ItsElement, sourceNode))
          {
            nodeTag.NodeEnabledStatus = true;
            nodeTag.ElementSelectedStatus = nodeTag.CanSelectThisNode;
          }
          else if (destNode != null && Equals(nodeTag.ItsElement, destNode))
          {
            nodeTag.NodeEnabledStatus = true;
            nodeTag.ElementSelectedStatus = nodeTag.CanSelectThisNode;
          }
        }
      }
      graphBaseVM.ItsGraphVM.InvalidateDisplays();
    }

    public void AddSourceDestIcon(IElement element, int sourceDest)
    {
      // Returns early if the element already has a label or is not an INode in the graph, so
      // repeated calls add nothing.
      if (sourceDestIcons.ContainsKey(element))
        return;
      IModelItem val = null;
      if (!graphBaseVM.GetElementFromGraph(element, ref val))
        return;
      INode node = val as INode;
      if (node == null)
        return;
      ILabel iLabel;

      // A sourceDest of 0 marks the source and any other value the destination. For example,
      // DoActionAfterLayout passes 0 and 1.
      if (sourceDest == 0)
      {
        MyIconLabelStyle sourceStyle = new MyIconLabelStyle(MyIcons.OwnerIcon(), ExteriorLabelModel.North, "");
        // The label uses the graph's default label style, sits north of the node and shows
        // translated text.
        iLabel = graphBaseVM.ItsGraphVM.AddLabel(node, ExteriorLabelModel.North, graphBaseVM.ItsGraphVM.NodeDefaults.Labels.Style, GuiTranslation.Translate("AssuranceGraphSourceNode", ModuleType.Wizard));
        sourceDestIcons.Add(element, iLabel);
      }
      else
      {
        MyIconLabelStyle destStyle = new MyIconLabelStyle(MyIcons.NeighbourIcon(), ExteriorLabelModel.North, "");
        iLabel = graphBaseVM.ItsGraphVM.AddLabel(node, ExteriorLabelModel.North, graphBaseVM.ItsGraphVM.NodeDefaults.Labels.Style, GuiTranslation.Translate("AssuranceGraphDestNode", ModuleType.Wizard));
        sourceDestIcons.Add(element, iLabel);
      }
    }
    public void RemoveSourceDestIcon(IElement element)
    {
      if (!sourceDestIcons.ContainsKey(element))
        return;
      // The map entry is the only handle to the label here, so the label is removed from the graph
      // before the entry is dropped.
      graphBaseVM.ItsGraphVM.Remove(sourceDestIcons[element]);
      sourceDestIcons.Remove(element);
    }

    #region ActionAfterLayoutCommand

    ICommand actionAfterLayoutCommand;
    private ICommand ActionAfterLayoutCommand  {
        get {
            // The command is created on first access and then reused.
            return this.actionAfterLayoutCommand ?? (this.actionAfterLayoutCommand = new RelayCommand(this.DoActionAfterLayout));
        }
    }

    /// <summary>
    /// Adds labels for whichever of source and destination are set. Elements that already have a
    /// label are skipped inside AddSourceDestIcon.
    /// </summary>
    private void DoActionAfterLayout()
    {
      IElement sourceNode = this.configData.SourceNode, destNode = this.configData.DestNode;
      if(sourceNode!=null)
        this.AddSourceDestIcon(sourceNode, 0);
      if(destNode!=null)
        this.AddSourceDestIcon(destNode, 1);
    }
    #endregion
  }
}
