/*
 * Holds the TDM service type choices for the service wizard (protocol, usage, time slot count,
 * differential clocking, hitless switching, single path) and writes each change straight into the
 * wizard data through a new TdmWizardDataHandler over guiWizard.WizardData. The calls run in a set
 * order: the constructor builds the label tables and the serial and optical low speed
 * sub-controls, InitControl gives the owner page and default field values, and LoadControl reads
 * saved values back from the wizard data. Both InitControl and LoadControl set the backing fields
 * directly, so they raise no change events and write nothing back. The property setters write to
 * the wizard data, raise change events for the values that depend on them, and ask the owner page
 * to rebuild its pages.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;

// ReSharper disable InconsistentNaming

namespace BELROBEX.Gui.WizardService
{
#pragma warning disable 1591
    /// <summary>
    /// Most setters call parentPage without a null check, so InitControl must run before any of
    /// them is used; only NumberTimeSlots checks for a null owner page.
    /// </summary>
    public class TdmServiceTypeControlVM : BaseControl, IServiceTypeControl
#pragma warning restore 1591
    {
        #pragma warning disable 1591
        #pragma warning disable 1570

        public GuiWizard ItsGuiWizard { get { return guiWizard; } }
        /// <summary>
        /// Each key is a usage the user can pick, mapped to its translated label from
        /// GuiTdmServiceInfo; the constructor fills it with Satop and Cesop.
        /// </summary>
        public Dictionary<TdmDefines.TdmType, string> AvailableTdmTypes { get; set; }
        public Dictionary<TdmDefines.TdmProtocol, string> AvailableTdmProtocols { get; set; }
        public TdmDefines.TdmType SelectedTdmUsage
        {
            get { return selectedTdmUsage; }
            // Writes the usage into the wizard data first, so the time slot update and the page
            // reload below both see the new usage.
            set
            {
                selectedTdmUsage = value;
                OnPropertyChanged("SelectedTdmUsage");
                OnPropertyChanged("DifferentialClockingEnabled");

                var dataHandler = new TdmWizardDataHandler(guiWizard.WizardData);
                dataHandler.TdmType = selectedTdmUsage;
                // With IsC3794 true, each change of usage resets the slot count to 12, and any
                // count entered before is dropped.
                if (IsC3794)
                {
                    numberTimeSlots = 12;
                }
                // The handler only gets a real count when the protocol is C3794 and the usage is
                // Cesop; for example, C3794 with Satop sends -1.
                UpdateNumberOfTimeslots();

                if (SelectedTdmProtocol == TdmDefines.TdmProtocol.OpticalLowSpeedSerial)
                {
                    // The optical low speed sub-control keeps its own Satop flag, and it is only
                    // refreshed while that protocol is selected.
                    ItsOlsControl.IsSatop = selectedTdmUsage == TdmDefines.TdmType.Satop;
                }
                parentPage.ReloadReconstructPages();
            }
        }
        public TdmDefines.TdmProtocol SelectedTdmProtocol
        {
            get { return selectedTdmProtocol; }
            set
            {
                // The protocol goes into the wizard data before the checks below, because the
                // nested setters they call reload pages from that data.
                selectedTdmProtocol = value;
                var dataHandler = new TdmWizardDataHandler(guiWizard.WizardData);
                dataHandler.TdmProtocol = selectedTdmProtocol;

                OnPropertyChanged("SelectedTdmProtocol");
                // Four-wire and four-codir allow only Cesop usage. That usage is set through the
                // property, so it is also written to the wizard data, and TdmUsageEnabled becomes
                // false and locks the choice.
                if (IsFourWire || IsFourCodir)
                {
                    SelectedTdmUsage = TdmDefines.TdmType.Cesop;
                    DifferentialClocking = false;
                }
                if (IsSerial)
                {
                    DifferentialClocking = false;
                    ItsSerialControl.InitSerial();
                }
                if (IsOpticalLowSpeed)
                {
                    ItsOlsControl.Init();
                }
                // All these flags are computed from selectedTdmProtocol, so each one is announced
                // again even when only some of them changed.
                OnPropertyChanged("IsSerial");
                OnPropertyChanged("IsFourWire");
                OnPropertyChanged("IsFourCodir");
                OnPropertyChanged("IsC3794");
                OnPropertyChanged("IsOpticalLowSpeed");
                OnPropertyChanged("TdmUsageEnabled");
                OnPropertyChanged("IsUsageEnabled");
                OnPropertyChanged("DifferentialClockingEnabled");
                // For Serial and OpticalLowSpeedSerial this returns without touching
                // NumberOfAutoTimeSlots, so the value stored earlier stays in the wizard data.
                UpdateNumberOfTimeslots();
                parentPage.ReloadReconstructPages();
            }
        }
        /// <summary>
        /// Usage cannot be changed while a service is being modified, or when the protocol forces
        /// Cesop.
        /// </summary>
        public bool TdmUsageEnabled { get { return !IsFourWire && !IsFourCodir && !ItsGuiWizard.ModifyAction; } }
        public bool IsSerial { get { return selectedTdmProtocol == TdmDefines.TdmProtocol.Serial; } }
        public bool IsOpticalLowSpeed { get { return selectedTdmProtocol == TdmDefines.TdmProtocol.OpticalLowSpeedSerial; } }
        public  bool IsFourWire { get { return selectedTdmProtocol == TdmDefines.TdmProtocol.FourWire; } }
        public  bool IsFourCodir { get { return selectedTdmProtocol == TdmDefines.TdmProtocol.FourCodir; } }
        public bool IsUsageEnabled { get { return !ItsGuiWizard.ModifyAction; } }
        public bool IsC3794 { get { return selectedTdmProtocol == TdmDefines.TdmProtocol.C3794; } }

        public int NumberTimeSlots
        {
            // Returns -1 as a marker when slot counts do not apply. For example, E1 gives -1
            // whatever numberTimeSlots holds.
            get { return UseNumberTimeSlots ? numberTimeSlots : -1; }
            set
            {
                numberTimeSlots = value;
                UpdateNumberOfTimeslots();
                // Only this setter checks for a missing owner page, so it can be set before
                // InitControl.
                if (parentPage != null)
                {
                    parentPage.ReloadReconstructPages();
                }
            }
        }

        private void UpdateNumberOfTimeslots()
        {
            if (IsSerial || IsOpticalLowSpeed)
            {
                return;
            }

            var dataHandler = new TdmWizardDataHandler(guiWizard.WizardData);
            // The getter's -1 marker is written as is when slot counts do not apply.
            dataHandler.NumberOfAutoTimeSlots = NumberTimeSlots;
            OnPropertyChanged("UseNumberTimeSlots");
            OnPropertyChanged("UseNumberTimeSlotsLabelEnabled");
            OnPropertyChanged("NumberTimeSlots");
        }

        /// <summary>
        /// Slot counts apply only when both the C3794 protocol and Cesop usage are selected.
        /// </summary>
        public bool UseNumberTimeSlots
        {
            get
            {
                return SelectedTdmProtocol == TdmDefines.TdmProtocol.C3794
                       && SelectedTdmUsage == TdmDefines.TdmType.Cesop;
            }
        }

        public bool UseNumberTimeSlotsLabelEnabled
        {
            get { return UseNumberTimeSlots && !ItsGuiWizard.ModifyAction; }
        }

        public bool DifferentialClocking
        {
            get { return differentialClocking; }
            set
            {
                // Besides the reload, the page is asked to recheck page visibility, as the hitless
                // switching setter also does.
                differentialClocking = value;
                OnPropertyChanged("DifferentialClocking");
                var dataHandler = new TdmWizardDataHandler(guiWizard.WizardData);
                dataHandler.DifferentialClocking = value;
                parentPage.PagesVisibilityChange();
                parentPage.ReloadReconstructPages();
            }
        }

        /// <summary>
        /// Differential clocking is disabled for Serial and FourWire; the protocol setter also
        /// forces the value to false for those and for FourCodir.
        /// </summary>
        public bool DifferentialClockingEnabled { get { return !IsSerial && !IsFourWire; } }
        public bool TdmHitlessSwitching
        {
            get { return tdmHitlessSwitching; }
            set
            {
                tdmHitlessSwitching = value;
                // Single path is only kept while hitless switching is on. It is cleared through
                // its property, so the wizard data gets false and the pages reload before
                // HitlessSwitching itself is written.
                if (!value)
                {
                    TdmSinglePath = false;
                }
                OnPropertyChanged("TdmHitlessSwitching");
                var dataHandler = new TdmWizardDataHandler(guiWizard.WizardData);
                dataHandler.HitlessSwitching = value;
                parentPage.PagesVisibilityChange();
                parentPage.ReloadReconstructPages();
            }
        }

        /// <summary>
        /// Returns one entry, keyed by the page number of the hitless Xtran selection page in the
        /// reconstructed wizard: visible and enabled when hitless switching is on, hidden when it
        /// is off.
        /// </summary>
        public Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
        {
            var retVal = new Dictionary<int, BasePageViewModel.PageVisibility>();
            
            var hsPageNum = parentPage.ReconstructGuiWizard.GetWizardPageNumber(typeof(WizardHitlessXtranSelectionViewModel).Name);

            if (TdmHitlessSwitching)
            {
                retVal.Add(hsPageNum, BasePageViewModel.PageVisibility.VisibleEnabled);
            }
            else
            {
                retVal.Add(hsPageNum, BasePageViewModel.PageVisibility.Hidden);
            }
            return retVal;
        }
#pragma warning disable 1591

        public bool TdmSinglePath
#pragma warning restore 1591
        {
            get { return tdmSinglePath; }
            set
            {
                tdmSinglePath = value;
                OnPropertyChanged("TdmSinglePath");
                var dataHandler = new TdmWizardDataHandler(guiWizard.WizardData);
                dataHandler.SinglePath = value;
                parentPage.ReloadReconstructPages();
            }
        }
        public SerialControlVM ItsSerialControl { get; set; }
        public OpticalLowSpeedControlVM ItsOlsControl { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Shared with both sub-controls. Each handler made in this class wraps its WizardData, so
        /// all writes land in the same wizard state.
        /// </summary>
        private BELROBEX.GuiRD.GuiWizard guiWizard;
        private TdmDefines.TdmType selectedTdmUsage;
        private TdmDefines.TdmProtocol selectedTdmProtocol;
        private int numberTimeSlots;
        /// <summary>
        /// Set only by InitControl; null until then.
        /// </summary>
        private WizardBasePageViewModel parentPage;
        private bool
            differentialClocking,
            tdmHitlessSwitching,
            tdmSinglePath;

#pragma warning disable 1591

        public TdmServiceTypeControlVM(GuiWizard gWiz)
#pragma warning restore 1591
        {
            this.guiWizard = gWiz;
            // The protocol table below lists every protocol the setter checks for, plus E1 and T1.
            AvailableTdmTypes = new Dictionary<TdmDefines.TdmType, string>
            {
                {
                    TdmDefines.TdmType.Satop,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmUsagePortBased
                },
                {
                    TdmDefines.TdmType.Cesop,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmUsageTSBased
                }
            };
            AvailableTdmProtocols = new Dictionary<TdmDefines.TdmProtocol, string>
            {
                {
                    TdmDefines.TdmProtocol.E1,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmProtocolE1
                },
                {
                    TdmDefines.TdmProtocol.T1,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmProtocolT1
                },
                {
                    TdmDefines.TdmProtocol.C3794,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmProtocolC3794
                },
                {
                    TdmDefines.TdmProtocol.Serial,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmProtocolSerial
                },
                {
                    TdmDefines.TdmProtocol.FourWire,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmProtocolFourWire
                },
                {
                    TdmDefines.TdmProtocol.FourCodir,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmProtocolFourCodir
                },
                {
                    TdmDefines.TdmProtocol.OpticalLowSpeedSerial,
                    GuiTdmServiceInfo.ServiceWizardLabelTdmProtocolOpticalLowSpeed
                }
            };
            // Both sub-controls get the same wizard, so their settings go into the same wizard
            // data.
            ItsSerialControl = new SerialControlVM(gWiz);
            ItsOlsControl = new OpticalLowSpeedControlVM(gWiz);
        }

#pragma warning disable 1591

        /// <summary>
        /// Sets fields without going through the setters, so no change events fire and the wizard
        /// data keeps its contents until the user changes something. The defaults are E1, Satop and
        /// 12 slots, with every switch off.
        /// </summary>
        public void InitControl(WizardBasePageViewModel ownerPage)
#pragma warning restore 1591
        {
            parentPage = ownerPage;
            ItsSerialControl.ParentPage = ownerPage;
            selectedTdmUsage = TdmDefines.TdmType.Satop;
            selectedTdmProtocol = TdmDefines.TdmProtocol.E1;
            differentialClocking = false;
            tdmHitlessSwitching = false;
            tdmSinglePath = false;
            numberTimeSlots = 12;
        }

#pragma warning disable 1591

        /// <summary>
        /// Reads the saved state directly into the fields, which skips the write-back, the forced
        /// values and the page reloads that the setters do; the sub-controls then load their own
        /// state.
        /// </summary>
        public void LoadControl()
#pragma warning restore 1591
        {
            var wizDataHandler = new TdmWizardDataHandler(guiWizard.WizardData);
            selectedTdmUsage = wizDataHandler.TdmType;
            selectedTdmProtocol = wizDataHandler.TdmProtocol;
            differentialClocking = wizDataHandler.DifferentialClocking;
            tdmHitlessSwitching = wizDataHandler.HitlessSwitching;
            tdmSinglePath = wizDataHandler.SinglePath;
            numberTimeSlots = wizDataHandler.NumberOfAutoTimeSlots;
            ItsSerialControl.LoadControl();
            ItsOlsControl.LoadControl();
        }

#pragma warning disable 1591

        /// <summary>
        /// This control has no checks and accepts any state.
        /// </summary>
        public bool IsValidControl()
#pragma warning restore 1591
        {
            return true;
        }
    }
}
