/*
 * Shared model and infrastructure types: a serializable key that names a property by table, row
 * and name; slots and a slot container that place network elements and their card implementations
 * into named slots; a subscriber list that raises events at its first and last subscriber; a
 * tracer registry that sends text commands to trace stubs loaded from DLLs; type registries filled
 * from plugin assemblies; immutable records for external rings and devices; and a file trace
 * listener. Placing an element goes through SlotContainer.InsertNetworkElement. It builds the
 * candidate list with GetAvailableSlots, then checks the preceding slot, the virtual dependency
 * hook, the dedicated slots and, for double-slot cards, a companion slot, before it calls
 * Slot.InsertNetworkElement. The registries fill their dictionaries by reflection over discovered
 * types or DLL files. They report problems through logging, MethodResult error codes or
 * DuplicateNameException, depending on the collection.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;

namespace BELROBEX.Common
{
    /// <summary>
    /// Identifies one property value by table name, row index and property name. It carries both
    /// DataContract and protobuf attributes, so either serializer can carry it; the ProtoMember
    /// numbers 1 to 3 fix the protobuf field tags.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class PropertyIdentifier
    {
        /// <summary>
        /// Defaults used when a constructor omits a part: an empty table name and row "0". A null
        /// table name, which Equals and GetHashCode treat specially, only arises when null is
        /// passed in or set.
        /// </summary>
        private string tableName = "";
        private string rowIndex = "0";
        private string propertyName = "";

        public PropertyIdentifier() { }

        /// <summary>
        /// Only the property name is set, so table stays "" and row stays "0".
        /// </summary>
        public PropertyIdentifier(string propertyName)
        {
            this.propertyName = propertyName;
        }

        public PropertyIdentifier(string propertyName, string rowIndex)
        {
            this.propertyName = propertyName;
            this.rowIndex = rowIndex;
        }

        public PropertyIdentifier(string tableName, string propertyName, string rowIndex)
        {
            this.tableName = tableName;
            this.propertyName = propertyName;
            this.rowIndex = rowIndex;
        }
        [DataMember]
        [ProtoMember(1)]
        public string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                tableName = value;
            }
        }

        [DataMember]
        [ProtoMember(2)]
        public string RowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        [DataMember]
        [ProtoMember(3)]
        public string PropertyName
        {
            get
            {
                return propertyName;
            }
            set
            {
                propertyName = value;
            }
        }

        /// <summary>
        /// When either side has a null table name, only property name and row are compared;
        /// otherwise all three parts must match. Example: ("T","p","0") equals (null,"p","0") but
        /// not ("U","p","0"). Anything that is not a PropertyIdentifier, including null, is
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PropertyIdentifier propertyIdentifier = obj as PropertyIdentifier;
            if (propertyIdentifier == null)
            {
                return false;
            }
            if (this.TableName == null || propertyIdentifier.tableName == null)
            {
                return this.PropertyName.Equals(propertyIdentifier.PropertyName) && this.RowIndex.Equals(propertyIdentifier.RowIndex);
            }
            return this.PropertyName.Equals(propertyIdentifier.PropertyName) && this.TableName.Equals(propertyIdentifier.TableName) && this.RowIndex.Equals(propertyIdentifier.RowIndex);
        }

        /// <summary>
        /// A null table name hashes the property name alone. Otherwise the three string hashes are
        /// summed, and the sum wraps around on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.tableName == null)
            {
                return this.propertyName.GetHashCode();
            }
            return this.tableName.GetHashCode() + this.rowIndex.GetHashCode() + this.propertyName.GetHashCode();
        }

        /// <summary>
        /// Example: property "Speed", row "2", table "Ports" gives "PropertyIdentifier[Speed(row:2
        /// table:Ports)]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("PropertyIdentifier[{0}(row:{1} table:{2})]", this.propertyName, this.rowIndex, this.tableName);
        }
    }

    /// <summary>
    /// One named slot with a fixed type, position and numeric id from construction. It holds at
    /// most one inserted element together with the card implementation that describes it, and the
    /// two are always set or cleared together.
    /// </summary>
    public class Slot
    {
        private SlotType type;
        private int position;

        private string name;

        private INetworkElement insertedNetworkElement;

        /// <summary>
        /// SlotContainer does arithmetic on this id: Id+1 is matched against a card's dedicated
        /// slot numbers, and Id+2 builds the name of a double-slot card's companion slot.
        /// </summary>
        private int id;

        public SlotType Type
        {
            get { return this.type; }
        }

        public INetworkElement InsertedNetworkElement
        {
            get { return insertedNetworkElement; }
        }

        public string Name
        {
            get { return name; }
        }

        public int Position
        {
            get { return position; }
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Only changed through InsertNetworkElement and RemoveNetworkElement, so it stays paired
        /// with InsertedNetworkElement.
        /// </summary>
        public ICardImplementationCommon CardImplementation { get; private set; }
        public Slot(SlotType slotType,int slotPosition, string name, int id)
        {
            this.type = slotType;
            this.position = slotPosition;
            this.name = name;
            this.id = id;
        }

        /// <summary>
        /// Overwrites whatever is present without any check; SlotContainer.InsertNetworkElement
        /// does the availability and compatibility checks before calling this.
        /// </summary>
        public void InsertNetworkElement(INetworkElement element, ICardImplementationCommon cardImplementation)
        {
            this.insertedNetworkElement = element;
            this.CardImplementation = cardImplementation;
        }
        public void RemoveNetworkElement()
        {
            this.insertedNetworkElement = null;
            this.CardImplementation = null;
        }
    }

    /// <summary>
    /// Holds slots by name and enforces the placement rules for network elements and cards. The
    /// extension lookups are virtual and by default report errors, so a derived container supplies
    /// the real behaviour.
    /// </summary>
    public class SlotContainer : ISlotContainer
    {
        /// <summary>
        /// Slot names are unique keys. Besides name lookups, PreviousSlotIsInUseByDoubleSlotCard
        /// treats the order in which this dictionary enumerates its keys as slot adjacency.
        /// </summary>
        private Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        /// <summary>
        /// An unknown name appends an unavailableSlot error carrying the name and returns null.
        /// Callers test result.Success rather than the return value.
        /// </summary>
        public Slot GetSlot(string slotName, ref MethodResult result)
        {
            if (this.slots.ContainsKey(slotName))
            {
                return this.slots[slotName];
            }
            result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.unavailableSlot, new object[]
            {
                slotName
            }));
            return null;
        }

        /// <summary>
        /// Returns a new list of names, so changing it does not change the container.
        /// </summary>
        public List<string> GetAllSlots()
        {
            return this.slots.Keys.ToList<string>();
        }

        /// <summary>
        /// Only empty slots qualify. A null constraint list accepts every type, while an empty list
        /// accepts none. Example: empty slots A (type X) and B (type Y) with constraints [X] give
        /// ["A"]; with null they give ["A","B"].
        /// </summary>
        public List<string> GetAvailableSlots(List<SlotType> typeConstraints)
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, Slot> current in this.slots)
            {
                if (current.Value.InsertedNetworkElement == null)
                {
                    if (typeConstraints != null)
                    {
                        if (typeConstraints.Contains(current.Value.Type))
                        {
                            list.Add(current.Key);
                        }
                    }
                    else
                    {
                        list.Add(current.Key);
                    }
                }
            }
            return list;
        }

        public void AddSlot(Slot slot)
        {
            // Dictionary.Add throws ArgumentException when a slot with the same name already
            // exists.
            this.slots.Add(slot.Name, slot);
        }

        /// <summary>
        /// Distinct slot types, listed in the order they first appear while enumerating the slots.
        /// </summary>
        public List<SlotType> GetAllSlotTypes()
        {
            List<SlotType> list = new List<SlotType>();
            foreach (KeyValuePair<string, Slot> current in this.slots)
            {
                if (!list.Contains(current.Value.Type))
                {
                    list.Add(current.Value.Type);
                }
            }
            return list;
        }

        /// <summary>
        /// Virtual so a derived container can report a different capacity; the base container
        /// reports false.
        /// </summary>
        public virtual bool IsHighCapacityNode { get { return false; } }

        public void InsertNetworkElement(INetworkElement element, ICardImplementationCommon cardImplementation, string slotName, ref MethodResult result)
        {
            List<string> list;
            // A card narrows the candidates to empty slots of the types it declares compatible.
            // Without a card, any empty slot is a candidate.
            if (cardImplementation != null)
            {
                list = GetAvailableSlots(cardImplementation.GetCompatibleSlots());
            }
            else
            {
                list = GetAvailableSlots(null);
            }
            // An unknown, occupied or type-incompatible slot name all give the same
            // unavailableSlot error.
            if (!list.Contains(slotName))
            {
                result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.unavailableSlot, new object[]
                {
                    slotName
                }));
                return;
            }
            Slot slot = slots[slotName];
            // An empty slot is still refused when the slot before it in key order holds a card
            // that uses two slots for this node type. The element must be non-null here, because
            // its Parent is read.
            if(PreviousSlotIsInUseByDoubleSlotCard(slot, element.Parent))
            {
                result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.unavailableSlot, new object[]
                {
                    slotName
                }));
                return;
            }
            // With no card implementation, the element is placed directly and the dependency,
            // dedicated-slot and double-slot checks are skipped.
            if (cardImplementation == null)
            {
                slot.InsertNetworkElement(element, cardImplementation);
                return;
            }
            // Hook for derived containers; the base version adds nothing. Any error it appends
            // makes Success false and stops the insert.
            VerifyExtensionDependencies(element, ref result);
            if (!result.Success)
            {
                return;
            }
            // The node type comes from the element's parent and is null when there is no parent;
            // both UsesDoubleSlot and the dedicated-slot check receive it.
            if (!cardImplementation.UsesDoubleSlot(element.Parent?.Type))
            {
                if (!this.CheckDedicatedSlots(cardImplementation, slotName, element.Parent?.Type))
                {
                    result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.unavailableSlot,
                    new object[]
                    {
                        slotName
                    }));
                    return;
                }
                slot.InsertNetworkElement(element, cardImplementation);
                return;
            }
            else
            {
                // card requires double slot
                if (!CheckDedicatedSlots(cardImplementation, slotName, element.Parent?.Type))
                {
                    result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.unavailableSlot,
                    new object[]
                    {
                        slotName
                    }));
                    return;
                }
                // A double-slot card also needs a companion slot named "IFM-" plus this slot's Id
                // plus 2. Example: a slot with Id 3 needs "IFM-5" to exist and be empty, and its
                // dedicated-slot check looks for 4.
                int ifmId = slot.Id + 2;
                string ifmRealName = "IFM-" + ifmId.ToString();
                if(!slots.ContainsKey(ifmRealName))
                {
                    result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.unavailableSlot,
                    new object[]
                    {
                        slotName
                    }));
                    return;
                }
                if(slots[ifmRealName].InsertedNetworkElement != null)
                {
                    result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.unavailableSlot,
                    new object[]
                    {
                        slotName
                    }));
                    return;
                }
                // Only the chosen slot records the element; the companion stays empty in the
                // dictionary. Later inserts into the slot that follows in key order are refused by
                // PreviousSlotIsInUseByDoubleSlotCard.
                slot.InsertNetworkElement(element, cardImplementation);
            }
        }

        /// <summary>
        /// Finds this slot's index in the enumerated key list and asks the card in the preceding
        /// slot whether it spans two slots. The first slot has no predecessor, and an empty
        /// predecessor has a null card, so the type pattern fails; both cases return false.
        /// </summary>
        private bool PreviousSlotIsInUseByDoubleSlotCard(Slot slot, BELROBEX.Common.Model.INetworkElement parentElement)
        {
            List<string> keys = slots.Keys.ToList();
            int index = keys.IndexOf(slot.Name);
            if (index == 0)
                return false;
            if (slots[keys[index - 1]].CardImplementation is ICardImplementationCommon implCommon)
                return implCommon.UsesDoubleSlot(parentElement?.Type);
            return false;
        }

        /// <summary>
        /// A card without dedicated slots for this node type (null list) fits anywhere. Otherwise
        /// the slot's Id plus 1 must be in its list. Example: Id 0 is accepted only if the list
        /// contains 1.
        /// </summary>
        private bool CheckDedicatedSlots(ICardImplementationCommon cardImplementation, string slotName, string nodeType)
        {
            var dedicatedIfmSlots = cardImplementation.GetDedicatedIfmSlots(nodeType);
            if (dedicatedIfmSlots == null)
                return true;
            return dedicatedIfmSlots.Contains(slots[slotName].Id + 1);
        }

        /// <summary>
        /// Fails with unavailableSlot for an unknown name or noElementInSlot for an empty slot. On
        /// success it clears the slot by inserting null for both element and card.
        /// </summary>
        public void RemoveNetworkElement(string slotName, ref MethodResult result)
        {
            Slot slot = this.GetSlot(slotName, ref result);
            if (result.Success)
            {
                this.GetNetworkElement(slotName, ref result);
                if (result.Success)
                {
                    slot.InsertNetworkElement(null, null);
                }
            }
        }

        /// <summary>
        /// Returns null both for an unknown slot (unavailableSlot error from GetSlot) and for an
        /// empty one (noElementInSlot error), so result distinguishes the two.
        /// </summary>
        public INetworkElement GetNetworkElement(string slotName, ref MethodResult result)
        {
            INetworkElement networkElement = null;
            Slot slot = this.GetSlot(slotName, ref result);
            if (result.Success)
            {
                networkElement = slot.InsertedNetworkElement;
                if (networkElement == null)
                {
                    result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.noElementInSlot, new object[]
					{
						slotName
					}));
                }
            }
            return networkElement;
        }

        /// <summary>
        /// Base containers support no extension relations: every lookup overload appends
        /// invalidExtensionParentSlot with the parent's address and returns null. The parent must
        /// be non-null for the address call.
        /// </summary>
        public virtual INetworkElement GetExtensionChildElement(INetworkElement parentElement, ref MethodResult result)
        {
            result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.invalidExtensionParentSlot, new object[]
			{
				parentElement.GetElementAddress()
			}));
            return null;
        }

        public virtual INetworkElement GetExtensionChildElement(INetworkElement containingElement, INetworkElement parentElement, ref MethodResult result)
        {
            result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.invalidExtensionParentSlot, new object[]
            {
                parentElement.GetElementAddress()
            }));
            return null;
        }

        /// <summary>
        /// Same pattern for child-to-parent lookups, reporting invalidExtensionChildSlot with the
        /// child's address.
        /// </summary>
        public virtual INetworkElement GetExtensionParentElement(INetworkElement childElement, ref MethodResult result)
        {
            result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.invalidExtensionChildSlot, new object[]
            {
                childElement.GetElementAddress()
            }));
            return null;
        }

        public virtual INetworkElement GetExtensionParentElement(INetworkElement containingElement, INetworkElement childElement, ref MethodResult result)
        {
            result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.invalidExtensionChildSlot, new object[]
            {
                childElement.GetElementAddress()
            }));
            return null;
        }

        /// <summary>
        /// Returns -1 as the "no slot" id alongside the invalidExtensionChildSlot error.
        /// </summary>
        public virtual int GetExtensionParentSlotId(INetworkElement childElement, ref MethodResult result)
        {
            result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.invalidExtensionChildSlot,
                new object[]
            {
                childElement.GetElementAddress()
            }));
            return -1;
        }

        /// <summary>
        /// Called by InsertNetworkElement before any card is placed; the base version accepts every
        /// element.
        /// </summary>
        public virtual void VerifyExtensionDependencies(INetworkElement childElement, ref MethodResult result)
        {

        }

        /// <summary>
        /// Base containers require no cards in other slots, so the dictionary is new and empty on
        /// every call.
        /// </summary>
        public virtual Dictionary<string, string> GetRequiredCardInOtherSlots(string childType)
        {
            return new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Keeps a list of distinct subscribers in a ThreadsafeList. It raises
    /// FirstSubscriberAddedEvent when an add finds the list empty, and NoSubscribersLeftEvent when
    /// a remove leaves it empty, so the owner can start or stop a source on demand.
    /// </summary>
    public class SubscriptionKeeper<T>
    {

        public delegate void FirstSubscriberAddedDelegate();
        public delegate void NoSubscribersLeftDelegate();

        public event FirstSubscriberAddedDelegate FirstSubscriberAddedEvent;
        public event NoSubscribersLeftDelegate NoSubscribersLeftEvent;

        /// <summary>
        /// The null check skips raising when nobody is attached to the event.
        /// </summary>
        private void RaiseFirstSubscriberAdded()
        {
            if (FirstSubscriberAddedEvent != null)
            {
                FirstSubscriberAddedEvent();
            }
        }

        private void RaiseNoSubscribersLeft()
        {
            if (NoSubscribersLeftEvent != null)
            {
                NoSubscribersLeftEvent();
            }
        }

        ThreadsafeList<T> subscribers = new ThreadsafeList<T>();

        /// <summary>
        /// The first-subscriber event fires before the subscriber is stored, so a handler still
        /// sees an empty list. Adding an existing subscriber again changes nothing and raises
        /// nothing.
        /// </summary>
        public void AddSubscriber(T subscriber, ref MethodResult result)
        {
            if (this.subscribers.Count == 0)
            {
                this.RaiseFirstSubscriberAdded();
            }
            if (!this.subscribers.Contains(subscriber))
            {
                this.subscribers.Add(subscriber);
            }

        }

        /// <summary>
        /// The empty check runs after every call. A remove on an already empty list, or of an
        /// unknown subscriber from an empty list, raises NoSubscribersLeftEvent again.
        /// </summary>
        public void RemoveSubscriber(T subscriber, ref MethodResult result)
        {
            if (this.subscribers.Contains(subscriber))
            {
                this.subscribers.Remove(subscriber);
            }
            if (this.subscribers.Count == 0)
            {
                this.RaiseNoSubscribersLeft();
            }
        }
    }

    /// <summary>
    /// Registry of named trace stubs for one model owner type T. It answers text trace commands by
    /// passing them to the matching stub, and loads stubs on demand from DLLs in a Tracers folder.
    /// </summary>
    public class TraceListener<T>
    {
        /// <summary>
        /// the tracers
        /// </summary>
        private readonly Dictionary<string, ITraceStub<T>> tracers = new Dictionary<string, ITraceStub<T>>();

        /// <summary>
        /// The tracer name "@" is reserved for commands on this registry itself. Any other name is
        /// looked up (loading DLLs once on a miss), and the stub writes its output into a
        /// StringBuilder. It receives both the raw parameter text and the parsed key/value map. An
        /// unknown tracer yields "".
        /// </summary>
        public string Trace(T modelOwner, string tracer, string parameters)
        {

            string answer = "";

            if (tracer == "@")
            {
                answer = LocalOperation(parameters);
            }
            else
            {
                ITraceStub<T> tracerFound = FindTracer(tracer);
                if (tracerFound != null)
                {
                    Dictionary<string, string> pmParameters = ParseParameters(parameters);
                    StringBuilder traceStringBuilder = new StringBuilder();
                    tracerFound.Trace(traceStringBuilder, modelOwner, parameters, pmParameters);
                    answer = traceStringBuilder.ToString();
                }
            }

            return answer;
        }

        /// <summary>
        /// class local command
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string LocalOperation(string parameters)
        {
            string answer = "";
            if (parameters == "reload")
            {
                LoadTracers(true, "Tracers");
                answer += "Reloaded all tracers!";
            }
            return answer;
        }

        /// <summary>
        /// Names are stored upper-cased. Without reload, the first registration of a name wins and
        /// later ones are ignored; with reload, the new stub replaces the old one.
        /// </summary>
        public void AddTracer(string tracerName, ITraceStub<T> tracer, bool reload = false)
        {
            tracerName = tracerName.ToUpper();
            if (reload)
            {
                if (tracers.ContainsKey(tracerName))
                    tracers.Remove(tracerName);
            }
            if (!tracers.ContainsKey(tracerName))
            {
                tracers.Add(tracerName, tracer);
            }
        }

        /// <summary>
        /// The folder is the current working directory plus a backslash and the given name. Each
        /// DLL is read into bytes and loaded from them, so every reload loads a new copy of the
        /// assembly. An exception while handling a file ends work on that file, and the loop moves
        /// on to the next file.
        /// </summary>
        private void LoadTracers(bool reload = false, string directory = "Tracers")
        {
            string workingDirectory = Directory.GetCurrentDirectory();
            directory = workingDirectory + @"\" + directory;

            if (Directory.Exists(directory))
            {
                string[] assemblies = Directory.GetFiles(directory, "*.dll");
                foreach (string assemblyName in assemblies)
                {
                    try
                    {
                        byte[] assemblyStream = File.ReadAllBytes(assemblyName);
                        Assembly assembly = Assembly.Load(assemblyStream);
                        Type[] giTypes = assembly.GetExportedTypes();
                        foreach (Type giType in giTypes)
                        {
                            if (typeof(ITraceStub<T>).IsAssignableFrom(giType))
                            {
                                // A stub type must expose a static TracerName property, read with
                                // a null target, and a public parameterless constructor. If either
                                // is missing, the exception ends processing of the rest of that
                                // DLL.
                                var rn = giType.GetProperty("TracerName").GetGetMethod().Invoke(null, new object[] { }).ToString();
                                ITraceStub<T> gi = giType.GetConstructor(new Type[0]).Invoke(new object[0]) as ITraceStub<T>;
                                if (gi != null)
                                {
                                    this.AddTracer(rn, gi, reload);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }

        }

        /// <summary>
        /// On a miss it loads the DLLs once and retries with loadIfNeeded false, so the recursion
        /// stops after one level. The name is used as passed, while AddTracer stores keys
        /// upper-cased.
        /// </summary>
        private ITraceStub<T> FindTracer(string name, bool loadIfNeeded = true)
        {
            ITraceStub<T> answer = null;
            if (tracers.ContainsKey(name))
            {
                answer = tracers[name];
            }
            if (answer == null & loadIfNeeded)
            {
                LoadTracers(false, "Tracers");
                answer = FindTracer(name, false);
            }
            return answer;
        }

        /// <summary>
        /// Splits on single spaces, and each piece splits at its first '='. Example: "level=3
        /// verbose a=b=c" gives level→"3", verbose→"" and a→"b=c". A repeated key, or two
        /// consecutive spaces (two empty keys), makes Dictionary.Add throw ArgumentException; an
        /// empty string gives one empty key.
        /// </summary>
        private Dictionary<string, string> ParseParameters(string parameters)
        {
            Dictionary<string, string> pmParameters = new Dictionary<string, string>();
            foreach (string piece in parameters.Split(' '))
            {
                string key;
                string value = "";
                int pos = piece.IndexOf('=');
                if (pos != -1)
                {
                    key = piece.Substring(0, pos);
                    value = piece.Substring(pos + 1);
                }
                else
                {
                    key = piece;
                }
                pmParameters.Add(key, value);
            }

            return pmParameters;
        }
    }

    // auto type registration concept

    public class RegisteredTypeIdCollection
    {
        /// <summary>
        /// Static, so all instances share it. It is relative to the working directory and must be
        /// set before construction, because the constructor loads immediately.
        /// </summary>
        private static string moduleDirectory = @".\Modules";

        public static string ModuleDirectory
        {
            get { return moduleDirectory; }
            set { moduleDirectory = value; }
        }

        // type registration
        public Dictionary<int, string> LoadedTypeIds
        {
            get { return loadedTypeIds; }
        }

        /// <summary>
        /// Maps numeric type id to type name, collected from every plugin assembly scanned so far.
        /// </summary>
        private Dictionary<int, string> loadedTypeIds = new Dictionary<int, string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public RegisteredTypeIdCollection(ElementType elementType)
        {
            // Loading happens at construction, so a new instance is already filled for this
            // element type.
            LoadAssemblies(elementType);
        }

        /// <summary>
        /// Generalised Load routing
        /// </summary>
        /// <param name="elementType"></param>
        public void LoadAssemblies(ElementType elementType)
        {
            // Our Plugin directory
            string plugInDirectory = ModuleDirectory;

            // A missing directory loads nothing and logs nothing.
            if (Directory.Exists(plugInDirectory))
            {
                string[] files = Directory.GetFiles(plugInDirectory, "*.dll");

                foreach (string file in files)
                {
                    try
                    {
                        // In each DLL, every exported type named RegisteredTypeIds with a
                        // GetTypeIds method is invoked statically with the element type. Its
                        // id/name pairs are added, and a repeated id throws ArgumentException
                        // inside the try. That file is then logged as unloadable, but the pairs
                        // added before the repeat stay.
                        Assembly assembly = Assembly.LoadFrom(file);
                        Type[] exportedTypes = assembly.GetExportedTypes();
                        foreach (Type exportedType in exportedTypes)
                        {
                            // Only look at types named RegisteredTypeIds.
                            if (exportedType.Name == "RegisteredTypeIds")
                            {
                                // Invoke the method GetTypeIds that is in the reflected assembly
                                MethodInfo methodInfo = exportedType.GetMethod("GetTypeIds");
                                Object[] arguments = new Object[] { elementType };
                                if (methodInfo != null)
                                {
                                    Dictionary<int, string> foundTypeIds = (Dictionary<int, string>)methodInfo.Invoke(null, arguments);
                                    foreach (KeyValuePair<int, string> typeIdSet in foundTypeIds)
                                    {
                                        loadedTypeIds.Add(typeIdSet.Key, typeIdSet.Value);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.Write(KnownTracer.Common, TracingLevel.Error, "Can not load file or assembly {0}", new object[] { file });
                    }
                }

                // Logs every id held, including ids from earlier calls on this instance.
                foreach (int type in loadedTypeIds.Keys)
                {
                    Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Loaded type id : name={0} id={1}", new object[] { loadedTypeIds[type], type });
                }
            }
        }
    }

    /// <summary>
    /// Registry filled from every IRegisteredTypes implementation that AssemblyScanner finds. It
    /// holds type names to Types, port types to their allowed link types, and named resource
    /// managers. Lookups by port and by resource manager name ignore case; type names are
    /// case-sensitive.
    /// </summary>
    public class RegisteredTypeCollection : IRegisteredTypeCollection
    {
        // type registration
        protected Dictionary<string, Type> LoadedTypes { get; } = new Dictionary<string, Type>();
        protected Dictionary<string, List<string>> LinkTypesPerPort { get; } = new Dictionary<string, List<string>>((IEqualityComparer<string>)StringComparer.OrdinalIgnoreCase);

        // resource management
        public Dictionary<string, ResourceManager> ResourceManagers { get; } = new Dictionary<string, ResourceManager>((IEqualityComparer<string>)StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads nothing; callers fill it through LoadAssemblies, LoadPortLinkCombinations,
        /// LoadResourceManagers or AddKnownNetworkElementType.
        /// </summary>
        public RegisteredTypeCollection() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="destination"></param>
        public RegisteredTypeCollection(TypeDestination destination)
        {
            this.LoadAssemblies(new TypeDestination?(destination));
        }

        /// <summary>
        /// simple query for an Loaded MIB Type (by type/class)
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ContainsType(string name)
        {
            return this.LoadedTypes.ContainsKey(name);
        }

        /// <summary>
        /// simple query API for loadedType
        /// </summary>
        /// <returns></returns>
        public ICollection<Type> GetAllKnownTypes()
        {
            return this.LoadedTypes.Values;
        }

        /// <summary>
        /// simple query for type names
        /// </summary>
        /// <returns></returns>
        public ICollection<string> GetAllKnownTypeNames()
        {
            return this.LoadedTypes.Keys;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name, so call ContainsType first when the
        /// name may be absent.
        /// </summary>
        public Type GetType(string name)
        {
            return LoadedTypes[name];
        }

        /// <summary>
        /// Generalised Load routing
        /// </summary>
        /// <param name="destination"></param>
        public void LoadAssemblies(TypeDestination? destination)
        {
            // A null destination skips scanning and only logs the timing. Each provider is created
            // through Activator, so it needs a public parameterless constructor. Re-registering a
            // name with the same Type is ignored. A different Type is logged and throws
            // DuplicateNameException, and everything added before that stays. A null Type is
            // stored and logged as "(null)".
            Stopwatch sw = Stopwatch.StartNew();

            // Locate and process all implementations of IRegisteredTypes
            if (destination != null)
            {
                foreach (Type type in AssemblyScanner.GetAllDerivedTypesFrom(typeof(IRegisteredTypes), true))
                {
                    var registeredTypes = Activator.CreateInstance(type) as IRegisteredTypes;
                    if (registeredTypes != null)
                    {
                        foreach (var typeSet in registeredTypes.GetTypes(destination.Value))
                        {
                            if (LoadedTypes.ContainsKey(typeSet.Key))
                            {
                                if (LoadedTypes[typeSet.Key] != typeSet.Value)
                                {
                                    Logging.Write(KnownTracer.Common, TracingLevel.Error, "Duplicate type registration --> name={0}", new object[] { typeSet.Key });
                                    throw new DuplicateNameException(String.Format("Duplicate type registration --> name={0}", typeSet.Key));
                                }
                            }
                            else
                            {
                                Logging.Write(KnownTracer.Common, TracingLevel.Debug, " --> Loaded type : name={0} class={1}", new object[] { typeSet.Key, (typeSet.Value != null ? typeSet.Value.FullName : "(null)") });
                                LoadedTypes.Add(typeSet.Key, typeSet.Value);
                            }
                        }
                    }
                }
            }

            sw.Stop();
            // The destination fills both {1} and {2}, so it appears twice in the message.
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "TypeRegistration({2}): done in {0}ms for {1}", new object[] { sw.ElapsedMilliseconds, destination, destination });
        }

        /// <summary>
        /// dedicated routine for load of port/link combinations.
        /// </summary>
        public void LoadPortLinkCombinations()
        {
            // Lists for the same port type are merged. The first provider's list object is stored
            // and later lists are appended into it, duplicates included. Calling this again
            // appends every entry once more.
            Stopwatch sw = Stopwatch.StartNew();

            // Locate and process all implementations of IRegisteredTypes
            foreach (var type in AssemblyScanner.GetAllDerivedTypesFrom(typeof(IRegisteredTypes), true))
            {
                var registeredTypes = Activator.CreateInstance(type) as IRegisteredTypes;
                if (registeredTypes != null)
                {
                    foreach (var typeSet in registeredTypes.GetLinkTypesPerPort())
                    {
                        if (!LinkTypesPerPort.ContainsKey(typeSet.Key))
                        {
                            LinkTypesPerPort.Add(typeSet.Key, typeSet.Value);
                        }
                        else
                        {
                            LinkTypesPerPort[typeSet.Key].AddRange(typeSet.Value);
                        }
                    }
                }
            }
            sw.Stop();
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "LoadPortLinkCombinations(): done in {0}ms", new object[] { sw.ElapsedMilliseconds});
        }

        /// <summary>
        /// A blank port name is never valid. The port lookup and the link comparison both ignore
        /// case, and a null link name matches nothing.
        /// </summary>
        public bool IsValidLinkForPort(string linkName, string portName)
        {
            if (string.IsNullOrWhiteSpace(portName)) return false;
            return LinkTypesPerPort.ContainsKey(portName) &&
                   LinkTypesPerPort[portName].Any(lt => lt.Equals(linkName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The stored list itself is returned, so callers that change it change the registry. A
        /// blank or unknown port gets a new empty list.
        /// </summary>
        public List<string> GetValidLinksForPort(string portType)
        {
            if (string.IsNullOrWhiteSpace(portType) || !LinkTypesPerPort.ContainsKey(portType)) return new List<string>();
            return LinkTypesPerPort[portType];
        }

        /// <summary>
        /// The constructor signature a dynamically added element type must have; the base value, an
        /// empty array, demands a public parameterless constructor. Derived collections override it
        /// to require parameters.
        /// </summary>
        protected virtual Type[] KnownNetworkElementConstructorParameters => new Type[0];

        /// <summary>
        /// add one (dynamically loaded) known network element type to the list of loaded types.
        /// </summary>
        /// <param name="typeName">name of type being added: should be one of the known network element types</param>
        /// <param name="type">type to be added</param>
        /// <param name="result">result of the operation: returns error when type already known</param>
        public void AddKnownNetworkElementType(string typeName, Type type, ref MethodResult result)
        {
            // Both checks run, so a duplicate name and a missing constructor can both be reported.
            // Success also reflects any errors that result held before the call, and those block
            // the add too.
            if(LoadedTypes.ContainsKey(typeName))
            {
                result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.duplicateElementType, new object[] { typeName }));
            }
            if(type.GetConstructor(KnownNetworkElementConstructorParameters) == null)
            {
                result.AddErrorCode((ErrorCode)new CommonMethodResult(CommonErrorCode.elementTypeDoesNotContainConstructorWithData));
            }
            if(result.Success)
            {
                LoadedTypes.Add(typeName, type);
            }
        }

        /// <summary>
        /// method to load all registered resource managers
        /// </summary>
        public void LoadResourceManagers()
        {
            // Any repeated name, compared ignoring case, throws DuplicateNameException even when
            // it refers to the same manager. Managers registered before the repeat stay.
            Stopwatch sw = Stopwatch.StartNew();

            // Locate and process all implementations of IRegisteredTypes
            foreach (var type in AssemblyScanner.GetAllDerivedTypesFrom(typeof(IRegisteredTypes), true))
            {
                var registeredTypes = Activator.CreateInstance(type) as IRegisteredTypes;
                if (registeredTypes != null)
                {
                    foreach (var keyVaPair in registeredTypes.GetResourceManagers())
                    {
                        if (!ResourceManagers.ContainsKey(keyVaPair.Key))
                        {
                            ResourceManagers.Add(keyVaPair.Key, keyVaPair.Value);
                        }
                        else
                        {
                            throw new DuplicateNameException(String.Format("Duplicate resource manager registration --> name={0}", keyVaPair.Key));
                        }
                    }
                }
            }

            sw.Stop();
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "LoadResourceManagers(): done in {0}ms", new object[] { sw.ElapsedMilliseconds });
        }

    }

    /// <summary>
    /// Immutable ring identity. DataMember sits on the private readonly fields, so
    /// DataContractSerializer reads and writes the fields directly. Example ToString: id "7", name
    /// "North" gives "North (7)".
    /// </summary>
    [DataContract]
    public class ExtRingData
    {
        [DataMember]
        private readonly string id;

        [DataMember]
        private readonly string name;
        public string Id { get => id; }

        public string Name { get => name; }

        public ExtRingData(string id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public override string ToString()
        {
            return Name + " (" + Id + ")";
        }
    }

    /// <summary>
    /// Immutable description of an external device: node number, name, ring, network addresses,
    /// type and firmware version. It is serialized field by field like ExtRingData.
    /// </summary>
    [DataContract]
    public class ExtDevDeviceData
    {
        [DataMember]
        private readonly string nodeNumber;

        [DataMember]
        private readonly string name;

        [DataMember]
        private readonly ExtRingData ring;

        [DataMember]
        private readonly string ipAddress;

        [DataMember]
        private readonly string type;

        [DataMember]
        private readonly string netMask;

        [DataMember]
        private readonly string macAddress;

        [DataMember]
        private readonly string firmwareVersion;

        public string NodeNumber {get => nodeNumber;}

        public string Name { get => name; }

        public ExtRingData Ring { get => ring; }

        /// <summary>
        /// RingId and RingName read through the ring object, so they need a device built with a
        /// ring.
        /// </summary>
        public string RingId { get => ring.Id; }

        public string RingName { get => ring.Name; }

        public string Type { get => type; }

        public string IpAddress { get => ipAddress; }

        public string NetMask { get => netMask; }

        public string MacAddress { get => macAddress; }

        public string FirmwareVersion { get => firmwareVersion; }

        public ExtDevDeviceData(string nodeNumber, string name, string ip, ExtRingData ring, string mask, 
            string type, string mac, string fwVersion)
        {
            this.nodeNumber = nodeNumber;
            this.name = name;
            this.ipAddress = ip;
            this.ring = ring;
            this.netMask = mask;
            this.type = type;
            this.macAddress = mac;
            this.firmwareVersion = fwVersion;
        }

        /// <summary>
        /// Builds the ring from its id and name instead of taking an ExtRingData.
        /// </summary>
        public ExtDevDeviceData(string nodeNumber, string name, string ip, string ringId, string ringName, string mask,
            string type, string mac, string fwVersion)
        {
            this.nodeNumber = nodeNumber;
            this.name = name;
            this.ipAddress = ip;
            this.ring = new ExtRingData(ringId, ringName);
            this.netMask = mask;
            this.type = type;
            this.macAddress = mac;
            this.firmwareVersion = fwVersion;
        }

        public override string ToString()
        {
            return Type + " (" + FirmwareVersion + ") @ " + IpAddress + " ("+MacAddress+")";
        }

    }

    /// <summary>
    /// Enterprise Library custom trace listener. The ConfigurationElementType attribute ties it to
    /// CustomTraceListenerData, so logging configuration can create it. Every write opens the
    /// target file, writes and closes it again.
    /// </summary>
    [ConfigurationElementType(typeof(CustomTraceListenerData))]
    public class WCFTraceListener : CustomTraceListener
    {
        string fileName = @"D:\test.log";
        /// <summary>
        /// The constructor always overwrites the field's initial value.
        /// </summary>
        public WCFTraceListener(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Only data.ToString() is written, as one line; cache, source, event type and id are not
        /// used.
        /// </summary>
        public override void TraceData(TraceEventCache eventCache, String source, TraceEventType eventType, int id, object data)
        {
            this.WriteLine(data.ToString());
        }

        /// <summary>
        /// Creates the file when missing and appends otherwise. No newline is added, and the writer
        /// is closed after each message.
        /// </summary>
        public override void Write(string message)
        {
            StreamWriter writer = null;
            if (!File.Exists(fileName))
            {
                writer = File.CreateText(fileName);
            }
            else
            {
                writer = File.AppendText(fileName);
            }
            writer.Write(message);
            writer.Close();

        }
        public override void WriteLine(string message)
        {
            
          // Besides the file, each line is echoed to the console with an arrow prefix and the
          // target file name.
          Console.WriteLine("---------------------> " + message + " : " + fileName);
            StreamWriter writer = null;
            if (!File.Exists(fileName))
            {
                writer = File.CreateText(fileName);
            }
            else
            {
                writer = File.AppendText(fileName);
            }
            writer.WriteLine(message);
            writer.Close();
        }
    }

}
