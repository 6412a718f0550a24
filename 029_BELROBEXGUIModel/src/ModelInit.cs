/*
 * Drives the staged loading of the GUI model: each LoadModel method starts one phase, mostly by
 * running background workers whose done events chain further requests, and a finished phase raises
 * LoadPhaseDone with its EnumLoad value through OnLoadPhaseDone. Phase events are suppressed once
 * ModelLoaded is set. The configured phase first fetches which nodes belong to which element
 * manager into nodesPerEm, then fetches the configured tree and asks each element manager for the
 * children of its nodes. The measured phase chains links, entry points and the measured tree, then
 * subscribes to changes of all nodes. The constructor makes the instance reachable through
 * Statics.ItsModelInit.
 */
using System.Reflection;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    using Common.Model;
    using BELROBEX.GuiRD;
    using BELROBEX.IWCF;
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// GUI Model initializing.
    /// </summary>
    public class ModelInit : IModelInit
    {
        public bool ModelLoaded
        {
            get { return modelInitialized; }
            // Statics.OnModelLoaded runs on every assignment, including setting false or setting
            // the same value again.
            set { modelInitialized = value; Statics.OnModelLoaded(); }
        }
        private bool modelInitialized;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ModelInit()
        {
            // A later instance replaces this one as the shared reference.
            Statics.ItsModelInit = this;
        }

        /// <summary>
        /// Load phase event class.
        /// </summary>
        public class LoadPhaseEventArgs : EventArgs
        {
            /// <summary>
            /// Loading phase enumeration.
            /// </summary>
            public readonly EnumLoad LoadPhase;
            /// <summary>
            /// Class constructor.
            /// </summary>
            /// <param name="phase">Loading phase enumeration type.</param>
            public LoadPhaseEventArgs(EnumLoad phase)
            {
                LoadPhase = phase;
            }
        }
        /// <summary>
        /// Load event handler .
        /// </summary>
        public event EventHandler LoadPhaseDone;

        /// <summary>
        /// Method for event notifications.
        /// </summary>
        /// <param name="loadPhase">Loading phase enumeration type.</param>
        public virtual void OnLoadPhaseDone(EnumLoad loadPhase)
        {
            // Once ModelLoaded is true, phase completions raise no event, so worker callbacks
            // arriving afterwards do not signal listeners again.
            if (!ModelLoaded)
            {
                // With no subscribers the completion is silently dropped.
                if (LoadPhaseDone != null)
                    LoadPhaseDone(this, new LoadPhaseEventArgs(loadPhase));
            }
        }

        /// <summary>
        /// GUI model loading enumeration type.
        /// </summary>
        public enum EnumLoad
        {
            /// <summary>
            /// Configured model loading is finished.
            /// </summary>
            LoadConfiguredModelFinished,

            /// <summary>
            /// Measured model loading is finished.
            /// </summary>
            LoadMeasuredModelFinished,

            /// <summary>
            /// Connections data loading is finished.
            /// </summary>
            LoadConnectionsFinished,

            /// <summary>
            /// Services data loading is finished.
            /// </summary>
            LoadServicesFinished,

            /// <summary>
            /// Measurement data loading is finished.
            /// </summary>
            LoadMeasurementsFinished,

            /// <summary>
            /// Groups data loading is finished.
            /// </summary>
            LoadGroupsFinished,

            /// <summary>
            /// Wcf data loading is finished.
            /// </summary>
            WcfdataFinished,

            /// <summary>
            /// Wizard data loading is finished.
            /// </summary>
            WizardDataFinished,

            /// <summary>
            /// Protocols data loading is finished.
            /// </summary>
            LoadProtocolsFinished
        }

        /// <summary>
        /// Load phase event method.
        /// </summary>
        /// <param name="phase">Loading phase enumeration type.</param>
        public void LoadModelPhaseEvent(EnumLoad phase)
        {
            // Lets code outside this class report a phase; the same ModelLoaded gate applies.
            OnLoadPhaseDone(phase);
        }

        /// <summary>
        /// Loads phase GetWCFInfo method.
        /// </summary>
        public void LoadModelWCFdata()
        {
            // Runs synchronously in this order, and WcfdataFinished is raised as soon as the three
            // calls return.
            Statics.ItsIModel.CheckLoadBusy();
            Statics.ItsIModel.GetWCFInfo();
            Statics.ItsIModel.SetPropertyReadDirtyTime();
            OnLoadPhaseDone(EnumLoad.WcfdataFinished);
        }

        /// <summary>
        /// Loads phase LoadGuiWizardData method.
        /// </summary>
        public void LoadModelWizarddata()
        {
            // Every type registered for the wizard destination is created by reflection; only
            // types with a public constructor taking a Model are used, and that constructor
            // receives Statics.ItsIModel.
            var wizardlist = new RegisteredTypeCollection(TypeDestination.GuiWizard);
            foreach (var wizardtype in wizardlist.GetAllKnownTypeNames())
            {
                Type wiz = wizardlist.GetType(wizardtype);
                ConstructorInfo m = wiz.GetConstructor(new[] { typeof(Model) });
                if (m != null)
                {
                    var obj = m.Invoke(new object[] { Statics.ItsIModel });
                    // Objects that are not a GuiWizard are dropped without being registered or
                    // logged.
                    GuiWizard wizard = obj as GuiWizard;
                    if (wizard != null)
                    {
                        Statics.ItsIModel.GuiWizardFactory.RegisterWizard(wizard);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                            "LoadModelWizarddata: wizardtype {0}, {1}", wizardtype, wizard.WizardName);
                    }
                }
            }
            // Assurance types, and the inventory types below, need a public parameterless
            // constructor; types without one are skipped.
            var assurancelist = new RegisteredTypeCollection(TypeDestination.GuiAssurance);
            foreach (var assurancetype in assurancelist.GetAllKnownTypeNames())
            {
                ConstructorInfo m = assurancelist.GetType(assurancetype).GetConstructor(Type.EmptyTypes);
                if (m != null)
                {
                    var obj = m.Invoke(new object[] { });
                    GuiAssurance assurance = obj as GuiAssurance;
                    if (assurance != null)
                    {
                        Statics.ItsIModel.GuiAssuranceFactory.RegisterAssurance(assurance);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                            "LoadModelAssurrance: assurancetype {0}, {1}", assurancetype, assurance.AssuranceNmType);
                    }
                }
            }

            var inventorylist = new RegisteredTypeCollection(TypeDestination.GuiInventory);
            foreach (var inventoryReportType in inventorylist.GetAllKnownTypeNames())
            {
                ConstructorInfo m = inventorylist.GetType(inventoryReportType).GetConstructor(Type.EmptyTypes);
                if (m != null)
                {
                    var obj = m.Invoke(new object[] { });
                    GuiInventory inventory = obj as GuiInventory;
                    if (inventory != null)
                    {
                        Statics.ItsIModel.GuiInventoryFactory.RegisterInventory(inventory);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                            "LoadModelInventory: inventoryReportType {0}, {1}", inventoryReportType, inventory.InventoryType);
                    }
                }
            }
            // Raised after all three registries are processed, even when none of them produced an
            // object.
            OnLoadPhaseDone(EnumLoad.WizardDataFinished);
        }

        /// <summary>
        /// Loads phase LoadGuiConfiguredModel  method.
        /// </summary>
        public void LoadModelConfiguredModel()
        {
            MethodResult result = MethodResult.OK;


            // The links worker gets no done handler, so the configured phase does not wait for it;
            // completion comes only through the node-assignment chain.
            var bwNcGetAllConfiguredLink = new BWNCGetAllConfiguredLinks(Statics.UserCookie);
            bwNcGetAllConfiguredLink.RunWorkerAsync();

            var bwEpi = new BWGetElementManagerNodeAssignment(Statics.UserCookie);
            // The handler is attached before the worker starts, so its completion cannot be
            // missed.
            bwEpi.BwDoneEvent += BwGetElementManagerNodeAssignment_BwDoneEvent;
            bwEpi.RunWorkerAsync();
        }

        /// <summary>
        /// First step of the configured chain. On failure, or when the event args are of another
        /// type, the phase still finishes so listeners are not left waiting, but no tree is loaded
        /// and nodesPerEm keeps its previous content.
        /// </summary>
        private void BwGetElementManagerNodeAssignment_BwDoneEvent(object sender, EventArgs e)
        {
            var neArgs = e as GetElementManagerNodeAssignmentEventArgs;

            if (neArgs != null)
            {
                if (neArgs.Result.Success)
                {
                    // Stored for BwGetConfiguredNetworkElement_BwDoneEvent, which runs later and
                    // needs the assignment per element manager.
                    nodesPerEm = neArgs.NodesPerEm;
                    // Requests the configured tree starting at the configured root address.
                    var bwG = new BWGetNetworkElement(Statics.ItsIModel.ConfiguredRoot.GetElementAddress(), Selection.Configured, Statics.UserCookie);
                    bwG.BwDoneEvent += BwGetConfiguredNetworkElement_BwDoneEvent;
                    bwG.RunWorkerAsync();
                }
                else
                {
                    OnLoadPhaseDone(EnumLoad.LoadConfiguredModelFinished);
                }
            }
            else
            {
                OnLoadPhaseDone(EnumLoad.LoadConfiguredModelFinished);
            }
        }

        private void BwGetConfiguredNetworkElement_BwDoneEvent(object sender, EventArgs e)
        {
            MethodResult result = MethodResult.OK;

            var neArgs = e as GetNetworkElementEventArgs;
            if (neArgs != null)
                if (neArgs.Result.Success)
                    if (neArgs.NetworkElementData != null)
                    {
                        // The top-level tree is built under ConfiguredRoot first, so the
                        // ConfiguredNode lookups below can find each node by its address.
                        Statics.ItsIModel.GuiNetworkElementFactory.CreateChildren(neArgs.NetworkElementData, Statics.ItsIModel.ConfiguredRoot, ref result);

                        foreach (KeyValuePair<int, List<Address>> addressesOfEm in nodesPerEm)
                        {
                            // For an entry such as key 3 with addresses A and B, element manager 3
                            // is asked for the data of A and B; each returned entry is matched to
                            // the existing ConfiguredNode with the same address, and its children
                            // are created under that node.
                            List<NetworkElementData> nodes = Statics.ItsIModel.GetElementManagerWCF(addressesOfEm.Key).GetChildren(addressesOfEm.Value, new Cookie(), out result);
                            foreach (NetworkElementData element in nodes)
                            {
                                INetworkElement parentElement = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(element.ElementAddress);

                                Statics.ItsIModel.GuiNetworkElementFactory.CreateChildren(element, parentElement, true, ref result);
                            }
                        }
                    }
            // Raised whether or not the tree request succeeded.
            OnLoadPhaseDone(EnumLoad.LoadConfiguredModelFinished);
        }




        /// <summary>
        /// Loads phase GetMeasuredModel  method.
        /// </summary>
        public void LoadModelMeasuredModel()
        {
            // links
            var bwimGetAllMeasuredLink = new BWIMGetAllMeasuredLinks(Statics.UserCookie);
            // The handler is attached before the worker starts.
            bwimGetAllMeasuredLink.BwDoneEvent += BwimGetAllMeasuredLinks_BwDoneEvent;
            bwimGetAllMeasuredLink.RunWorkerAsync();
        }

        /// <summary>
        /// Chain of the measured phase: links, then entry points, then the measured tree. On
        /// failure here the chain stops after logging, and LoadMeasuredModelFinished is not raised.
        /// </summary>
        private void BwimGetAllMeasuredLinks_BwDoneEvent(object sender, EventArgs e)
        {
            var result = MethodResult.OK;

            var re = e as BWResultEventArgs;
            if (re != null && re.Result.Success)
            {
                var bwimGetAllEntryPoints = new BWIMGetAllEntryPoints(Statics.UserCookie);
                bwimGetAllEntryPoints.BwDoneEvent += BwIMGetAllEntryPoints_BwDoneEvent;
                bwimGetAllEntryPoints.RunWorkerAsync();
            }
            else
            {
                if (re != null)
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadGuiMeasuredModelLinks error: " + re.Result);
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadGuiMeasuredModelLinks error");
                }
            }
        }

        /// <summary>
        /// Second step; a failure again ends the chain with only a log entry.
        /// </summary>
        private void BwIMGetAllEntryPoints_BwDoneEvent(object sender, EventArgs e)
        {
            var result = MethodResult.OK;
            var re = e as BWResultEventArgs;
            if (re != null && re.Result.Success)
            {
                // Selection.Measured is used here, while the configured tree uses Selection.Configured.
                var bwG = new BWGetNetworkElement(Statics.ItsIModel.MeasuredRoot.GetElementAddress(), Selection.Measured, Statics.UserCookie);
                bwG.BwDoneEvent += BwGetMeasuredNetworkElement_BwDoneEvent;
                bwG.RunWorkerAsync();
            }
            else
            {
                if (re != null)
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadGuiMeasuredModelEntryPoints error: " + re.Result);
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadGuiMeasuredModelEntryPoints error");
                }
            }
        }

        private void BwGetMeasuredNetworkElement_BwDoneEvent(object sender, EventArgs e)
        {
            var result = MethodResult.OK;

            var neArgs = e as GetNetworkElementEventArgs;
            if (neArgs != null && neArgs.Result.Success)
                if (neArgs.NetworkElementData != null)
                {
                    // An empty child list skips tree creation, but the subscription and the
                    // phase-finished event below still run.
                    if (neArgs.NetworkElementData.Children.Count > 0)
                    {
                        Statics.ItsIModel.GuiNetworkElementFactory.CreateChildren(neArgs.NetworkElementData, Statics.ItsIModel.MeasuredRoot, ref result);
                        foreach (NetworkElementData tmp in neArgs.NetworkElementData.Children)
                        {
                            // Each top-level child is looked up after creation only to log, at
                            // debug level, those that could not be found; the node is not used
                            // further.
                            MeasuredNode node = Statics.ItsIModel.ModelGetMeasuredElement<MeasuredNode>(tmp.ElementAddress);
                            if (node == null)
                            {
                                Logging.Write(KnownTracer.GUI, TracingLevel.Debug,
                                    "BwGetMeasuredNetworkElement_BwDoneEvent: DCN Node not found {0}",
                                    tmp.ElementAddress);
                            }

                        }

                    }
                }


            // Subscribe for all Measured nodes
            Statics.ItsIModel.IWCF_IM.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, true,
                                                Statics.UserCookie, out result);

            // Reached after any outcome of the tree request, once the subscription to all nodes
            // has been attempted.
            OnLoadPhaseDone(EnumLoad.LoadMeasuredModelFinished);
        }

        /// <summary>
        /// Loads Connections phase GetGuiConnections  method.
        /// </summary>
        public void LoadModelConnections()
        {
            // Cleared before fetching so a reload does not keep entries from an earlier load.
            Statics.ItsIModel.Connections.Clear();

            var bwGetAllConnections = new BWGetAllConnections(Statics.UserCookie);
            bwGetAllConnections.RunWorkerAsync();

            // LoadConnectionsFinished is raised when the worker signals GetAllConnectionsDone; no
            // result is inspected.
            bwGetAllConnections.GetAllConnectionsDone += BwGetAllConnectionsGetAllConnectionsDone;
        }

        private void BwGetAllConnectionsGetAllConnectionsDone(object sender, EventArgs e)
        {
            OnLoadPhaseDone(EnumLoad.LoadConnectionsFinished);
        }

        /// <summary>
        /// Loads Services phase GetGuiServices  method.
        /// </summary>
        public void LoadModelServices()
        {
            var bwGetAllServices = new BWGetAllServices(Statics.UserCookie);
            bwGetAllServices.RunWorkerAsync();

            bwGetAllServices.BWGetAllServicesDone += BwGetAllServices_GetAllServicesDone;
        }

        private void BwGetAllServices_GetAllServicesDone(object sender, EventArgs e)
        {
            // Signals the end of the services phase without inspecting any outcome.
            OnLoadPhaseDone(EnumLoad.LoadServicesFinished);
        }

        /// <summary>
        /// Loads Protocols phase GetGuiProtocols  method.
        /// </summary>
        public void LoadModelProtocols()
        {
            var bwGetAllProtocols = new BWGetAllProtocols(Statics.UserCookie);
            bwGetAllProtocols.RunWorkerAsync();

            bwGetAllProtocols.GetAllProtocolsDone += BwGetAllServices_GetAllProtocolsDone;
        }

        private void BwGetAllServices_GetAllProtocolsDone(object sender, EventArgs e)
        {
            // Signals the end of the protocols phase without inspecting any outcome.
            OnLoadPhaseDone(EnumLoad.LoadProtocolsFinished);
        }

        /// <summary>
        /// Loads Measurements phase GuiGuiMeasurements  method.
        /// </summary>
        public void LoadModelMeasurements()
        {
            var bwGetAllMeasurements = new BWGetAllMeasurements(Statics.UserCookie);
            bwGetAllMeasurements.RunWorkerAsync();

            bwGetAllMeasurements.BWGetAllMeasurementsDone += BwGetAllServices_GetAllMeasurementsDone;
        }

        private void BwGetAllServices_GetAllMeasurementsDone(object sender, EventArgs e)
        {
            // Signals the end of the measurements phase without inspecting any outcome.
            OnLoadPhaseDone(EnumLoad.LoadMeasurementsFinished);
        }

        /// <summary>
        /// Loads Groups phase GetGuiGroups  method.
        /// </summary>
        public void LoadModelGroups()
        {
            // Cleared before fetching so a reload starts from an empty group set.
            Statics.ItsIModel.Groups.Clear();

            var bwGetAllGroups = new BWGetAllGroups(Statics.UserCookie);
            bwGetAllGroups.GetAllGroupsDone += BwGetAllGroupsGetAllGroupsDone;
            bwGetAllGroups.RunWorkerAsync();
        }

        private void BwGetAllGroupsGetAllGroupsDone(object sender, EventArgs e)
        {
            // When loading yields no root groups, a group named default is created from all
            // configured nodes; GetConfiguredNodes reads the configured tree, so nodes appear in
            // it only if the configured phase has already built that tree.
            if (Statics.ItsIModel.GetAllRootGroups().Count == 0)
            {
                Statics.ItsIModel.CreateGroup("default", Statics.ItsIModel.GetConfiguredNodes());
                MethodResult rs;
                // Stores an empty view under the name default, which the next call then marks as
                // the default view.
                Statics.IWCF_DBS.SaveGuiViewToDataBase("default", new GuiViewData(), Statics.UserCookie, out rs);
                Statics.IWCF_DBS.SetDefaultGuiView("default", Statics.UserCookie, ref rs);
            }
            // Raised whether or not the default group was created.
            OnLoadPhaseDone(EnumLoad.LoadGroupsFinished);
        }

        private delegate void LoadModelElansDelegate();
        private delegate void LoadModelProtocolsDelegate();

        /// <summary>
        /// Key is the element manager id, value the addresses of its nodes. Filled by the
        /// node-assignment handler and read by the configured-tree handler; it starts empty, so the
        /// loop there does nothing if assignments never arrived.
        /// </summary>
        private Dictionary<int, List<Address>> nodesPerEm = new Dictionary<int, List<Address>>();
    }
}
