/*
 * Builds link objects between two front ports from a link type name. ConstructNewLink first checks
 * the ports and settles on a link type, taking a default from the ports' valid link lists when no
 * type is given. It then asks domain-event handlers to check each endpoint. Finally it resolves
 * the name to a class by reflection and invokes that class's (IFrontPort, IFrontPort) constructor.
 * Classes registered through AddLinkType are looked up last, after two namespaces of this
 * assembly. Failures are added to the caller's MethodResult, and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;


namespace BELROBEX.NetworkConfigurator
{
    public class LinkFactory : ILinkFactory
    {
        /// <summary>
        /// The link types that are known by this factory.
        /// </summary>
        private readonly Dictionary<string, Type> knownLinkTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Adds a new link type to the list of types that are known by this factory.
        /// </summary>
        public void AddLinkType(Type linkType)
        {
            // Types without a public (IFrontPort, IFrontPort) constructor are silently ignored,
            // because ConstructNewLink can only build a link through that constructor.
            if (linkType.GetConstructor(new[] { typeof(IFrontPort), typeof(IFrontPort) }) != null)
                knownLinkTypes.Add(linkType.Name, linkType);
        }

        /// <summary>
        /// Constructs a link with an instance of the given link type.
        /// </summary>
        public ILink ConstructNewLink(int databaseId, IFrontPort from, IFrontPort to, string linkType, ref MethodResult result)
        {
            // Stays null on any failure, so the caller must check the returned value or result.
            ILink link = null;

            // A link between two ports of the same node is rejected first. Because result is
            // shared with the caller, this error or any error already in it skips every later
            // step, and null is returned.
            if (from != null && to != null && from.Node == to.Node)
                result.AddErrorCode(NCErrorCode.cannotLinkNodeToItself);

            // A null name is turned into an empty one, so the whitespace checks below treat it as
            // "no type requested".
            if (linkType == null)
                linkType = string.Empty;

            if (result.Success)
            {
                // When both ports are null, no port checks run and the type name is used as given.
                if (from != null || to != null)
                {
                    // Only a source port is given: when no type is named, the port's first valid
                    // type is taken, and the choice is checked against that port alone, with a
                    // null partner.
                    if (to == null)
                    {
                        if (string.IsNullOrWhiteSpace(linkType))
                            linkType = from.GetValidLinksForPort(from.Type).FirstOrDefault();
                        if (string.IsNullOrWhiteSpace(linkType) || !from.IsValidLinkForPort(linkType, null))
                            result.AddErrorCode(NCErrorCode.cannotAttachLinkNonLinkablePort, from);
                    }
                    if (from == null)
                    {
                        if (string.IsNullOrWhiteSpace(linkType))
                            linkType = to.GetValidLinksForPort(to.Type).FirstOrDefault();
                        if (string.IsNullOrWhiteSpace(linkType) || !to.IsValidLinkForPort(linkType, null))
                            result.AddErrorCode(NCErrorCode.cannotAttachLinkNonLinkablePort, to);
                    }
                    // Both ports are given: the default type is the first one valid on both ports.
                    // For example, valid lists [A, B] and [B, C] give B. An empty intersection is
                    // reported as incompatible ports.
                    if (from != null && to != null)
                    {
                        if (string.IsNullOrWhiteSpace(linkType))
                            linkType = from.GetValidLinksForPort(from.Type)?.Intersect(to.GetValidLinksForPort(to.Type))?.FirstOrDefault();
                        if (string.IsNullOrWhiteSpace(linkType))
                            result.AddErrorCode(NCErrorCode.cannotAttachLinkIncompatiblePorts, from, to);

                        // Validity is checked from the source port's side, with the destination
                        // port passed as the partner.
                        if (!from.IsValidLinkForPort(linkType, to))
                            result.AddErrorCode(NCErrorCode.cannotAttachLinkNonLinkablePort, from, to);
                    }
                }
            }

            
            // Endpoint checks are handed to domain-event handlers, each of which can add errors to
            // the event's Result. They run only when both ports are given and neither is measured.
            if (result.Success && !string.IsNullOrWhiteSpace(linkType) &&
                from != null && !from.IsMeasured && to != null && !to.IsMeasured)
            {
                var checkFromDomainEvent = new LinkEndpointCheckDomainEvent(from, linkType);
                BELROBEX.Common.DomainEvents.Raise(checkFromDomainEvent);
                result.AddErrorCodes(checkFromDomainEvent.Result);

                var checkToDomainEvent = new LinkEndpointCheckDomainEvent(to, linkType);
                BELROBEX.Common.DomainEvents.Raise(checkToDomainEvent);
                result.AddErrorCodes(checkToDomainEvent.Result);
            }

            if (result.Success)
            {
                // The BunkerHill and GenericDevice classes are built into the core (Common).
                var coreAssembly = typeof(LinkFactory).Assembly;

                // Lookup order is the BunkerHill namespace, then GenericDevice, then registered
                // types. A registered type whose name matches a built-in class is therefore never
                // used.
                var bunkerHillClass = coreAssembly.GetType("BELROBEX.NetworkConfigurator.BunkerHill." + linkType);
                Type classToUse = bunkerHillClass ??
                                  coreAssembly.GetType("BELROBEX.GenericDevice.NetworkConfigurator." + linkType);
                // A link type registered with this factory (AddLinkType) is found by its name.
                if (classToUse == null)
                    knownLinkTypes.TryGetValue(linkType, out classToUse);

                if (classToUse != null)
                {
                    var constructorFromPortAsArgument = classToUse.GetConstructor(new[] { typeof(IFrontPort), typeof(IFrontPort) });
                    if (constructorFromPortAsArgument != null)
                        link = constructorFromPortAsArgument.Invoke(new object[] { from, to }) as ILink;
                }

                // A missing class, a class without the two-port constructor, or an instance that
                // is not an ILink all end as an unknown link type.
                if (link == null)
                    result.AddErrorCode(NCErrorCode.cannotAttachLinkUnknownLinkType, from, to);
            }


            // With a databaseId of -1, the link is returned without an id and without being
            // attached to its ports. Otherwise, the MyLink of each non-null port now points to the
            // new link.
            if (link != null && databaseId != -1)
            {
                link.DatabaseId = databaseId;

                if (from != null)
                    from.MyLink = link;
                if (to != null)
                    to.MyLink = link;
            }
			
            return link;
        }
    }
}
