/*
 * Shared base for protocol adapters that map service wizard data onto graph elements. Involved
 * nodes come from a service's wizard data in one of two ways. If no connections are selected, the
 * distinct node addresses of its selected ports are used; otherwise the edge nodes of each
 * selected connection are used. RetrievePortInfo turns the ports from GetInvolvedPorts into one
 * node tag per port, using the two style instances made in the constructor. The show helpers walk
 * the same node and connection data and call AddProtocol or RemoveProtocol on the tags of matching
 * items already present in GraphBaseVM's graph. Most interface members are empty virtual defaults.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    public abstract class ProtocolWizardToMiniAppInfo : WizardToMiniAppInfo, IProtocolWizardToMiniAppInfo
    {
        #region IProtocolWizardToMiniAppInfo
        public virtual IServiceWizardToMiniAppInfo GuiServiceInfo { get; set; }

        public virtual BaseControl CustomProtocolControlVM()
        {
            return null;
        }

        /// <summary>
        /// Builds a new RelayCommand on every get. Its can-execute delegate returns false, so the
        /// command stays disabled unless a subclass overrides the property.
        /// </summary>
        public virtual System.Windows.Input.ICommand ConfigProtocolTypeCommand
        {
            get
            {
                return new RelayCommand(() =>
                {

                }, () =>
                {
                    return false;
                });
            }
        }

        public virtual IElement SelectedProtocolType { get; set; }

        public virtual System.Windows.Input.ICommand SelectProtocolCommand { get; set; } 
        #endregion

        #region Attr
        /// <summary>
        /// Single instance created in the constructor and shared by every PortAsNodeTag that
        /// RetrievePortInfo produces.
        /// </summary>
        protected PortAsNodeStyle BasePortAsNodeStyle { get; private set; }
        /// <summary>
        /// Single instance shared by every CardAsNodeTag that RetrievePortInfo produces for
        /// back-end ports.
        /// </summary>
        public CardAsNodeStyle CardAsNodeStyle { get; private set; }
        #endregion

        #region Constructor
        public ProtocolWizardToMiniAppInfo() : base() 
        {
            BasePortAsNodeStyle = new PortAsNodeStyle();
            this.CardAsNodeStyle = new CardAsNodeStyle();
        }
        #endregion

        #region Abstract
        public virtual void RemoveGraphEvents()
        {    
        }

        /// <summary>
        /// Default returns a new empty list on each call.
        /// </summary>
        public virtual List<ConfiguredNode> GetInvolvedNodes(WCFWizardData wizardData)
        {
            return new List<ConfiguredNode>();
        }


        /// <summary>
        /// Appends the configured nodes a service touches to involvedNodes without clearing the
        /// list first. A service whose wizard data is not ServiceWizardData adds nothing.
        /// </summary>
        protected void AddInvolvedNodes(Service service, ref List<ConfiguredNode> involvedNodes)
        {
            ServiceWizardData wd = service.GetItsWizardData() as ServiceWizardData;
            if (wd == null)
            {
                return;
            }

            ServiceWizardDataHandler dh = new ServiceWizardDataHandler(wd);
            // With no selected connections, nodes come from the selected ports. Distinct drops
            // repeated node addresses, as judged by Address equality, so two ports on one node add
            // that node once.
            if (dh.SelectedConnections.Count == 0)
            {
                foreach (Address ass in wd.SelectedPorts.Select(p => p.NodeAddress).Distinct())
                {
                    // Addresses with no configured node in the model are skipped.
                    ConfiguredNode n = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(ass);
                    if (n != null)
                    {
                        involvedNodes.Add(n);
                    }
                }
            }
            else
            {
                // Nodes are not de-duplicated across connections. For example, connections with
                // edge nodes {N1, N2} and {N2, N3} add N1, N2, N2, N3.
                foreach (Address connAdr in dh.SelectedConnections)
                {
                    // A connection that cannot be found, or has no connection info, is skipped.
                    Connection conn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connAdr);
                    if (conn?.ConnectionInfoFromDataHandler == null)
                    {
                        continue;
                    }
                    foreach (Address nodeAddr in conn.ConnectionInfoFromDataHandler.ConnEdgeNodes)
                    {
                        ConfiguredNode n = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddr);
                        if (n != null)
                        {
                            involvedNodes.Add(n);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Default returns an empty list, so RetrievePortInfo yields an empty dictionary unless a
        /// subclass overrides this.
        /// </summary>
        public virtual List<Port> GetInvolvedPorts(WCFWizardData wizardData)
        {
            return new List<Port>();
        }

        /// <summary>
        /// Maps each non-null involved port to a freshly built node tag. An element that is not a
        /// Protocol gives an empty dictionary.
        /// </summary>
        public override Dictionary<Port, NetworkNodeTag> RetrievePortInfo(IElement protocolElement, bool addInfo = false)
        {
            Dictionary<Port, NetworkNodeTag> retVal = new Dictionary<Port, NetworkNodeTag>();
            Protocol protocol = protocolElement as Protocol;
            if(protocol == null)
                return retVal;

            List<Port> involvedPorts = GetInvolvedPorts(protocol.GetItsWizardData());

            foreach (Port port in involvedPorts)
            {
                if (port != null)
                {
                    // A port listed more than once keeps the tag made for its first occurrence.
                    if (!retVal.ContainsKey(port))
                    {
                        // Back-end ports become card tags with the shared card style. All other
                        // ports become port tags with the shared port style and a new opaque
                        // background brush per tag.
                        if (port.IsBackEndPort())
                        {
                            CardAsNodeTag cardTag = new CardAsNodeTag(this.CardAsNodeStyle, false, NetworkNodeTag.EnumNodeStatus.eNormal)
                            {
                                ItsElement = port
                            };
                            retVal.Add(port, cardTag);
                        }
                        else
                        {
                            PortAsNodeTag portTag = new PortAsNodeTag(BasePortAsNodeStyle, false, NetworkNodeTag.EnumNodeStatus.eNormal)
                            {
                                ItsElement = port,
                                BackgroundColor =  new SolidColorBrush(Color.FromArgb(255,255, 128, 255))
                            };

                            retVal.Add(port, portTag);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Empty default hooks for showing or hiding a protocol on a graph; nothing happens unless
        /// a subclass overrides them.
        /// </summary>
        public virtual void ShowProtocolOnExistingGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {

        }

        public virtual void NoShowProtocolOnExistingGraph(IMyGraphBase graphBaseVm)
        {

        }

        /// <summary>
        /// Chooses its source the same way AddInvolvedNodes does. No selected connections routes to
        /// port-based node marking; otherwise each selected connection is shown or hidden in turn.
        /// </summary>
        protected virtual void ShowProtocolServiceOnExistingGraph(Service service, bool show)
        {
            if (service == null)
            {
                return;
            }

            ServiceWizardData wd = service.GetItsWizardData() as ServiceWizardData;
            if (wd == null)
            {
                return;
            }
            ServiceWizardDataHandler dh = new ServiceWizardDataHandler(wd);
            if (dh.SelectedConnections.Count == 0)
            {
                ShowNoConnectionsServiceOnExistingGraph(service, show);
            }
            else
            {
                foreach (Address connAdr in dh.SelectedConnections)
                {
                    // The lookup may return null, in which case ShowConnectionOnExistingGraph
                    // returns without doing anything.
                    Connection conn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connAdr);
                    ShowConnectionOnExistingGraph(conn, show);
                }
            }
        }


        /// <summary>
        /// Marks or unmarks, once per distinct node address, the nodes of the service's selected
        /// ports in GraphBaseVM's graph. It skips nodes missing from the model, nodes not drawn in
        /// the graph, and nodes whose tag is not a NetworkNodeTag.
        /// </summary>
        protected virtual void ShowNoConnectionsServiceOnExistingGraph(Service service, bool show)
        {
            if (service == null)
            {
                return;
            }

            ServiceWizardData wd = service.GetItsWizardData() as ServiceWizardData;
            if (wd == null)
            {
                return;
            }
                foreach (Address ass in wd.SelectedPorts.Select(p => p.NodeAddress).Distinct())
                {
                    ConfiguredNode n = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(ass);
                    if (n != null)
                    {
                        IModelItem modelItem = null;
                        if (GraphBaseVM.GetElementFromGraph(n, ref modelItem))
                        {
                            NetworkNodeTag nTag = modelItem.Tag as NetworkNodeTag;
                            if (nTag != null)
                            {
                                // No record of earlier calls is kept here; each show or hide is
                                // passed straight to the tag.
                                if (show)
                                {
                                    nTag.AddProtocol();
                                }
                                else
                                {
                                    nTag.RemoveProtocol();
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Marks or unmarks a connection's edge nodes and the links of all its LSPs. A null
        /// connection, or one without connection info, does nothing.
        /// </summary>
        protected virtual void ShowConnectionOnExistingGraph(Connection conn, bool show)
        {
            if (conn?.ConnectionInfoFromDataHandler == null)
            {
                return;
            }

            //Nodes
            foreach (Address nodeAddr in conn.ConnectionInfoFromDataHandler.ConnEdgeNodes)
            {
                ConfiguredNode n = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddr);
                if (n != null)
                {
                    IModelItem modelItem = null;
                    if (GraphBaseVM.GetElementFromGraph(n, ref modelItem))
                    {
                        NetworkNodeTag nTag = modelItem.Tag as NetworkNodeTag;
                        if (nTag != null)
                        {
                            if (show)
                            {
                                nTag.AddProtocol();
                            }
                            else
                            {
                                nTag.RemoveProtocol();
                            }
                        }
                    }
                }
            }

            // Links are taken from every LSP of the connection, so a link shared by two LSPs gets
            // AddProtocol or RemoveProtocol twice.
            foreach (LSPInfo lsp in conn.ConnectionInfoFromDataHandler.LSPs)
            {
                //Links
                foreach (LinkAddress linkAddr in lsp.Links)
                {
                    ConfiguredLink l = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(linkAddr);
                    if (l != null)
                    {
                        IModelItem modelItem = null;
                        // Only links found in the graph with a NetworkLinkTag are changed.
                        if (GraphBaseVM.GetElementFromGraph(l, ref modelItem))
                        {
                            NetworkLinkTag lTag = modelItem.Tag as NetworkLinkTag;
                            if (lTag != null)
                            {
                                if (show)
                                {
                                    lTag.AddProtocol(false, false);
                                }
                                else
                                {
                                    lTag.RemoveProtocol(false, false);
                                }
                            }
                        }
                    }
                }
            }
        } 
        #endregion
    }
}
