/*
 * Wizard page view model that collects LSP ping measurement settings and submits them to the
 * network monitor service. On first load it fills default values into base-class properties.
 * SetParams copies those properties into the LspPingParameters object held by the assurance
 * context. NextPage sends that object with the measurement name and user cookie, and records
 * whether creation succeeded, which IsSuccess reports. Once PageLoaded marks the page as loaded,
 * LoadPage skips initialisation, so revisiting the page keeps the edited values.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.LspPingAndTrace;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class LspPingWizardConfigMeasurePageVM : WizardConfigMeasurePageVM
    {
        #region Class data

        private LspPingParameters lspPingParameters;
        /// <summary>
        /// Set only by NextPage; stays false until a submission succeeds.
        /// </summary>
        private bool isSucces;

        #endregion

        #region Constructor

        public LspPingWizardConfigMeasurePageVM(IGuiAssurance gAss)
            : base(gAss)
        {
            // The as cast gives null when the context holds another parameter type; InitParams
            // checks for that case and leaves the defaults unset.
            lspPingParameters = base.ItsGuiAssurance.MeasurementParameters as LspPingParameters;
        }

        protected override void OnDispose()
        {
        }
        #endregion

        #region Properties

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardConfigMeasure", ModuleType.Wizard);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validation before sending
        /// </summary>
        /// <returns>true, no validation</returns>
        public override bool IsValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSucces;
        }

        public override void LoadPage()
        {
            // The page number is looked up from the runtime class name, so the loaded flag is
            // tracked per page type.
            if (ItsGuiAssurance.IsPageContentLoaded(ItsGuiAssurance.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            InitParams();
        }

        public override void PageLoaded()
        {
            ItsGuiAssurance.PageContentLoaded(ItsGuiAssurance.GetWizardPageNumber(GetType().Name), true);
            // Clears any wait cursor left over from earlier work.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The result starts as OK. If no client is returned, CreateMeasurement is not called
            // and the page is reported as unsuccessful.
            MethodResult result = new MethodResult(MethodResult.OK);
            lspPingParameters.Summary.Type = ItsGuiAssurance.MeasurementType;
            Mouse.OverrideCursor = Cursors.Wait;
            // The -1 argument is passed through unchanged.
            INM_WCF_Client client = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
            if (client != null)
            {
                // The out parameter replaces the OK result created above with the service's
                // answer.
                client.CreateMeasurement(ItsGuiAssurance.MeasurementName, lspPingParameters, Statics.UserCookie, out result);
            }
            else
            {
                // The cursor is reset before each early return so the wait cursor does not stay on
                // screen.
                Mouse.OverrideCursor = null;
                isSucces = false;
                return;
            }

            Mouse.OverrideCursor = null;

            if (!result.Success)
            {
                isSucces = false;
                // Only the first error code is shown, formatted as the code, a blank line, then
                // the translated error text.
                string msg = result.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
                DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, msg, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            isSucces = true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        protected override void SetParams()
        {
            lspPingParameters.PacketSize = PacketSize;
            lspPingParameters.NumberOfEchoRequests = NbrOfEchoRequests;
            lspPingParameters.TtlValue = TtlValue;
            lspPingParameters.SendInterval = SendInterval;
            lspPingParameters.ReceiveTimeout = ReceiveTimeout;
            lspPingParameters.TrafficClassField = ExpSelection;
            // The unit text chosen in the GUI is the dictionary key. Any text not in the
            // dictionary falls back to 2, and the send-interval unit below does the same.
            if (LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(ReceiveTimeOutTimeUnit))
            {
                lspPingParameters.LspPingReceiveTimeOutTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[ReceiveTimeOutTimeUnit];
            }
            else
            {
                lspPingParameters.LspPingReceiveTimeOutTimeUnit = 2;
            }
            
            if (LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(SendIntervalTimeUnit))
            {
                lspPingParameters.LspPingSendIntervalTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[SendIntervalTimeUnit];
            }
            else
            {
                lspPingParameters.LspPingSendIntervalTimeUnit = 2;
            }
        }
        #endregion

        #region Helper methods

        private void InitParams()
		{
            // Set before the null check, so the page is in ping mode even when no parameters
            // exist.
            LspPingMode = true;
            if (lspPingParameters == null)
            {
                return;
            }
            // Defaults use translated text, so the SetParams lookup only matches if the dictionary
            // keys use the same translated strings.
            SendIntervalTimeUnit = GuiTranslation.Translate("Sec");
            ReceiveTimeOutTimeUnit = GuiTranslation.Translate("Sec");

            NbrOfEchoRequests = 5;
            PacketSize = 200;
            TtlValue = 255;
            ReceiveTimeout = 2;
            SendInterval = 1;
        }

        #endregion
    }
}
