/*
 * Two view models run pages of a connection wizard, and a user control hosts connection actions
 * under a fixed DevExpress theme. The topology page reads data by setting a step number on the
 * shared wizard data and passing that data to Statics.ItsIModel.WizardStep. It gets the available
 * topologies this way and, when modifying, the existing connection's name, topology and
 * protection. Its name check also runs a step to test the name. The topology and protection
 * choices set page visibility, how far Next and Back jump, and whether the label page reloads. The
 * summary page fills itself from the model once its graph is ready, and on Next runs the commit
 * step, reports errors and saves a snapshot image when it succeeds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using Extensions = BELROBEX.GUIModel.Extensions;
using BELROBEX.WizardConnection;

namespace BELROBEX.Gui.WizardConnection {
/// <summary>
/// Read-only last page of the wizard. It shows the connection name, the chosen topology, any
/// remarks from the model and a graph preview, and it commits the wizard on Next.
/// </summary>
public class WizardSummaryPageViewModel : BELROBEX.GuiRD.WizardBasePageViewModel
{
    public string ConnectionWizardLabelConnectionName { get { return GuiTranslation.Translate("ConnectionWizardLabelConnectionName",ModuleType.Wizard); } }

    public string ConnectionWizardLabelTopologySelect { get { return GuiTranslation.Translate("ConnectionWizardLabelTopologyTypeSelect", ModuleType.Wizard); } }

    /// <summary>
    /// Holds the translated topology label for display, not the numeric type. It stays empty until
    /// Graph_InitGraphModelDone finds the selected topology among the available ones.
    /// </summary>
    private string selectedTopologyType = string.Empty;
    public string ConnectionName
    {
        get { return connectionName; }
        set
        {
            connectionName = value;
            OnPropertyChanged("ConnectionName");
        }
    }

    public string SelectedTopologyType
    {
        get
        {
            return selectedTopologyType;
        }
        set
        {
            selectedTopologyType = value;
            OnPropertyChanged("SelectedTopologyType");
        }
    }

    private string connectionName = string.Empty;

    /// <summary>
    /// Same object as MyGraph under a second name; it is the one handed to
    /// ItsConnectionInfo.RetrieveGraph.
    /// </summary>
    public IMyGraphBase MyGraphBase { get { return MyGraph; } }

    public IMyGraphBase MyGraph { get; private set; }

    public yWorks.yFiles.UI.Model.IGraph ItsGraphVM { get { return MyGraph.ItsGraphVM; } }

    protected GuiConnectionInfo ItsConnectionInfo { get; set; }

    /// <summary>
    /// The graph is created and subscribed first because page content is filled only from
    /// Graph_InitGraphModelDone. ConfigureInteraction then locks the preview so nothing in it can
    /// be clicked or selected.
    /// </summary>
    public WizardSummaryPageViewModel(GuiWizard gWiz) : base(gWiz)
    {
        IsSummaryPage = true;
        MyGraph = new GraphDefaultLayerVM(false);
        MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
        ConfigureInteraction();

        ItsConnectionInfo = new GuiConnectionInfo();
    }

    /// <summary>
    /// Unsubscribes before disposing the graph, so a late init event cannot reach this page. Any
    /// exception is logged rather than let out of OnDispose.
    /// </summary>
    protected override void OnDispose()
    {
        try
        {
            MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
            MyGraph.Dispose();
        }
        catch (Exception ex)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
        }
    }

    /// <summary>Returns the displayname of the page that appears in the UI</summary>
    public override string DisplayName
    {
        get
        {
            return GuiTranslation.Translate("TitleWizardSummaryPage");
        }
    }

    /// <summary>
    /// True when the model returned at least one remark, so the view can show its warning area.
    /// </summary>
    public bool ShowWarning
    {
        get { return WizardRemarks.Any(); }
    }

    /// <summary>
    /// Joins the remark texts with CRLF: remarks "A" and "B" give "A\r\nB". With no remarks the
    /// result is an empty string.
    /// </summary>
    public string WizardRemark
    {
        get { return string.Join("\r\n", WizardRemarks.Select(x => x.ErrorText)); }
    }

    private List<ErrorCode> wizardRemarks = new List<ErrorCode>();

    /// <summary>
    /// The setter empties the current list first. A null value leaves it empty and raises no
    /// notification. A non-null value replaces the list and notifies WizardRemark and ShowWarning
    /// as well, because both derive from it.
    /// </summary>
    public List<ErrorCode> WizardRemarks
    {
        get { return wizardRemarks; }
        set {
            wizardRemarks.Clear();
            if (value != null)
            {
                wizardRemarks = value;
                this.OnPropertyChanged("WizardRemarks");
                this.OnPropertyChanged("WizardRemark");
                this.OnPropertyChanged("ShowWarning");
            }

        }
    }

    /// <summary>
    /// The summary page has no inputs, so both forward and backward checks always pass.
    /// </summary>
    public override bool IsValid()
    {
        return true;
    }

    public override bool IsPreviousPageValid()
    {
        return true;
    }

    /// <summary>
    /// Reports the outcome of the last NextPage. It stays false until the commit step succeeds.
    /// </summary>
    public override bool IsSuccess()
    {
        return success;
    }

    private bool success;

    /// <summary>
    /// Only queries this page's loaded flag; the content itself is filled in
    /// Graph_InitGraphModelDone.
    /// </summary>
    public override void LoadPage()
    {
        ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name));
    }

    /// <summary>
    /// A wait cursor is set when leaving a page (PrevPage here, NextPage on the topology page); it
    /// is cleared once this page is shown.
    /// </summary>
    public override void PageLoaded()
    {
        // Change the cursor back to normal
        Mouse.OverrideCursor = null;
    }

    /// <summary>
    /// Commits the wizard through one model step and only then decides success; what happens next
    /// depends on the result read below.
    /// </summary>
    public override void NextPage()
    {
        // creates the service and converges back to the dasboard.
        // Save wizard data here.
        MethodResult methodResult;
        ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

        // The step number selects the model operation: 6 when modifying an existing connection, 4
        // when creating one.
        if (ItsGuiWizard.ModifyAction)
        {
            dataHandler.WizardData.WizardStep = 6;
        }
        else
        {
            dataHandler.WizardData.WizardStep = 4;
        }

        dataHandler.LoadBehavior = LoadBehavior.None;
        
        var wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);

        // Failure and success with warnings both show the dialog. With warnings the code still
        // goes on to commit below, so there the dialog only informs the user.
        if (!methodResult.Success || methodResult.HasWarnings)
        {
            var caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");

            // Each error text is translated and followed by CRLF, so two errors give two lines
            // with a trailing line break.
            string localError = string.Empty;
            foreach (var error in methodResult.ErrorCodes)
            {
                localError += GuiTranslation.Translate(error.ErrorText) + "\r\n";
            }

            DXMessageBox.Show(localError, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // Returned data is stored only on success; on failure ItsGuiWizard.WizardData keeps its
        // previous content.
        if (methodResult.Success)
        {
            //DO NOT REMOVE OR COMMENT UNLESS EXCEPTION!!!!, the logic depends on knowing if we complete the wizard

            //Save the image in case of success while saving and send to modeling. 
            ItsGuiWizard.WizardData = wizardData;
            success = true;

            // The image title is the translated action, then " TUNNEL ", then the connection name:
            // creating "C1" gives the create title followed by " TUNNEL C1". The image is saved
            // under "Views" next to the local database file.
            String useCase = GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " TUNNEL " + dataHandler.ConnectionName;
            ImageHelpMethods.SaveJpgImage(SummaryImageArray, useCase, DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");

            // To force sync
            Statics.UpdateServiceMiniAppElementCreatedByThisClient = true;
        }
        else
        {
            // Marks the page invalid and clears success, so IsSuccess reports the failed commit.
            ControlValid = false;
            success = false;
        }
    }

    public override void PrevPage()
    {
        Mouse.OverrideCursor = Cursors.Wait;

    }

    /// <summary>
    ///     Modifying existing connections should not browse previous topology settings page.
    /// </summary>
    /// <returns></returns>
    public override int GetPrevPageDiff()
    {
        // When modifying, Back jumps over the pages that were skipped going forward: three pages
        // with shared LSPs, four without. Creating steps back one page.
        if (ItsGuiWizard.ModifyAction)
        {
            var wizardDataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            if (wizardDataHandler.UseSharedLsps)
            {
                return 3;
            }

            return 4;
        }

        return 1;
    }
    #region graph_functions

    /// <summary>
    /// Runs when the graph model is ready. It adds the editor input mode to the graph control.
    /// Unless deleting, it runs step 16 to refresh the wizard data. It then fills the name, remarks
    /// and topology label, and draws the graph only if this page's content is not yet marked
    /// loaded.
    /// </summary>
    private void Graph_InitGraphModelDone(object sender, EventArgs e)
    {
        try
        {
            MyGraph.ItsGraphControl.InputModes.Add(MyGraph.EditorInputMode);

            if (!ItsGuiWizard.DeleteAction)
            {
                var dataHandlerTopology = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                dataHandlerTopology.WizardData.WizardStep = 16;
                dataHandlerTopology.LoadBehavior = LoadBehavior.None;
                dataHandlerTopology.IsModifying = ItsGuiWizard.ModifyAction;
                MethodResult methodResult;
                ItsGuiWizard.WizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);

                // On a failed refresh the method returns early, so name, remarks and graph keep
                // their earlier values.
                if (!methodResult.Success)
                {
                    DXMessageBox.Show(methodResult.GetAggregatedLocalizedErrorMessages(), GuiTranslation.Translate("TitleActionResultFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            var dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            ConnectionName = dataHandler.ConnectionName;
            WizardRemarks = dataHandler.Remarks;

            // Maps each available topology number to its enum name, which is then translated as
            // the label. If the selected topology is not in this map, SelectedTopologyType keeps
            // its previous text.
            var currConnectionWizardTopologyTypeSelection = new Dictionary<int, string>();

            foreach (int topologyType in dataHandler.AvailableTopologies)
            {
                currConnectionWizardTopologyTypeSelection.Add(topologyType, ((NCDefinitions.TopologyTypes)topologyType).ToString());
            }

            if (currConnectionWizardTopologyTypeSelection.ContainsKey(dataHandler.SelectedTopology))
                SelectedTopologyType = GuiTranslation.Translate(currConnectionWizardTopologyTypeSelection[dataHandler.SelectedTopology], ModuleType.Wizard);

            // Name and topology are refreshed on every init, but the graph is drawn once. The flag
            // is set only after RetrieveGraph returns, so an exception there leaves it unset and a
            // later init tries again.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;

            ItsConnectionInfo.AddExtraLabels = false;
            ItsConnectionInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);

            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
        }
        catch (Exception ex)
        {
            // Shows the error with an "InitGraphModel: " prefix and logs it, so the event handler
            // does not throw.
            DXMessageBox.Show("InitGraphModel: " + ex.Message);
            Logging.LogException(ex, KnownTracer.GUI);
        }

    }

    #endregion

    private void ConfigureInteraction()
    {
        // Setting both clickable and selectable types to None makes the preview view-only.
        this.MyGraph.EditorInputMode.ClickableItems = yWorks.yFiles.UI.Model.GraphItemTypes.None;
        this.MyGraph.EditorInputMode.SelectableItems = yWorks.yFiles.UI.Model.GraphItemTypes.None;
    }
}

/// <summary>
/// Page where the user names the connection, picks a topology and, for rings, turns protection on
/// or off. These choices decide which later pages are enabled and how far Next jumps.
/// </summary>
public class WizardTopologyTypeSelectionViewModel : WizardConnectionPageViewModel
{
    private bool selectedProtectionModeOnOff;

    /// <summary>
    /// Result of the last CheckName. IsValid returns it outside unit tests, and LoadPage sets it
    /// true when an existing connection is loaded.
    /// </summary>
    private bool isValid;

    public override string DisplayName
    {
        get
        {
            return GuiTranslation.Translate("TitleConnectionWizardTopologyTypeSelection", ModuleType.Wizard);
        }
    }

    public string ConnectionWizardLabelConnectionName { get { return GuiTranslation.Translate("ConnectionWizardLabelConnectionName", ModuleType.Wizard); } }

    public string ConnectionWizardLabelTopologySelect { get { return GuiTranslation.Translate("ConnectionWizardLabelTopologyTypeSelect", ModuleType.Wizard); } }

    public string ConnectionWizardLabelProtectionType { get { return GuiTranslation.Translate("ConnectionWizardLabelProtectionType", ModuleType.Wizard); } }

    #region connection name
    private string connectionName = string.Empty;
    public string ConnectionName
    {
        get { return connectionName; }
        set
        {
            // An empty value is kept locally but not passed on, so the wizard data keeps the last
            // non-empty name. IsValid still fails because it checks this local field first.
            connectionName = value;

            // Only to notify the datahandler
            // Don't change. Relies on the CanExecute in the RelayCommand.
            if(!string.IsNullOrEmpty(connectionName))
                new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData) { ConnectionName = connectionName };
        }
    }

    #region validations
    /// <summary>
    /// Created on first access and reused, so bindings always see the same command instance.
    /// </summary>
    private RelayCommand<ValidationEventArgs> validateCommand;

    /// <summary>
    /// Gets the ValidateCommand.
    /// </summary>
    public RelayCommand<ValidationEventArgs> ValidateCommand
    {
        get
        {
            return validateCommand
                ?? (validateCommand = new RelayCommand<ValidationEventArgs>(this.CheckName));
        }
    }

    /// <summary>
    /// Validates an edited name in stages. Null or empty values return without setting an error or
    /// touching isValid. Names with illegal characters fail with the first error text. Otherwise
    /// the name goes into the wizard data and step 13 is run. The name fails if the result holds
    /// that network-configuration error; otherwise the error is cleared and isValid set.
    /// </summary>
    private void CheckName(ValidationEventArgs e)
    {

        MethodResult result = MethodResult.OK;
        if (e.Value == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(e.Value.ToString()))
        {
            return;
        }

        if (e.Value.ToString().ContainsIllegalCharactersForName(ref result))
        {
            e.SetError(result.Errors[0].ErrorText, ErrorType.Default);
            e.IsValid = false;
            this.isValid = false;
            return;
        }

        var cData = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData)
        {
            ConnectionName = e.Value.ToString()
        };
        
        cData.WizardData.WizardStep = 13; //DO NOT REMOVE PLEASE OK REVERSAL
        cData.LoadBehavior = LoadBehavior.None;
        var wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

        // Only this specific error code rejects the name; any other error from the step falls
        // through and the name is accepted.
        if (result.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, 331))
        {
            e.SetError(result.Errors[0].ErrorText, ErrorType.Default);
            this.isValid = false;
            return;
        }
        e.SetError(string.Empty, ErrorType.None);

        isValid = true;
    }
    #endregion
    #endregion

    /// <summary>
    /// Topology number to translated label, filled by LoadPage from the model's available
    /// topologies. The constructor starts it empty.
    /// </summary>
    public Dictionary<int, string> ConnectionWizardTopologyTypeSelection { get; set; }

    #region topologytype
    private int selectedTopologyType;
    public int SelectedTopologyType
    {
        get
        {
            return selectedTopologyType;
        }
        set
        {
            // The setter does work only when the value changes. A negative value is stored but not
            // written to the wizard data. Mesh and SubRing switch shared LSPs on; any other
            // topology switches them off and restores the default ring priority.
            if (selectedTopologyType != value)
            {
                selectedTopologyType = value;

                if (selectedTopologyType >= 0)
                {
                    var conWizDatHan = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);
                    conWizDatHan.SelectedTopology = selectedTopologyType;

                    if (conWizDatHan.SelectedTopology != (int)NCDefinitions.TopologyTypes.Mesh &&
                        conWizDatHan.SelectedTopology != (int)NCDefinitions.TopologyTypes.SubRing)
                    {
                        conWizDatHan.UseSharedLsps = false;
                        conWizDatHan.RingPriority = conWizDatHan.DefaultRingPriority;
                    }
                    else
                    {
                        conWizDatHan.UseSharedLsps = true;
                    }
                }
              
                // For ring protection page visiility change
                this.PagesVisibilityChange();
                OnPropertyChanged("ProtectionModeVisible");
                // Clears the MPLS label selection page's loaded flag, so that page builds its
                // content again for the new topology.
                this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardMPLSLabelSelectionViewModel).Name), false);
            }
        }
    }


    private bool topologyEnabled = true;
    /// <summary>
    /// Determines whether the topology and protection combo boxes are enabled or grayed out.
    /// False If the connection is part of a group.
    /// </summary>
    public bool TopologyEnabled
    {
        get { return topologyEnabled; }
        set
        {
            topologyEnabled = value;
            OnPropertyChanged("TopologyEnabled");
        }
    }
    #endregion

    #region protection

    public bool SelectedProtectionModeOnOff
    {
        get { return selectedProtectionModeOnOff; }
        // Copies the flag to GuiConnectionWizard.ProtectionOnOff and reruns page visibility, so
        // the link protection pages follow it for Ring topology.
        set
        {
            selectedProtectionModeOnOff = value;
            (this.ItsGuiWizard as GuiConnectionWizard).ProtectionOnOff = value;
            this.PagesVisibilityChange();
        }
    }
    #endregion

    /// <summary>
    /// GUI convertion tool require composite properties
    /// </summary>
    public bool ProtectionModeVisible
    {
        // True only for Ring topology. The SelectedTopologyType setter raises its change
        // notification.
        get
        {
            return (SelectedTopologyType == (int)NCDefinitions.TopologyTypes.Ring || SelectedTopologyType == (int)NCDefinitions.TopologyTypes.Ring);
        }
    }

    public WizardTopologyTypeSelectionViewModel(GuiWizard gWiz)
        : base(gWiz)
    {
        // Starts with an empty topology map and protection off on the wizard, so a new connection
        // begins unprotected.
        ConnectionWizardTopologyTypeSelection = new Dictionary<int, string>();
        (this.ItsGuiWizard as GuiConnectionWizard).ProtectionOnOff = false;
    }

    public override bool IsValid()
    {
        // Requires a non-empty name both here and in the wizard data, and a non-negative topology.
        // Under unit testing these are enough; otherwise the last name check must also have
        // passed.
        if (string.IsNullOrEmpty(connectionName))
        {
            return false;
        }

        var cwDataHandler = new ConnectionWizardDataHandler(this.ItsGuiWizard.WizardData as ConnectionWizardData);

        if (string.IsNullOrEmpty(cwDataHandler.ConnectionName))
        {
            return false;
        }

        if (cwDataHandler.SelectedTopology < 0)
        {
            return false;
        }

        if (Statics.UnitTesting)
            return true;
        return isValid;
    }

    public override bool IsPreviousPageValid()
    {
        return true;
    }

    public override bool IsSuccess()
    {
        return true;
    }

    /// <summary>
    ///     Topology assignment after page is loaded.
    /// </summary>
    public override void LoadPage()
    {
        // First applies the topology already in the wizard data and stops if the page was loaded
        // before. Otherwise step 0 supplies the available topologies and the translated map is
        // built. When modifying, step 5 reads the existing connection by ElementAddress. When
        // creating, the first topology key is selected.
        MethodResult methodResult = new MethodResult(MethodResult.OK);
        ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

        SelectedTopologyType = dataHandler.SelectedTopology;
        if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            return;

        dataHandler.WizardData.WizardStep = 0;
        var wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);

        if (!methodResult.Success)
        {
            return;
        }

        ItsGuiWizard.WizardData = wizardData;
        dataHandler.LoadWizardData(wizardData);

        ConnectionWizardTopologyTypeSelection = new Dictionary<int, string>();

        foreach (int topologyType in dataHandler.AvailableTopologies)
        {
            ConnectionWizardTopologyTypeSelection.Add(topologyType, GuiTranslation.Translate(((NCDefinitions.TopologyTypes)topologyType).ToString(), ModuleType.Wizard));
        }

        if (this.ItsGuiWizard.ModifyAction)
        {

            // Retrieve existing xtran connection protecion method
            ConnectionWizardDataHandler dataHandlerNew = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            // Cleared before the step, so the protection modes read below come only from the
            // existing connection.
            dataHandlerNew.ClearSelectedProtectionModes();

            dataHandlerNew.WizardData.WizardStep = 5;
            dataHandlerNew.XTRANConnection = this.ItsGuiWizard.ElementAddress;

            var wizardDataTemp = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);

            if (!methodResult.Success)
            {
                // On failure only the first error is logged; isValid stays as it was, so IsValid
                // may still block Next.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Connection Wizard retrieveXTRANConnection step failure: {0}.", methodResult.Errors[0].ErrorText);
                return;
            }

            ItsGuiWizard.WizardData = wizardDataTemp;
            dataHandlerNew = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            ConnectionName = dataHandlerNew.ConnectionName;
            SelectedTopologyType = dataHandlerNew.SelectedTopology;

            // Any protection other than None turns protection on. The field is set directly, so
            // the setter's visibility rerun is skipped, and ProtectionOnOff is set on the wizard
            // by hand. With no protected path the flag keeps its current value.
            foreach (var protection in dataHandlerNew.SelectedProtectionModes)
            {
                if (protection.Value != NCDefinitions.PathProtectionType.None)
                {
                    selectedProtectionModeOnOff = true;
                    OnPropertyChanged("SelectedProtectionModeOnOff");
                    (this.ItsGuiWizard as GuiConnectionWizard).ProtectionOnOff = true;
                }
            }
            // The name came from the model, so it counts as valid without running CheckName.
            isValid = true;
            return;
        }

        // Picks the first key the dictionary enumerates; with no available topologies
        // FirstOrDefault gives 0.
        SelectedTopologyType = ConnectionWizardTopologyTypeSelection.Keys.FirstOrDefault();
    }

    public override void PageLoaded()
    {
        // Marks the content loaded, so a later LoadPage on this page only reapplies the topology.
        // It also clears the wait cursor.
        this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
        Mouse.OverrideCursor = null;

    }

    public override void NextPage()
    {
        // Wait cursor shown while the wizard moves on; a later page's PageLoaded clears it.
        Mouse.OverrideCursor = Cursors.Wait;
    }

    /// <summary>
    /// Modifying existing connections disables a page on next call.
    /// Only the diversity mesh topology continues with the ring selection page.
    /// </summary>
    /// <returns></returns>
    public override int GetNextPageDiff()
    {
        // Modifying jumps five pages ahead. When creating, SubRing moves to the next page, and any
        // other topology moves two pages and skips one.
        if (this.ItsGuiWizard.ModifyAction)
        {
            return 5;
        }

        if (SelectedTopologyType == (int)NCDefinitions.TopologyTypes.SubRing)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    public override Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
    {
        // Sets visibility for the four protection and ring pages, found by their view model type
        // names. Mesh enables only connection protection. Ring enables both link protection pages
        // only when protection is on and disables the other two. SubRing enables connection
        // protection and ring selection. Any other topology returns an empty map.
        Dictionary<int, BasePageViewModel.PageVisibility> pageChanges = new Dictionary<int, BasePageViewModel.PageVisibility>();
        var index_LinkProtectionPage = this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardLinkProtectionSelectViewModel).Name);
        var index_LinkProtectionParametersPage = this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardProtectionParametersSelectViewModel).Name);
        var index_ConnectionProtectionPage = this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardProtectionSelectViewModel).Name);
        var index_RingSelectionPage = this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardRingSelectionViewModel).Name);

        switch (SelectedTopologyType)
        {
            case (int)NCDefinitions.TopologyTypes.Mesh: // Protection
                pageChanges.Add(index_LinkProtectionPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                pageChanges.Add(index_LinkProtectionParametersPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                pageChanges.Add(index_ConnectionProtectionPage, BasePageViewModel.PageVisibility.VisibleEnabled);
                pageChanges.Add(index_RingSelectionPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                break;
            case (int)NCDefinitions.TopologyTypes.Ring:
                if (SelectedProtectionModeOnOff)
                {
                    pageChanges.Add(index_LinkProtectionPage, BasePageViewModel.PageVisibility.VisibleEnabled);
                    pageChanges.Add(index_LinkProtectionParametersPage, BasePageViewModel.PageVisibility.VisibleEnabled);

                }
                else
                {
                    pageChanges.Add(index_LinkProtectionPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                    pageChanges.Add(index_LinkProtectionParametersPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                }

                pageChanges.Add(index_ConnectionProtectionPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                pageChanges.Add(index_RingSelectionPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                break;

            case (int)NCDefinitions.TopologyTypes.SubRing:
                pageChanges.Add(index_LinkProtectionPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                pageChanges.Add(index_LinkProtectionParametersPage, BasePageViewModel.PageVisibility.VisibleDisabled);
                pageChanges.Add(index_ConnectionProtectionPage, BasePageViewModel.PageVisibility.VisibleEnabled);
                pageChanges.Add(index_RingSelectionPage, BasePageViewModel.PageVisibility.VisibleEnabled);
                break;
        }

        return pageChanges;
    }
}
public partial class ConnectionActionControl : System.Windows.Controls.UserControl
{
    public ConnectionActionControl()
    {
        // Sets the DevExpress theme on this control, by name and assembly, before
        // InitializeComponent builds the content, so the child controls are created under that
        // theme setting.
        var theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
        theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
        ThemeManager.SetTheme(this, theme);

        this.InitializeComponent();
    }
}
}
