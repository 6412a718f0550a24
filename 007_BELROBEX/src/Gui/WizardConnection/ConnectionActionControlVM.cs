using BELROBEX.NetworkConfigurator;
using System;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardConnection;
using yWorks.Support;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Diese ViewModel gestattet dem Benutzer Aktione einer BN durchzuführen.
    /// </summary>
    public abstract class ConnectionActionControlVM : BaseControl
    {
        #region Aktuell ausgewähltes Element und Umgebung

        /// <summary>
        /// Liefert das aktuelle Element der ViewModel entweder als BaseNode oder als BaseLink
        /// </summary>
        public IElement ItsElement { get; private set; }

        /// <summary>
        /// Liefert die WizardDataHandle mit der Connection
        /// </summary>
        public ConnectionWizardDataHandler WizardDataHandler { get; private set; }

        #endregion
        /// <summary>
        /// Hier werden der Monitoring Status angezeigt
        /// </summary>
        public ActionMonitoringControlVM Monitoring { get; private set; }

        /// <summary>
        /// Die nächste View bie dem Wizard, hier werdenn die Actions selektiert.
        /// </summary>
        public IMyGraphBase MyGraphBase { get { return this.MyGraphSelection; } }

        /// <summary>
        /// Die nächste View bie dem Wizard, hier werdenn die Actions selektiert.
        /// </summary>
        public IMyGraphBase MyGraphSelection { get; private set; }

        /// <summary>
        /// Liefert die Sicht auf den Graph, welcher in der Action ViewMethod angezeigt wird.
        /// </summary>
        public IGraph ItsLspSelectionGraphVM { get { return this.MyGraphSelection.ItsGraphVM; } }

        /// <summary>
        /// Liefert gesetztes oder setzt Voreinstellungen des Connection - Prameters
        /// </summary>
        public GuiConnectionInfo ItsConnectionInfo { get; set; }

        /// <summary>
        /// Anzeige ob eine Verbindung als Ring oder Punkt zu Punkt erstellt wird.
        /// </summary>
        public abstract bool IsRing { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionActionControlVM" /> class.
        /// Ist das Element eine Connection, werden deren Wizard Daten übernommen.
        /// </summary>
        /// <param name="element">Das Element in welchem eine Verbindung erstellt werden soll.</param>
        public ConnectionActionControlVM(IElement element)
        {
            // The element is kept before anything else so that the graph init handler and the
            // derived constructor can read it.
            ItsElement = element;

            var connection = ItsElement as Connection;
            if (connection != null)
            {
                // WizardDataHandler is only set when the element is a Connection; for any other
                // element it stays null, and derived classes must check for that before using it.
                WizardDataHandler = new ConnectionWizardDataHandler( connection.GetItsWizardData() as ConnectionWizardData);
            }

            // The graph is created before ConfigureInteraction runs because that method reads
            // ItsLspSelectionGraphVM, which goes through MyGraphSelection.
            MyGraphSelection = new GraphDefaultLayerVM(false);
            // The handler is attached here and detached again in OnDispose, so each VM subscribes
            // exactly once.
            MyGraphSelection.InitGraphModelDone += this.SelectionGraph_InitGraphModelDone;
            ItsConnectionInfo = new GuiConnectionInfo();

            Monitoring = new ActionMonitoringControlVM();
            // Highlight decorators are installed in the constructor, before any row selection can
            // ask the graph to highlight links or nodes.
            ConfigureInteraction();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                // The handler is detached before Dispose so the disposed graph cannot call back
                // into this VM.
                this.MyGraphSelection.InitGraphModelDone -= this.SelectionGraph_InitGraphModelDone;
                this.MyGraphSelection.Dispose();
            }
            catch (Exception ex)
            {
                // Dispose failures are only logged, so closing the wizard page is never stopped by
                // a graph error.
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #region Events der graphischen Bedienung

        /// <summary>
        /// Handles the InitGraphModelDone event of the SelectionGraph control.
        /// Dieser ist für die LSP Seite.
        /// Im Selection Graph kann in Abhängigkeit von set SelectedChecked ungewählte Knoten & Verbindungen "grau" angezeigt werden.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void SelectionGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                var connection = ItsElement as GUIModel.Connection;
                if (connection != null)
                {
                    // The graph data is only loaded for a Connection element; for any other
                    // element the selection graph stays as created.
                    ItsConnectionInfo.RetrieveGraph(MyGraphBase, connection.GetItsWizardData());
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and logged rather than rethrown, so a failed graph
                // load does not break the event source.
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        #endregion

        #region Hilfsmethoden

        /// <summary>
        /// Konfiguriert die Hervorhebung von Knoten und Kanten im Auswahlgraph.
        /// </summary>
        private void ConfigureInteraction()
        {
            var ygf = ItsLspSelectionGraphVM.GetDecorator();
            // Highlighted nodes and edges are drawn with the FollowMe style, which is how the
            // selected path is marked in the graph.
            ygf.NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            ygf.EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink((MyBrushes.FollowMeBrush())));
        }

        #endregion
    }
}
