/*
 * Models one node of an element tree. Each element holds its children in a thread-safe dictionary
 * keyed by Id and points to its parent. It derives its Address by walking up the parent chain.
 * Property access is delegated to an IPropertyContainer, and change notifications go through a
 * model notifier that an element inherits from its nearest ancestor unless it has its own. Most
 * methods report failure by adding error codes to a ref MethodResult instead of throwing, and some
 * clear that result along the way. An element needs an Id other than -1 before a parent accepts
 * it, and disposing an element calls Dispose on each child.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.Common.Model
{
  /// <summary>
  /// Represents a network element.
  /// </summary>
  public class NetworkElement : INetworkElement, IPropertyContainer, IDisposable, IAddressedElement
  {
    /// <summary>
    /// Every IPropertyContainer member below forwards to this container through
    /// PropertyContainerImpl, which derived classes can replace.
    /// </summary>
    IPropertyContainer propertyContainer = new PropertyContainer();
    INetworkElement  parent       = null;
    /// <summary>
    /// Holds only this element's own notifier; when it is null, the ModelNotifier getter falls back
    /// to the parent's.
    /// </summary>
    IModelNotifier   modelNotifier= null;

    /// <summary>
    /// A value of -1 marks an unset value; AddToChildren rejects a child whose Id is still -1.
    /// </summary>
    int number             = -1;
    int id                 = -1;
    int databaseId         = -1;
    AddressType addressType= AddressType.GenericAddress;
    string type            = "";
    bool isDisposing       = false;
  
    /// <summary>
    /// Keyed by Id only; name uniqueness among siblings is enforced by scanning the values in
    /// GetChildByName.
    /// </summary>
    ThreadsafeDictionary<int,INetworkElement>
                    children = new ThreadsafeDictionary<int, INetworkElement>();

    /// <summary>
    /// Creates a root with RootAddress type, a null Name and Id -1, so it cannot be added under a
    /// parent until SetId gives it an Id.
    /// </summary>
    public NetworkElement()
    {
      Name        = null;
      addressType = AddressType.RootAddress;
    }

    /// <summary>
    /// Leaves Id at -1; call SetId before AddToChildren, which rejects -1 with invalidElementId.
    /// </summary>
    public NetworkElement(string name, int number, AddressType addressType, string type)
    {
      Name            = name;
      this.number     = number;
      this.addressType= addressType;
      this.type       = type;
    }

    /// <summary>
    /// Sets Id through the protected setter; parent is still null here, so there is no parent
    /// dictionary to re-key.
    /// </summary>
    public NetworkElement(string name, int number, AddressType addressType, string type, int id, int databaseId)
    {
      Name            = name;
      this.number     = number;
      Id              = id;
      this.databaseId = databaseId;
      this.addressType= addressType;
      this.type       = type;
    }

    public NetworkElement(NetworkElementData networkElementData)
    {
      Name            = networkElementData.Name;
      this.number     = networkElementData.Number;
      Id              = networkElementData.Id;
      databaseId      = networkElementData.DatabaseId;
      this.addressType= networkElementData.AddressType;
      this.type       = networkElementData.Type;
    }

    #region Disposal
    public bool IsDisposing => isDisposing;

    public bool IsDisposed { get; protected set; } = false;

    /// <summary>
    /// The body runs only once, guarded by IsDisposed. With disposing true it marks IsDisposing,
    /// disposes the property container and then each child; with false it only sets IsDisposed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!IsDisposed)
      {
        if (disposing)
        {
          isDisposing = true;
          MethodResult result = new MethodResult();
          PropertyContainerImpl?.Dispose();
          // Children stay in the dictionary; only their Dispose is called.
          IEnumerable<KeyValuePair<int, INetworkElement>> elementChildren = GetChildren(ref result);
          if (result.Success && elementChildren != null)
          {
            foreach (var child in elementChildren)
            {
              child.Value?.Dispose();
            }
          }
        }
        IsDisposed = true;
      }
    }

    public void  Dispose() // Dispose should be the mirror image of construct.
    {// Do not make this method virtual.
     // A derived class should not be able to override this method.
     Dispose(true);
    }
    #endregion
    #region Common membership

    /// <summary>
    /// The protected setter does not re-key the parent's dictionary; SetId does.
    /// </summary>
    public int Id
    {
      get{return id;}
      protected set{id=value;}
    }

    /// <summary>
    /// Set a new Id value. If Id has been changed, then the item is moved to the new name index first.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="result"></param>
    public void SetId(int id, ref MethodResult result)
    {
        // Example: for an element with Id 5 under a parent, SetId(7) fails with elementIdNotUnique
        // and leaves Id at 5 if the parent already has a child 7. Otherwise the element is removed
        // under key 5, given Id 7 and added back under key 7, which raises delete and add
        // notifications.
        if(Id!=id)
        {
            if(Parent!=null)
            {
                // A separate result keeps the expected not-found errors of these probes out of the
                // caller's result.
                MethodResult getResult = new MethodResult();
                if(Parent.GetChildById<INetworkElement>(id, ref getResult)!=null)
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementIdNotUnique, id));
                    return;
                }
                
                getResult.Clear();
                if(Parent.GetChildById<INetworkElement>(Id, ref getResult)!=null)
                {
                    Parent.RemoveFromChildren(this, ref result); // If fails OR sucess, set or reset id. If fails, name will have been changed but not added to indices.
                    if(result.Success)
                    {
                        Id = id;
                        // Re-adding repeats AddToChildren's checks; Parent already points to this
                        // parent, so the parent check passes.
                        Parent.AddToChildren(this, ref result);
                        return; 
                    }
                }                
            }
            Id = id; // Set even if no parent or not added to the parent model.
        }
    }

    public virtual string Name
    {
      get;
      protected set;
    }

    /// <summary>
    /// Set a new name. If Name has been changed, then the item is moved to the new name index first.
    /// This old index no longer refers to the object.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="result"></param>
    public void SetName(string name, ref MethodResult result)
    {
      // Only Name changes here; children are keyed by Id, so the parent's dictionary needs no
      // update.
      if(Name!=name)
      {
        // If two siblings already share the new name, GetChildByName reports not found, so the
        // rename goes ahead.
        if(Parent!=null && Parent.GetChildByName<INetworkElement>(name, ref result)!=null)
        {
          result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNameNotUnique, name));
          return;
        }
        // Clear also drops any error codes the caller's result held before this call.
        result.Clear(); // Normal if not found.
        Address address = GetElementAddress();// Before setting a new name!
        Name = name;
        // The notifier receives the old address together with the new name.
        if(ModelNotifier!=null) ModelNotifier.RaiseElementNameChanged(address, name);
      }
    }

    public int Number
    {
      get{return number;}
      // There is no equality check, so assigning the current value still raises
      // RaiseElementNumberChanged.
      set
      {
        Address address = GetElementAddress();// Before setting a new number
        number  = value;
        if(ModelNotifier!=null) ModelNotifier.RaiseElementNumberChanged(address, number);
      }
    }

    public virtual int DatabaseId
    {
      get{return databaseId;}
      set{databaseId = value;}
    }

    public string Type { get { return type; } protected set { type = value; } }

    /// <summary>
    /// Get or set the parent element, may be one of several different types (implemented by descendants).
    /// </summary>
    public INetworkElement Parent
    {
      get{return parent;}
      set{parent = value;}
    }
    
    /// <summary>
    /// Starts at Parent, not at this element, and climbs until an ancestor is a T; returns null
    /// once the root is passed without a match.
    /// </summary>
    public T GetParent<T>() where T : class, INetworkElement
    {
      INetworkElement temp = Parent;
      T temp2 = temp as T;
      while ( temp != null && temp2 == null)
      {
        temp  = temp.Parent;
        temp2 = temp as T;
      }
      return temp2;
    }

    public AddressType AddressType
    {
        get{return addressType;}
        set{addressType = value;}
    }
    #endregion
    #region Network element access
    protected IPropertyContainer PropertyContainerImpl
    {
      get { return propertyContainer; }
      set { propertyContainer = value; }
    }

    /// <summary>
    /// The getter recurses up the chain, so it returns the notifier of the nearest element that has
    /// its own, or null if none does.
    /// </summary>
    public virtual IModelNotifier ModelNotifier
    {
      get
      {
        if(modelNotifier==null && Parent!=null) return Parent.ModelNotifier;
        return modelNotifier;
      }
      set
      {
        modelNotifier = value;
      }
    }

    /// <summary>
    /// Get all children.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<KeyValuePair<int,INetworkElement>> GetChildren(ref MethodResult result)
    {
      return children.ToDictionary();
    }

    public List<int> GetChildrenIds(ref MethodResult result)
    {
      return children.Keys.ToList();
    }

    /// <summary>
    /// Returns direct children only, filtered by runtime type; it never records an error.
    /// </summary>
    public List<T> GetChildren<T>(ref MethodResult result) where T : class, INetworkElement
    {
      List<T> l = new List<T>();
      foreach (INetworkElement item in children.Values)
      {
        if (item is T)
        {
          l.Add(item as T);
        }
      }
      return l;
    }

    /// <summary>
    /// Deferred, so it runs as the caller enumerates. Yields this element's direct T children
    /// first, then, for each child, the sequence that child's own GetAllChildrenOfType produces.
    /// </summary>
    public IEnumerable<T> GetAllChildrenOfType<T>(bool recursive=true) where T : class, INetworkElement
    {
      foreach (var child in children.Values.OfType<T>())
        yield return child;
      if (recursive)
      {
        foreach (var child in children.Values.SelectMany(c => c.GetAllChildrenOfType<T>(recursive)))
          yield return child;
      }
    }

    /// <summary>
    /// Checks run in order and the first failure wins: null element, Id -1, Id already used, Name
    /// already used, then a Parent pointing elsewhere. On success it sets a missing Parent, adds
    /// the child under its Id and raises RaiseElementAdded. Any exception is logged and reported as
    /// addElementFailed.
    /// </summary>
    public virtual void AddToChildren(INetworkElement element, ref MethodResult result)
    {
      try
      {
        if (element != null)
        {
          if (element.Id != -1)
          {
            if (GetChildById<INetworkElement>(element.Id, ref result) == null)
            {
              // The probe's not-found error is the success case here; Clear removes it along with
              // any earlier errors in the caller's result.
              result.Clear();
              // A null Name always yields null here, so children without a name pass this check.
              if (GetChildByName<INetworkElement>(element.Name, ref result) == null)
              {
                result.Clear();
                // Set elements parent, in case it has not been set before.

                if (element.Parent == null) element.Parent = this;
                else if (element.Parent != this)
                {
                  result.AddErrorCode(new CommonMethodResult(CommonErrorCode.parentMismatch));
                  return;
                }
                children.Add(element.Id,element);
                if (ModelNotifier != null) ModelNotifier.RaiseElementAdded(element);
              }
              else
              {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNameNotUnique, element.Name));
              }
            }
            else
            {
              result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementIdNotUnique, element.Id));
            }
          }
          else
          {// No Id has been set
            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.invalidElementId, element.Id));
          }
        }
        else
        {
          result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalElement));
        }
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.Common, TracingLevel.Error, "AddToChildren failed : {0}", ex.ToString());
        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.addElementFailed));
      }
    }

    /// <summary>
    /// Matches by Id only: it does not check that the stored child is the same instance, and it
    /// leaves element.Parent unchanged. Only ArgumentException is caught; other exceptions reach
    /// the caller.
    /// </summary>
    public virtual void RemoveFromChildren(INetworkElement element, ref MethodResult result)
    {
      try
      {
        if (element != null && element.Id != -1)
        {
          if (children.ContainsKey(element.Id))
          {
            if (ModelNotifier != null) ModelNotifier.RaiseElementDeleted(element);
            // ModelNotifier may overwrite other properties, eg. SymbolBrowserEntry,
            // so call it before actual deletion.
            children.Remove(element.Id);
            if (ModelNotifier != null) ModelNotifier.RaiseElementPostDeleted(element);
          }
          else
          {
            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNotFoundById, ToString(), element.Id));
          }
        }
        else
        {
          result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalElement));
        }
      }
      catch (ArgumentException ex)
      {
        Logging.Write(KnownTracer.Common, TracingLevel.Error, "RemoveFromChildren failed : {0}", ex.ToString());
        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.removeElementFailed));
      }
    }

    /// <summary>
    /// Clears the children without notifications and without disposing them; result is never
    /// written.
    /// </summary>
    public void RemoveAllChildren(ref MethodResult result)
    {
      children.Clear();
    }

    /// <summary>
    /// Get the network element at the specified address.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="address"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public T GetElement<T>(Address address, ref MethodResult result) where T : class, INetworkElement
    {
      // Example: called on the root for target root/A/B, the root's own address differs, so
      // GetChildOf yields step A and child A is called with the full address. A repeats this and
      // finds B, and B matches its own address and returns itself.
      if (address != null)
      {
        Address a = GetElementAddress();
        if (address.Equals(a))
        {
          if (this is T) return this as T;
          result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unableToCast, GetType().Name, typeof(T).Name));
          return null;
        }
        else
        {
          // GetChildOf yields the next address step below this element, or null when the address
          // is not below it. The search recurses into that child with the full address.
          Address childAddress = address.GetChildOf(a, ref result);
          if (result.Success && childAddress != null)
          {
            INetworkElement element = null;
            // Id is tried first with a throwaway result, so a miss there does not mark the
            // caller's result failed before the name fallback.
            if (childAddress.HasId)
            {
              MethodResult r = new MethodResult();
              element = GetChildById<INetworkElement>(childAddress.Id, ref r);
            }

            if (element == null)
            {
              if (childAddress.HasName) element = GetChildByName<INetworkElement>(childAddress.Name, ref result);
              else result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalAddress, childAddress));
            }

            if (element != null)
            {
              return element.GetElement<T>(address, ref result);
            }
          }
        }
      }
      // Adds illegalAddress only when no earlier step recorded an error, so the first cause is
      // what the caller sees.
      if (result.Success)
      {
        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalAddress, address));
      }
      return null;
    }

    /// <summary>
    /// Get the child element with the specified id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public T GetChildById<T>(int id, ref MethodResult result) where T : class, INetworkElement
    {
      T value = null;
      INetworkElement o;
      // There are two failure cases: no child with this Id gives elementNotFoundById, and a child
      // that is not a T gives unableToCast.
      if(children.TryGetValue(id, out o)) value = o as T;
      else
      {
        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNotFoundById, Name, id));
        return null;
      }
      if (value != null) return value;
      result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unableToCast, GetType().Name, typeof(T).Name));
      return null;
    }

    /// <summary>
    /// Scans every child and needs exactly one match; zero or several matches, or a null name, all
    /// report elementNotFoundByName. If result had already failed on entry, the scan is skipped and
    /// the same error is added.
    /// </summary>
    public T GetChildByName<T>(string name, ref MethodResult result) where T : class, INetworkElement
    {
      if (name != null)
      {
        IEnumerable<KeyValuePair<int, INetworkElement>> l = GetChildren(ref result);
        if(result.Success)
        {
          IEnumerable<KeyValuePair<int, INetworkElement>> matches = l.Where(x => name.Equals(x.Value.Name));
          if(matches.Count()==1)
          {
            T value = matches.First().Value as T;
            if(value!=null) return value;
            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unableToCast, GetType().Name, typeof(T).Name));
            return null;
          }
        }
      }
      result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNotFoundByName, name));
      return null;
    }

    public List<T> GetChildrenWithPropertyValue<T, PT>(string propName, PT propValue,ref MethodResult result) where T : class, INetworkElement
    {
      List<T> l = new List<T>();
      foreach(T element in GetChildren<T>(ref result))
      {
        // Only the Configured selection is compared; a child whose NullableValue comes back null
        // is skipped.
        NullableValue<PT> valueOfCandidate = ((IPropertyContainer)element).GetPropertyValue<PT>(propName, Selection.Configured);// Only passes configured values right now!
        if(valueOfCandidate!=null)
        {
          if(valueOfCandidate.Value.Equals(propValue))
          {
            l.Add(element);
          }
        }
      }
      return l;
    }
    #endregion

    #region Network element data
    /// <summary>
    /// Name, Id and Number travel inside ElementAddress. With addChildren true the whole subtree is
    /// included, since each child is asked with true.
    /// </summary>
    public  NetworkElementData GetNetworkElementData(bool addChildren)
    {
      NetworkElementData e = new NetworkElementData();
      e.ElementAddress = GetElementAddress();
      e.Type           = type;
      e.DatabaseId     = databaseId;
      if (addChildren)
      {
        foreach (INetworkElement c in children.Values)
        {
          e.Children.Add(c.GetNetworkElementData(true));
        }
      }
      return e;
    }

    public virtual Address GetElementAddress()
    {
      // Recursive, so each call walks the full parent chain and its cost grows with depth;
      // ToString, GetAlarmAddress and the message in RemoveFromChildren pay the same cost.
      if (Parent != null) return Address.CreateAddress(Parent.GetElementAddress(), Id, Name, number, addressType);
      return Address.CreateAddress(null, Id, Name, number, addressType);
    }

    public virtual string GetOmsAddress()
    {
      return "";
    }

    public virtual string GetAlarmAddress()
    {
      return GetElementAddress().ToString();
    }
    #endregion
    
    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Change subscription of change events. Implements IModelReceiver.
    /// </summary>
    /// <param name="profile"></param>
    /// <param name="type"></param>
    public void ChangeSubscription(NotificationProfile profile, SubscriptionType type, ref MethodResult result)
    {
      // Gives the element its own notifier, a DeepCopy of the parent's, before changing the
      // subscription, so the change is made on that copy and not on the parent's notifier. If
      // neither this element nor any ancestor has a notifier, ModelNotifier is null and the call
      // throws NullReferenceException.
      if (modelNotifier == null && Parent != null && Parent.ModelNotifier != null)
      { // Add a local model notifier for this element only if not already present and parent has a model notifier!
        modelNotifier = Parent.ModelNotifier.DeepCopy();
      }
      this.ModelNotifier.ChangeSubscription(profile, type);
    }

    
    //////////////////////////////////////////////////////////////////////////
    // Common for debug
    public override string ToString()
    {
      return GetElementAddress().ToString();
    }

    // IPropertyContainer implementation
    public void AddProperty(IProperty property)
    {
      PropertyContainerImpl.AddProperty(property);
    }
    public IProperty GetProperty(string propertyName)
    {
      return PropertyContainerImpl.GetProperty(propertyName);
    }
    public IProperty GetProperty<T>()
    {
      // Looks a property up by the simple name of T, so GetProperty<Foo>() asks for "Foo";
      // SetPropertyValue builds names the same way.
      return PropertyContainerImpl.GetProperty(typeof(T).Name);
    }

    /// <summary>
    /// The configured value.
    /// </summary>
    public T GetPropertyValue<TProp, T>()
    {
      return GetPropertyValue<TProp, T>(Selection.Configured);
    }

    public T GetPropertyValue<TProp, T>(Selection selection)
    {
      // Errors land in this local result and are not passed back to the caller.
      MethodResult result = MethodResult.OK;
      return GetPropertyValue<TProp, T>(selection, ref result);
    }

    public T GetPropertyValue<TProp, T>(Selection selection, ref MethodResult result)
    {
      IProperty property = GetProperty<TProp>();
      if (property == null)
      {
        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
        return default(T);
      }
      // The direct cast requires T to match the data type the property stores; a mismatch throws
      // InvalidCastException instead of adding an error.
      GenericPropertyData<T> data =(GenericPropertyData<T>) property.GetPropertyData(selection, ref result);
      return data.Value;
    }


    public string GetPropertyValueAsString<TProp>(Selection selection, ref MethodResult result)
    {
      IProperty property = GetProperty<TProp>();
      if (property == null)
      {
        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
        // A missing property yields the empty string along with propertyNotFound.
        return "";
      }
      return property.GetPropertyValueAsString(selection, ref result);
    }

    public void SetPropertyValue<TProp, T>(T value, SetTo setTo, ref MethodResult result)
    {
      SetPropertyValue<TProp, T>(value, setTo, ref result, false);
    }

    public void SetPropertyValue<TProp, T>(T value, SetTo setTo, ref MethodResult result, bool forced)
    {
      // The name comes from typeof(TProp).Name, matching how GetProperty<T> looks properties up.
      GenericPropertyData<T> data = new GenericPropertyData<T>
      {
        PropertyName = typeof(TProp).Name,
        Value = value
      };
      IProperty property = GetProperty(data.PropertyName);
      if (property == null)
      {
        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
        return;
      }
      property.SetPropertyData(data, setTo, ref result, forced);
    }

    public IProperty GetProperty(string propertyName, ref MethodResult result)
    {
      return PropertyContainerImpl.GetProperty(propertyName, ref result);
    }

    public IProperty GetProperty(PropertyIdentifier propertyIdentifier,
      ref MethodResult result)
    {
      return PropertyContainerImpl.GetProperty(propertyIdentifier, ref result);
    }

    public NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection)
    {
      return PropertyContainerImpl.GetPropertyValue<T>(propertyName, selection);
    }

    public bool SetPropertyValue(PropertyData data, SetTo setTo,
      ref MethodResult result)
    {
      return PropertyContainerImpl.SetPropertyValue(data, setTo, ref result);
    }

    public virtual List<IProperty> Properties
    {
      get { return PropertyContainerImpl.Properties; }
    }

    public List<string> GetPropertyNames()
    {
      return PropertyContainerImpl.GetPropertyNames();
    }

    public virtual void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
    {
      PropertyContainerImpl.CompletePropertyIdentifier(ref propertyIdentifier);
    }
  }
}
