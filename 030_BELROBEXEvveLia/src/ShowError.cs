/*
 * Turns a failed or warning MethodResult into readable text, shown either in a DXMessageBox or
 * returned as a string. Show logs the first error code and lets CheckParsingNeeded regroup license
 * errors inside the result. It then translates each error code according to its domain and joins
 * them into messageOut. GetMessageOutput runs the same path without the dialog. The regrouping
 * changes the MethodResult passed to the constructor, so callers holding that object see the new
 * order.
 */
#region Using Directives

using System;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;

#endregion

namespace BELROBEX.EvveLia
{
    public class ShowError
    {
        /// <summary>
        /// This is the caller's own MethodResult object, and the license regrouping clears and
        /// refills this same object.
        /// </summary>
        private MethodResult result;       
        private string action = string.Empty;
        /// <summary>
        /// Rebuilt by every Show call that finds a failure or warning; otherwise it keeps its last
        /// value, which is empty on a new instance.
        /// </summary>
        private string messageOut = string.Empty;

        public ShowError(MethodResult result, string action = "")
        {
            this.result = result;
            this.action = action;
        }

        /// <summary>
        /// Shows the result in MessageBox.
        /// </summary>
        public void Show(bool messageBox = true)
        {
            // A successful result without warnings produces no log entry, no text and no dialog. A
            // warning means success with warnings; anything else that gets past this check is a
            // failure.
            if (!result.Success || result.HasWarnings)
            {
                var isWarning = result.Success && result.HasWarnings;
                // Only the first code is logged, so this path expects at least one error code
                // whenever it is entered.
                var errorCode = result.ErrorCodes[0].ToString();
                Logging.Write(KnownTracer.GUI, isWarning ? TracingLevel.Warning : TracingLevel.Error, errorCode);
                this.messageOut = string.Empty;
                var msgCode = string.Empty;
                // This runs before the loop so that the loop walks the codes in their regrouped
                // order.
                CheckParsingNeeded();
                // Each code's translation key is the enum type name followed by the member name
                // for SimpleCode in that domain's enum, looked up in ModuleType.Common. For a
                // Database code whose SimpleCode names member X, the key is DBErrorCode followed
                // by X.
                foreach (var errorCode2 in result.ErrorCodes)
                {
                    switch (errorCode2.Domain)
                    {
                        case ErrorCode.ErrorDomain.Common:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(CommonErrorCode).Name + Enum.GetName(typeof(CommonErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.ElementManager:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(EMErrorCode).Name + Enum.GetName(typeof(EMErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.NetworkConfiguration:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(NCErrorCode).Name + Enum.GetName(typeof(NCErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.Database:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(DBErrorCode).Name + Enum.GetName(typeof(DBErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.Wcf:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(WCFErrorCode).Name + Enum.GetName(typeof(WCFErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.SnmpServer:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(SNMPErrorCode).Name + Enum.GetName(typeof(SNMPErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.GraphicalUserInterface:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(GuiErrorCode).Name + Enum.GetName(typeof(GuiErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.Logging:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(LOGErrorCode).Name + Enum.GetName(typeof(LOGErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.UserManagementAuthentification:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(UMAErrorCode).Name + Enum.GetName(typeof(UMAErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.ScriptInterpreter:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(ScriptErrorCode).Name + Enum.GetName(typeof(ScriptErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.AlarmServer:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(AlarmErrorCode).Name + Enum.GetName(typeof(AlarmErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.InventoryManagement:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(IMErrorCode).Name + Enum.GetName(typeof(IMErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.FtpServer:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(FTPErrorCode).Name + Enum.GetName(typeof(FTPErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.NodeManager:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(NMErrorCode).Name + Enum.GetName(typeof(NMErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        case ErrorCode.ErrorDomain.VersionRepository:
                            msgCode = GuiTranslation.TranslateOrNull(typeof(VRErrorCode).Name + Enum.GetName(typeof(VRErrorCode), errorCode2.SimpleCode), ModuleType.Common);
                            break;
                        default:
                            msgCode = errorCode2.ErrorText;
                            break;
                    }
                    // If no translation is found, the error's own ErrorText is used instead, the
                    // same text used for domains outside the list.
                    if (msgCode == null)
                    {
                        msgCode = errorCode2.ErrorText;
                    }
                    // Only messages with parameters are formatted and end with a line break; the
                    // others are appended as they are, with no separator.
                    if ((msgCode != null) && (errorCode2.Parameters != null) && (errorCode2.Parameters.Count() != 0))
                    {
                        this.messageOut += string.Format(msgCode, errorCode2.Parameters) + "\r\n";
                    }
                    else
                    {
                        this.messageOut += msgCode;
                    }
                }
                if (messageBox)
                {
                    // An empty action leaves the title starting with a space. Warnings get the
                    // Information icon and failures the Error icon.
                    var title = action + " " + GuiTranslation.Translate(isWarning ? "TitleActionResultWarning" : "TitleActionResultFailed");
                    DXMessageBox.Show(
                        Application.Current.MainWindow as FrameworkElement,
                        this.messageOut,
                        title,
                        MessageBoxButton.OK,
                        isWarning ? MessageBoxImage.Information : MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Gets the message output.
        /// </summary>
        /// <returns>String</returns>
        public string GetMessageOutput()
        {
            // Reuses Show without the dialog. For a result with no failure or warnings, this
            // returns the previous messageOut, which is empty on a new instance.
            Show(false);
            return this.messageOut;
        }

        /// <summary>
        /// Checks whether license error parsing and structured reconstruction is needed
        /// </summary>
        private void CheckParsingNeeded()
        {
            // Only the first InventoryManagement code with
            // ErrorTooManyConfiguredLicensesForLicenseType triggers the regrouping, which runs
            // once and then ends the scan.
            foreach (var errorCode in this.result.ErrorCodes)
            {
                switch (errorCode.Domain)
                {
                    case ErrorCode.ErrorDomain.InventoryManagement:
                        if (errorCode.SimpleCode == (int)IMErrorCode.ErrorTooManyConfiguredLicensesForLicenseType)
                        {
                            ParseAndReconstructLicenseErrorResult();
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses and reconstructs possibly unstructured license error result.
        /// </summary>
        private void ParseAndReconstructLicenseErrorResult()
        {
            // The codes are rebuilt in a new order: each too-many-licenses code, then the
            // LicensesForNodeTypeExceeded codes that belong to it, then every other code in its
            // original order. For example, [B (node type exceeded, T1), C (other), A (too many
            // licenses, T1)] becomes [A, B, C]. Codes are matched by SimpleCode alone, and
            // node-type codes that match no license code are left out.
            var reconstuctedMethodResult = MethodResult.OK;
            foreach (var errorCode in this.result.ErrorCodes.Where(e => e.SimpleCode == (int)IMErrorCode.ErrorTooManyConfiguredLicensesForLicenseType))
            {
                reconstuctedMethodResult.AddErrorCode(errorCode);
                var nodeTypeName = errorCode.Parameters[0];
                // A node-type code belongs to a license code when its second parameter equals the
                // license code's first, so license codes need at least one parameter and node-type
                // codes at least two.
                foreach (var error in this.result.ErrorCodes.Where(err => err.SimpleCode == (int)NCErrorCode.LicensesForNodeTypeExceeded && err.Parameters[1].Equals(nodeTypeName)))
                {
                    reconstuctedMethodResult.AddErrorCode(error);
                }
            }

            foreach (var error in this.result.ErrorCodes.Where(err => err.SimpleCode != (int)IMErrorCode.ErrorTooManyConfiguredLicensesForLicenseType && err.SimpleCode != (int)NCErrorCode.LicensesForNodeTypeExceeded))
            {
                reconstuctedMethodResult.AddErrorCode(error);
            }
            // The caller's result is emptied and refilled with the regrouped codes, which is how
            // Show's loop comes to see the new order.
            this.result.ClearErrors();
            this.result.AddErrorCodes(reconstuctedMethodResult);
        }
    }
}
