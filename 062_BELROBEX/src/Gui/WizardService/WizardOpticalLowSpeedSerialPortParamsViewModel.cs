/*
 * View model for the wizard page that shows the short-haul ports and lets the user toggle
 * short-haul links. LoadPage builds a handler over the wizard's data, and only when exactly two
 * ports were inserted does it fill in the port texts and link flags. The link setters write each
 * change back into the wizard data through a freshly built handler. NextPage reloads the handler
 * from the wizard data and marks the page successful. In modify mode, Back jumps two pages.
 */
namespace BELROBEX.Gui.WizardService
{
    using System.Runtime.CompilerServices;
    using System.Windows.Input;
    using Common;
    using GuiRD;
    using NetworkConfigurator.Service;
    using NetworkConfigurator.ServiceWizard;
    using WizardService;

    public class WizardOpticalLowSpeedSerialPortParamsViewModel : WizardServicePageViewModel
    {
        public WizardOpticalLowSpeedSerialPortParamsViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("WizardOpticalLowSpeedSerialPortParamsPage", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Display text for the first short-haul port; LoadPage fills it.
        /// </summary>
        public string ShortHaulFirstPort
        {
            get
            {
                return this.shortHaulLinkFirstPort;
            }
            set
            {
                this.shortHaulLinkFirstPort = value;
                this.OnPropertyChanged("ShortHaulFirstPort");
            }
        }

        public string ShortHaulSecondPort
        {
            get
            {
                return this.shortHaulLinkSecondPort;
            }
            set
            {
                this.shortHaulLinkSecondPort = value;
                this.OnPropertyChanged("ShortHaulSecondPort");
            }
        }

        /// <summary>
        /// Stores the flag locally. It is pushed into the wizard data for the first inserted port
        /// only when exactly two ports are inserted; otherwise only the local value changes.
        /// </summary>
        public bool ShortHaulLinkFirst
        {
            get
            {
                return this.shortHaulLinkFirst;
            }

            set
            {
                this.shortHaulLinkFirst = value;
                // A new handler is built over the wizard's current data on every set, so no
                // handler is cached between calls.
                OpticalLowSpeedSerialWizardDataHandler opticalLowSpeedSerialDH = new OpticalLowSpeedSerialWizardDataHandler(base.ItsGuiWizard.WizardData);
                if (opticalLowSpeedSerialDH.InsertedPorts.Count == 2)
                {
                    opticalLowSpeedSerialDH.SetShortHaulLink(opticalLowSpeedSerialDH.InsertedPorts[0], value);
                }

                this.OnPropertyChanged("ShortHaulLinkFirst");
            }
        }

        public bool ShortHaulLinkSecond
        {
            get
            {
                return this.shortHaulLinkSecond;
            }

            set
            {
                this.shortHaulLinkSecond = value;
                OpticalLowSpeedSerialWizardDataHandler opticalLowSpeedSerialDH = new OpticalLowSpeedSerialWizardDataHandler(base.ItsGuiWizard.WizardData);
                if (opticalLowSpeedSerialDH.InsertedPorts.Count == 2)
                {
                    opticalLowSpeedSerialDH.SetShortHaulLink(opticalLowSpeedSerialDH.InsertedPorts[1], value);
                }

                this.OnPropertyChanged("ShortHaulLinkSecond");
            }
        }

        /// <summary>
        /// Reads the global expert-mode flag on each access; no change notification is raised for
        /// it.
        /// </summary>
        public bool ExpertEnabled
        {
            get
            {
                return GUIModel.Statics.ItsIModel.AppExpertMode;
            }
        }

        public bool ShowError
        {
            get
            {
                return this.showError;
            }

            set
            {
                this.showError = value;
                this.OnPropertyChanged("ShowError");
            }
        }

        /// <summary>
        /// Clears any shown error and always accepts the page.
        /// </summary>
        public override bool IsValid()
        {
            this.ShowError = false;
            bool retValue = true;
            return retValue;
        }

        public override bool IsPreviousPageValid()
        {
            bool retValue = true;
            return retValue;
        }

        /// <summary>
        /// Stays false until NextPage has run.
        /// </summary>
        public override bool IsSuccess()
        {
            return this.isSucces;
        }

        public override void LoadPage()
        {
            MethodResult result = new MethodResult(MethodResult.OK);
            OpticalLowSpeedSerialWizardDataHandler opticalLowSpeedSerialDH = new OpticalLowSpeedSerialWizardDataHandler(base.ItsGuiWizard.WizardData);
            // With any other count of inserted ports, every field keeps its previous value, which
            // starts as null or false.
            if (opticalLowSpeedSerialDH.InsertedPorts.Count == 2)
            {
                // In internal loopback, the short-haul ports are the inserted ports themselves.
                if (opticalLowSpeedSerialDH.LoopBackMode == OpticalLowSpeedSerialDefines.OLSLoopbackMode.InternalLoopback)
                {
                    this.ShortHaulFirstPort = opticalLowSpeedSerialDH.InsertedPorts[0].ToString();
                    this.ShortHaulSecondPort = opticalLowSpeedSerialDH.InsertedPorts[1].ToString();
                }
                else
                {
                    // Otherwise the short-haul port is the port two ids higher on the same parent.
                    // For example, an inserted port with Id 1 gives an address with Id 3 named
                    // "P3".
                    Address insertedAddress0 = opticalLowSpeedSerialDH.InsertedPorts[0];
                    Address shortHaulAddress0 = Address.CreatePortAddress(insertedAddress0.ParentAddress, insertedAddress0.Id + 2, "P" + (insertedAddress0.Id + 2), insertedAddress0.Id + 2);
                    this.ShortHaulFirstPort = shortHaulAddress0.ToString();
                    Address insertedAddress1 = opticalLowSpeedSerialDH.InsertedPorts[1];
                    Address shortHaulAddress1 = Address.CreatePortAddress(insertedAddress1.ParentAddress, insertedAddress1.Id + 2, "P" + (insertedAddress1.Id + 2), insertedAddress1.Id + 2);
                    this.ShortHaulSecondPort = shortHaulAddress1.ToString();
                }

                // Assigning through the setters also writes each flag back into the wizard data
                // via SetShortHaulLink.
                this.ShortHaulLinkFirst = opticalLowSpeedSerialDH.IsShortHaulLink(opticalLowSpeedSerialDH.InsertedPorts[0]);
                this.ShortHaulLinkSecond = opticalLowSpeedSerialDH.IsShortHaulLink(opticalLowSpeedSerialDH.InsertedPorts[1]);
                // Both flags are set only here and raise no change notification.
                this.ShortHaulFirstPortSupported = true;
                this.ShortHaulSecondPortSupported = true;
            }
        }

        public override void NextPage()
        {
            // A fresh handler is loaded from the wizard data before the page is marked successful.
            OpticalLowSpeedSerialWizardDataHandler opticalLowSpeedSerialDH = new OpticalLowSpeedSerialWizardDataHandler(base.ItsGuiWizard.WizardData);
            opticalLowSpeedSerialDH.LoadWizardData(base.ItsGuiWizard.WizardData);
            this.isSucces = true;
        }

        public override int GetPrevPageDiff()
        {
            // Pairs with the type selection page's forward jump of 2. Using the page numbers in
            // GuiOpticalLowSpeedSerialServiceWizard, 4 minus 2 lands on type selection (2) and
            // passes over port selection (3).
            bool modifyAction = this.ItsGuiWizard.ModifyAction;
            if (modifyAction)
            {
                return 2;
            }

            return base.GetPrevPageDiff();
        }

        public bool ShortHaulFirstPortSupported { get; set; }

        public bool ShortHaulSecondPortSupported { get; set; }

        public override void PageLoaded()
        {
            ((GuiWizardBase)base.ItsGuiWizard).PageContentLoaded(((GuiWizardBase)base.ItsGuiWizard).GetWizardPageNumber(base.GetType().Name), false);
            // Clears any override cursor so the normal cursor returns once the page is shown.
            Mouse.OverrideCursor = default(Cursor);
        }

        private string shortHaulLinkFirstPort;

        private string shortHaulLinkSecondPort;

        private bool shortHaulLinkFirst;

        private bool shortHaulLinkSecond;

        /// <summary>
        /// Set only by NextPage; read by IsSuccess.
        /// </summary>
        private bool isSucces;

        private bool showError;
    }
}
