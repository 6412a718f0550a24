/*
 * Lists the LSPs of a ring connection, shows their monitoring state, and sends protection commands
 * to a chosen edge node. The base constructor sets WizardDataHandler only when the element is a
 * Connection, and FillLspTable depends on it. Each LSP with two edge nodes gets one row. A
 * non-protection LSP also gets one row for each edge node that appears in a matching monitoring
 * entry. Selecting a row highlights its links or its edge node in the inherited selection graph.
 * ProtectionCommand asks the user to confirm, runs the SetProtectionState wizard step and
 * refreshes the monitoring.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardConnection;
using yWorks.Support;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Diese ViewModel gestattet dem Benutzer Aktione einer BN durchzuführen.
    /// </summary>
    public class ConnectionActionElpsControlVM : ConnectionActionControlVM
    {
        /// <summary>
        /// Die Liste der verfegbaren LSP's im Ring
        /// </summary>
        public ObservableCollection<LspActionRowTag> LspElements { get; private set; }

        /// <summary>
        /// Die Liste der verfegbaren LSP's für weitere Selektion, z.B. Protection Command
        /// </summary>
        public ObservableCollection<LspActionRowTag> LspElementsSelection { get; set; }

        /// <summary>
        /// Die ausgewählte LSP
        /// </summary>
        private LspActionRowTag lspSelected;
        public LspActionRowTag LspSelected
        {
            get
            {
                return lspSelected;

            }
            set
            {
                // Before anything changes, the old row loses its highlight, because
                // ClearLspFollowMe reads lspSelected to know which links or node to remove.
                if (lspSelected != null)
                {
                    lspSelected.RowHighlighted = false;
                    ClearLspFollowMe();
                    // Choosing the selected row again toggles it off. For example, select A and A
                    // is highlighted; select A again and the selection becomes null and nothing is
                    // highlighted.
                    if (lspSelected == value)
                    {
                        LspElementsSelection.Clear();
                        lspSelected = null;
                        return;
                    }
                }
                // Setting null clears the selection, because SetLspFollowMe does nothing when
                // lspSelected is null.
                lspSelected = value;
                if (lspSelected != null)
                {
                    lspSelected.RowHighlighted = true;
                }
                SetLspFollowMe();
                // Every change of selection empties the secondary selection list.
                LspElementsSelection.Clear();
            }
        }





        /// <summary>
        /// Erzeugende Protection Commands in einem ELPS Ring.
        /// </summary>
        public List<string> ProtectionCommandList { get; set; }

        /// <summary>
        /// Anzeige ob eine Verbindung als Ring oder Punkt zu Punkt erstellt wird.
        /// </summary>
        public override bool IsRing { get { return false; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionActionElpsControlVM" /> class.
        /// Füllt die Tabelle der LSP's des Elements.
        /// </summary>
        /// <param name="element">Das Element in welchem eine Verbindung erstellt werden soll.</param>
        public ConnectionActionElpsControlVM(IElement element)
            : base(element)
        {
            // InitTables must run first because FillLspTable adds rows to LspElements. It also
            // keeps both lists non-null when FillLspTable returns early without wizard data.
            InitTables();
            FillLspTable(element);

        }

        protected override void OnDispose()
        {
            try
            {
                // The base OnDispose unregisters the graph handler and disposes the selection
                // graph. Any exception that escapes it is logged here rather than rethrown.
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Initialisiert die Listen der LSP's.
        /// </summary>
        private void InitTables()
        {
            LspElements = new ObservableCollection<LspActionRowTag>();
            LspElementsSelection = new ObservableCollection<LspActionRowTag>();
        }


        /// <summary>
        /// Protection Command
        /// </summary>
        private ICommand protectionCommand;
        public ICommand ProtectionCommand
        {
            get
            {
                if (protectionCommand == null)
                {
                    // The command is created once on first access. FillLspTable passes this same
                    // instance to every row it builds.
                    protectionCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(
                        (param) =>
                        {
                            this.ProtectionCommandExecute(param);
                        });
                }
                return protectionCommand;
            }
        }

        /// <summary>
        /// Ausfach des Protectoin Comands Wait oder Lockout
        /// </summary>
        /// <param name="param"></param>
        private void ProtectionCommandExecute(object param)
        {
            var row = param as LspActionRowTag;
            if (row == null)
            {
                return;
            }
            // A value of -1 means no protection command has been picked. The method resets it to
            // -1 after every run.
            if (row.SelectedProtection == -1)
            {
                return;
            }
            // An index of 0 picks the first edge node and any other value picks the second. This
            // address appears only in the question text.
            Address addr = row.SelectedIndexEdgeNode == 0 ? row.LspInfo.EdgeNodes[0] : row.LspInfo.EdgeNodes[1];
            // ProtectionCommandList is filled in Enum.GetNames order, so SelectedProtection
            // indexes the translated name here. The same index is cast to the enum below, which
            // matches only while the enum values run 0, 1, 2 in that order.
            string qText = string.Format(GuiTranslation.Translate("ConnectionActionElpsControlVMQuestionText", ModuleType.MainApp), this.ProtectionCommandList[row.SelectedProtection], addr);
            if (DXMessageBox.Show(Application.Current.MainWindow, qText, GuiTranslation.Translate("ConnectionActionElpsControlVMQuestion", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                MethodResult res = MethodResult.OK;
                // Source and destination are always EdgeNodes[0] and [1]. The chosen edge node is
                // passed only through SendProtectionCommandToSourceNode.
                this.WizardDataHandler.ProtectionCommand = (BELROBEX.NetworkConfigurator.ServiceWizard.ProtectionCommand) row.SelectedProtection;
                this.WizardDataHandler.ProtectionCommandSourceNode = row.LspInfo.EdgeNodes[0];
                this.WizardDataHandler.ProtectionCommandDestinationNode = row.LspInfo.EdgeNodes[1];
                this.WizardDataHandler.SendProtectionCommandToSourceNode = (row.SelectedIndexEdgeNode == 0);
                this.WizardDataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.SetProtectionState;
                Mouse.OverrideCursor = Cursors.Wait;
                // The wizard step runs synchronously under the wait cursor, and its outcome comes
                // back through res.
                Statics.ItsIModel.WizardStep(WizardDataHandler.WizardData, out res);
                if (!res.Success)
                {
                    // On failure, the translated error texts of all error codes are joined into
                    // one message. The wait cursor is cleared before the error box appears. The
                    // method then returns without refreshing the monitoring.
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, res + GuiTranslation.Translate(res + ""));
                    string result = string.Empty;
                    foreach (var ec in res.ErrorCodes)
                    {
                        result += GuiTranslation.Translate(ec.ErrorText);
                    }
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, result);
                    Mouse.OverrideCursor = null;
                    DXMessageBox.Show(result, GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    row.SelectedProtection = -1;
                    return;
                }
            }
            // This point is reached after a successful step and also after the user cancels, so a
            // cancel also resets the choice and refreshes the monitoring.
            row.SelectedProtection = -1;
            this.Monitoring.RefreshCommand.Execute(null);
            Mouse.OverrideCursor = null;

        }

        /// <summary>
        /// Tabelle der verfügbaren LSP's füllen
        /// </summary>
        private void FillLspTable(IElement element)
        {
            // Without wizard data, which happens when the element is not a Connection, the LSP
            // table stays empty and ProtectionCommandList stays null.
            if (this.WizardDataHandler == null)
            {
                return;
            }
            this.ProtectionCommandList = new List<string>();
            foreach (var value in Enum.GetNames(typeof(BELROBEX.NetworkConfigurator.ServiceWizard.ProtectionCommand)))
            {
                // Each command name is translated with the key "ConnectionAction" plus the enum
                // name.
                string msg = GuiTranslation.Translate("ConnectionAction" + value, ModuleType.Wizard);
                this.ProtectionCommandList.Add(msg);
            }

            MethodResult res = MethodResult.OK;
            var mondata = Statics.IWCF_NC.GetMonitoringProperties(element.ElementAddress, Statics.UserCookie, out res) as ConnectionMonitoringData;
            var monitoring = new ConnectionMonitoringDataHandler(mondata);

            foreach (var lspInfo in this.WizardDataHandler.XTRANConnectionInfo.LSPs)
            {
                // Rows and protection commands index EdgeNodes[0] and [1], so an LSP without
                // exactly two edge nodes gets no row.
                if (lspInfo.EdgeNodes.Count != 2)
                {
                    continue;
                }
                // The LSP row has a null EdgeNode. That marks it as a whole-LSP row, and selecting
                // it highlights all of its links.
                LspActionRowTag rowLsp =
                    new LspActionRowTag(lspInfo.GetName(), lspInfo,
                                  ProtectionCommand);

                ConfiguredNode node1 = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(lspInfo.EdgeNodes[0]);
                ConfiguredNode node2 = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(lspInfo.EdgeNodes[1]);

                foreach (ConnectionMonitoringDataElps elps in monitoring.ElpsList)
                {
                    // A monitoring entry belongs to this LSP when its name equals LSPNAME_FORMAT
                    // filled with both edge node names. Each matching entry adds its Status to the
                    // LSP row.
                    if (elps.Name == string.Format(DEFINES.LSPNAME_FORMAT, node1.GetElementName(), node2.GetElementName()))
                    {
                        IPropertyGui stateGui = this.Monitoring.GetIntProperty(elps.Status);
                        rowLsp.AddStatus(stateGui);
                        // Only non-protection LSPs get extra per-edge-node rows, and these show
                        // CurrentState instead of Status.
                        if (!lspInfo.IsProtection)
                        {
                            if (elps.EdgeNode == node1.ElementAddress.ToString())
                            {
                                LspActionRowTag rowEdge =
                                    new LspActionRowTag(lspInfo.GetName(), lspInfo,
                                                  ProtectionCommand) { EdgeNode = node1 };
                                IPropertyGui state = this.Monitoring.GetIntProperty(elps.CurrentState);
                                rowEdge.AddStatus(state);
                                // Edge rows are added before their LSP row. For example, matching
                                // entries for node1 and node2 produce the order edge node1, edge
                                // node2, then the LSP.
                                LspElements.Add(rowEdge);
                            }
                            if (elps.EdgeNode == node2.ElementAddress.ToString())
                            {
                                LspActionRowTag rowEdge =
                                    new LspActionRowTag(lspInfo.GetName(), lspInfo,
                                                  ProtectionCommand) { EdgeNode = node2 };
                                IPropertyGui state = this.Monitoring.GetIntProperty(elps.CurrentState);
                                rowEdge.AddStatus(state);
                                LspElements.Add(rowEdge);
                            }
                        }
                    }

                }
                // The LSP row is added even when no monitoring entry matched, in which case it has
                // no status.
                this.LspElements.Add(rowLsp);
            }
        }

        /// <summary>
        /// Alle selekierten Elemente in die Highlight Liste eintragen (rot)
        /// </summary>
        private void SetLspFollowMe()
        {
            // A whole-LSP row highlights each of its links after resolving them in the model. An
            // edge row highlights only its edge node.
            if (this.lspSelected != null)
            {
                if (lspSelected.EdgeNode == null)
                {
                    foreach (var link in lspSelected.LspInfo.Links)
                    {
                        var l = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredLink>(link);
                        MyGraphSelection.AddHiglight(l);
                    }
                }
                else
                {
                    MyGraphSelection.AddHiglight(lspSelected.EdgeNode);
                }
            }

        }

        /// <summary>
        /// Alle ausgewählten Knoten dem roten Hightlight entziehen.
        /// </summary>
        private void ClearLspFollowMe()
        {
            // This mirrors SetLspFollowMe and removes exactly what that method added for the
            // current lspSelected.
            if (this.lspSelected != null)
            {
                if (lspSelected.EdgeNode == null)
                {
                    foreach (var link in lspSelected.LspInfo.Links)
                    {
                        var l = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredLink>(link);
                        MyGraphSelection.RemoveHiglight(l);
                    }
                }
                else
                {
                    MyGraphSelection.RemoveHiglight(lspSelected.EdgeNode);
                }
            }

        }

     
    }
}
