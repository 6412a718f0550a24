/*
 * Shows monitoring data for one virtual LAN element as a network graph of its nodes, ports and
 * external LANs, plus two property tables, one per node and one per port. The constructor creates
 * the graph and a content holder containing the element, hooks RequestInit so the graph fills
 * itself when it asks, and then builds the tables from monitoring properties fetched through
 * Statics.IWCF_NC. The property list built there is processed once and subscribed to this view
 * model. RefreshPage reprocesses that list and PageClosed unsubscribes it, and both do nothing
 * when the fetch failed and no list exists. The IViewModelUpdate callbacks are empty.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Gui.WizardVirtualLan;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardVirtualLan
{
    public class MonitorPageViewModel : PageMonitorVM, IViewModelUpdate
    {
        #region private fields
        /// <summary>
        /// Holds the monitored element; the graph's nodes, ports and external LANs are read from
        /// here on RequestInit.
        /// </summary>
        private IViewContent content;
        /// <summary>
        /// Stays null if FillViewTables returns early after a failed fetch; every use outside
        /// FillViewTables checks for null first.
        /// </summary>
        private GUIModel.ElementPropertyList propList;
        private IElement itsElement = null;
        #endregion

        #region properties
        /// <summary>
        /// Created by the factory in the constructor; its RequestInit handler is removed again in
        /// OnDispose.
        /// </summary>
        public IGraphControlVM ItsNetworkControlViewModel { get; private set; }

        /// <summary>
        /// Node table with VLAN ID, IP Address and IP Routing columns; stays null if the monitoring
        /// fetch fails.
        /// </summary>
        public DDataGridVM LeftTableControlViewModel { get; private set; }
        /// <summary>
        /// Port table with Accepted Frames, Port Type and PVID columns; also stays null after a
        /// failed fetch.
        /// </summary>
        public DDataGridVM RightTableControlViewModel { get; private set; }
        #endregion

        #region constructor
        public MonitorPageViewModel(IElement el, GuiMonitor guiMonitor)
            : base(guiMonitor)
        {
            ItsNetworkControlViewModel = guiMonitor.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, "test", 3);
          
            content = guiMonitor.AppControlFactory.CreateContent();
            content.ContentAddElement(el);

            itsElement = el;

            // The element is already in content when the handler is attached, so a RequestInit
            // raised at any later point finds the data it reads.
            ItsNetworkControlViewModel.RequestInit += NetworkControlViewModel_RequestInit;
            FillViewTables();
        }
        #endregion

        #region methods
        /// <summary>
        /// An exception while unhooking is logged as a GUI warning rather than rethrown, so
        /// disposal continues.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                ItsNetworkControlViewModel.RequestInit -= NetworkControlViewModel_RequestInit;
            }
            catch (Exception ex)
            {
                Common.Logging.Write(Common.KnownTracer.GUI, Common.TracingLevel.Warning,
                                  "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Element changes are ignored by this page.
        /// </summary>
        public override void PageChangeElement(IElement parent, IElement child, ElementAction action)
        {

        }

        public override void PageClosed()
        {
            if (propList != null)
                propList.UnSubscribeElements(this);
        }

        public override void RefreshPage()
        {
            if (propList != null)
                propList.ProcessAllProperties();
        }

        /// <summary>
        /// Fills the graph in three passes: first all nodes, then each node's north-side ports
        /// attached to that node, then the elements from ContentGetElans. It clears
        /// Mouse.OverrideCursor afterwards, restoring the default cursor.
        /// </summary>
        private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
        {
            ItsNetworkControlViewModel.GraphAddElements(content.ContentGetNodes());
            foreach (IElement node in content.ContentGetNodes())
            {
                ItsNetworkControlViewModel.GraphAddElements(node, content.ContentGetPorts(node, PortLocation.North));
            }
            ItsNetworkControlViewModel.GraphAddElements(content.ContentGetElans());

            Mouse.OverrideCursor = null;
        }

        private void FillViewTables()
        {
            Common.MethodResult err;
            // On failure the method returns before anything is built, leaving propList and both
            // table view models null.
            MonitoringData monitoringData = Statics.IWCF_NC.GetMonitoringProperties(itsElement.ElementAddress, Statics.UserCookie, out err);
            if (!err.Success) return;
            // The cast requires the returned data to be VirtualLanMonitoringData; any other type
            // throws InvalidCastException here.
            VirtualLanMonitoringDataHandler handler = new VirtualLanMonitoringDataHandler((VirtualLanMonitoringData)monitoringData);
            propList = new GUIModel.ElementPropertyList();
            
            //Nodes
            DDataGridVM t = new DDataGridVM(new List<string> { "VLAN ID", "IP Address", "IP Routing" }, false);
            // A node becomes a row only if its address resolves to a configured node in the model;
            // unresolved nodes are skipped.
            foreach (VirtualLanMonitoringNode node in handler.Nodes)
            {
                List<BaseXContentControl> p = new List<BaseXContentControl>();
                GUIModel.ConfiguredNode n = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredNode>(node.NodeAddress);
                if (n != null)
                {
                    // A property for which AddElementProperty returns null is left out, so a row
                    // can have fewer than three cells. Each added property takes the GUI type of
                    // its first behaviour, and the PropertyGui<String> or PropertyGui<Int32> cast
                    // must match the property's value type, because a mismatch yields null and the
                    // member access then throws.
                    var pg = propList.AddElementProperty(node.VlanIdProp, out err);
                    if (pg != null)
                    {
                        pg.PropertyImplementationGUI.SetGuiType((pg as PropertyGui<String>).PropertyBehaviours[0].GuiType);
                        ContentSimpleVM tt = new ContentSimpleVM(pg.GuiBaseContent);
                        p.Add(tt);
                    }
                    pg = propList.AddElementProperty(node.IpAddressProp, out err);
                    if (pg != null)
                    {
                        pg.PropertyImplementationGUI.SetGuiType((pg as PropertyGui<String>).PropertyBehaviours[0].GuiType);
                        ContentSimpleVM tt = new ContentSimpleVM(pg.GuiBaseContent);
                        p.Add(tt);
                    }
                    pg = propList.AddElementProperty(node.IpRoutingProp, out err);
                    if (pg != null)
                    {
                        pg.PropertyImplementationGUI.SetGuiType((pg as PropertyGui<Int32>).PropertyBehaviours[0].GuiType);
                        ContentSimpleVM tt = new ContentSimpleVM(pg.GuiBaseContent);
                        p.Add(tt);
                    }
                    // The row is labelled with the configured node's address name, and the node
                    // itself is passed along with its cells.
                    t.AddLine(n.ElementAddressName, p, n);
                }
            }
            LeftTableControlViewModel = t;

            //ethernet ports
            DDataGridVM u = new DDataGridVM(new List<string> { "Accepted Frames", "Port Type", "PVID" }, false);
            // Ports follow the same pattern as nodes: they are resolved as configured
            // GUIModel.Port elements, and all three properties are cast as Int32.
            foreach (VirtualLanMonitoringPort node in handler.Ports)
            {
                List<BaseXContentControl> p = new List<BaseXContentControl>();
                GUIModel.Port n = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(node.PortAddress);
                if (n != null)
                {
                    var pg = propList.AddElementProperty(node.AcceptedFramesProp, out err);
                    if (pg != null)
                    {
                        pg.PropertyImplementationGUI.SetGuiType((pg as PropertyGui<Int32>).PropertyBehaviours[0].GuiType);
                        ContentSimpleVM tt = new ContentSimpleVM(pg.GuiBaseContent);
                        p.Add(tt);
                    }
                    pg = propList.AddElementProperty(node.PortTypeProp, out err);
                    if (pg != null)
                    {
                        pg.PropertyImplementationGUI.SetGuiType((pg as PropertyGui<Int32>).PropertyBehaviours[0].GuiType);
                        ContentSimpleVM tt = new ContentSimpleVM(pg.GuiBaseContent);
                        p.Add(tt);
                    }
                    pg = propList.AddElementProperty(node.PVidProp, out err);
                    if (pg != null)
                    {
                        pg.PropertyImplementationGUI.SetGuiType((pg as PropertyGui<Int32>).PropertyBehaviours[0].GuiType);
                        ContentSimpleVM tt = new ContentSimpleVM(pg.GuiBaseContent);
                        p.Add(tt);
                    }
                    u.AddLine(n.ElementAddressName, p, n);
                }
            }
            RightTableControlViewModel = u;
            // Processing happens once both tables are built; the subscription then keeps this view
            // model registered until PageClosed removes it.
            propList.ProcessAllProperties();
            propList.SubscribeElements(this);
        }

        #endregion

        #region IViewModelUpdate-Members

        /// <summary>
        /// These IViewModelUpdate members do nothing, so model notifications have no effect on this
        /// page.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
        }

        public void ElementNameChanged(IElement element)
        {
        }

        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
        }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
        }

        public void Subscribe()
        {
        }

        public void UnSubscribe()
        {
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }
        #endregion
    }
}
