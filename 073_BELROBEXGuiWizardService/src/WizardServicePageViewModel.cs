/*
 * Base for service wizard pages that adds fixed value ranges for bandwidth, burst size and frame
 * size. It also builds translated out-of-range messages from those same bounds, and a factory for
 * the data handler over a page's wizard data. Derived pages can bind the min/max properties to
 * their editors and show the matching error text, so limits and messages agree.
 */
using System;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// base class for all pages of ServiceWizard
    /// </summary>
    public abstract class WizardServicePageViewModel : WizardBasePageViewModel
    {

       
        #region members

        /// <summary>
        /// Instance backing field for the burst-size minimum; unlike the other bounds it can change
        /// at run time.
        /// </summary>
        int acBurstSizeMinValue = 0;
        /// <summary>
        /// Protected constants; several are not exposed as properties here and are left for derived
        /// pages to use directly.
        /// </summary>
        protected const int QOSPRIOMINVALUE = 0;
        protected const int QOSPRIOMAXVALUE = 4;
        protected const int ACBANDWIDTHMINVALUE = 0;
        protected const int ACBANDWIDTHMAXVALUE = 10000000;
        protected const int ACBURSTSIZEMINVALUE = 0;
        protected const int ACBURSTSIZEMAXVALUE = 256000;
        protected const int ACBANDWDITH = 50000;
        protected const int ACBURSTSIZE = 15220;

        #endregion

        public int AcBandWidthMinValue => ACBANDWIDTHMINVALUE;

        public int AcBandWidthMaxValue => ACBANDWIDTHMAXVALUE;

        /// <summary>
        /// Virtual and raising PropertyChanged so a derived page can raise the minimum and bound
        /// editors see it; AcBurstSizeErrorText reads this property, not ACBURSTSIZEMINVALUE, so
        /// its text follows the current minimum.
        /// </summary>
        public virtual int AcBurstSizeMinValue
        {
            get { return acBurstSizeMinValue; }
            set
            {
                acBurstSizeMinValue = value;
                OnPropertyChanged("AcBurstSizeMinValue");
            }
        }

        public int AcBurstSizeMaxValue => ACBURSTSIZEMAXVALUE;

        public string AcBandWidthErrorText
        {
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(ACBANDWIDTHMINVALUE) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(ACBANDWIDTHMAXVALUE); }
        }

        public string AcPeakBandWidthErrorText
        {
            // The lower bound is shown as the translated text of "QosMinValueIsBandwidth" rather
            // than as a number.
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + GuiTranslation.Translate("QosMinValueIsBandwidth", ModuleType.Wizard) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(ACBANDWIDTHMAXVALUE); }
        }

        public string AcBurstSizeErrorText
        {
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(AcBurstSizeMinValue) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(ACBURSTSIZEMAXVALUE); }
        }

        public string AcPeakBurstSizeErrorText
        {
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + GuiTranslation.Translate("QosMinValueIsBurstsize", ModuleType.Wizard) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(ACBURSTSIZEMAXVALUE); }
        }

        public string MaxFrameSizeErrorText
        {
            // The bounds 64 and 9238 appear here and again in MinOfMaxFrameSize and
            // MaxOfMaxFrameSize; change all of them together so the message matches the limits.
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(64) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(9238); }
        }

        public int MinOfMaxFrameSize => 64;
        public int MaxOfMaxFrameSize => 9238;
		
        #region public methods


        public WizardServicePageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

        }

        #endregion

        #region protected methods

        /// <summary>
        /// Returns a new ServiceWizardDataHandler over the given data on each call, typed as the
        /// interface.
        /// </summary>
        protected IServiceWizardDataHandler GetWizardDataHandler(WCFWizardData wizData)
        {
            return new ServiceWizardDataHandler(wizData);
        }
        #endregion
    }
}
