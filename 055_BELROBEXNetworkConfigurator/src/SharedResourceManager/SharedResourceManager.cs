/*
 * Holds shared resources, each owned by a node, and checks whether adding elements would push any
 * resource past its maximum. CheckSharedResourceUsage picks the resources whose node is involved
 * in the new elements, counts usage with those elements included, and adds each resource's error
 * to the caller's result.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System.Xml.Serialization;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.SharedResourceManager
{
    public class SharedResourceManager : ISharedResourceManager
    {
        /// <summary>
        /// Duplicates are allowed: AddSharedResource does not check for them, and Remove drops only
        /// the first match.
        /// </summary>
        private readonly List<ISharedResource> sharedResources = new List<ISharedResource>();

        public SharedResourceManager()
        {
        }

        public void AddSharedResource(ISharedResource resource)
        {
            sharedResources.Add(resource);
        }

        public void RemoveSharedResource(ISharedResource resource)
        {
            sharedResources.Remove(resource);
        }

        [XmlIgnore]
        public List<ISharedResource> SharedResources
        {
            // Returns a copy, so callers can add or remove resources while iterating it.
            get { return new List<ISharedResource>(sharedResources); }
        }

        public void RemoveSharedResources(IElementNc resourceOwner)
        {
            // Iterates the copy, since removing from sharedResources during a foreach over it
            // would throw.
            foreach (var resource in SharedResources)
            {
                // Reference comparison between the resource's node and the owner.
                if (resource.Node == resourceOwner)
                {
                    RemoveSharedResource(resource);
                }
            }
        }

        public void CheckSharedResourceUsage(INetworkConfigurator nc, IElementNc elementToAdd, List<IElementNc> extraElements, ref MethodResult result)
        {
            // With the feature toggle off, nothing is checked and result is unchanged.
            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureCheckSharedResourceUsage>())
            {
                var operationResult = new MethodResult();

                // Copied so that adding elementToAdd does not change the caller's list.
                var elementsToBeAdded = new List<IElementNc>(extraElements);
                elementsToBeAdded.Add(elementToAdd);

                foreach (ISharedResource sharedResource in GetAffectedSharedResources(elementToAdd, extraElements))
                {
                    // Example: a resource with a maximum of 10 whose count including the new
                    // elements is 11 adds its error; a count of exactly 10 passes.
                    if (sharedResource.CountUsedResources(nc, elementsToBeAdded) > sharedResource.MaxUsableResources)
                    {
                        var error = new MethodResult();
                        sharedResource.GenerateError(ref error, elementToAdd);
                        lock (operationResult)
                        {
                            operationResult.AddErrorCodes(error);
                        }
                    }
                }
                // Errors gathered for all resources are added to the caller's result in one step.
                result.AddErrorCodes(operationResult);
            }
        }

        private IEnumerable<ISharedResource> GetAffectedSharedResources(IElementNc elementToAdd, List<IElementNc> extraElements)
        {
            // Nodes come from the new element, from each extra element and, for a service, from
            // each of its connections; duplicates are removed before matching.
            var nodes = elementToAdd.GetInvolvedNodesToLoad();
            nodes.AddRange(extraElements.SelectMany(element => element.GetInvolvedNodesToLoad()));

            if (elementToAdd is IService)
            {
                foreach (var connection in ((IService)elementToAdd).ConnectionList)
                {
                    nodes.AddRange(connection.GetInvolvedNodesToLoad());
                }
            }

            var allNodes = nodes.Distinct().ToList();

            // Lazy: matching runs over a fresh copy when the result is enumerated and keeps
            // resources whose Node is one of these nodes.
            return SharedResources.Where(sr => allNodes.Contains(sr.Node));
        }
    }
}
