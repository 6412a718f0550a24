/*
 * Extends the protection-parameters page for rings: the user picks a protect node and then a
 * neighbor node from the edge nodes of the connection's LSPs. LoadPage fills both lists once,
 * unless the page is already flagged as loaded. Choosing a protect node stores its address in the
 * wizard data, then asks the model which neighbor nodes are possible. Only those neighbor rows are
 * enabled. Choosing a neighbor stores its address too. Both choices mark the summary page as
 * stale. Verify runs the protected-path verification step and records the outcome in success,
 * which drives IsValid, IsPreviousPageValid and IsSuccess.
 */
using BELROBEX.NetworkConfigurator;
using System;
using System.Collections.Generic;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.Common;
using GuiTranslation = BELROBEX.GuiRD.GuiTranslation;
using System.Windows.Input;
using System.Windows;
using BELROBEX.GUIModel;
using System.Collections.ObjectModel;
using BELROBEX.EvveLia;
using GalaSoft.MvvmLight.Command;
using System.Linq;


namespace BELROBEX.Gui.WizardConnection
{
    public class WizardProtectionSelectViewModel : WizardProtectionParametersSelectViewModel
    {  
        private int wtrTime;
                      
        /// <summary>
        /// Candidate rows for the protect node list. Each row's select command is bound to
        /// SelectProtectNodeCommand.
        /// </summary>
        private ObservableCollection<ElementRowTag> protectNodeSelectionElements = new ObservableCollection<ElementRowTag>();
        /// <summary>
        /// Candidate rows for the neighbor list. They start disabled until EnableNeighborNodes
        /// marks the model's possible neighbors as selectable.
        /// </summary>
        private ObservableCollection<ElementRowTag> neighborNodeSelectionElements = new ObservableCollection<ElementRowTag>();
        private ObservableCollection<ElementRowTag> protectNodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
        private ObservableCollection<ElementRowTag> neighborNodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
     
        /// <summary>
        /// Maps each element to its neighbor row, so EnableNeighborNodes can find the row for an
        /// address returned by the model without scanning the list.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> neighborNodeDict = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Outcome of the last Verify call. It starts as true, so before any verification only the
        /// two node choices decide IsValid.
        /// </summary>
        private bool success=true;
        
        #region Public Properties

        public ObservableCollection<ElementRowTag> ProtectNodeSelectionElements
        {
            get { return protectNodeSelectionElements; }
            set
            {
                protectNodeSelectionElements = value;
                OnPropertyChanged("ProtectNodeSelectionElements");
            }
        }

        public ObservableCollection<ElementRowTag> ProtectNodeSelectionElementsSelection
        {
            get { return protectNodeSelectionElementsSelection; }
            set
            {
                protectNodeSelectionElementsSelection = value;
                OnPropertyChanged("ProtectNodeSelectionElementsSelection");
            }
        }

        public ObservableCollection<ElementRowTag> NeighborNodeSelectionElements
        {
            get { return neighborNodeSelectionElements; }
            set
            {
                neighborNodeSelectionElements = value;
                OnPropertyChanged("NeighborNodeSelectionElements");
            }
        }

        public ObservableCollection<ElementRowTag> NeighborNodeSelectionElementsSelection
        {
            get { return neighborNodeSelectionElementsSelection; }
            set
            {
                neighborNodeSelectionElementsSelection = value;
                OnPropertyChanged("NeighborNodeSelectionElementsSelection");
            }
        }

        
        /// <summary>
        /// Always true on this page, which makes ShowRingNonModifyOption depend only on whether the
        /// wizard is creating a connection.
        /// </summary>
        public override bool IsRing{get {return true;}}
      #endregion Public Properties

        #region Constructors

        public WizardProtectionSelectViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
            
            wtrTime = cp.WtrTime;

            ProtectNodeSelectionElements = new ObservableCollection<ElementRowTag>();
            NeighborNodeSelectionElements = new ObservableCollection<ElementRowTag>();
            ProtectNodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
            NeighborNodeSelectionElementsSelection = new ObservableCollection<ElementRowTag>();

        }
        #endregion Constructors
        
        /// <summary>
        /// Builds two rows for each configured node that is an edge node of any LSP: one for the
        /// protect list and one, initially disabled, for the neighbor list. Addresses that do not
        /// resolve to a configured node are skipped.
        /// </summary>
        private void FillProtectAndNeighborNodes()
        {

            // Get current list of LSPs (before this change)
            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            ProtectNodeSelectionElements.Clear();
            ProtectNodeSelectionElementsSelection.Clear();
            
            foreach (LSPInfo dp in cp.XTRANConnectionInfo.LSPs)
            {

                foreach (Address ad in dp.EdgeNodes)
                {
                    IElement eAdd = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(ad);

                    if (eAdd != null)
                    {
                        ElementRowTag addEndNode = new ElementRowTag(eAdd);
                        addEndNode.SelectCommand = SelectProtectNodeCommand;

                        // Duplicate rows are skipped only as far as ElementRowTag equality treats
                        // two rows for the same element as equal.
                        if (!ProtectNodeSelectionElements.Contains(addEndNode))
                        {
                            ProtectNodeSelectionElements.Add(addEndNode);
                        }

                        ElementRowTag neighbourNode = new ElementRowTag(eAdd);
                        neighbourNode.SelectCommand = SelectneighborNodeCommand;
                        neighbourNode.ElementSelectedEnable = false;


                        if (!NeighborNodeSelectionElements.Contains(neighbourNode))
                        {
                            NeighborNodeSelectionElements.Add(neighbourNode);
                            // A dictionary entry is added only together with a new neighbor row,
                            // so every key maps to a row that is in NeighborNodeSelectionElements.
                            neighborNodeDict.Add(eAdd, neighbourNode);
                        }

                    }

                }
            }

        }


        /// <summary>
        /// Clears and disables every neighbor row, then asks the model for the possible neighbors
        /// of the current choice and re-enables only rows for those nodes. If the step fails, every
        /// neighbor row stays disabled.
        /// </summary>
        private void EnableNeighborNodes()
        {
            
            // Reset the current available neighbor nodes
            MethodResult result = MethodResult.OK;
            WCFWizardData wd;


            foreach (ElementRowTag erp in NeighborNodeSelectionElements)
            {
                erp.ElementSelected = false;
                erp.ElementSelectedEnable = false;
            }
            
            // Otherwise the verification will fail

            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            cp.NeighborNode = null;

            cp.WizardData.WizardStep = (int)ConnectionWizardDataHandler.ConnectionWizardStep.GetPossibleNeigborNodes;
            cp.LoadBehavior = LoadBehavior.None;

            // The step's returned wizard data, not ItsGuiWizard.WizardData, is read for the list
            // of possible neighbors.
            wd = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

            if (result.Success)
            {
                ConnectionWizardDataHandler cpr = new ConnectionWizardDataHandler(wd as ConnectionWizardData);
                
                foreach (Address add in cpr.PossibleNeigborNodes)
                {

                    IElement eAdd = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(add);

                    // Addresses that do not resolve, or whose node has no neighbor row, are
                    // ignored.
                    if (eAdd != null && neighborNodeDict.ContainsKey(eAdd) )
                    {

                        neighborNodeDict[eAdd].ElementSelectedEnable = true;

                    }

                }

            }
        }

        private ICommand selectProtectNodeCommand = null;
        public ICommand SelectProtectNodeCommand
        {
            get
            {
                // Created on first access and then reused, so every protect row shares one command
                // instance.
                return selectProtectNodeCommand ?? (selectProtectNodeCommand = new RelayCommand<object>((param) => { SelectProtectNode(param); }));

            }
        }

        /// <summary>
        /// Makes the clicked row the only selected protect node and stores its address as
        /// ProtectNode. Rows that are not ElementRowTag, or that have no element, are ignored.
        /// </summary>
        private void SelectProtectNode(object param)
        {
            ElementRowTag row = param as ElementRowTag;

            if (row == null || row.ItsElement == null)
            {
                return;
            }

            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);


            // First pass clears every selection; the second pass then marks the rows whose element
            // equals the clicked one.
            foreach (ElementRowTag er in ProtectNodeSelectionElements)
            {
                er.ElementSelected = false;
                cp.ProtectNode = null;
            }

            foreach (ElementRowTag er in ProtectNodeSelectionElements)
            {

                if (er.ItsElement.Equals(row.ItsElement))
                {
                    er.ElementSelected = true;
                    cp.ProtectNode = row.ItsElement.ElementAddress;
                }
            }

            


            // Runs after ProtectNode is stored, so the wizard data passed to the step holds the
            // new choice. It also clears any earlier neighbor selection.
            EnableNeighborNodes();
            // Marks the summary page as not loaded so it rebuilds with the new choice.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);

        }

        private ICommand selectneighborNodeCommand = null;
        public ICommand SelectneighborNodeCommand
        {
            get
            {
                return selectneighborNodeCommand ?? (selectneighborNodeCommand = new RelayCommand<object>((param) => { SelectneighborNode(param); }));

            }
        }

        /// <summary>
        /// Same two-pass pattern as SelectProtectNode, applied to the neighbor list and
        /// NeighborNode, but it does not recompute any list.
        /// </summary>
        private void SelectneighborNode(object param)
        {
            ElementRowTag row = param as ElementRowTag;

            if (row == null || row.ItsElement == null)
            {
                return;
            }

            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);


            foreach (ElementRowTag er in NeighborNodeSelectionElements)
            {
                er.ElementSelected = false;
                cp.NeighborNode = null;
            }

            foreach (ElementRowTag er in NeighborNodeSelectionElements)
            {

                if (er.ItsElement.Equals(row.ItsElement))
                {
                    er.ElementSelected = true;
                    cp.NeighborNode = row.ItsElement.ElementAddress;
                }
            }

            

            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);

        }

        public override bool IsValid()
        {
            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            // Both nodes must be chosen, and the last verification must have succeeded. A failed
            // Verify blocks the page even with both nodes chosen.
            return cp.ProtectNode != null && cp.NeighborNode != null && success;

        }

        public override bool IsPreviousPageValid()
        {
            // Trigger the distribute path action to get the current status of the page valid
            Verify();
            
            // Reflects the verification that has just run, not an earlier one.
            return success;

        }

        public override bool IsSuccess()
        {
            return success;
        }

     
        /// <summary>
        ///  If page is reloaded, it will be checked if the page needs to be initialized
        /// </summary>
        public override void LoadPage()
        {
            // Check if page already loaded, return if so
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            // Runs only on first load or after another page has marked this one as not loaded, so
            // selections survive moving back and forth.
            FillProtectAndNeighborNodes();
           
        }


        /// <summary>
        /// Executes page specific actions when page is displayed
        /// </summary>
        public override void PageLoaded()
        {
            // Sets the loaded flag that LoadPage checks, preventing a refill the next time the
            // page is shown.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Performs the verification when pressing next
        /// </summary>
        public override void NextPage()
        {
            // The wait cursor set here is cleared by PageLoaded when the next page is displayed.
            Mouse.OverrideCursor = Cursors.Wait;
            Verify();
        }
      
        /// <summary>
        ///  Returns the difference to the previous enabled page in the wizard
        /// </summary>
        public override int GetPrevPageDiff()
        {
            // Moves back two pages, while Next moves forward one.
            return 2;


        }

        /// <summary>
        ///  Returns the difference to the next enabled page in the wizard
        /// </summary>
        public override int GetNextPageDiff()
        {
            return 1;
           
        }

        public override BasePageViewModel.PageVisibility IsPageVisible
        {
            get
            {
                // When modifying an existing connection the page is always hidden, whatever the
                // shared LSP setting.
                if (ItsGuiWizard.ModifyAction)
                    return BasePageViewModel.PageVisibility.Hidden;
                else
                    return base.IsPageVisible;
            }
        }


        /// <summary>
        /// Runs the protected-path verification step on the current wizard data and stores only its
        /// success flag. Errors are not shown here, unlike VerifySelection.
        /// </summary>
        private void Verify()
        {


            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
 
            cp.WizardData.WizardStep = (int)ConnectionWizardDataHandler.ConnectionWizardStep.VerifyProtectedPath;
            cp.LoadBehavior = LoadBehavior.None;


            MethodResult result;
            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);


            success = result.Success;
            
        }

    }
}
