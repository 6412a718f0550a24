/*
 * Writes the per-service MAC limits from the wizard data to the node, then records which services
 * changed and adds a log event. The base step first supplies Node and MacTableHelpers. Limits are
 * then validated into a helper-to-value map, and they are written through their helpers only if no
 * error was added. The wizard turns on commit only for this step.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class ApplyMacTableLimitsWizardStep : AbstractXtranMacTableWizardStep
    {
        public ApplyMacTableLimitsWizardStep(INetworkConfigurator nc) : base(nc) { }

        #region overrides of AbstractWizardStepHandler

        public override void HandleThisStep(IXtranMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);
            // Stays false when limits are disabled or every value is zero, which selects the
            // "disabled" log text below.
            bool setNewConfiguration = false;
            if (result.Success && MacTableHelpers != null && Node != null)
            {
                var newTableLimits = new Dictionary<IMaxMacTableEntries, int>();
                // Each entry maps a service address to its requested limit. A service that cannot
                // be found adds an error and is skipped, so later entries are still checked.
                foreach (var limit in wizardDataHandler.ServiceMacAddressLimits)
                {
                    var service = FindElement<BELROBEX.NetworkConfigurator.Service.IService>(limit.Key);
                    if (service == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, limit.Key));
                        continue;
                    }
                    var serviceHelper = MacTableHelpers.FirstOrDefault(h => h.Service == service);
                    if (serviceHelper != null)
                    {
                        // With limits enabled, a zero value is rejected and the loop stops at
                        // once, so later entries are not validated.
                        if (wizardDataHandler.MacLimitsEnabledForThisNode && limit.Value == 0)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalValue, Node.Address));
                            break;
                        }
                        // Disabling limits for the node writes 0 for every matched service; for
                        // example, a requested 64 becomes 0 when MacLimitsEnabledForThisNode is
                        // false.
                        int newValue = wizardDataHandler.MacLimitsEnabledForThisNode ? limit.Value : 0;
                        newTableLimits.Add(serviceHelper, newValue);
                    }
                    else if (wizardDataHandler.MacLimitsEnabledForThisNode && limit.Value > 0)
                    {
                        // A positive limit for a service that has no helper on this node is an
                        // error only while limits are enabled; with limits disabled such entries
                        // are ignored.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalMacLimitConfigurationNotAllVfisAssigned, service.Address, Node.Address));
                    }
                }
                // Nothing is written if any error was recorded above, so a partly invalid request
                // changes no helper.
                if (result.Success)
                {
                    // True if at least one service gets a non-zero limit; for example, values {0,
                    // 32} give true and {0, 0} give false.
                    setNewConfiguration = newTableLimits.Any(x => x.Value != 0);
                    foreach (var newLimit in newTableLimits)
                    {
                        newLimit.Key.SetMaxMacTableEntriesForVfi(Node, newLimit.Value, ref result);
                    }
                }
            }
            // Success is checked again after the writes, so an error from any write suppresses the
            // change reporting and the log event. Every helper's service is reported as changed,
            // not only those that were written.
            if (result.Success && MacTableHelpers != null && MacTableHelpers.Count > 0 && Node != null)
            {
                foreach (var terminationHelper in MacTableHelpers)
                {
                    AddChangedElement(terminationHelper.Service);
                }
                var key = "disabled";
                if (setNewConfiguration)
                {
                    key = "updated";
                }
                AddLogEvent( cookie, LogEventCode.NCNodeMacLimitFeatureChange, Node.Address, GuiTranslation.Translate(key));
            }
        }

        #endregion
    }
}
