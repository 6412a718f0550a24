/*
 * View model for the wizard page where a measurement's parameters are set: echo request count,
 * packet size, TTL, receive timeout and send interval with their time units, and an exp selection.
 * Each setter stores the value, raises a change notification and calls SetParams. SetParams is
 * empty here and virtual, so a subclass can pass the values on. The ValueLimits properties give
 * fixed bounds for the input controls, except the send interval minimum, which follows the chosen
 * unit. The page marks itself as custom, labels its next button with the translated Finish text,
 * and always reports itself and the previous page as valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.GuiRD;
using BELROBEX.LspPingAndTrace;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class WizardConfigMeasurePageVM : AssuranceBasePageViewModel
    {
        #region ValueLimits
        /// <summary>
        /// These are fixed bounds read by the view. The property setters below store whatever value
        /// they are given without checking them.
        /// </summary>
        public int NbrOfEchoReqMinValue { get { return 1; } }
        public int NbrOfEchoReqMaxValue { get { return 500; } }
        public virtual int PacketSizeMinValue { get { return 100; } }
        public int PacketSizeMaxValue { get { return 1450; } }
        public int TtlMinValue { get { return 1; } }
        public int TtlMaxValue { get { return 255; } }
        public int TimeMinValue { get { return 1; } }
        /// <summary>
        /// A notification is raised only when the value actually changes, so a bound minimum
        /// updates when the send interval unit switches.
        /// </summary>
        public int SendIntervalMinValue { get { return minSendInterval; }
            set
            {
                if(!minSendInterval.Equals(value))
                {
                    minSendInterval = value;
                    OnPropertyChanged("SendIntervalMinValue");
                }
            } }
        public int TimeMaxValue { get { return 1000; } }
        #endregion

        #region Properties
        /// <summary>
        /// Unlike the measurement settings, changing the mode does not call SetParams.
        /// </summary>
        private bool lspPingMode;
        public bool LspPingMode
        {
            get { return lspPingMode; }
            set
            {
                lspPingMode = value;

                OnPropertyChanged("LspPingMode");
            }
        }

        /// <summary>
        /// The interval choices are the keys of the LspPingAndTraceTimeUnit map, so a new list is
        /// built on every read.
        /// </summary>
        public virtual List<string> LspPingAndTraceIntervalSelection { get { return LspPingAndTraceUnits.LspPingAndTraceTimeUnit.Keys.ToList(); } }
        public virtual List<int> LspPingAndTraceExpSelection { get { return LspPingAndTraceUnits.ExpSelectionValues; } }

        /// <summary>
        /// Both units start as the translated "Sec" text. Units are compared as translated strings,
        /// so the values the view offers must be that same translated text.
        /// </summary>
        private string receiveTimeOutTimeUnit = GuiTranslation.Translate("Sec");
        public string ReceiveTimeOutTimeUnit
        {
            get { return receiveTimeOutTimeUnit; }
            set
            {
                if (value == null)
                {
                    return;
                }
                receiveTimeOutTimeUnit = value;
                // The event is raised under this property's name, so a binding to
                // ReceiveTimeOutTimeUnit is refreshed by it.
                OnPropertyChanged("ReceiveTimeOutTimeUnit");

                SetParams();
            }
        }

        private string sendIntervalTimeUnit = GuiTranslation.Translate("Sec");
        public string SendIntervalTimeUnit
        {
            get { return sendIntervalTimeUnit; }
            set
            {
                if (value == null)
                {
                    return;
                }
                sendIntervalTimeUnit = value;
                // The unit is matched against the translated "mSec" text. Milliseconds raise the
                // minimum send interval to 10, and any other unit sets it to 1. For example,
                // switching from Sec to mSec while the interval is 5 leaves 5 stored while the
                // minimum becomes 10.
                if (value.Equals(GuiTranslation.Translate("mSec")))
                {
                    SendIntervalMinValue = 10;
                }
                else
                {
                    SendIntervalMinValue = 1;
                }
                OnPropertyChanged("SendIntervalTimeUnit");

                SetParams();
            }
        }

        private int nbrOfEchoRequests;
        public virtual int NbrOfEchoRequests
        {
            get { return nbrOfEchoRequests; }
            set
            {
                nbrOfEchoRequests = value;

                OnPropertyChanged("NbrOfEchoRequests");

                SetParams();
            }
        }

        private int packetSize;
        public virtual int PacketSize
        {
            get { return packetSize; }
            set
            {
                packetSize = value;

                OnPropertyChanged("PacketSize");

                SetParams();
            }
        }

        private int ttlValue;
        public virtual int TtlValue
        {
            get { return ttlValue; }
            set
            {
                ttlValue = value;

                OnPropertyChanged("TtlValue");

                SetParams();
            }
        }

        private int receiveTimeout;
        public virtual int ReceiveTimeout
        {
            get { return receiveTimeout; }
            set
            {
                receiveTimeout = value;

                OnPropertyChanged("ReceiveTimeout");

                SetParams();
            }
        }

        private int sendInterval;
        public virtual int SendInterval
        {
            get { return sendInterval; }
            set
            {
                sendInterval = value;

                OnPropertyChanged("SendInterval");

                SetParams();
            }
        }

        private int minSendInterval = 1;

        /// <summary>
        /// The default is 4. The choices offered for this value come from
        /// LspPingAndTraceUnits.ExpSelectionValues.
        /// </summary>
        private int expSelection = 4;
        public int ExpSelection
        {
            get { return expSelection; }
            set
            {
                expSelection = value;
                OnPropertyChanged("ExpSelection");

                SetParams();
            }
        }
        #endregion

        public WizardConfigMeasurePageVM(IGuiAssurance gAss) : base(gAss)
        {
            // InitTables is empty here, so the constructor leaves every numeric setting at 0
            // except the exp selection and the send interval minimum.
            InitTables();

            IsCustomPage = true;

            NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonFinish");
        }

        protected override void OnDispose()
        {

        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardConfigMeasure", ModuleType.Wizard); }
        }

        public override bool IsValid()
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

        }

        public override void NextPage()
        {

        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// This is called after every parameter setter. Because it is empty here, the values stay
        /// only in this page's fields unless a subclass overrides it.
        /// </summary>
        protected virtual void SetParams()
        {

        }

        private void InitTables()
        {

        }
    }
}
