/*
 * Shows and edits the TDM service parameters page of the service wizard: frames per packet,
 * network jitter, PLL tracking buffer, hitless switching settings and short-haul link flags per
 * port, along with the delays and bandwidth derived from them. Each editable setter writes its
 * value into the wizard data through a TdmWizardDataHandler and then calls RefreshParams.
 * RefreshParams runs the getDefaultParameterSettings step through Statics.ItsIModel.WizardStep,
 * replaces ItsGuiWizard.WizardData with the result, and copies the derived values into the
 * read-only display properties. LoadPage fills the page only while its content is not yet marked
 * as loaded, and PageLoaded sets that mark. NextPage and PrevPage run wizard validation steps
 * whose results IsSuccess and GetPrevPageDiff report.
 */
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.WizardService;
using Math = System.Math;

// ReSharper disable InconsistentNaming

namespace BELROBEX.Gui.WizardService
{
#pragma warning disable 1591
    /// <summary>
    /// RefreshParams can replace ItsGuiWizard.WizardData, so every setter builds a new handler
    /// rather than keeping one; a stored handler would wrap the replaced object.
    /// </summary>
    public class WizardTdmParamsPageViewModel : WizardServicePageViewModel
#pragma warning restore 1591        
    {
        public WizardTdmParamsPageViewModel(GuiWizard gWiz)
            :base(gWiz)
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardTdmParamsPage", ModuleType.Wizard); }
        }

        /// <summary>
        /// Sets ShowError as a side effect, so calling this also shows or hides the error text on
        /// the page.
        /// </summary>
        public override bool IsValid()
        {
            var wizardDataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
            if (!wizardDataHandler.AboveMinJitterBufferSize)
            {
                ShowError = true;
                return false;
            }
            ShowError = false;
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSucces;
        }

#pragma warning disable 1591

        public string ShortHaulFirstPort
#pragma warning restore 1591
        {
            get { return shortHaulLinkFirstPort; }
            set
            {
                shortHaulLinkFirstPort = value;
                OnPropertyChanged("ShortHaulFirstPort");
            }
        }

        #pragma warning disable 1591

        public string ShortHaulSecondPort
#pragma warning restore 1591
        {
            get { return shortHaulLinkSecondPort; }
            set
            {
                shortHaulLinkSecondPort = value;
                OnPropertyChanged("ShortHaulSecondPort");
            }
        }

#pragma warning disable 1591

        public bool ShowHitlessSwitchingTimeout
#pragma warning restore 1591
        {
            // The timeout is only offered in expert mode, and only while hitless switching is on.
            get { return HitlessSwitching && Statics.ItsIModel.AppExpertMode; }
        }

#pragma warning disable 1591

        public bool ShortHaulLinkFirst
#pragma warning restore 1591
        {
            get { return shortHaulLinkFirst; }
            set
            {
                shortHaulLinkFirst = value;

                var wizardDataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);

                // The short-haul flag is only written back when exactly two ports are inserted;
                // the first port is index 0.
                if (wizardDataHandler.InsertedPorts.Count == 2)
                {
                    wizardDataHandler.SetShortHaulLink(wizardDataHandler.InsertedPorts[0], value);
                }
                OnPropertyChanged("ShortHaulLinkFirst");
            }
        }

#pragma warning disable 1591

        public int UsedHSBuffersOnCardFirst
#pragma warning restore 1591
        {
            get
            {
                // Shows the buffers already used on the card plus the buffers this service asks
                // for. For example, 3 used and 2 requested shows 5, which is why the buffer count
                // setter also announces this property.
                return usedHSBuffersOnCardFirst + NumberOfBuffersForHitlessSwitching;
            }
            set
            {
                usedHSBuffersOnCardFirst = value;
                OnPropertyChanged("UsedHSBuffersOnCardFirst");
            }
        }

#pragma warning disable 1591

        public int UsedHSBuffersOnCardSecond
#pragma warning restore 1591
        {
            get
            {
                return usedHSBuffersOnCardSecond + NumberOfBuffersForHitlessSwitching;
            }
            set
            {
                usedHSBuffersOnCardSecond = value;
                OnPropertyChanged("UsedHSBuffersOnCardSecond");
            }
        }

#pragma warning disable 1591

        public bool ShowPortParameters
#pragma warning restore 1591
        {
            get { return ShowHitlessSwitchingBuffers || ShowShortHaulLink; }
        }

#pragma warning disable 1591

        public bool ShowHitlessSwitchingBuffers
#pragma warning restore 1591
        {
            // Per-card buffer use is only shown in debug mode while hitless switching is on.
            get { return HitlessSwitching && Statics.ItsIModel.AppDebugEnabled; }
        }

#pragma warning disable 1591

        public bool ShowShortHaulLink
#pragma warning restore 1591
        {
            get { return ShortHaulFirstPortSupported || ShortHaulSecondPortSupported; }
        }
#pragma warning disable 1591

        public bool ShortHaulFirstPortSupported { get; set; }
#pragma warning restore 1591

#pragma warning disable 1591

        public bool ShortHaulSecondPortSupported { get; set; }
#pragma warning restore 1591

#pragma warning disable 1591

        public bool ShortHaulLinkSecond
#pragma warning restore 1591
        {
            get { return shortHaulLinkSecond; }
            set
            {
                shortHaulLinkSecond = value;

                var wizardDataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);

                // Same two-port rule as the first flag, but for index 1.
                if (wizardDataHandler.InsertedPorts.Count == 2)
                {
                    wizardDataHandler.SetShortHaulLink(wizardDataHandler.InsertedPorts[1], value);
                }

                OnPropertyChanged("ShortHaulLinkSecond");
            }
        }

#pragma warning disable 1591

        public bool ShowPllTrackingBuffer
#pragma warning restore 1591
        {
            get { return Statics.ItsIModel.AppExpertMode; }
        }

#pragma warning disable 1591

        public override void LoadPage()
#pragma warning restore 1591
        {
            // Made before the early return and replaced again further down, after the setters
            // below have had RefreshParams swap the wizard data.
            var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);

            // The page keeps what the user entered once it has loaded. It is filled again only
            // after the mark is cleared, as RefreshParams does for the QoS question page.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            MinimumFrames = dataHandler.TdmHelper.MinFrames;
            MaximumFrames = dataHandler.TdmHelper.MaxFrames;

            // Debug mode raises the upper limit to 24 frames and ignores the helper's maximum.
            if (Statics.ItsIModel.AppDebugEnabled)
            {
                MaximumFrames = 24;
            }

            // The defaults of true apply when the port count is not exactly two, so the short-haul
            // controls still show.
            ShortHaulFirstPortSupported = true;
            ShortHaulSecondPortSupported = true;

            if (dataHandler.InsertedPorts.Count == 2)
            {
                ShortHaulFirstPort = dataHandler.InsertedPorts[0].ToString();
                ShortHaulSecondPort = dataHandler.InsertedPorts[1].ToString();
                if (dataHandler.UsedHitlessSwitchingBuffersPerCard.Count > 1)
                {
                    UsedHSBuffersOnCardFirst = dataHandler.UsedHitlessSwitchingBuffersPerCard[0];
                    UsedHSBuffersOnCardSecond = dataHandler.UsedHitlessSwitchingBuffersPerCard[1];
                }

                ShortHaulFirstPortSupported = dataHandler.IsShortHaulSupported(dataHandler.InsertedPorts[0]);
                // Setting these through the properties also writes the same values back to the
                // wizard data through SetShortHaulLink.
                ShortHaulLinkFirst = dataHandler.IsShortHaulLink(dataHandler.InsertedPorts[0]).Value;
                ShortHaulSecondPortSupported = dataHandler.IsShortHaulSupported(dataHandler.InsertedPorts[1]);
                ShortHaulLinkSecond = dataHandler.IsShortHaulLink(dataHandler.InsertedPorts[1]).Value;

            }

            // Saved before the setters below run, because each of those calls RefreshParams with
            // the reset on, which sets the buffer count and timeout in the wizard data to 0.
            var oldNumberOfBuffers = dataHandler.NumberOfBuffersForHitlessSwitching;
            var oldTimeout = dataHandler.HitlessSwitchingTimeout;
            TdmNumberOfFramesPerPacket = dataHandler.NumberOfFramesPerPacket;
            NetworkJitter = dataHandler.NetworkJitter;
            PllTrackingBuffer = dataHandler.PllTrackingBuffer;
            // Set after the three refreshing setters. RefreshParams copies hitless values into the
            // page only while this is true.
            HitlessSwitching = dataHandler.HitlessSwitching;

            if (HitlessSwitching)
            {
                dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
                // The path delay setter refreshes with the reset on again. So the saved buffer
                // count and timeout are only put back after it, and their setters refresh without
                // resetting.
                HitlessSwitchingNetworkPathDelayDifference = dataHandler.HitlessSwitchingPathDelayDifference;
                NumberOfBuffersForHitlessSwitching = oldNumberOfBuffers;
                HitlessSwitchingTimeout = oldTimeout;
            }

            // A final refresh without the reset, so the restored hitless values stay in place.
            RefreshParams(false);
        }

#pragma warning disable 1591
        
        public override void PageLoaded()
#pragma warning restore 1591
        {
            // Marks this page as loaded, so later LoadPage calls return early.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

#pragma warning disable 1591

        public override void NextPage()
#pragma warning restore 1591
        {
            // The result of the checkValidService step is kept for IsSuccess; pageMessage receives
            // any message the step returns.
            isSucces = ((GuiServiceWizard)ItsGuiWizard).DoValidStep(NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep.checkValidService,
                                                                    ref pageMessage, true);
        }

        /// <summary>
        /// Starts at 1 until PrevPage has run.
        /// </summary>
        private int prevPageDiff = 1;

#pragma warning disable 1591
        public override int GetPrevPageDiff()
        {
            return prevPageDiff;
        }

        public override void PrevPage()
#pragma warning restore 1591
        {
            var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
            // If the FindFreePorts step succeeds, the wizard goes back 1 page with hitless
            // switching on or 2 pages with it off; if the step fails, it goes back 0 pages and
            // stays here.
            var hsOffset = dataHandler.HitlessSwitching ? 1 : 2;
            prevPageDiff = ((GuiServiceWizard)ItsGuiWizard).DoValidStep(NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep.FindFreePorts,
                                                                        ref pageMessage, true) ? hsOffset : 0;
        }

        /// <summary>
        /// Runs the default-parameter step on the current wizard data and replaces that data with
        /// the returned copy. If the step fails, the first error is logged and both the data and
        /// the shown values stay as they were, including any reset asked for.
        /// </summary>
        private void RefreshParams(bool resetHSParams = true)
        {
            MethodResult result;
            var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
            dataHandler.WizardData.WizardStep = (int)NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler.ServiceWizardStep.getDefaultParameterSettings;
            var updatedWizardInfo = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard getDefaultParameterSettings step failure: {0}.", result.Errors[0].ErrorText);
                return;
            }

            ItsGuiWizard.WizardData = updatedWizardInfo;

            dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);

            // The reset is applied to the new data, so the step's own hitless values are
            // overwritten with 0 before they are read below.
            if (resetHSParams)
            {
                dataHandler.NumberOfBuffersForHitlessSwitching = 0;
                dataHandler.HitlessSwitchingTimeout = 0;
            }

            // The first card type named selects the card type for the delay: E1_E1 and T1_E1 use
            // e1, while E1_T1 and T1_T1 use t1. GigE pairs take the larger of both delays, for
            // example 3 and 5 gives 5. Any other value keeps the delay shown before.
            switch (dataHandler.ServiceCardTypes)
            {
                case TdmDefines.ServiceCardTypes.E1_E1:
                    PacketizationDepacketizationDelay = dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.e1);
                    break;
                case TdmDefines.ServiceCardTypes.T1_E1:
                    PacketizationDepacketizationDelay = dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.e1);
                    break;
                case TdmDefines.ServiceCardTypes.E1_T1:
                    PacketizationDepacketizationDelay = dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.t1);
                    break;
                case TdmDefines.ServiceCardTypes.T1_T1:
                    PacketizationDepacketizationDelay = dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.t1);
                    break;
                case TdmDefines.ServiceCardTypes.E1_GigE:
                    PacketizationDepacketizationDelay = Math.Max(dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.e1),
                                                                 dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.t1));
                    break;
                case TdmDefines.ServiceCardTypes.T1_GigE:
                    PacketizationDepacketizationDelay = Math.Max(dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.e1),
                                                                 dataHandler.PacketizationDepacketizationDelay(TdmDefines.CardType.t1));
                    break;
            }

            ExpectedIntroducedTxDelay = dataHandler.ExpectedIntroducedTxDelay;
            MaxmimumIntroducedTxDelay = dataHandler.MaximumIntroducedTxDelay;
            BundleBandwidth = dataHandler.AverageNetworkBandwidth;

            // Calls the setters, whose equality checks stop further refreshes once the step
            // returns the values already shown.
            if (HitlessSwitching)
            {
                NumberOfBuffersForHitlessSwitching = dataHandler.NumberOfBuffersForHitlessSwitching;
                HitlessSwitchingTimeout = dataHandler.HitlessSwitchingTimeout;
            }

            // Clears the loaded mark of the QoS question page, so it fills again from the updated
            // data.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber("WizardTdmQosQuestionPageViewModel"), false);
        }

#pragma warning disable 1591

        public int TdmNumberOfFramesPerPacket
#pragma warning restore 1591
        {
            get { return tdmNumberOfFramesPerPacket; }
            set
            {
                tdmNumberOfFramesPerPacket = value;

                var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);

                dataHandler.NumberOfFramesPerPacket = value;
                OnPropertyChanged("TdmNumberOfFramesPerPacket");
                // This refresh has the reset on, so the hitless buffer count and timeout in the
                // wizard data go back to 0.
                RefreshParams();
            }
        }

#pragma warning disable 1591

        public int MinimumFrames
#pragma warning restore 1591
        {
            get { return minimumFrames; }
            set
            {
                minimumFrames = value;
                OnPropertyChanged("MinimumFrames");
            }
        }

#pragma warning disable 1591

        public int MaximumFrames
#pragma warning restore 1591
        {
            get { return maximumFrames; }
            set
            {
                maximumFrames = value;
                OnPropertyChanged("MaximumFrames");
            }
        }

#pragma warning disable 1591

        public int ExpectedIntroducedRxDelay
#pragma warning restore 1591
        {
            get { return expectedIntroducedRxDelay; }
            set
            {
                expectedIntroducedRxDelay = value;
                OnPropertyChanged("ExpectedIntroducedRxDelay");
            }
        }

#pragma warning disable 1591

        public int PacketizationDepacketizationDelay
#pragma warning restore 1591
        {
            get { return packetizationDepacketizationDelay; }
            set
            {
                packetizationDepacketizationDelay = value;
                OnPropertyChanged("PacketizationDepacketizationDelay");
            }
        }

#pragma warning disable 1591

        public int NetworkJitter
#pragma warning restore 1591
        {
            get { return networkJitter; }
            set
            {
                networkJitter = value;

                var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
                dataHandler.NetworkJitter = value;

                OnPropertyChanged("NetworkJitter");
                // The refresh resets the hitless buffers and timeout, as the frames setter does.
                RefreshParams();
            }
        }

#pragma warning disable 1591

        public int PllTrackingBuffer
#pragma warning restore 1591
        {
            get { return pllTrackingBuffer; }
            set
            {
                pllTrackingBuffer = value;

                var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
                dataHandler.PllTrackingBuffer = value;

                OnPropertyChanged("PllTrackingBuffer");
                RefreshParams();
            }
        }

#pragma warning disable 1591

        public int MaxmimumIntroducedTxDelay
#pragma warning restore 1591
        {
            get { return maxmimumIntroducedTxDelay; }
            set
            {
                maxmimumIntroducedTxDelay = value;
                OnPropertyChanged("MaxmimumIntroducedTxDelay");
            }
        }

#pragma warning disable 1591

        public int ExpectedIntroducedTxDelay
#pragma warning restore 1591
        {
            get { return expectedIntroducedTxDelay; }
            set
            {
                expectedIntroducedTxDelay = value;
                OnPropertyChanged("ExpectedIntroducedTxDelay");
            }
        }

#pragma warning disable 1591

        public int BundleBandwidth
#pragma warning restore 1591
        {
            get { return bundleBandwidth; }
            set
            {
                bundleBandwidth = value;
                OnPropertyChanged("BundleBandwidth");
            }
        }

#pragma warning disable 1591

        public int HitlessSwitchingNetworkPathDelayDifference
#pragma warning restore 1591
        {
            get { return hitlessSwitchingNetworkPathDelayDifference; }
            set
            {
                hitlessSwitchingNetworkPathDelayDifference = value;

                var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
                dataHandler.HitlessSwitchingPathDelayDifference = value;

                OnPropertyChanged("HitlessSwitchingNetworkPathDelayDifference");
                // The refresh resets the hitless buffer count and timeout in the wizard data.
                RefreshParams();
            }
        }

#pragma warning disable 1591

        public int NumberOfBuffersForHitlessSwitching
#pragma warning restore 1591
        {
            get { return numberOfBuffersForHitlessSwitching; }
            set
            {
                // Without this check, RefreshParams would set the value again and call back into
                // this setter, refreshing over and over. With it, the chain stops once the step
                // returns an unchanged count.
                if (numberOfBuffersForHitlessSwitching == value)
                {
                    return;
                }

                numberOfBuffersForHitlessSwitching = value;

                var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
                dataHandler.NumberOfBuffersForHitlessSwitching = value;

                OnPropertyChanged("NumberOfBuffersForHitlessSwitching");
                OnPropertyChanged("UsedHSBuffersOnCardFirst");
                OnPropertyChanged("UsedHSBuffersOnCardSecond");
                // Refreshes without the reset, so the value just written is not set back to 0.
                RefreshParams(false);
            }
        }

#pragma warning disable 1591

        public int HitlessSwitchingTimeout
#pragma warning restore 1591
        {
            get { return hitlessSwitchingTimeout; }
            set
            {
                // Stops the same setter-to-refresh loop as the buffer count does.
                if (hitlessSwitchingTimeout == value)
                {
                    return;
                }
                hitlessSwitchingTimeout = value;

                var dataHandler = new NetworkConfigurator.ServiceWizard.TdmWizardDataHandler(ItsGuiWizard.WizardData);
                dataHandler.HitlessSwitchingTimeout = value;

                OnPropertyChanged("HitlessSwitchingTimeout");

                RefreshParams(false);
            }
        }
#pragma warning disable 1591

        /// <summary>
        /// Only kept on the page and not written to the wizard data; LoadPage reads it from the
        /// data handler.
        /// </summary>
        public bool HitlessSwitching
#pragma warning restore 1591
        {
            get { return hitlessSwitching; }
            set       
            {
                hitlessSwitching = value;
                OnPropertyChanged("HitlessSwitching");
                OnPropertyChanged("ShowHitlessSwitchingBuffers");
            }
        }

#pragma warning disable 1591

        public bool ExpertEnabled
#pragma warning restore 1591
        {
            get { return Statics.ItsIModel.AppExpertMode; }
        }

        private bool showError;

#pragma warning disable 1591

        public bool ShowError
#pragma warning restore 1591
        {
            get
            {
                return showError;
            }
            set
            {
                showError = value;
                OnPropertyChanged("ShowError");
            }
        }
#pragma warning disable 1591

        public string ServiceWizardLabelNetworkBandwidth
#pragma warning restore 1591
        {
            get
            {
                // Picks the translation key with the "Twice" suffix while hitless switching is on.
                return GuiTranslation.Translate("ServiceWizardLabelNetworkBandwidth" + (hitlessSwitching ? "Twice" : ""),
                                                ModuleType.Wizard);
            }
        }

        /// <summary>
        /// isSucces holds the last NextPage validation result.
        /// </summary>
        private bool
            isSucces,
            shortHaulLinkFirst,
            shortHaulLinkSecond,
            hitlessSwitching;

        private string shortHaulLinkFirstPort;
        private string shortHaulLinkSecondPort;
        private string pageMessage;
        private int
            usedHSBuffersOnCardFirst,
            usedHSBuffersOnCardSecond,
            tdmNumberOfFramesPerPacket,
            minimumFrames,
            maximumFrames,
            expectedIntroducedRxDelay,
            packetizationDepacketizationDelay,
            networkJitter,
            pllTrackingBuffer,
            hitlessSwitchingNetworkPathDelayDifference,
            numberOfBuffersForHitlessSwitching,
            hitlessSwitchingTimeout,
            maxmimumIntroducedTxDelay,
            expectedIntroducedTxDelay,
            bundleBandwidth;
    }
}
