/*
 * Collects model changes into callback objects that are sent to an
 * IWCFModelSynchronisationCallback client: deleted elements, added elements, added and deleted
 * links, and element name and number changes. The set-style classes let producers call AddElement
 * many times. Each guards its list with a lock on the list itself, which AddElement, DoCallback,
 * Clear and DeepCopy all take. The element sets drop an address that a listed address Contains,
 * and remove listed addresses that the new one Contains. DeepCopy(true) moves the contents into a
 * new object and empties the original in one locked step.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.Common;
using BELROBEX.Common.Model;


namespace BELROBEX
{
    /// <summary>
    /// DataModel synchronisation for threaded model updater, only changes, reduced amounds of objects sent over network
    /// </summary>

    [DataContractAttribute]
    public class DataModelSynchronisationElementsDeleted : CallbackDataModelSynchronisation
    {
        public DataModelSynchronisationElementsDeleted()
        {            
        }
        /// <summary>
        /// Serialized as a data member even though it is private. The DeletedElementAddresses
        /// property exposes this same list object, not a copy, so reads through it do not take the
        /// lock.
        /// </summary>
        [DataMemberAttribute()] private List<Address> deletedElementAddresses = new List<Address>();

        public List<Address> DeletedElementAddresses
        {
            get { return deletedElementAddresses; }
        }

        /// <summary>
        /// Keeps the list free of pairs where one address Contains another. Example: with X listed
        /// and X.Contains(Y), AddElement(Y) returns at once and the list stays [X]. With X and Z
        /// listed, where Y.Contains(X) and Y.Contains(Z), AddElement(Y) removes both and leaves
        /// [Y].
        /// </summary>
        public void AddElement(Address deletedElementAddress)
        {
            lock (deletedElementAddresses)
            {                
                // Matches are collected first and removed after the loop, because removing from a
                // List<T> while a foreach is enumerating it throws InvalidOperationException.
                List<Address> toBeRemoved = new List<Address>();
                foreach (var injectedAddress in deletedElementAddresses)
                {
                    if (injectedAddress.Contains(deletedElementAddress))
                    {
                        // Returning from inside the lock statement still releases the lock.
                        return;     // Innocent, the parent is already in the deleted list    
                    }
                    if (deletedElementAddress.Contains(injectedAddress))
                    {
                        toBeRemoved.Add(injectedAddress);
                    }
                }

                foreach (var removeAddress in toBeRemoved)
                {
                    deletedElementAddresses.Remove(removeAddress);      // Clear the old listed endpoints which are children to the new deleted element
                }

                deletedElementAddresses.Add(deletedElementAddress);
            }
        }

        /// <summary>
        /// Sends this object itself, not a copy, and only when it holds at least one address. The
        /// lock stays held during the client call, so AddElement and Clear on other threads wait
        /// until it returns.
        /// </summary>
        public override void DoCallback(IWCFModelSynchronisationCallback client)
        {
            lock (deletedElementAddresses)
            {
                if (deletedElementAddresses.Count > 0)
                {                         
                    client.ElementsDeleted(this);                    
                }

            }
        }

        public override void Clear()
        {
            lock (deletedElementAddresses)
            {
                deletedElementAddresses.Clear();
            }
        }

        /// <summary>
        /// Builds the copy through AddElement, so each address passes the containment filter again.
        /// With clearData the original is emptied before its lock is released. Clear takes the same
        /// lock again, which works because a Monitor lock is reentrant on one thread, and no
        /// AddElement can slip in between the copy and the clear and be lost.
        /// </summary>
        public override ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false)
        {            
            DataModelSynchronisationElementsDeleted deepCopy = new DataModelSynchronisationElementsDeleted();            
            lock (deletedElementAddresses)
            {
                foreach (var address in deletedElementAddresses)
                {
                    deepCopy.AddElement(address);
                }

                if (clearData)
                {
                    Clear();
                }
            }
            return deepCopy;
        }

    }
    
    /// <summary>
    /// Carries one element rename. Clear does nothing because there is no list to empty, and
    /// DeepCopy builds a new instance from the same address and name.
    /// </summary>
    [DataContractAttribute]        
    public class DataModelSynchronisationElementNameChanged : CallbackDataModelSynchronisation 
    {
        [DataMemberAttribute()] private Address address;            
        public Address Address 
        {
            get { return address; }
        }
        [DataMemberAttribute()] private string newName;
        public string NewName
        {
            get { return newName; }
        }

        public DataModelSynchronisationElementNameChanged(Address address, string newName)     
        {                       
            this.address = address;
            this.newName = newName;                
        }

        public override void DoCallback(IWCFModelSynchronisationCallback client)
        {            
            client.ElementNameChanged(this);            
        }

        public override void Clear()
        {            
        }

        public override ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false)
        {
            return new DataModelSynchronisationElementNameChanged(Address, NewName);                        
        }
    }

    /// <summary>
    /// Same shape as the rename class, carrying an element's new number instead of a name.
    /// </summary>
    [DataContractAttribute]        
    public class DataModelSynchronisationElementNumberChanged : CallbackDataModelSynchronisation 
    {        
        [DataMemberAttribute()] private Address address;
        public Address Address
        {
            get { return address; }
        }
        [DataMemberAttribute()] private int newNumber;
        public int NewNumber
        {
            get { return newNumber; }
        }

        public DataModelSynchronisationElementNumberChanged(Address address, int newNumber)     
        {            
            this.address = address;
            this.newNumber = newNumber;                
        }

        public override void DoCallback(IWCFModelSynchronisationCallback client)
        {            
            client.ElementNumberChanged(this);            
        }

        public override void Clear()
        {            
        }

        public override ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false)
        {                    
            return new DataModelSynchronisationElementNumberChanged(Address, NewNumber);                        
        }
    }   

    /// <summary>
    /// Holds added-element addresses together with the tree root they belong to, and is not marked
    /// as a data contract. DoCallback instead sends a separate
    /// DataModelSynchronisationElementsAdded built from it. Elements are looked up only when
    /// DoCallback runs, so the client gets each element's data as it is at delivery time, not as it
    /// was when AddElement was called.
    /// </summary>
    public class DataModelSynchronisationElementsAddedAddresses : CallbackDataModelSynchronisation
    {

        private readonly INetworkElement root;
        public INetworkElement Root
        {
            get { return root; }
        }
        readonly List<Address> addedElementsAddresses = new List<Address>();
        public DataModelSynchronisationElementsAddedAddresses(INetworkElement root)
        {
            this.root = root;
        }

        /// <summary>
        /// Applies the same containment filter as the deleted-elements set. An address already
        /// covered by a listed one is skipped, and listed addresses that the new one Contains are
        /// removed before it is appended.
        /// </summary>
        public void AddElement(Address addedElementAddress)
        {
            lock (addedElementsAddresses)
            {
                // Check if the parents to the child are already set to be transmitted, if so skip the inclusion of the child.
                List<Address> toBeRemoved = new List<Address>();
                foreach (var injectedAddress in addedElementsAddresses)
                {
                    if (injectedAddress.Contains(addedElementAddress))
                    {
                        return;     // Innocent, the parent is already added in the set    
                    }
                    if (addedElementAddress.Contains(injectedAddress))
                    {
                        toBeRemoved.Add(injectedAddress);           // Schedule injectedAddress in the set for removing, as child (addedElementAddress) is overwriting
                    }
                }

                foreach (var removeAddress in toBeRemoved)
                {
                    addedElementsAddresses.Remove(removeAddress);       // Clear out child
                }

                addedElementsAddresses.Add(addedElementAddress);
            }
        }

        /// <summary>
        /// Resolves each address against root while holding the lock and collects
        /// GetNetworkElementData(true) for every element found. An address that no longer resolves
        /// is skipped without any log. The built object is then delivered through its own
        /// DoCallback even if no address resolved.
        /// </summary>
        public override void DoCallback(IWCFModelSynchronisationCallback client)
        {
            lock (addedElementsAddresses)
            {                
                if (addedElementsAddresses.Count > 0)
                {                    
                    DataModelSynchronisationElementsAdded dataModelSynchronisationElementsAdded = new DataModelSynchronisationElementsAdded();
                    foreach (Address address in addedElementsAddresses)
                    {
                        MethodResult result = new MethodResult();
                        INetworkElement element = root.GetElement<INetworkElement>(address, ref result);
                        if (result.Success)
                        {
                            dataModelSynchronisationElementsAdded.AddElement(element.GetNetworkElementData(true));
                        }
                    }                                                                                   
                    dataModelSynchronisationElementsAdded.DoCallback(client);
                }

            }
        }

        public override void Clear()
        {
            lock (addedElementsAddresses)
            {
                addedElementsAddresses.Clear();
            }
        }

        /// <summary>
        /// The copy shares the same root reference and re-applies the filter through AddElement.
        /// With clearData the original is emptied under the same lock, as in the deleted-elements
        /// set.
        /// </summary>
        public override ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false)
        {            
            var deepCopy = new DataModelSynchronisationElementsAddedAddresses(root);
            lock (addedElementsAddresses)
            {
                foreach (Address address in addedElementsAddresses)
                {
                    deepCopy.AddElement(address);
                }

                if (clearData)
                {
                    Clear();
                }
            }
            return deepCopy;
        }
    }

    /// <summary>
    /// Link sets use AddIfNotInList instead of the containment filtering used for elements.
    /// Otherwise they follow the same lock, send-if-non-empty and copy-then-clear pattern as the
    /// element sets.
    /// </summary>
    [DataContractAttribute]
    public class DataModelSynchronisationLinksAddedAddresses : CallbackDataModelSynchronisation
    {
                                      
        public DataModelSynchronisationLinksAddedAddresses()
        {
        }
        [DataMemberAttribute()] List<LinkAddress> addedLinkAddresses = new List<LinkAddress>();
        public List<LinkAddress> AddedLinkAddresses
        {
            get { return addedLinkAddresses; }
        }

        public void AddElement(LinkAddress addedLinkAddress)
        {
            lock (addedLinkAddresses)
            {
                addedLinkAddresses.AddIfNotInList(addedLinkAddress);                
            }
        }
        
        /// <summary>
        /// Sends this object through LinkAdded only when it holds a link, and the lock is held
        /// across the client call.
        /// </summary>
        public override void DoCallback(IWCFModelSynchronisationCallback client)
        {            
            lock (addedLinkAddresses)
            {                
                if (addedLinkAddresses.Count > 0)
                {                    
                    client.LinkAdded(this);
                }

            }
        }

        public override void Clear()
        {            
            lock (addedLinkAddresses)
            {
                addedLinkAddresses.Clear();
            }
        }

        public override ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false)
        {
            var deepCopy = new DataModelSynchronisationLinksAddedAddresses();
            lock (addedLinkAddresses)
            {
                foreach (var address in addedLinkAddresses)
                {
                    deepCopy.AddElement(address);
                }

                if (clearData)
                {
                    Clear();
                }
            }
            return deepCopy;
        }
    }

    /// <summary>
    /// Mirror of the added-links set for removed links, delivered through LinkDeleted.
    /// </summary>
    [DataContractAttribute]
    public class DataModelSynchronisationLinksDeletedAddresses : CallbackDataModelSynchronisation
    {                              
        public DataModelSynchronisationLinksDeletedAddresses()
        {
        }
        [DataMemberAttribute()] List<LinkAddress> deletedLinkAddresses = new List<LinkAddress>();

        public List<LinkAddress> DeletedLinkAddresses
        {
            get { return deletedLinkAddresses; }
        }
        public void AddElement(LinkAddress addedLinkAddress)
        {            
            lock (deletedLinkAddresses)
            {
                deletedLinkAddresses.AddIfNotInList(addedLinkAddress);                
            }    
        }
        
        public override void DoCallback(IWCFModelSynchronisationCallback client)
        {            
            lock (deletedLinkAddresses)
            {                
                if (deletedLinkAddresses.Count > 0)
                {                    
                    client.LinkDeleted(this);
                }

            }
        }

        public override void Clear()
        {            
            lock (deletedLinkAddresses)
            {
                deletedLinkAddresses.Clear();
            }
        }

        /// <summary>
        /// Copies under the lock and, with clearData, empties the original before releasing it. A
        /// link added concurrently therefore lands either in the copy or in the emptied original.
        /// </summary>
        public override ICallbackData<IWCFModelSynchronisationCallback> DeepCopy(bool clearData = false)
        {
            var deepCopy = new DataModelSynchronisationLinksDeletedAddresses();
            lock (deletedLinkAddresses)
            {
                foreach (var address in deletedLinkAddresses)
                {
                    deepCopy.AddElement(address);
                }

                if (clearData)
                {
                    Clear();
                }
            }
            return deepCopy;
        }
    }
}
