/*
 * Builds the wizard's summary using the same label, build and copy-back sequence as verification.
 * When an existing connection is being modified, it compares the connection's Guid before and
 * after the build. A different Guid adds a remark that the connection will be recreated; an
 * unchanged Guid clears that remark.
 */
using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.WizardConnection
{
    internal class XtranSummaryInformationWizardStep : ConnectionWizardStep
    {
        public XtranSummaryInformationWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler,
            Cookie cookie, ref MethodResult result)
        {
            // The Guid is taken before DeserializeDataHandler, which can create a replacement
            // connection with a new Guid.
            var originalGuid = Guid.Empty;
            if (wizardDataHandler.IsModifying)
            {
                originalGuid = NetworkConfigurator.FindElement<IXtranConnection>(
                    wizardDataHandler.XTRANConnection).Guid;
            }

            AssignDefaultLabelsIfNeeded(wizardDataHandler, cookie, ref result);
            DeserializeDataHandler(wizardDataHandler, false, ref result);
            if (result.Success)
            {
                SerializeToDatahandler(wizardDataHandler);
            }

            if (wizardDataHandler.IsModifying)
            {
                var remark = new NCMethodResult(NCErrorCode.connectionWillBeReceated);
                // A changed Guid adds the remark once. An unchanged Guid removes a remark left
                // from an earlier pass.
                if (originalGuid != Guid.Empty && !Equals(originalGuid, CreatedXtranConnection.Guid))
                {
                    wizardDataHandler.Remarks.AddIfNotInList(remark);
                }
                else if (wizardDataHandler.Remarks.Contains(remark))
                {
                    wizardDataHandler.Remarks.Remove(remark);
                }
            }
        }
    }
}
