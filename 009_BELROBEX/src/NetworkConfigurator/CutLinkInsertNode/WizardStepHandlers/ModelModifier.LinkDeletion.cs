using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public partial class ModelModifier
    {
        /// <summary>
        /// Step #A: takes the cut link and the LSPs it carries, detaches the LSPs from it (they
        /// get the new links in its place later) and deletes it; the tracker restores it when a
        /// later step fails.
        /// </summary>
        private void DeleteExistingLink(ref MethodResult result)
        {
            if (!result.Success) return;
            cutLink = wizardDataHandler.GetCutLink(nc, ref result);
            if (!result.Success) return;
            modelLinkCreateDeleteTracker.AddRemovedLink(cutLink);
            lsps = cutLink.LSPs.ToList();
            lsps.ForEach(cutLink.RemoveLSP);
            nc.DoDeleteLink(cutLink.LinkAddress, cookie, out result);
        }
    }
}
