/*
 * Backs the VRF wizard page for general IP and ARP settings: redirects, unreachables, mask reply,
 * echo reply, default TTL, ARP timeout and ARP retries. Each property setter stores the value,
 * hands it to a fresh VrfDataHandler over the wizard data, then raises its change notification.
 * LoadPage copies the wizard's current values into the properties. IsValid checks the numeric
 * values read from the wizard data against the ranges exposed here, which match the ranges of the
 * Gui numeric boxes for the same settings.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard;
using System;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardVRF
{
    public class WizardVRFPropertiesPageViewModel : WizardBasePageViewModel
    {
        #region Properties

        private bool vrfIPRedirects;

        /// <summary>
        /// The four boolean setters raise a change notification on every assignment, even when the
        /// value has not changed.
        /// </summary>
        public bool VRFIPRedirects
        {
            get
            {
                return this.vrfIPRedirects;
            }
            set
            {
                this.vrfIPRedirects = value;
                // A new handler is built over the wizard's data on each assignment and is used
                // only to pass the value on.
                VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
                dataHndler.IPRedirects = this.vrfIPRedirects;
                OnPropertyChanged("VRFIPRedirects");
            }
        }

        private bool vrfIPUnreachables;

        public bool VRFIPUnreachables
        {
            get
            {
                return this.vrfIPUnreachables;
            }
            set
            {
                this.vrfIPUnreachables = value;
                VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
                dataHndler.IPUnreachables = this.vrfIPUnreachables;
                OnPropertyChanged("VRFIPUnreachables");
            }
        }

        private bool vrfIPMaskReply;

        public bool VRFIPMaskReply
        {
            get
            {
                return this.vrfIPMaskReply;
            }
 
            set
            {
                this.vrfIPMaskReply = value;
                VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
                dataHndler.IPMaskReply = this.vrfIPMaskReply;
                OnPropertyChanged("VRFIPMaskReply");
            }
        }

        private bool vrfEchoReply;

        public bool VRFEchoReply
        {
            get
            {
                return vrfEchoReply;
            }

            set
            {
                vrfEchoReply = value;
                VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
                dataHndler.IPEchoReply = this.vrfEchoReply;
                OnPropertyChanged("VRFEchoReply");
            }
        }

        private int vrfIPDefaultTTL;

        public int VRFIPDefaultTTL
        {
            get
            {
                return vrfIPDefaultTTL;
            }

            set
            {
                // Unlike the boolean setters, the integer setters return early when the value is
                // unchanged, so neither the handler write nor the notification happens.
                if (vrfIPDefaultTTL==value)
                {
                    return;
                }
                vrfIPDefaultTTL = value;
                VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
                dataHndler.IPDefaultTTL = this.vrfIPDefaultTTL;
                OnPropertyChanged("VRFIPDefaultTTL");
            }
        }

        private int vrfARPTimeout;

        public int VRFARPTimeout
        {
            get
            {
                return vrfARPTimeout;
            }

            set
            {
                if (vrfARPTimeout == value)
                {
                    return;
                }
                vrfARPTimeout = value;
                VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
                dataHndler.ARPTimeout = this.vrfARPTimeout;
                OnPropertyChanged("VRFARPTimeout");
            }
        }

        private int vrfARPRetries;

        public int VRFARPRetries
        {
            get
            {
                return vrfARPRetries;
            }

            set
            {
                if (vrfARPRetries == value)
                {
                    return;
                }
                vrfARPRetries = value;
                VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
                dataHndler.ARPRetries = this.vrfARPRetries;
                OnPropertyChanged("VRFARPRetries");
            }
        }

        /// <summary>
        /// Uses the same 1 to 255 range as the GuiIPDefaultTTL box.
        /// </summary>
        public int MinVRFIPDefaultTTL { get { return 1; } }

        public int MaxVRFIPDefaultTTL { get { return 255; } }

        public string VRFIPDefaultTTLErrorText
        {
            get
            {
                // With the TTL bounds, this gives the translated ValueOutOfRange text followed by
                // MinValue = 1 / MaxValue = 255, with each label translated.
                return String.Format("{0}, {1} = {2} / {3} = {4}", GuiTranslation.Translate("ValueOutOfRange"),
                    GuiTranslation.Translate("MinValue"), this.MinVRFIPDefaultTTL,
                    GuiTranslation.Translate("MaxValue"), this.MaxVRFIPDefaultTTL);
            }
        }

        /// <summary>
        /// Uses the same 30 to 86400 range, in seconds, as the GuiARPTimeout box.
        /// </summary>
        public int MinVRFARPTimeout { get { return 30; } }

        public int MaxVRFARPTimeout { get { return 86400; } }

        public string VRFARPTimeoutErrorText
        {
            get
            {
                return String.Format("{0}, {1} = {2} / {3} = {4}", GuiTranslation.Translate("ValueOutOfRange"),
                    GuiTranslation.Translate("MinValue"), this.MinVRFARPTimeout,
                    GuiTranslation.Translate("MaxValue"), this.MaxVRFARPTimeout);
            }
        }

        /// <summary>
        /// Uses the same 2 to 10 range as the GuiARPRetries box.
        /// </summary>
        public int MinVRFARPRetries { get { return 2; } }

        public int MaxVRFARPRetries { get { return 10; } }

        public string VRFARPRetriesErrorText
        {
            get
            {
                return String.Format("{0}, {1} = {2} / {3} = {4}", GuiTranslation.Translate("ValueOutOfRange"),
                    GuiTranslation.Translate("MinValue"), this.MinVRFARPRetries,
                    GuiTranslation.Translate("MaxValue"), this.MaxVRFARPRetries);
            }
        }

        #endregion Properties

        /// <summary>
        /// Never changes from true, so IsSuccess always reports success for this page.
        /// </summary>
        private bool success = true;

        public WizardVRFPropertiesPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

        }

        protected override void OnDispose()
        {

        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardPropsPage"); }
        }

        public override bool IsValid()
        {
            // Values are read back from a handler over the wizard data rather than from this view
            // model's fields. The bounds are inclusive, so an ARP timeout of 30 passes while 29
            // fails.
            VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
            if (dataHndler.IPDefaultTTL < MinVRFIPDefaultTTL || dataHndler.IPDefaultTTL > MaxVRFIPDefaultTTL)
            {
                return false;
            }

            if (dataHndler.ARPTimeout < MinVRFARPTimeout || dataHndler.ARPTimeout > MaxVRFARPTimeout)
            {
                return false;
            }

            if (dataHndler.ARPRetries < MinVRFARPRetries || dataHndler.ARPRetries > MaxVRFARPRetries)
            {
                return false;
            }

            // Reached only when all three numeric values are in range; the four boolean settings
            // are not checked.
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            VrfDataHandler dataHndler = new VrfDataHandler(ItsGuiWizard.WizardData);
            // Going through the property setters means each loaded value is also passed to a
            // handler over the wizard data. An integer value equal to the current field, such as 0
            // on the first load, skips that write.
            this.VRFIPRedirects = dataHndler.IPRedirects;
            this.VRFIPUnreachables = dataHndler.IPUnreachables;
            this.VRFIPMaskReply = dataHndler.IPMaskReply;
            this.VRFEchoReply = dataHndler.IPEchoReply;
            this.VRFIPDefaultTTL = dataHndler.IPDefaultTTL;
            this.VRFARPTimeout = dataHndler.ARPTimeout;
            this.VRFARPRetries = dataHndler.ARPRetries;
        }

        public override void PageLoaded()
        {
            this.Loaded = true;
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // Shows a wait cursor while the wizard moves on; PageLoaded clears it again.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            // Shows the same wait cursor as NextPage when going back.
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
