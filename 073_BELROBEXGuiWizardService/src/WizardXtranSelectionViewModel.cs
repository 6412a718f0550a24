using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Wizard page choosing the transport tunnels (XTran connections) a service runs over: the configurator's
    /// FindConnections step lists the available connections and nodes, a click on a row selects or deselects a
    /// connection (only one with SingleSelect), the selection is kept in the wizard data and drawn on the graph,
    /// and Next checks it with the checkValidConnectionSelection step. The TDM and voice service wizards
    /// derive their own tunnel pages from it.
    /// </summary>
    public class WizardXtranSelectionViewModel : WizardBasePageViewModel
    {
        private string pageMessage;
        private ICommand selectCommand;
        private readonly Dictionary<IElement, ElementRowTag> rows = new Dictionary<IElement, ElementRowTag>();

        public WizardXtranSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            MyGraphXtranSelection = new GraphDefaultLayerVM(false);
            MyGraphXtranSelection.InitGraphModelDone += XtranSelectionGraph_InitGraphModelDone;
            XtranSelectionElements = new ObservableCollection<ElementRowTag>();
            XtranSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
            NodeSelectionElements = new ObservableCollection<ElementRowTag>();
        }

        protected override void OnDispose()
        {
            try
            {
                MyGraphXtranSelection.InitGraphModelDone -= XtranSelectionGraph_InitGraphModelDone;
                MyGraphXtranSelection.Dispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #region Properties
        public IMyGraphBase MyGraphXtranSelection { get; private set; }

        public IGraph ItsXtranSelectionGraphVM => MyGraphXtranSelection.ItsGraphVM;

        /// <summary>
        /// The connections offered (treeXtranSelection).
        /// </summary>
        public ObservableCollection<ElementRowTag> XtranSelectionElements { get; private set; }

        public ObservableCollection<ElementRowTag> XtranSelectionElementsSelection { get; set; }

        /// <summary>
        /// The nodes the connections may join (tableNodeSelection).
        /// </summary>
        public ObservableCollection<ElementRowTag> NodeSelectionElements { get; private set; }

        /// <summary>
        /// Only one connection can be selected at a time (a new one replaces the former).
        /// </summary>
        public bool SingleSelect { get; set; }

        /// <summary>
        /// Whether the tunnels of a service being modified may be changed (the configurator tells).
        /// </summary>
        public bool ModifyTunnelsAllowed { get; set; } = true;

        /// <summary>
        /// The result of the validation step NextPage ran.
        /// </summary>
        protected bool IsSuccessStep { get; set; }

        public ICommand SelectCommand => selectCommand ?? (selectCommand = new RelayCommand<object>(SelectCommandExecute));
        #endregion

        public override string DisplayName => GuiTranslation.Translate("TitleWizardXtranSelection", ModuleType.Wizard);

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return IsSuccessStep;
        }

        public override string PageMessage()
        {
            return pageMessage;
        }

        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            MethodResult result = MethodResult.OK;
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.FindConnections;
            dataHandler.IsModifying = ItsGuiWizard.ModifyAction;
            WCFWizardData stepData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard FindConnections step failure: {0}.", result.Errors[0].ErrorText);
                pageMessage = result.GetAggregatedLocalizedErrorMessages(4);
                return;
            }
            ItsGuiWizard.WizardData = stepData;
            dataHandler.LoadWizardData(stepData);
            ModifyTunnelsAllowed = dataHandler.ModifyTunnelsAllowed;

            ClearPage();
            FillNodeTable();
            FillConnectionTable();
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            IsSuccessStep = ((GuiServiceWizard)ItsGuiWizard).DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.checkValidConnectionSelection, ref pageMessage, true);
        }

        #region Tables
        protected virtual void ClearPage()
        {
            foreach (IElement element in rows.Keys.ToList())
            {
                RemoveTunnelFromGraph(element);
            }
            rows.Clear();
            XtranSelectionElements.Clear();
            XtranSelectionElementsSelection.Clear();
            NodeSelectionElements.Clear();
        }

        /// <summary>
        /// The nodes the configurator offers (AvailableNodes), one row each.
        /// </summary>
        protected virtual void FillNodeTable()
        {
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            foreach (Address address in dataHandler.AvailableNodes ?? new List<Address>())
            {
                IElement node = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(address);
                if (node != null)
                {
                    NodeSelectionElements.Add(new ElementRowTag(node));
                }
            }
        }

        /// <summary>
        /// The connections the configurator offers (AvailableConnections), then the ones already selected.
        /// </summary>
        protected virtual void FillConnectionTable()
        {
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            foreach (Address address in dataHandler.AvailableConnections ?? new List<Address>())
            {
                Connection connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(address);
                if (connection != null)
                {
                    AddConnectionTable(connection);
                }
            }
            AddSelectedConnection(dataHandler);
        }

        /// <summary>
        /// The row of a connection (added once); null when the connection is not offered.
        /// </summary>
        protected virtual ElementRowTag AddConnectionTable(Connection conn)
        {
            if (rows.TryGetValue(conn, out ElementRowTag row))
            {
                return row;
            }
            row = new ElementRowTag(conn);
            row.SelectCommand = SelectCommand;
            XtranSelectionElements.Add(row);
            rows.Add(conn, row);
            return row;
        }

        /// <summary>
        /// Marks and draws the connections the wizard data holds as selected.
        /// </summary>
        protected virtual void AddSelectedConnection(ServiceWizardDataHandler dataHandler)
        {
            foreach (Address address in dataHandler.SelectedConnections)
            {
                Connection tunnel = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(address);
                if (tunnel == null)
                {
                    continue;
                }
                ElementRowTag row = AddConnectionTable(tunnel);
                if (row != null)
                {
                    row.ElementSelected = true;
                }
                AddTunnelInGraph(tunnel, false);
            }
        }
        #endregion

        #region Selection
        /// <summary>
        /// A click on a connection's row selects it (with SingleSelect, in place of the former one) or, when
        /// selected, deselects it; the tunnels of a service being modified stay as they are unless the
        /// configurator allows changing them.
        /// </summary>
        protected virtual void SelectCommandExecute(object param)
        {
            ElementRowTag row = param as ElementRowTag;
            if (row == null || row.ItsElement == null || (ItsGuiWizard.ModifyAction && !ModifyTunnelsAllowed))
            {
                return;
            }

            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            if (row.ElementSelected == true)
            {
                Deselect(row, dataHandler);
            }
            else
            {
                if (SingleSelect)
                {
                    foreach (ElementRowTag selected in rows.Values.Where(r => r.ElementSelected == true).ToList())
                    {
                        Deselect(selected, dataHandler);
                    }
                }
                dataHandler.AddSelectedConnection(row.ItsElement.ElementAddress);
                row.ElementSelected = true;
                AddTunnelInGraph(row.ItsElement, false);
            }
            dataHandler.ConnectionsChanged = true;

            if (MyGraphXtranSelection.ItsGraphControl != null)
            {
                MyGraphXtranSelection.ItsGraphControl.UpdateVisual();
            }
            XtranSelectionElementsSelection.Clear();
            ReloadOtherPages();
        }

        private void Deselect(ElementRowTag row, ServiceWizardDataHandler dataHandler)
        {
            dataHandler.RemoveSelectedConnection(row.ItsElement.ElementAddress);
            row.ElementSelected = false;
            RemoveTunnelFromGraph(row.ItsElement);
        }

        /// <summary>
        /// The pages built from the selected tunnels load again.
        /// </summary>
        protected virtual void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardQosQuestionPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardQosParamsPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardPseudoWireLabelSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }
        #endregion

        #region Graph
        /// <summary>
        /// Draws a connection's path; a redundant one (the hitless switching tunnel) in the override brush.
        /// </summary>
        protected void AddTunnelInGraph(IElement element, bool redundant)
        {
            Connection tunnel = element as Connection;
            if (tunnel == null || tunnel.ConnectionInfoFromDataHandler == null)
            {
                return;
            }
            MyGraphXtranSelection.AddConnectionInfo(tunnel.ConnectionInfoFromDataHandler, new MyGraphBaseVM.AddInfo { Redundant = redundant, OverrideBrush = redundant });
        }

        protected void RemoveTunnelFromGraph(IElement element)
        {
            Connection tunnel = element as Connection;
            if (tunnel == null || tunnel.ConnectionInfoFromDataHandler == null)
            {
                return;
            }
            MyGraphXtranSelection.RemoveConnectionInfo(tunnel.ConnectionInfoFromDataHandler, false, true);
        }

        /// <summary>
        /// The graph shows the configured nodes and links, then the selected connections.
        /// </summary>
        private void XtranSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                foreach (IElement element in Statics.ItsIModel.GetConfiguredNodes())
                {
                    MyGraphXtranSelection.GraphAddElement(element);
                }
                MethodResult result = MethodResult.OK;
                foreach (IElement link in Statics.ItsIModel.GetConfiguredLinks(ref result))
                {
                    LinkAddress address = link.ElementAddress as LinkAddress;
                    Port source = address == null ? null : Statics.ItsIModel.ModelGetConfiguredElement<Port>(address.FirstEndPoint);
                    Port target = address == null ? null : Statics.ItsIModel.ModelGetConfiguredElement<Port>(address.SecondEndPoint);
                    if (source != null && MyGraphXtranSelection.ElementInGraph(source.GetNode()) &&
                        target != null && MyGraphXtranSelection.ElementInGraph(target.GetNode()))
                    {
                        MyGraphXtranSelection.GraphAddElements(source.GetNode(), new List<IElement> { source });
                        MyGraphXtranSelection.GraphAddElements(target.GetNode(), new List<IElement> { target });
                        MyGraphXtranSelection.GraphAddElement(link);
                    }
                }
                AddSelectedConnection(new ServiceWizardDataHandler(ItsGuiWizard.WizardData));
                MyGraphXtranSelection.DrawDefaultView(true);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }
        #endregion
    }
}
