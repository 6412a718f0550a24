using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Xml.Serialization;
using System.Threading.Tasks;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.SharedResourceManager
{
    /// <summary>
    /// A resource owned by one node, whose usage is the sum of per-element counts checked against
    /// MaxUsableResources.
    /// </summary>
    public abstract class AbstractSharedResource : ISharedResource
    {
        /// <summary>
        /// The name of the resource.
        /// 
        /// Example: nodeBackboneLagServices (all the example values are based on a node resource)
        /// </summary>
        public abstract string Name { get; }

        [XmlIgnore]
        public string Unit { get { return "entries"; } }

        /// <summary>
        /// The node that owns this resource
        /// </summary>
        [XmlIgnore]
        public INode Node { get; private set; }
        
        public abstract int CountResourcesForElement(IElementNc element);

        public virtual bool IsAffectedBy(IElementNc element)
        {
            // An element affects the resource only when it would use at least one entry of it.
            return CountResourcesForElement(element) > 0;
        }

        public virtual int CountUsedResources(INetworkConfigurator nc, List<IElementNc> elementsToBeAdded)
        {
            object numberLock = new object();
            // Starts from DefaultUsedResources, so a fixed base usage is counted once and not per
            // element.
            int number = DefaultUsedResources;
            // Counting runs in parallel, so CountResourcesForElement must be thread-safe. The lock
            // keeps the += on the shared total from losing updates.
            var task = new Task(() =>
                                Parallel.ForEach(GetAffectedElements(elementsToBeAdded), element =>
                                                                                         {
                                                                                             int resourcesUsed = CountResourcesForElement(element);
                                                                                             lock (numberLock) { number += resourcesUsed; }
                                                                                         }));
            task.Start();
            // Blocks until every element is counted; an exception thrown by the loop is rethrown
            // here as AggregateException.
            task.Wait();
            return number;
        }

        /// <summary>
        /// The maximum number of resources that can be used
        /// </summary>
        public abstract int MaxUsableResources { get; }

        /// <summary>
        /// Called when <see cref="CountUsedResources"/> shows a higher number than <see cref="MaxUsableResources"/>.
        /// </summary>
        /// <param name="result">A result object where the error will be added to</param>
        /// <param name="elementToBeAdded">The element whose addition exceeds the resource</param>
        public abstract void GenerateError(ref MethodResult result, IElementNc elementToBeAdded);

        /// <summary>
        /// Constructor to make this AbstractSharedResource "owned" by a specific node.
        /// </summary>
        /// <param name="owner">The node that will own this resource. This will be stored in the <see cref="Node"/> property,
        /// which can only be set privately.</param>
        protected AbstractSharedResource(INode owner)
        {
            Node = owner;
        }

        public virtual List<IElementNc> GetAffectedElements(IEnumerable<IElementNc> elementsToBeAdded)
        {
            var protocols = Node.GetAllProtocols<INCProtocol>();
            // The connections are fetched once and passed on, so GetAllServices does not walk the
            // links a second time.
            var connections = Node.GetAllConnections<IXtranConnection>();
            var services = Node.GetAllServices<IService>(connections);

            var elements = new List<IElementNc>();
            elements.AddRange(connections);
            elements.AddRange(services);
            elements.AddRange(protocols);
            // The elements to be added are appended without de-duplication; one that already
            // exists on the node is counted twice.
            elements.AddRange(elementsToBeAdded);

            return elements;
        }

        protected virtual int DefaultUsedResources => 0;

        public virtual List<string> ExtraInfo => new List<string>();

        public virtual List<string> Remarks => new List<string>();
    }
}
