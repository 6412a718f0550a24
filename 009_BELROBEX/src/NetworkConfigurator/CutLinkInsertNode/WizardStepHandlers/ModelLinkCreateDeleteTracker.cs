/*
 * Records the model links that a cut-link/insert-node change deletes and creates, and undoes them
 * when disposed unless Success is true. Callers register each deleted link with AddRemovedLink and
 * each new link address with AddCreatedLink, then set Success once the change has worked.
 * Disposing without Success rolls the model back. The rollback first deletes the recorded new
 * links it still finds, then re-creates the recorded deleted links the model no longer has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class ModelLinkCreateDeleteTracker : IDisposable
    {
        #region Data members
        private readonly NetworkConfigurator nc;
        private readonly Cookie cookie;
        /// <summary>
        /// Only written to the warning log during rollback; the tracker never changes it.
        /// </summary>
        private readonly MethodResult result;
        public bool Success { get; set; }
        private readonly List<IWanLink> removedLinks = new List<IWanLink>();
        private readonly List<LinkAddress> addedLinks = new List<LinkAddress>();
        #endregion
        #region Constructor / Disposing
        public ModelLinkCreateDeleteTracker(NetworkConfigurator nc, Cookie cookie, MethodResult result)
        {
            this.nc = nc;
            this.cookie = cookie;
            this.result = result;
        }

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            // IsDisposed makes repeated Dispose calls do nothing, so a rollback runs at most once.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (!Success)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Model modification for CutLinkInsetNode was unsuccesfull --> rollback created/deleted links. Error result={0}", result);
                        foreach (LinkAddress addr in addedLinks)
                        {
                            MethodResult dummy;
                            WanLink link = nc.FindLink(addr) as WanLink;
                            // A recorded address with no link in the model, or whose link is not a
                            // WanLink, is skipped. Otherwise the link's LSPs are removed from it
                            // before the delete call.
                            if (link != null)
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Remove link from to the model: {0}", addr);
                                link.LSPs.ForEach(l => link.RemoveLSP(l));
                                // The delete outcome lands in dummy and is only logged, so a
                                // failed delete does not stop the rollback of the remaining links.
                                nc.DoDeleteLink(addr, cookie, out dummy);
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Remove link from to the model: {0}, Result={1}", addr, dummy);
                            }
                        }
                        foreach(IWanLink toAdd in removedLinks)
                        {
                            // A removed link is re-created only if no link with its address
                            // exists, so a link that is already back is not added twice.
                            if (nc.FindLink(toAdd.LinkAddress) == null)
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Add link back to the model: {0}", toAdd);
                                MethodResult result = MethodResult.OK;
                                // The new link gets the removed link's database id, ports and link
                                // type. This local result hides the field and carries only the
                                // factory's outcome to the log line below.
                                ILink newLink = nc.LinkFactory.ConstructNewLink(toAdd.DatabaseId, toAdd.FromPort, toAdd.ToPort, toAdd.LinkType, ref result);
                                newLink.Dirty = true;
                                nc.AddLinkInternal(newLink);
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Add link back to the model: {0}, Result={1}", toAdd, result);
                            }
                        }
                    }
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region methods
        public void AddRemovedLink(IWanLink link)
        {
            removedLinks.Add(link);
        }

        public void AddCreatedLink(LinkAddress link)
        {
            addedLinks.Add(link);
        }
        #endregion

    }
}
