/*
 * Backs the wizard page that edits protection parameters: wait-to-restore time, whether protection
 * is revertive, shared LSP use, ring priority and the BFD session interval. Nearly every property
 * reads and writes through a new ConnectionWizardDataHandler over ItsGuiWizard.WizardData, so the
 * shared wizard data holds the values and this object keeps only cached copies. Changing shared
 * LSP use, or leaving the page with Next, runs VerifySelection. VerifySelection pushes the cached
 * values back and then runs two model wizard steps in order. If a step fails, an error box is
 * shown. Page visibility and the number of pages to skip depend on whether the wizard is modifying
 * an existing connection.
 */
using BELROBEX.NetworkConfigurator;
using System;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Common;
using GuiTranslation = BELROBEX.GuiRD.GuiTranslation;
using System.Windows;
using BELROBEX.GUIModel;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace BELROBEX.Gui.WizardConnection
{
    public class WizardProtectionParametersSelectViewModel : WizardConnectionPageViewModel
    {
                
        /// <summary>
        /// Cached copy of the wait-to-restore time, taken from the wizard data in the constructor
        /// and updated by the WtrTime setter. VerifySelection writes it back to the wizard data
        /// before verifying.
        /// </summary>
        private int wtrTime;
       
        /// <summary>
        /// Cached revertive flag, kept in step with the wizard data like wtrTime and written back
        /// in VerifySelection.
        /// </summary>
        private bool isProtectionRevertive;
        /// <summary>
        /// Fixed bounds for the wait-to-restore time that the view offers; the error text below
        /// shows the same pair.
        /// </summary>
        private const int WRTTIMEMINVALUE = 1;
        private const int WRTTIMEMAXVALUE = 12;

        /// <summary>
        /// Holds the last value set through BfdSessionInterval in display units; nothing on this
        /// page reads it back.
        /// </summary>
        private int bfdSessionInterval;

        #region Public Properties


        public string LabelWtrTime
        {
            get { return GuiTranslation.Translate("ConnectionWizardLabelWtrTime", ModuleType.Wizard); }

        }

        public int WtrTime
        {
            get
            {
                // Reads from the wizard data rather than the cached field, so a value changed
                // elsewhere in the wizard shows here.
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).WtrTime;
            }
            set
            {
                wtrTime = value;                
                // The value is stored both in the cache and in the wizard data, so VerifySelection
                // later writes back the same number.
                new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).WtrTime = value;
                OnPropertyChanged("WtrTime");
            }
        }

        public int WrtTimeMinValue
        {
            get { 
                return WRTTIMEMINVALUE;
            }
        }

        public int WrtTimeMaxValue
        {
            get
            {
                return WRTTIMEMAXVALUE;
            }
            
        }

        public string WrtTimeErrorText
        {
            get
            {
                // With the constants above this reads as the translated "out of range" text
                // followed by "= 1 / ... = 12".
                return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(WRTTIMEMINVALUE) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(WRTTIMEMAXVALUE);
            }
        }

        public bool UseSharedLsp
        {
            get
            {
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).UseSharedLsps;
            }

            set
            {
                // The equality guard keeps a repeated assignment of the same value from re-running
                // verification and from marking the label page stale.
                if (UseSharedLsp != value)
                {
                    
                    ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                    cp.UseSharedLsps = value;

                    OnPropertyChanged("UseSharedLsp");
                    // RingPriorityEnabled is derived from UseSharedLsps, so its change must be
                    // announced too or the bound control would keep its old enabled state.
                    OnPropertyChanged("RingPriorityEnabled");
                    VerifySelection();
                    // Marks the MPLS label selection page's content as not loaded so that page
                    // rebuilds its content the next time it is shown.
                    ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardMPLSLabelSelectionViewModel).Name), false);
                }
            }
        }
        public int RingPriority
        {
            get
            {
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).RingPriority;
            }

            set
            {
                if (RingPriority != value)
                {
                    ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                    cp.RingPriority = value;
                    OnPropertyChanged("RingPriority");
                }
            }
        }

        public int MinRingPriority
        {
            get
            {
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).MinRingPriority;
            }

        }

        public int MaxRingPriority
        {
            get
            {
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).MaxRingPriority;
            }
        }

        public int DefaultRingPriority
        {
            get
            {
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).DefaultRingPriority;
            }
        }

        public bool RingPriorityEnabled
        {
            get
            {
                ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                return cp.UseSharedLsps;
            }
        }

        public string RingPriorityTooltip
        {
            get
            {
                // The translated format string receives three arguments in this order: minimum,
                // maximum and default ring priority.
                return string.Format(GuiTranslation.Translate("ConnectionWizardTooltipRingPriority", ModuleType.Wizard), MinRingPriority, MaxRingPriority, DefaultRingPriority);
            }
        }

        public string RingPriorityErrorText
        {
            get
            {
                return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + MinRingPriority + " / " + GuiTranslation.Translate("MaxValue") + " = " + MaxRingPriority;
            }
        }

        public bool IsProtectionRevertive
        {
            get
            {
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).IsProtectionRevertive;
            }
            set
            {
                isProtectionRevertive = value;
                new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).IsProtectionRevertive = value;
                OnPropertyChanged("IsProtectionRevertive");
            }
        }

        public int BfdSessionInterval
        {
            get
            {
                // The wizard data stores ten times the displayed value, and integer division drops
                // the remainder. A stored 55 shows as 5, and setting 7 stores 70.
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).BfdSessionInterval / 10;
            }
            set
            {
                bfdSessionInterval = value;
                new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).BfdSessionInterval = bfdSessionInterval * 10;
                OnPropertyChanged("BfdSessionInterval");
            }
        }

        public int MinBfdSessionInterval
        {
            get
            {
                // Bounds are scaled the same way as the value, so range checks in the view compare
                // like units.
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).MinBfdSessionInterval / 10;
            }
        }

        public int MaxBfdSessionInterval
        {
            get
            {
                return new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData).MaxBfdSessionInterval / 10;
            }
        }

        public bool BfdSessionEnabled
        {
            get
            {
                ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                // When the minimum equals the maximum there is only one possible interval, so the
                // control is disabled.
                return cp.MaxBfdSessionInterval != cp.MinBfdSessionInterval;
            }
        }

        public string BfdIntervalErrorText
        {
            get
            {
                return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + MinBfdSessionInterval + " / " + GuiTranslation.Translate("MaxValue") + " = " + MaxBfdSessionInterval;
            }
        }

        /// <summary>
        /// Overridden by the ring variant of the page; it feeds ShowRingNonModifyOption.
        /// </summary>
        public virtual bool IsRing { get { return false; } }

        public bool ShowRingNonModifyOption { get { return IsRing && !ItsGuiWizard.ModifyAction; } }

        public bool ShowRingPriorityOption
        {
            get
            {
                ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                return cp.UseSharedLsps;
            }
        }
        public bool ShowNonModifyOption { get { return !ItsGuiWizard.ModifyAction; } }
        #endregion Public Properties

        #region Constructors

        public WizardProtectionParametersSelectViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            // Seeds the caches from the wizard data, so VerifySelection writes back the stored
            // values even if the user never touches these fields.
            wtrTime = cp.WtrTime;

            isProtectionRevertive = cp.IsProtectionRevertive;

        }
        #endregion Constructors

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleConnectionWizardProtectionParams", ModuleType.Wizard);
            }
        }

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
            return true;
        }

        public override void LoadPage()
        {
           
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            VerifySelection();
        }

        /// <summary>
        ///  Returns the difference to the next enabled page in the wizard
        /// </summary>
        public override int GetNextPageDiff()
        {
            // Number of pages to move forward, counted from this page: three when modifying an
            // existing connection, two when creating one.
            if (ItsGuiWizard.ModifyAction)
                return 3;
            else
                return 2;
         
        }

        public override BasePageViewModel.PageVisibility IsPageVisible
        {
            get
            {
                if (ItsGuiWizard.ModifyAction)
                {
                    ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                    // When modifying, the page appears only if shared LSPs are used. When
                    // creating, the base class decides.
                    return cp.UseSharedLsps ? BasePageViewModel.PageVisibility.Visible : BasePageViewModel.PageVisibility.Hidden;
                }
                else
                    return base.IsPageVisible;
            }
        }
        
        /// <summary>
        /// Verifies the current protection settings against the model; it does nothing when
        /// modifying an existing connection.
        /// </summary>
        private void VerifySelection()
        {
            if (ItsGuiWizard.ModifyAction)
                return;

            MethodResult result = new MethodResult(MethodResult.OK);
            ConnectionWizardDataHandler cp = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

            cp.WtrTime = wtrTime;
            cp.IsProtectionRevertive = isProtectionRevertive;

            // First step: verify the connection itself. The second step runs only if this one
            // succeeds, and both share the same result variable.
            ItsGuiWizard.WizardData.WizardStep = (int)ConnectionWizardDataHandler.ConnectionWizardStep.VerifyXTRANConnection;

            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

            if (result.Success)
            {
                ConnectionWizardDataHandler cpn = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
                cpn.WizardData.WizardStep = (int)ConnectionWizardDataHandler.ConnectionWizardStep.VerifyProtectedPath;
                // LoadBehavior.None is set before the protected-path verification step.
                cpn.LoadBehavior = LoadBehavior.None;
                Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            }

            if (!result.Success)
            {
                // The title is built from the translated wizard name and the failure caption, and
                // the body aggregates every localized error from the failed step.
                string title = GuiTranslation.Translate((ItsGuiWizard as GuiWizardBase).WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
        }
    }
}
