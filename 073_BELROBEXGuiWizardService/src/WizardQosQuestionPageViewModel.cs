/*
 * View model for the quality-of-service page of the service wizard: it shows and edits service
 * priority, port or service QoS mode, bandwidth, burst size, frame count and the packet size mix,
 * and writes each change into the shared wizard data through short-lived data handlers. Some
 * changes also run a backend wizard step through Statics.ItsIModel.WizardStep and adopt the wizard
 * data it returns, so later handlers must be built over the new data. LoadPage fills the page once
 * per load cycle, and PageLoaded marks it loaded so returning to the page keeps the user's edits.
 * Burst size and number of frames are kept consistent with each other through SetAcBursSize, and
 * the field overhead must be current before either is computed. NextPage marks the next page and
 * the summary for reload and, when settings are editable and defaults are calculated, validates
 * the values with a wizard step.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.Gui.WizardService
{
	public class WizardQosQuestionPageViewModel : WizardServicePageViewModel
	{
		#region private fields

		private bool isSuccess;
		private string qosMode;
		private bool portQosMode;
		private int servicePriority;
		private int acBandWidth;
		private int acBurstSize;
		private bool calculateDefaults;
		private bool calculateSizePackets;
		private bool showCalculateDefaults;
		private PacketSizePreset packetSizeMode;
		private int minPacketPercentage;
		private int minPacketSize;
		private int mediumPacketPercentage;
		private int mediumPacketSize;
		private int maxPacketPercentage;
		private int maxFrameSize;
		private string totalPercentage;
		private bool totalPercentageValid;
		/// <summary>
		/// Usually derived from the burst size by SetAcBursSize rather than stored directly, so it
		/// can be rounded down from what the user typed.
		/// </summary>
		private int numberOfFrames;
		private int qosPrioMaxValue;
		/// <summary>
		/// Holds translated warning text from the last constraint check; cleared whenever the user
		/// edits burst size or frame count, or leaves the page backwards.
		/// </summary>
		private string pageMessage;
		/// <summary>
		/// Bytes added to each frame when burst size and frame count are converted: 0 in port mode,
		/// otherwise 22 plus the handler's ServiceRelatedOverhead; set by the QosMode setter and
		/// LoadPage.
		/// </summary>
		private int overhead;
		private bool isModifyPriorityAllowed;
		private bool isValid;
		/// <summary>
		/// Set in LoadPage when the default parameter step fails, telling the wizard to return to
		/// the previous page.
		/// </summary>
		private bool goBack;

		#endregion

		#region public properties

		/// <summary>
		/// Index 0 is the port mode label and index 1 the service mode label; the QosMode setter
		/// and LoadPage both rely on this order.
		/// </summary>
		public List<string> QosModeSelection { get; set; }
		public string QosMode
		{
			get { return this.qosMode; }
			set 
            {
				// A null selection is ignored, so the mode and all derived values stay as they
				// were.
				if (value == null)
				{
					return ;
				}
				this.qosMode = value;
				this.OnPropertyChanged("QosMode");

				var dh = new DatahandlerServiceWizardEthernet(this.ItsGuiWizard.WizardData);
                // Port mode is chosen only when the text equals the first selection entry exactly.
                dh.PortBasedCalculation = this.qosMode == QosModeSelection[0];

                this.PortQosMode = dh.PortBasedCalculation;
                // Resets the bandwidth to the default constant; that setter already recomputes the
                // burst size, but with the old overhead.
                this.AcBandWidth = ACBANDWDITH;
                // For example, in service mode with a ServiceRelatedOverhead of 4, the overhead
                // becomes 26; in port mode it is 0.
                this.overhead = this.PortQosMode ? 0 : 22 + dh.ServiceRelatedOverhead;
                this.AcBurstSizeMinValue = this.maxFrameSize;

                // Runs again after the overhead has been updated, so the default burst size and
                // frame count use the new mode's overhead.
                this.SetDefaultNumberOfFrames();

            }
		}

        /// <summary>
        /// False only when the wizard is a GuiServiceWizard with IsVlanBasedIcoEthernet set; any
        /// other wizard counts as port based.
        /// </summary>
        public bool IsPortBased { get { return !(this.ItsGuiWizard is GuiServiceWizard && (this.ItsGuiWizard as GuiServiceWizard).IsVlanBasedIcoEthernet); } }

        public bool PortQosMode 
        {
            get { return this.portQosMode; }
            set 
            { 
                this.portQosMode = value;
                // The bandwidth and burst size labels depend on this mode, so their change is
                // raised as well.
                this.OnPropertyChanged("PortQosMode");
                this.OnPropertyChanged("ServiceWizardLabelBandwidth");
                this.OnPropertyChanged("ServiceWizardLabelBurstsize");
            }
        }     

        public string ServiceWizardLabelBandwidth
        {
            get
            {
                return GuiTranslation.Translate(this.PortQosMode ? "ServiceWizardLabelPortBandwidth" : "ServiceWizardLabelServiceBandwidth", ModuleType.Wizard);
            }
        }

        public string ServiceWizardLabelBurstsize
        {
            get
            {
                return GuiTranslation.Translate(this.PortQosMode ? "ServiceWizardLabelPortBurstsize" : "ServiceWizardLabelServiceBurstsize", ModuleType.Wizard);
            }
        }

        public bool IsModifyProprityAllowed { get; private set; }

        public virtual int ServicePriority
        {
            get
            {
                return this.servicePriority;
            }
            set
            {
                this.servicePriority = value;
                // The new priority is set on a handler over the wizard data; if that leaves
                // default QoS parameters in place, the packet size mode and CalculateSizePackets
                // stay untouched.
                if (new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData) { ServicePriority = this.servicePriority }.HasDefaultQosParameters)
                {
                    //we are using default qos params so 
                    //don't touch packet size mode, CalculateSizePackets if the user did a full modify service
                    return;
                }
                switch (this.servicePriority)
                {
                    // Priority 0 gets custom packets and priority 1 small packets, both with size
                    // calculation on; every higher priority gets small packets with calculation
                    // off. LoadPage uses the same 0 or 1 rule for calculateSizePackets.
                    case 0:
                        // Assigning through the property may run a backend wizard step and reload
                        // the percentages.
                        this.PacketSizeMode = PacketSizePreset.CustomPackets;
                        this.CalculateSizePackets = true;
                        break;
                    case 1:
                        this.PacketSizeMode = PacketSizePreset.SmallPackets;
                        this.CalculateSizePackets = true;
                        break;
                    default:
                        this.PacketSizeMode = PacketSizePreset.SmallPackets;
                        this.CalculateSizePackets = false;
                        break;
                }
            }
        }
        public int QosPrioMinValue
        {
            get { return 0; }
        }
        public int QosPrioMaxValue
        {
            get { return this.qosPrioMaxValue; }
            set
            {
                this.qosPrioMaxValue = value;
                this.OnPropertyChanged("QosPrioMaxValue");
                this.OnPropertyChanged("QosPrioErrorText");
                this.OnPropertyChanged("QosPrioTooltip");
            }
        }
        public string QosPrioErrorText
        {
            get
            {
                // Builds a message such as "ValueOutOfRange, MinValue = 0 / MaxValue = 7" from
                // translated parts, where the maximum comes from the backend.
                return GuiTranslation.Translate("ValueOutOfRange") + ", " +
                       GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(this.QosPrioMinValue) + " / " +
                       GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(this.QosPrioMaxValue);
            }
        }

        public string QosPrioTooltip
        {
            get
            {
                // The lowest value, 0, is labelled lowest priority and QosPrioMaxValue highest
                // priority.
                return Convert.ToString(this.QosPrioMinValue) + " = " + GuiTranslation.Translate("ServiceWizardTooltipQosLowestPriority", ModuleType.Wizard) + ", " +
                        Convert.ToString(this.QosPrioMaxValue) + " = " + GuiTranslation.Translate("ServiceWizardTooltipQosHighestPriority", ModuleType.Wizard);
            }
        }
        #region Default Qos
        public bool ShowCalculateDefaults 
        { 
            get { return this.showCalculateDefaults; } 
            set
            {
                this.showCalculateDefaults = value;
                this.OnPropertyChanged("ShowCalculateDefaults");
            }
        }
        public bool CalculateDefaults 
        {
            get { return this.calculateDefaults; }
            set
            {
                this.calculateDefaults = value;
                this.OnPropertyChanged("CalculateDefaults");

                // Switching defaults on reapplies the stored bandwidth, recomputes the default
                // frame count, and reassigns QosMode so its setter recomputes the overhead and the
                // minimum burst size.
                if (this.calculateDefaults)
                {
                    this.AcBandWidth = this.acBandWidth;
                    this.SetDefaultNumberOfFrames();

                    this.QosMode = this.qosMode;
                }
                // These notifications are raised even when defaults are switched off, because the
                // getters of these properties return 0 or -1 while defaults are off during a
                // modify.
                this.OnPropertyChanged("IsCustom");
                this.OnPropertyChanged("AcBurstSize");
                this.OnPropertyChanged("AcBandWidth");
                this.OnPropertyChanged("CalculateSizePackets");
                this.OnPropertyChanged("AcBurstSizeMinValue");
            }
        }
        #endregion
        public bool CalculateSizePackets
        {
            // Reads false whenever CalculateDefaults is off, whatever was last stored.
            get { return this.calculateSizePackets && this.calculateDefaults; }
            set
            {
                this.calculateSizePackets = value;
                this.OnPropertyChanged("CalculateSizePackets");
                this.OnPropertyChanged("IsCustom");
            }
        }
        public int AcBandWidth
        {
            get
            {
                // When an existing service is modified without recalculating defaults, the page
                // shows 0 instead of the stored value.
                if (((GuiWizardBase)ItsGuiWizard).ModifyAction && !CalculateDefaults)
                    return 0;
                return acBandWidth;
            }
            set
            {
                this.acBandWidth = value;
                var dh = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                dh.ServiceNetworkBandwidth = value;
                // In port mode every port AC bandwidth entry gets the same value for both Cir and
                // Pir, read, changed and written back one key at a time.
                if (this.PortQosMode)//L2SW-2777
                {
                    foreach (var p in dh.PortAcBandwidths)
                    {
                        var bw = p.Value;
                        bw.Cir = value;
                        bw.Pir = value;
                        dh.SetPortAcBandwidth(p.Key, bw);
                    }
                }
                this.OnPropertyChanged("AcBandWidth");
                // A new bandwidth recomputes the burst size to the ten-frame default.
                this.SetDefaultNumberOfFrames();
            }
        }

        public int AcBurstSize
        {
            get
            {
                if (((GuiWizardBase)ItsGuiWizard).ModifyAction && !CalculateDefaults)
                    return 0;
                return this.acBurstSize;
            }
            set
            {
                // A burst size typed by the user is written directly, and the frame count is
                // derived from it; any earlier constraint warning is cleared.
                this.SetAcBursSize(value);
                this.pageMessage = string.Empty;
            }
        }

        public bool SettingsEnabled { get; private set; }
        public Dictionary<PacketSizePreset, string> PacketSizeModes { get; private set; }
        public PacketSizePreset PacketSizeMode
        {
            get { return packetSizeMode; }
            set
            {
                packetSizeMode = value;
                this.OnPropertyChanged("PacketSizeMode");

                BELROBEX.Common.MethodResult result = new MethodResult(MethodResult.OK);

                var sWDH = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                // With default QoS parameters, the choice is stored and notified but no backend
                // step runs and the percentages stay as they are.
                if(sWDH.HasDefaultQosParameters)
                {
                    //we are using default qos params so don't touch min, medium, max percentages because WAN or ICO-E isn't completely set up yet
                    return;
                }

                sWDH.PacketSize = value;
                sWDH.ServicePriority = this.ServicePriority;

                // Port mode asks the backend for defaults for the network bandwidth, service mode
                // for the service defaults.
                if (portQosMode)
                    sWDH.WizardData.WizardStep = (int) ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettingsForNetworkBandwidth;
                else 
                    sWDH.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettings;

                var wd = Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out result);
                // On failure the first error is logged and the percentages are left unchanged; the
                // chosen mode stays set.
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard getDefaultParameterSettings step failure: {0}.", result.Errors[0].ErrorText);
                    return;
                }
                // The backend returns new wizard data; it replaces the wizard's data and the
                // handler is reloaded so the maximum priority and custom percentages are read from
                // it.
                this.ItsGuiWizard.WizardData = wd;
                sWDH.LoadWizardData(wd);

                this.QosPrioMaxValue = sWDH.MaxServicePriority;

                //and use this values to set MinPacketPercentage, MediumPacketPercentage,MaxPacketPercentage
                switch (this.packetSizeMode)
                {
                    case NetworkConfigurator.Service.PacketSizePreset.SmallPackets: this.maxPacketPercentage = 0; this.mediumPacketPercentage = 0; this.minPacketPercentage = 100; break;
                    case NetworkConfigurator.Service.PacketSizePreset.LargePackets: this.minPacketPercentage = 0; this.mediumPacketPercentage = 0; this.maxPacketPercentage = 100; break;
                    case NetworkConfigurator.Service.PacketSizePreset.CustomPackets:
                        this.minPacketPercentage = sWDH.CustomPacketSizeSmallPacketsPercentage;
                        this.mediumPacketPercentage = sWDH.CustomPacketSizeMediumPacketsPercentage;
                        this.maxPacketPercentage = sWDH.CustomPacketSizeLargePacketsPercentage;
                        break;
                }

                this.OnPropertyChanged("MinPacketPercentage");
                this.OnPropertyChanged("MediumPacketPercentage");
                this.OnPropertyChanged("MaxPacketPercentage");
                this.OnPropertyChanged("IsCustom");

                // Recomputes the total; for both fixed presets it comes to 100% and is valid.
                this.CalculatePercentage();
            }
        }

        /// <summary>
        /// True only when defaults are calculated and the custom packet mix is chosen.
        /// </summary>
        public bool IsCustom { get { return this.CalculateDefaults && this.packetSizeMode == PacketSizePreset.CustomPackets; } }

        public int MinPacketPercentage
        {
            get { return minPacketPercentage; }
            set
            {
                minPacketPercentage = value;
                this.OnPropertyChanged("MinPacketPercentage");
                this.OnPropertyChanged("TooltipPacketSizeMode");

                var serviceWizardDataHandler = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                // Stores the value as the custom small packet percentage, whatever preset is
                // active.
                serviceWizardDataHandler.CustomPacketSizeSmallPacketsPercentage = value;
                
                this.CalculatePercentage();
            }
        }
        public int MinPacketSize
        {
            get { return minPacketSize; }
            set
            {
                minPacketSize = value;
                this.OnPropertyChanged("MinPacketSize");
            }
        }
        public int MediumPacketPercentage
        {
            get { return mediumPacketPercentage; }
            set
            {
                mediumPacketPercentage = value;

                this.OnPropertyChanged("MediumPacketPercentage");
                this.OnPropertyChanged("TooltipPacketSizeMode");
                var serviceWizardDataHandler = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                serviceWizardDataHandler.CustomPacketSizeMediumPacketsPercentage = value;

                this.CalculatePercentage();
            }
        }
        public int MediumPacketSize
        {
            get { return mediumPacketSize; }
            set
            {
                this.mediumPacketSize = value;
                // Stored as the custom medium packet size; AveragePacketSize reads from the
                // handler, so it is refreshed here.
                new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData).CustomPacketSizeMediumPacketsSize = value;

                this.OnPropertyChanged("MediumPacketSize");
                this.OnPropertyChanged("AveragePacketSize");
                this.OnPropertyChanged("TooltipPacketSizeMode");
            }
        }
        public int MaxPacketPercentage
        {
            get { return maxPacketPercentage; }
            set
            {
                maxPacketPercentage = value;
                
                this.OnPropertyChanged("MaxPacketPercentage");
                this.OnPropertyChanged("TooltipPacketSizeMode");
                var sdh = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                // Stored as the custom large packet percentage, then the total is checked again.
                sdh.CustomPacketSizeLargePacketsPercentage = value;

                this.CalculatePercentage();
            }

        }
        public int MaxMediumPacketSize
        {
            get 
            {
                //can't be bigger then Max frame size
                return this.MaxFrameSize;
            }
        }
        public int AveragePacketSize
        {
            get 
            { 
                var sdh = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                // Read from a handler over the current wizard data on every call, not cached on
                // the page.
                return sdh.AveragePacketSize;
            }
        }

        public string TotalPercentage
        {
            get { return totalPercentage; }
            set
            {
                totalPercentage = value;
                this.OnPropertyChanged("TotalPercentage");
            }
        }
        public bool TotalPercentageValid
        {
            get { return totalPercentageValid; }
            set
            {
                this.totalPercentageValid = value;
                this.OnPropertyChanged("TotalPercentageValid");
            }

        }

        public string MediumPacketErrorText
        {
            get
            {
                // The allowed medium packet size runs from 64 up to the maximum frame size.
                return GuiTranslation.Translate("ValueOutOfRange") + ", " +
                       GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(this.MinMediumPacketSize) + " / " +
                       GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(this.maxFrameSize);
            }
        }
        public int MinMediumPacketSize
        {
            get { return 64; } 
        }

        public string TooltipPacketSizeMode
        {
            get 
            {
                // The translated template takes six arguments: small size, maximum frame size,
                // medium size, then the small, medium and large percentages.
                return string.Format(GuiTranslation.Translate("ServiceWizardTooltipPacketSizeMode", ModuleType.Wizard),
                    this.MinPacketSize,
                    this.MaxFrameSize,
                    this.MediumPacketSize,
                    this.MinPacketPercentage,
                    this.MediumPacketPercentage,
                    this.MaxPacketPercentage);
            }
        }

        public int MaxFrameSize
        {
            get { return this.maxFrameSize; }
            set
            {
                this.maxFrameSize = value;

                this.OnPropertyChanged("MaxFrameSize");

                // A medium packet size larger than the new maximum frame size is lowered to it
                // through the property, so the wizard data is updated too.
                if (this.maxFrameSize < MediumPacketSize)
                    MediumPacketSize = this.maxFrameSize;

                this.OnPropertyChanged("MaxMediumPacketSize");
                this.OnPropertyChanged("TooltipPacketSizeMode");
                var sdh = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                sdh.ServiceMaximumFrameSize = value;

                this.CalculatePercentage();
                // The default burst size and frame count depend on the frame size, so both are
                // recomputed.
                this.SetDefaultNumberOfFrames();

                // The minimum burst size follows the frame size; its setter adds the overhead in
                // service mode and never goes below 125.
                this.AcBurstSizeMinValue = this.maxFrameSize;
            }
        }

        
        public int NumberOfFrames 
        {
            get { return this.numberOfFrames; }
            set
            {
                int linkOverhead = 0;
                var dhs = new DatahandlerServiceWizardEthernet(this.ItsGuiWizard.WizardData);
                if (dhs != null)
                    linkOverhead = dhs.ServiceRelatedOverhead;//(for QmxConfig only now)

                this.numberOfFrames = value;
                // For example, a frame size of 1518, an overhead of 26, a link overhead of 4 and 3
                // frames give (1518 + 26) * 3 + 4 = 4636.
                var burstSize = (this.maxFrameSize + this.overhead) * this.numberOfFrames + linkOverhead;

                // The burst size is raised to at least the minimum plus the link overhead; while
                // defaults are off the minimum reads -1.
                if (burstSize < this.AcBurstSizeMinValue + linkOverhead)
                    burstSize = this.AcBurstSizeMinValue + linkOverhead;
                // SetAcBursSize derives the frame count again by integer division, so 4636 / 1544
                // gives back 3 frames.
                this.SetAcBursSize(burstSize);
                this.pageMessage = string.Empty;
            }
        }

        public override int AcBurstSizeMinValue
        {
            get
            {
                // Returns -1 instead of the base value while CalculateDefaults is off.
                if (!this.CalculateDefaults)
                    return -1;
                return base.AcBurstSizeMinValue;
            }
            set
            {
                // In service mode the overhead is added: a frame size of 1518 with an overhead of
                // 26 gives 1544.
                value = this.PortQosMode ? value : value + this.overhead;
                int val = value;
                // Any result below 125 becomes 125, so a port mode value of 64 is stored as 125.
                if (val < 125)
                    val = 125;
                base.AcBurstSizeMinValue = val;
            }
        }

        public int NumberOfFramesMinValue
        {
            get
            {
                // The frame count must be at least 1 when defaults are calculated; otherwise -1 is
                // returned.
                if (!this.CalculateDefaults)
                    return -1;
                return 1;
            }
        }
        #endregion
        #region constructors

        public WizardQosQuestionPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            this.QosModeSelection = new List<string>
            {
                GuiTranslation.Translate("ServiceWizardQosPortMode", ModuleType.Wizard),
                GuiTranslation.Translate("ServiceWizardQosServiceMode", ModuleType.Wizard)
            };

            this.PacketSizeModes = new Dictionary<BELROBEX.NetworkConfigurator.Service.PacketSizePreset, string>();
            // Adds one entry for every PacketSizePreset value, with a label looked up as
            // "ServiceWizardCombo" followed by the enum name.
            foreach (var s in Enum.GetValues(typeof(BELROBEX.NetworkConfigurator.Service.PacketSizePreset)).Cast<BELROBEX.NetworkConfigurator.Service.PacketSizePreset>())
                this.PacketSizeModes.Add(s, GuiTranslation.Translate("ServiceWizardCombo" + s.ToString(), ModuleType.Wizard));
            
        }

        #endregion

        protected override void OnDispose()
        {

        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardQosQuestions", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            return this.isValid;
        }

        /// <summary>
        /// This page never blocks going back.
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override bool GoBack()
        {
            return this.goBack;
        }

        public bool IsModifyPriorityAllowed
        {
            get { return this.isModifyPriorityAllowed; }
            set { this.isModifyPriorityAllowed = value; }
        }

        public override void LoadPage()
        {
            this.goBack = false;
            // If the page was already filled in this load cycle, nothing is reloaded, so the
            // user's edits survive leaving and returning to the page.
            if (((GuiWizardBase)ItsGuiWizard).IsPageContentLoaded(((GuiWizardBase)ItsGuiWizard).GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }
            var dhs = new DatahandlerServiceWizardEthernet(this.ItsGuiWizard.WizardData);
            // For a new service the backend supplies default parameters; for a modify, the
            // handler's HasDefaultQosParameters is set from CanCalculateDefaultQosParameters
            // instead.
            if (!((GuiWizardBase)ItsGuiWizard).ModifyAction)
            {
                BELROBEX.Common.MethodResult result = new MethodResult(MethodResult.OK);

                dhs.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getDefaultParameterSettings;
                var wd = Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out result);
                if (!result.Success)
                {
                    // On failure the cursor override is cleared, the page becomes invalid, the
                    // wizard is told to go back and the error is shown and logged.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    this.isValid = false;
                    this.goBack = true;
                    (new ShowError(result, "")).Show(true);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard getDefaultParameterSettings step failure: {0}.", result.Errors[0].ErrorText);
                    return;
                }
                this.ItsGuiWizard.WizardData = wd;
                dhs.LoadWizardData(wd);

                // Settings can be edited only when the backend did not leave default QoS
                // parameters.
                this.SettingsEnabled = !dhs.HasDefaultQosParameters;
            }
            else
            {
                dhs.HasDefaultQosParameters = dhs.CanCalculateDefaultQosParameters;    
                this.SettingsEnabled = !dhs.CanCalculateDefaultQosParameters;
            }

            this.isValid = true;
            this.maxFrameSize = dhs.ServiceMaximumFrameSize;


            DatahandlerServiceWizardEthernet sdh = new DatahandlerServiceWizardEthernet(this.ItsGuiWizard.WizardData);
            IsModifyPriorityAllowed = sdh.ModifyPriorityAllowed;

            this.QosPrioMaxValue = dhs.MaxServicePriority;
            // The field is set directly so the ServicePriority setter does not change the packet
            // size mode during loading.
            this.servicePriority = dhs.ServicePriority;

            if (dhs.SelectedConnections.Any())
            {
                // The first selected connection decides IsModifyProprityAllowed: it is false when
                // that connection's data handler uses HQos.
                var conn = Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.Connection>(dhs.SelectedConnections[0]);
                IsModifyProprityAllowed = !(conn.GetDatahandler(false) as ConnectionWizardDataHandler).UseHQos;
            }

            this.calculateSizePackets = this.servicePriority == 0 || this.servicePriority == 1;


            // With default QoS parameters, packet size, QoS mode, bandwidth and burst settings are
            // not loaded.
            if (dhs.HasDefaultQosParameters)
                return;

            #region Packet Size
            // Assigned through the property, so a backend step may run and the percentages are
            // reloaded.
            this.PacketSizeMode = dhs.PacketSize;
            this.minPacketSize = 64;
            this.mediumPacketSize = dhs.CustomPacketSizeMediumPacketsSize;

            this.CalculatePercentage();
            #endregion

            // The mode text is set on the field so the QosMode setter does not reset bandwidth and
            // burst size during loading.
            this.qosMode = GuiTranslation.Translate(this.QosModeSelection[dhs.PortBasedCalculation ? 0 : 1], ModuleType.Wizard);
            this.OnPropertyChanged("QosMode");
            this.PortQosMode = dhs.PortBasedCalculation;
            // The overhead must be set before CalculateDefaults and AcBurstSizeMinValue below,
            // because both use it.
            this.overhead = this.PortQosMode ? 0 : 22 + dhs.ServiceRelatedOverhead;

            // HasDefaultQosParameters is already false here, so the checkbox shows only when
            // modifying a service whose connections were not changed.
            this.ShowCalculateDefaults = !dhs.HasDefaultQosParameters && ((GuiWizardBase)ItsGuiWizard).ModifyAction && !dhs.ConnectionsChanged;
            this.acBandWidth = ACBANDWDITH;
            this.maxFrameSize = dhs.ServiceMaximumFrameSize;
            // Defaults are recalculated for a new service or after the connections changed; the
            // setter then reapplies bandwidth, frame count and QoS mode.
            this.CalculateDefaults = !((GuiWizardBase)ItsGuiWizard).ModifyAction || dhs.ConnectionsChanged;
            this.AcBurstSizeMinValue = dhs.ServiceMaximumFrameSize;
        }

        public override void PageLoaded()
        {
            ((GuiWizardBase)ItsGuiWizard).PageContentLoaded(((GuiWizardBase)ItsGuiWizard).GetWizardPageNumber(this.GetType().Name), true);
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void PrevPage()
        {
            this.pageMessage = string.Empty;

            base.PrevPage();
        }

        public override void NextPage()
        {
            // The next page and the summary are marked as not loaded, so they are filled again
            // with the values from this page.
            this.ReloadOtherPages();
            isSuccess = true;
            // Validation runs only when settings are editable and defaults are calculated;
            // otherwise the page always succeeds.
            if (this.SettingsEnabled && CalculateDefaults)
            {
                //Settings got enabled because something was changed, so check if AcBandwith and AcBurstSize is set good
                BELROBEX.Common.MethodResult result = new MethodResult(MethodResult.OK);

                var dhs = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                if (this.PortQosMode)
                    dhs.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettingsForNetworkBandwidth;
                else
                    dhs.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettings;
                string msg = string.Empty;
                // DoValidStep runs the step chosen by the QoS mode and its result decides whether
                // the wizard may go on.
                isSuccess = (this.ItsGuiWizard as GuiServiceWizard).DoValidStep((ServiceWizardDataHandler.ServiceWizardStep)dhs.WizardData.WizardStep, ref msg, true);

                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard getDefaultParameterSettings step failure: {0}.", result.Errors[0].ErrorText);
                }
            }
        }

        public override int GetPrevPageDiff()
        {
            // With only one card, going back skips one page and moves back two pages.
            if ((this.ItsGuiWizard as GuiServiceWizard).OnlyOneCard)
            {
                return 2;
            }

            return base.GetPrevPageDiff();
        }

        public override string PageMessage()
        {
            return pageMessage;
        }

        #region private methods

        private void CalculatePercentage()
        {
            // For example 30 + 50 + 20 gives "100%" and a valid total; 30 + 50 + 10 gives "90%"
            // and marks the total invalid.
            var perc = this.MinPacketPercentage + this.MediumPacketPercentage + this.MaxPacketPercentage;
            
            this.TotalPercentage = perc + "%";

            this.TotalPercentageValid = perc.Equals(100);

            this.OnPropertyChanged("AveragePacketSize");
        }

        private void SetDefaultNumberOfFrames()
        {
            int linkOverhead = 0;
            var dhs = new DatahandlerServiceWizardEthernet(this.ItsGuiWizard.WizardData);
            if (dhs != null)
                linkOverhead = dhs.ServiceRelatedOverhead;//(for QmxConfig only now)

            // The default burst is sized for 10 frames.
            this.numberOfFrames = 10;
            var dh = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
            // The link overhead is counted per frame here: 1518 + 26 + 4 = 1548, times 10 gives
            // 15480.
            dh.ServiceNetworkBurstSize = (this.maxFrameSize + this.overhead + linkOverhead) * this.numberOfFrames;

            // If the constraint check raised warnings, it has replaced the wizard data, so the
            // burst size is read again from a handler over the new data.
            if (this.ValidationStepCheckCrmiConstraintsForDefaultQosSettings())
            {
                //check crmi message again, only cir and eir are changed by crmi processing
                var dh2 = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
                this.SetAcBursSize(dh2.ServiceNetworkBurstSize);
                return;
            }
            this.SetAcBursSize(dh.ServiceNetworkBurstSize);
        }

        private void SetAcBursSize(int value)
        {
            // The stored value is what AcBurstSize returns and what the frame count below is
            // divided from.
            this.acBurstSize = value;
            var dh = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
            // In port mode the value goes into Cbs and Pbs of every port AC bandwidth entry
            // instead of the service burst size.
            if (this.PortQosMode)//L2SW-2777
            {
                foreach (var p in dh.PortAcBandwidths)
                {
                    var bw = p.Value;
                    bw.Cbs = value;
                    bw.Pbs = value;
                    dh.SetPortAcBandwidth(p.Key, bw);
                }
            }
            else
            {
                dh.ServiceNetworkBurstSize = value;
            }
            this.OnPropertyChanged("AcBurstSize");
            // Integer division rounds the frame count down, for example 15480 / (1518 + 26) = 10;
            // a zero frame size gives 0. While a modify shows 0 for AcBurstSize, the count is 0
            // too.
            this.numberOfFrames = this.MaxFrameSize != 0 ? this.AcBurstSize / (this.MaxFrameSize + this.overhead) : 0;
            this.OnPropertyChanged("NumberOfFrames");
        }

        //updates the other pages so the user is sure to see the new data when validate these
        protected void ReloadOtherPages()
        {
            ((GuiWizardBase)ItsGuiWizard).PageContentLoaded(((GuiWizardBase)ItsGuiWizard).GetWizardPageNumber(this.GetType().Name) + 1, false);
            ((GuiWizardBase)ItsGuiWizard).PageContentLoaded(this.ItsGuiWizard.GetSummaryPageNumber(), false);
        }

        private bool ValidationStepCheckCrmiConstraintsForDefaultQosSettings()
        {
            BELROBEX.Common.MethodResult result = new MethodResult(MethodResult.OK);
            
            ServiceWizardDataHandler dhs = new ServiceWizardDataHandler(this.ItsGuiWizard.WizardData);
            // Runs the backend constraint check for default QoS settings on the current wizard
            // data.
            dhs.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkCrmiConstraintsForDefaultQosSettings;
            var data = Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out result);
            string msg = string.Empty;

            // Only when warnings come back is the returned data adopted, and each warning is
            // translated and joined with line breaks.
            if (result.HasWarnings)
            {
                foreach (var w in result.Warnings)
                {
                    if (msg.Length > 0)
                        msg += "\r\n";
                    msg += GuiTranslation.Translate(w.ErrorText); ;
                }
                this.ItsGuiWizard.WizardData = data;
            }

            // The page message is always replaced, so it is empty after a check without warnings.
            this.pageMessage = msg;

            // True means the wizard data was replaced and must be read again.
            return result.HasWarnings;
        }

        #region add backend ports, mgmt and lacp links and original rvi to the config

        /// <summary>
        /// Runs three backend steps in order: default back-end ports, the default management port,
        /// then the default LACP ports.
        /// </summary>
        private void AddDefaultBackEndPorts(out BELROBEX.Common.MethodResult result)
        {
            var dhs = new DatahandlerServiceWizardEthernet(this.ItsGuiWizard.WizardData);
            dhs.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.AddDefaultBackEndPorts;

            var wd = Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out result);
            // Each step's data is adopted only on success; a failed step leaves the data from the
            // previous step in place.
            if (result.Success)
            {
                this.ItsGuiWizard.WizardData = wd;
                dhs.LoadWizardData(this.ItsGuiWizard.WizardData);
            }

            dhs.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.setDefaultMgmtPort;

            wd = Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out result);
            if (result.Success)
            {
                this.ItsGuiWizard.WizardData = wd;
                dhs.LoadWizardData(this.ItsGuiWizard.WizardData);
            }

            dhs.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.setDefaultLacpPorts;

            // Each call overwrites result, so the caller sees only the outcome of this last step.
            wd = Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out result);
            if (result.Success)
            {
                this.ItsGuiWizard.WizardData = wd;
                dhs.LoadWizardData(this.ItsGuiWizard.WizardData);
            }
        }

        #endregion

        #endregion
    }
}
