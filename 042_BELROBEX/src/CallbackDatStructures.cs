/*
 * Holds callback payloads for model synchronisation clients: an abstract base fixes how a payload
 * is delivered to a client, cleared and copied, and the added-elements payload collects
 * NetworkElementData under a lock on its own list. AddElement fills the buffer. DeepCopy with
 * clearData true takes a snapshot and empties the buffer in one locked step. DoCallback sends a
 * payload to a client only when it holds elements.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Abstract class to be inherited by all specific callback data
    /// Datamembers need to be settable or referencedatatype
    /// otherwise wcf would throw it out.
    /// </summary>
    [DataContract]
    public abstract class CallbackDataModelSynchronisation : ICallbackData<IWCFModelSynchronisationCallback>
    {
        /// <summary>
        /// Implementations deliver their data to the given client; the added-elements subclass
        /// skips the call when it has nothing to send.
        /// </summary>
        public abstract void DoCallback(IWCFModelSynchronisationCallback client);
        public abstract void Clear();
        /// <summary>
        /// Returns a separate payload object; with clearData true the source is emptied as part of
        /// the same copy operation.
        /// </summary>
        public abstract ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false);
    }

    [DataContract]
    public class DataModelSynchronisationElementsAdded : CallbackDataModelSynchronisation
    {
        /// <summary>
        /// The list is also the lock object for the methods below, so adding, sending, clearing and
        /// copying are serialised on it.
        /// </summary>
        [DataMember]
        private List<NetworkElementData> addedElements = new List<NetworkElementData>();

        /// <summary>
        /// Returns the live list, not a copy, and takes no lock, so callers reading it while
        /// another thread adds elements need to lock the list themselves.
        /// </summary>
        public List<NetworkElementData> AddedElements
        {
            get { return this.addedElements; }
        }

        public void AddElement(NetworkElementData addedElement)
        {
            lock (this.addedElements)
            {
                this.addedElements.Add(addedElement);
            }
        }
        public override void DoCallback(IWCFModelSynchronisationCallback client)
        {
            lock (this.addedElements)
            {
                // Empty payloads are not sent, so a copy taken while nothing was added produces no
                // client call.
                if (this.addedElements.Count != 0)
                {
                    // The client receives this object itself, and the lock is held until
                    // ElementsAdded returns, so AddElement and Clear on other threads wait for the
                    // call to finish.
                    client.ElementsAdded(this);
                }
            }
        }
        public override void Clear()
        {
            lock (this.addedElements)
            {
                this.addedElements.Clear();
            }
        }
        public override ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false)
        {
            DataModelSynchronisationElementsAdded copy = new DataModelSynchronisationElementsAdded();
            lock (this.addedElements)
            {
                // Only the list is new; each NetworkElementData reference is shared between source
                // and copy. Reading through AddedElements is fine here because the lock is already
                // held.
                foreach (NetworkElementData networkElementData in this.AddedElements)
                {
                    copy.AddElement(networkElementData);
                }
                // Clearing inside the same lock means no element added between copying and
                // clearing is lost: with three elements, the copy gets all three and the source
                // drops to zero before any other AddElement can run.
                if (clearData)
                {
                    this.Clear();
                }
            }
            return copy;
        }

    }
}
