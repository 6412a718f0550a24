/*
 * Records the links removed and the link addresses created while the glue link model is changed,
 * and on disposal undoes both unless Success was set to true. Success starts false, so a caller
 * keeps its changes only by setting it before Dispose. The rollback deletes each recorded created
 * link that is still in the model and rebuilds each removed link that is no longer present. The
 * configurator, cookie and result given to the constructor are used only during rollback, and the
 * result only for logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    public class ModelLinkCreateDeleteTracker : IDisposable
    {
        private readonly NetworkConfigurator nc;
        private readonly Cookie cookie;
        private readonly MethodResult result;
        public bool Success { get; set; }

        private readonly List<IWanLink> removedLinks = new List<IWanLink>();
        private readonly List<LinkAddress> addedLinks = new List<LinkAddress>();

        public ModelLinkCreateDeleteTracker(NetworkConfigurator nc, Cookie cookie, MethodResult result)
        {
            this.nc = nc;
            this.cookie = cookie;
            this.result = result;
        }

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            // IsDisposed makes a second Dispose call do nothing, so the rollback runs at most
            // once.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    //Dispose resources

                    if (!Success)
                    {
                        //clean up
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Model modification for GlueLink was unsuccesfull --> rollback created/deleted links. Error result={0}", result);

                        // Created addresses that no longer resolve to a WanLink in the model are
                        // skipped.
                        foreach (LinkAddress linkAddr in addedLinks)
                        {
                            MethodResult resultDelete;
                            WanLink link = nc.FindLink(linkAddr) as WanLink;
                       
                            if (link != null)
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Remove link from to the model: {0}", linkAddr);//remove link, remove lsps first
                                link.LSPs.ForEach(link.RemoveLSP);
                                nc.DoDeleteLink(linkAddr, cookie, out resultDelete);
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Remove link from to the model: {0}, Result={1}", linkAddr, resultDelete);
                            }
                        }
                        foreach (WanLink removedLink in removedLinks)
                        {
                            // Links already back in the model are skipped, so a removed link is
                            // not added twice.
                            if (nc.FindLink(removedLink.LinkAddress) != null)
                                continue;
                            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Add link back to the model: {0}", removedLink);
                            // This local shadows the result field, so the log below reports the
                            // outcome of ConstructNewLink, not the original error.
                            var result = MethodResult.OK;
                            var nLink=nc.LinkFactory.ConstructNewLink(removedLink.DatabaseId, removedLink.FromPort, removedLink.ToPort, removedLink.LinkType,
                            ref result);
                            // The rebuilt link takes the removed link's database id, ports and
                            // link type, and is marked Dirty before AddLinkInternal inserts it.
                            nLink.Dirty = true;
                            nc.AddLinkInternal(nLink);
                            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "ModelLinkCreateDeleteTracker: Add link back to the model: {0}, Result={1}", removedLink,result);
                               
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

        public void AddRemovedLink(IWanLink link)
        {
            removedLinks.Add(link);
        }

        public void AddCreatedLink(LinkAddress link)
        {
            addedLinks.Add(link);
        }
    }
}
