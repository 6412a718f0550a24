/*
 * Builds and drives the MSTP protocol list. UpdateProtocols turns the incoming protocol rows into
 * a list that mixes region rows, which have no element, with protocol rows whose ParentId holds
 * their region name. Selecting a region row enables the region commands, which collect that
 * region's protocol rows by matching ParentId against the selected row's Id and open the
 * GuiRegionWizard to modify or delete it. The properties, monitoring and graph views are all
 * obtained from that wizard's GuiRegionInfo and fed by the first protocol row found in the
 * selected region. Every selection change is also forwarded to SelectedProtocolRowTagCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.MSTP.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    public class MstpCustomProtocolControlVM : LoadableBaseControl, ICustomProtocolControl
    {
        /// <summary>
        /// Holds both region rows (ItsElement null) and protocol rows. UpdateProtocols replaces it
        /// as a whole.
        /// </summary>
        private ObservableCollection<ProtocolRowTag> protocols = new ObservableCollection<ProtocolRowTag>();
        public ObservableCollection<ProtocolRowTag> Protocols
        {
            get => protocols;
            set
            {
                protocols = value;
                OnPropertyChanged("Protocols");
            }
        }

        private ProtocolRowTag selectedRowTag;
        public ProtocolRowTag SelectedRowTag
        {
            get => selectedRowTag;
            set
            {
                // Assigning the same row again returns early, so neither the notification nor the
                // host command fires twice.
                if (selectedRowTag == value)
                {
                    return;
                }
                selectedRowTag = value;
                OnPropertyChanged("SelectedRowTag");

                // Forwards the new selection, including null, to the host command when one is set.
                SelectedProtocolRowTagCommand?.Execute(selectedRowTag);
            }
        }

        private ICommand modifyRegionCommand;
        public ICommand ModifyRegionCommand =>
            modifyRegionCommand ?? (modifyRegionCommand = new RelayCommand(ModifyRegion, () => CanModifyRegion));

        /// <summary>
        /// Only region rows qualify, because UpdateProtocols creates them without an element.
        /// </summary>
        private bool CanModifyRegion => SelectedRowTag != null && SelectedRowTag.ItsElement == null;

        /// <summary>
        /// Scans every protocol row, so `region` ends up as the last row in list order whose
        /// ParentId matches the selected Id. The wizard is then opened in modify mode with its
        /// existing data kept.
        /// </summary>
        private void ModifyRegion()
        {
            ProtocolRowTag region = null;
            foreach (ProtocolRowTag tag in Protocols)
            {
                if (tag.ItsElement != null)
                {
                    if (tag.ParentId.Equals(SelectedRowTag?.Id))
                    {
                        region = tag;
                    }
                }
            }

            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiRegionWizard");
            if (wizard != null)
            {
                wizard.ModifyAction = true;
                // Stays null when the selected region has no protocol rows, so the wizard gets no
                // address.
                wizard.ElementAddress = region?.ItsElement.ElementAddress;
                wizard.ClearData = false;

                //Now open the window
                WizardDialogViewModel vm = new WizardDialogViewModel(wizard, Statics.Icon);
                vm.WizardTitle = $"{GuiTranslation.Translate("RegionWizard", ModuleType.Wizard)}";
                vm.ShowWindow(Statics.MainWindow);
            }
            else
            {
                // Reached when no wizard named GuiRegionWizard is registered; the command then
                // only logs.
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "WizardControlViewModel: RegionWizard Not Found");
            }
        }

        private ICommand deleteRegionCommand;
        public ICommand DeleteRegionCommand =>
            deleteRegionCommand ?? (deleteRegionCommand = new RelayCommand(DeleteRegion, () => CanDeleteRegion));

        private bool CanDeleteRegion => SelectedRowTag != null && SelectedRowTag.ItsElement == null;

        /// <summary>
        /// Returns silently when nothing is selected or the region has no protocol rows. Otherwise
        /// it addresses the wizard at the last member in ElementExtraInfo order.
        /// </summary>
        private void DeleteRegion()
        {
            if(SelectedRowTag == null)
            {
                return;
            }

            var protocolsInRegion = GetProtocolsInRegion();
            if (protocolsInRegion.Count == 0)
            {
                return;
            }

            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiRegionWizard");
            if (wizard != null)
            {
                wizard.ModifyAction = true;
                // Null sorts before any string, so when the other members carry no extra info the
                // IST row comes last. For example, rows A (null) and B ("IST") sort as A, B, and
                // B's address is used.
                wizard.ElementAddress = protocolsInRegion.Last().ItsElement.ElementAddress;
                wizard.ClearData = false;

                // The title is formatted with the selected region's Id.
                string windowTitle = string.Format(GuiTranslation.Translate("DeleteRegionTitle", ModuleType.MainApp), SelectedRowTag.Id);
                ShowDeleteWindow(wizard, windowTitle);
            }
        }

        /// <summary>
        /// Returns the protocol rows of the selected region, ordered by ElementExtraInfo. The
        /// region rows themselves are excluded by the element check.
        /// </summary>
        private List<ProtocolRowTag> GetProtocolsInRegion()
        {
            var region = SelectedRowTag?.Id;
            return Protocols.Where(p => p.ItsElement != null && p.ParentId.Equals(region)).OrderBy(p => p.ElementExtraInfo).ToList();
        }

        /// <summary>
        /// BW DeleteElement
        /// </summary>
        /// <param name="element">element selected</param>
        protected override void BWDeleteElement(IElement element, LoadControlViewModel loadControlVM)
        {
            // The element only decides whether this branch runs. The addresses deleted are those
            // of every protocol row in the currently selected region. The load control's
            // BwGetNodesDoneEvent is attached before the worker starts, so it receives the
            // completion.
            if (element is Protocol)
            {
                BWDeleteProtocols bw = new BWDeleteProtocols(GetProtocolsInRegion().Select(p => p.ItsElement.ElementAddress).ToList(), Statics.UserCookie);

                //Create event handler to handle what to do when bw is finished:
                bw.BwDoneEvent += loadControlVM.BwGetNodesDoneEvent;

                //Run bw at seperate thread
                bw.RunWorkerAsync();
            }
        }

        private ProtocolListMode mode;

        /// <summary>
        /// The create, modify and delete commands can be set from outside, and each setter raises
        /// PropertyChanged so that bindings pick up the new command.
        /// </summary>
        public ICommand CreateCommand
        {
            get => createCommand;
            set
            {
                createCommand = value;
                OnPropertyChanged("CreateCommand");
            }

        }

        public ICommand ModifyCommand
        {
            get => modifyCommand;
            set
            {
                modifyCommand = value;
                OnPropertyChanged("ModifyCommand");
            }
        }

        public ICommand DeleteCommand {
            get => deleteCommand;

            set
            {
                deleteCommand = value;
                OnPropertyChanged("DeleteCommand");
            }
        }

        public ICommand ShowTypeGraphCommand { get ; set; }

        public ProtocolListMode Mode
        {
            get => mode;
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
            }
        }

        public ICommand SelectedProtocolRowTagCommand { get; set; }

        /// <summary>
        /// Marker written to ElementExtraInfo for CIST protocols. It is read by UpdateElement and
        /// affects the sort order used when deleting.
        /// </summary>
        private const string ExtraInfoIst = "IST";
        /// <summary>
        /// Rows whose element is not a Protocol, or whose data handler is not an MstpDataHandler,
        /// are dropped. A region row is inserted the first time each region name appears. For
        /// example, P1 (R1, CIST), P2 (R2) and P3 (R1) produce R1, P1(IST), R2, P2, P3.
        /// </summary>
        public void UpdateProtocols(IList<ProtocolRowTag> protocolRowTags)
        {
            var listRegion = new List<ProtocolRowTag>();
            var listRegionName = new List<string>();
            foreach (ProtocolRowTag ptag in protocolRowTags)
            {
                var protocol = ptag.ItsElement as Protocol;
                if (protocol != null)
                {
                    // For MSTP protocols this returns the cached handler, one built from the
                    // stored wizard data, or a new empty handler.
                    var dataHandler = protocol.GetDatahandler() as MstpDataHandler;
                    if (dataHandler != null)
                    {
                        //get region
                        if (!listRegionName.Contains(dataHandler.RegionName))
                        {
                            ProtocolRowTag rowTag = new ProtocolRowTag(dataHandler.RegionName)
                            {
                                ElementDisplayName = dataHandler.RegionName
                            };

                            listRegionName.Add(dataHandler.RegionName);
                            listRegion.Add(rowTag);
                        }

                        //get CIST
                        if (!listRegion.Contains(ptag))
                        {
                            ptag.ParentId = dataHandler.RegionName;
                            if (dataHandler.CIST)
                            {
                                ptag.ElementExtraInfo = ExtraInfoIst;
                            }
                            listRegion.Add(ptag);
                        }
                    }
                }
            }
            // Assigned through the property so the view is notified of the new collection.
            Protocols = new ObservableCollection<ProtocolRowTag>(listRegion);
        }
        
        private ICommand createCommand;
        private ICommand modifyCommand;
        private ICommand deleteCommand;

        /// <summary>
        /// Uses the first protocol row in the selected region, in list order. Returns null when
        /// there is no such row, no region wizard, or no GuiRegionInfo.
        /// </summary>
        public BaseControl GetPropertiesControl()
        {
            Protocol protocol = null;
            foreach (ProtocolRowTag ptag in Protocols)
            {
                if (ptag.ItsElement != null)
                {
                    if (ptag.ParentId.Equals(SelectedRowTag?.Id))
                    {
                        protocol = ptag.ItsElement as Protocol;
                        break;
                    }
                }
            }
            
            if(protocol == null)
            {
                return null;
            }
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiRegionWizard");
            if (wizard == null)
            {
                return null;
            }
            return (wizard.GetWizardInfo() as GuiRegionInfo)?.GetPropertiesControl(protocol.GetItsWizardData());
        }

        /// <summary>
        /// Uses the same lookup as GetPropertiesControl, then fetches live monitoring properties
        /// for the protocol's address. Returns null if any step yields nothing.
        /// </summary>
        public IElementMonitor GetMonitoringControl()
        {
            Protocol protocol = null;
            foreach (ProtocolRowTag ptag in Protocols)
            {
                if (ptag.ItsElement != null)
                {
                    if (ptag.ParentId.Equals(SelectedRowTag?.Id))
                    {
                        protocol = ptag.ItsElement as Protocol;
                        break;
                    }
                }
            }

            if (protocol == null)
            {
                return null;
            }
            
            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiRegionWizard");
            if (wizard == null)
            {
                return null;
            }

            var data = Statics.IWCF_NC.GetMonitoringProperties(protocol.ElementAddress, Statics.UserCookie, out MethodResult mr);
            if (data == null)
            {
                return null;
            }

            return (wizard.GetWizardInfo() as GuiRegionInfo)?.GetMonitoringControl(data, protocol);
        }

        public void RemoveGraphEvents()
        {
        }

        /// <summary>
        /// Fills the graph from the first protocol row of the selected region. It does nothing when
        /// that row or the region wizard is missing.
        /// </summary>
        public void RetrieveGraph(IMyGraphBase graphBase)
        {
            Protocol protocol = null;
            foreach (ProtocolRowTag ptag in Protocols)
            {
                if (ptag.ItsElement != null)
                {
                    if (ptag.ParentId.Equals(SelectedRowTag?.Id))
                    {
                        protocol = ptag.ItsElement as Protocol;
                        break;
                    }
                }
            }

            if (protocol == null)
            {
                return;
            }

            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiRegionWizard");
            if (wizard == null)
            {
                return;
            }
            (wizard.GetWizardInfo() as GuiRegionInfo)?.RetrieveGraph(graphBase, protocol.GetItsWizardData());
        }

        /// <summary>
        /// Writes the field directly rather than through the setter, so the view is told about the
        /// cleared selection but SelectedProtocolRowTagCommand is not run.
        /// </summary>
        public void ResetProtocolSelection()
        {
            selectedRowTag = null;
            OnPropertyChanged("SelectedRowTag");
        }

        public Protocol SelectedProtocol { get; set; }

        /// <summary>
        /// SingleOrDefault throws if more than one row wraps the same protocol. Only rows marked
        /// IST are checked, and only for a change of region name, compared ignoring case.
        /// </summary>
        public void UpdateElement(Protocol protocol)
        {
            var rowTag = Protocols.SingleOrDefault(p => p.Protocol == protocol);
            if (rowTag != null)
            {
                if (rowTag.ElementExtraInfo.Equals(ExtraInfoIst))
                {
                    if (protocol.GetDatahandler() is MstpDataHandler dataHandler)
                    {
                        if (!dataHandler.RegionName.EqualsIgnoreCase(rowTag.ParentId))
                        {
                            // Region rows in the current list have no element, so they are dropped
                            // and rebuilt. Protocol rows are re-parented under their current
                            // region names; an IST row moved from R1 to R3, for example, gets a
                            // new R3 region row.
                            UpdateProtocols(new List<ProtocolRowTag>(Protocols));
                        }
                    }
                }
            }
        }
    }
}
