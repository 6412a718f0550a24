using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;

namespace BELROBEX.Common
{
    public interface IAttribute<T>
    {
        /// <summary>Gets the attribute value.</summary>
        T Value
        {
            get;
        }
    }

    /// <summary>
    /// The member name AllExtendend is used as it stands; renaming it changes its string form.
    /// </summary>
    public enum Category
    {
        AllExtendend,
        Fxs,
    }

    /// <summary>
    /// The numbers start at 1 and are fixed explicitly; 0 is not a defined code. New codes go after
    /// 48.
    /// </summary>
    public enum CommonErrorCode
    {
        unknownException = 1,
        lockTimeout = 2,
        addElementFailed = 3,
        removeElementFailed = 4,
        elementNotFoundById = 5,
        elementNotFoundByName = 6,
        illegalAddress = 7,
        elementIdNotUnique = 8,
        elementNameNotUnique = 9,
        invalidElementId = 10,
        inputNotValid = 11,
        parentMismatch = 12,
        illegalElement = 13,
        tablesNotSupported = 14,
        propertyNotFound = 15,
        propertyValueNotValid = 16,
        propertyHasNoDefault = 17,
        setSuccessWriteFailed = 18,
        validateValueFailed = 19,
        validateValueNoEnumValue = 20,
        validateValueExceedsMaximum = 21,
        validateValueBelowMinimum = 22,
        validateValueIllegalStep = 23,
        illegalSetOnProperty = 24,
        unknownElementType = 25,
        elementTypeDoesNotContainConstructorWithData = 26,
        duplicateElementType = 27,
        createNetworkElementFailed = 28,
        addElementDataFailedNotUnique = 29,
        elementsNotEqual = 30,
        unableToCast = 31,
        unavailableSlot = 32,
        noElementInSlot = 33,
        cannotDeleteElementThatHasChildren = 34,
        threadAlreadyExists = 35,
        threadDoesNotExist = 36,
        threadStartFailed = 37,
        threadStopFailed = 38,
        illegalIPAddress = 39,
        illegalMulticastIPAddress = 40,
        threadAlreadyRunning = 41,
        OPSCommandHandlerTimeout = 42,
        OPSCommandHandlerError = 43,
        generalWCFException = 44,
        invalidExtensionParentSlot = 45,
        invalidExtensionChildSlot = 46,
        wrongExtensionParentElementType = 47,
        wrongExtensionChildElementType = 48,
        HWConnect = 49,
        RollbackRequired = 50,
    }

    /// <summary>
    /// The types of components.
    /// </summary>
    public enum ComponentType
    {
        DBS,
        UM,
        LM,
        AS,
        EM,
        NC,
        LOG,
        ALARM,
        IM,
        FTP,
        NM,
        EMP,
        NMP,
        OMS,
        SN,
        CI,
        REP,
    }

    /// <summary>
    /// Only 0, 1 and 2 are defined; 3 is not a valid status.
    /// </summary>
    public enum EIndicatorStatus
    {
        eIndicatorOff = 0,   // 0x0   indicator is off
        eIndicatorOn,        // 0x1   indicator is on
        eIndicatorAlarm,     // 0x2   flashing indicator

        // 0x3  does not exist
    }

    /// <summary>
    /// Each member is a separate bit, so values can be combined, for example XTran | OMS gives
    /// 0b0011, which is 3.
    /// </summary>
    [Flags]
    public enum ElementFamilyType
    {
        /// <summary>
        /// New members must take the next free power of two (0b1000 next) so that bits do not
        /// overlap.
        /// </summary>
        XTran = 0b0001,
        OMS = 0b0010,
        GenericDevice = 0b0100
        // add new element family types here as powers of 2
    }

    public enum ElementType
    {
        IFCCardTypes,
        NsmTypes,
        L3ExtCardTypes,
    }

    /// <summary>
    /// Only eint is numbered explicitly; the rest follow it in order, so inserting a member shifts
    /// every later value.
    /// </summary>
    public enum EmType
    {
        eint = 0,
        euint,
        estring,
        eboolean,
        eenum,
        eunknown,
        eulong,
        euintReadEnumWrite,
    }

    public enum EnumGuiDependantBehaviour
    {
        eGetValues = 0,
        eClearValues,
        eNoAction,
    }

    public interface IAddressable
    {
        Address Address { get; }
    }

    public interface IAddressedElement
    {
        Address GetElementAddress();
    }

    /// <summary>
    /// The nodeType parameters let a card answer differently depending on the node it is placed in.
    /// </summary>
    public interface ICardImplementationCommon
    {
        List<SlotType> GetCompatibleSlots();

        Dictionary<string, List<string>> GetRequiredCardInOtherSlots();

        List<int> GetDedicatedIfmSlots(string nodeType);

        bool UsesDoubleSlot(string nodeType);
    }

    /// <summary>
    /// Get and Set report problems through the ref MethodResult; Set returns whether the value was
    /// taken.
    /// </summary>
    public interface IConfiguredValue<T>
    {
        IProperty OwningProperty { set; }

        T Get(ref MethodResult result);

        /// <summary>
        /// NullableValue allows setting "no value" as well as a real value.
        /// </summary>
        bool Set(NullableValue<T> nullableValue, ref MethodResult result);

        void Delete(bool setToDefault, ref MethodResult result);
    }

    public interface IDomainEventHandler<T> where T : IDomainEvent
    {
        bool Handle(T domainEvent);
    }

    public interface IHaveStatus
    {
        Status Status { get; set; }
    }

    /// <summary>
    /// Get and Set act on the held value, while Write and Read go to the element. Forced asks for
    /// the write to happen even when it would otherwise be skipped.
    /// </summary>
    public interface IMeasuredValue<T>
    {
        IProperty OwningProperty { set; }

        T Get(ref MethodResult result);

        bool Set(NullableValue<T> nullableValue, ref MethodResult result);

        void Write(T value, bool forced, ref MethodResult result);

        T Read(ref MethodResult result);
    }

    public interface IOmsProperty<T>
    {
        string OmsPropertyName { get; }

        string OmsPropertyValue(T femValue);

        T FemPropertyValue(string omsValue);

        Property<T> OwningProperty { get; set; }
    }

    public interface IProperty : IDisposable
    {
        // interface for property
        string Name { get; set; }    // fem equipement property name from xml

        IPropertyContainer Parent { get; }   // returns thhe add the upwards hierarchy to the network elemnet.

        IPropertyImplementationSNMP PropertyImplementationSNMP { get; }

        IPropertyImplementationGUI PropertyImplementationGUI { get; }

        void ConfigureStandbySnmpImplementation(IPropertyImplementationSNMP standbyImpl);

        // For Redundant property only. It is disabled (unmonitored) by default.
        // "active" switches to active master implementation; and
        // "!active" switches to alternative standby implementation.
        // Later we can enable monitoring such that EM automatically switches to use the
        // SNMP source with heigher diagnostic value (and maybe "protocol" state is more importtant).
        void SwitchActiveAndStandbySnmp(bool active);

        // used to select appropriate converter routine from IpreopertyCommon (PropertyIdentifier apparenlty not unique enough)
        System.Type GetCommonImplementationType();
        /// <summary>
        /// Selection picks the measured or the configured value.
        /// </summary>
        PropertyData GetPropertyData(Selection select, ref MethodResult result);

        T GetPropertyValue<T>(Selection select, ref MethodResult result);

        string GetPropertyValueAsString(Selection select, ref MethodResult result);

        /// <summary>
        /// SetTo picks the value source (supplied, default or none) and whether it is also written.
        /// </summary>
        bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result);

        bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result, bool forced);

        bool SetPropertyDataWithValidation(PropertyData data, SetTo setTo, ref MethodResult result);

        bool SetPropertyDataWithValidation(PropertyData data, SetTo setTo, ref MethodResult result, bool forced);

        bool SetPropertyDataWithValidation(string value, SetTo setTo, ref MethodResult result);

        bool SetPropertyDataWithValidation(
            string value,
            SetTo setTo,
            out PropertyData data,
            ref MethodResult result);

        PropertyIdentifier GetPropertyIdentifier();

        System.Type ValueType { get; }

        bool GetValueViaNotifyPropertyChanged { get; }

        Action<Selection> NotifyPropertyChanged { get; }

        void GenericValidateValue(PropertyData data, ref MethodResult result);

        PropertyIdentifier GetPropertyIdentifier(IPropertyContainer owner);
    }

    /// <summary>Interface collection with all registered types.</summary>
    public interface IRegisteredTypeCollection
    {
        /// <summary>Determines whether the named type exists in this type collection.</summary>
        /// <param name="name">The type name.</param>
        /// <returns>TRUE if exists, otherwise FALSE.</returns>
        bool ContainsType(string name);

        /// <summary>Gets the complete collection of known types.</summary>
        /// <returns>The complete collection of known types.</returns>
        ICollection<Type> GetAllKnownTypes();

        /// <summary>Gets the complete collection of known type names.</summary>
        /// <returns>The complete collection of known type names.</returns>
        /// <remarks>THis is just a convenience method to complete the picture from 'GetAllKnownTypes'.</remarks>
        ICollection<string> GetAllKnownTypeNames();

        /// <summary>Gets the type with the specified name.</summary>
        /// <param name="name">The type name.</param>
        /// <returns>The named type if known, otherwise NULL.</returns>
        Type GetType(string name);

        /// <summary>Finds additional registered types by loading the given sets of assemblies into the application domain.</summary>
        /// <param name="destination">Describes what assembly types to load, or all if 'destination' is NULL.</param>
        void LoadAssemblies(TypeDestination? destination);

        /// <summary>
        /// Fills the table of valid link types per port that IsValidLinkForPort and
        /// GetValidLinksForPort answer from.
        /// </summary>
        void LoadPortLinkCombinations();

        bool IsValidLinkForPort(string linkName, string portName);

        List<string> GetValidLinksForPort(string portType);
    }

    public interface IRegisteredTypes
    {
        /// <summary>Gets the Type objects for the set of registered types given the specified destination.</summary>
        /// <param name="destination">The destination assembly key.</param>
        /// <returns> The Types corresponding to the destination assembly key.</returns>
        Dictionary<string, Type> GetTypes(TypeDestination destination);

        Dictionary<string, List<string>> GetLinkTypesPerPort();

        /// <summary>Get the registered resource managers.</summary>
        /// <returns>The dictionary containing registered resource managers, where the key is the plugin name and the value is the corresponding resource manager object.</returns>
        Dictionary<string, ResourceManager> GetResourceManagers();
    }

    /// <summary>
    /// The interface that supports database writes and reads of strongly-typed ADO-based tables.
    /// </summary>
    public interface ISerialToTable
    {
        /// <summary>
        /// The serializer is passed in by the caller; the returned string is written to the table
        /// named tableName.
        /// </summary>
        string ToDataTable(string tableName, NetDataContractSerializer serializer);

        object LoadFromTable(DataTable theValue);
    }

    /// <summary>The slot container interface.</summary>
    public interface ISlotContainer
    {
        /// <summary>Returns a list of all slots in the container independent of whether or not they are free.</summary>
        /// <returns>A list of all slots in the container.</returns>
        List<string> GetAllSlots();

        /// <summary>Returns a list of all free slots in the container that contains a slot type that is in the typeConstraints list.</summary>
        /// <param name="typeConstraints"></param>
        /// <returns> A list of all free slots in the container that contains a slot type that is in the typeConstraints list.</returns>
        List<string> GetAvailableSlots(List<SlotType> typeConstraints);

        /// <summary>Add a the slot to the container, implies that the slot is free.</summary>
        /// <param name="slot"></param>
        void AddSlot(Slot slot);

        /// <summary>Returns the slot with the specified name if it exists in the container.</summary>
        /// <param name="slotName">The name of the slot to get.</param>
        /// <param name="result">A MethodResult object.</param>
        /// <returns>The slot with the specified name if it exists in the container. NULL will be returned otherwise.</returns>
        Slot GetSlot(string slotName, ref MethodResult result);

        /// <summary>Return all global capacity types supported by this slot container.</summary>
        /// <returns></returns>
        List<SlotType> GetAllSlotTypes();

        /// <summary>This will indicate if the card is part of a collectopn that supports over-protocol's</summary>
        bool IsHighCapacityNode { get; }

        /// <summary>Put the network element in the slot specified.</summary>
        /// <param name="element"></param>
        /// <param name="cardImplementation"></param>
        /// <param name="slotName"></param>
        /// <param name="result"></param>
        void InsertNetworkElement(
            INetworkElement element,
            ICardImplementationCommon cardImplementation,
            string slotName,
            ref MethodResult result);

        /// <summary>
        /// Failures such as an empty slot are reported through result rather than thrown.
        /// </summary>
        void RemoveNetworkElement(string slotName, ref MethodResult result);

        INetworkElement GetNetworkElement(string slotName, ref MethodResult result);

        INetworkElement GetExtensionChildElement(INetworkElement parentElement, ref MethodResult result);

        INetworkElement GetExtensionChildElement(
            INetworkElement containingElement,
            INetworkElement parentElement,
            ref MethodResult result);

        INetworkElement GetExtensionParentElement(INetworkElement childElement, ref MethodResult result);

        INetworkElement GetExtensionParentElement(
            INetworkElement containingElement,
            INetworkElement childElement,
            ref MethodResult result);

        /// <summary>
        /// Parent lookups report failure through the ref MethodResult, for example an invalid
        /// parent slot.
        /// </summary>
        int GetExtensionParentSlotId(INetworkElement childElement, ref MethodResult result);

        void VerifyExtensionDependencies(INetworkElement childElement, ref MethodResult result);

        Dictionary<string, string> GetRequiredCardInOtherSlots(string childType);
    }

    public interface IStatePropertyValueNotifier
    {
        /// <summary>
        /// This method is invoked by the state property when its value changes.
        /// Normalles its owner implements this interface and
        /// caches the decided value of the property to improve performance.
        /// </summary>
        void NotificationStateChange();
    }

    public interface ITraceStub<T>
    {
        void Trace(StringBuilder output, T modelOwner, string rawParameters, Dictionary<string, string> parameters);
    }

    /// <summary>
    /// Names identify the tracing source; adding members at the end keeps the numbers of the
    /// existing ones.
    /// </summary>
    public enum KnownTracer
    {
        Common,
        ElementManager,
        NetworkConfigurator,
        NetworkMonitor,
        UserManager,
        Database,
        WCF,
        SNMP,
        GUI,
        GuiNetwork,
        GuiMemory,
        GuiProperties,
        Logging,
        Alarms,
        Rollback,
        InventoryManager,
        LoadScenario,
        BootDaemon,
        FtpServer,
        EventLog,
        AlarmLog,
        Application,
        VerificationRouting,
        OmsConsole,
        DatabaseServer,
        AppScheduler,
        LicenseManager,
        OmsProxy,
        Console,
        Stc,
        AtfStc,
        SNMPNorthbound,
        CARIP,
        GenericDevices,
        ReportServer,
        ElementPoller
    }

    public enum LicensesTileSeverity
    {
        None,
        MoreLicensesNeeded,
        InsufficentLicenses,
    }

    public enum NotificationProfile
    {
        AllChanges,
        CompositionChanges,
        MeasuredPropertyChanges,
        ConfiguredPropertyChanges,
        AllPropertyChanges,
        StateChanges,
        AssuranceChanges,
        NoNotification,
    }

    /// <summary>
    /// Auth and Priv are aliases that share the values of Authentication and Private, so an enum's
    /// ToString may give either name.
    /// </summary>
    public enum PasswordType
    {
        Both,
        Authentication,
        Auth = Authentication,
        Private,
        Priv = Private,
    }

    /// <summary>
    /// Members are not numbered explicitly; the numeric value depends on position, so new types go
    /// at the end, just before Bits if that stays last.
    /// </summary>
    public enum SNMPType
    {
        Integer,            // 32-bit signed
        Gauge,              // 32-bit unsigned
        OctetString,        // refer to the byte
        IpAddress,          // four bytes 32-bit IP address
        /// <summary>
        /// The largest count, 4294967295 ticks of 0.01 s, is about 497 days.
        /// </summary>
        TimeTicks,          // 0..4294967295 ticks of 0.01 seconds
        DDMibString,        // proprietary data type
        DDMibInt,           // proprietary data type
        DDMibGauge,         // proprietary data type
        BitString,          // sequence of 0 bits
        MacAddress,         // Mac address
        Counter32,          // 32-bit unsigned
        None,               // no value support
        Uinteger,           // 0..4294967295 unsigned integer
        TruthValue,         // Boolean
        Counter64,          // 64-bit unsigned
        ObjectIdentifier,   // object indentifier (OID)
        HexString,          // string of the HEX numbers
        BitStringToInteger,
        OctetStringIpAddress,
        OctetStringDateTime,
        HexOctetStringInteger, // SNMP type is string, but the value is passed as an integer
        AutoDetect,            // to fix architecture issue and handle the issue with HW & SW versions missalignment
        UintEnum,              // from OMS with enum convertation
        OctetStringToVersion,

        // for CLR type conversation use the following mapping, because of CLI type incompatibility:
        // long -> Integer, uint -> Gauge, ulong -> Counter64,
        // string  -> OctetString, BitArray -> BitString,
        // bool -> TruthValue

        // any Enum type is implicitely converted from the Integer value space.
        Bits              // SNMP MIB type superset of BitString
    }

    public enum Selection
    {
        Measured,
        Configured,
        ForcedRead,
    }

    /// <summary>
    /// The "AndWrite" members also send the value to the element; the others change only the held
    /// value.
    /// </summary>
    public enum SetTo
    {
        SuppliedValue,
        SuppliedValueAndWrite,
        Default,
        DefaultAndWrite,
        NoValue,
        OnlyToMeasuredValue,
    }

    /// <summary>
    /// Numbers are fixed explicitly because they identify slot types; None is 18 and is meant to
    /// stay the last.
    /// </summary>
    public enum SlotType
    {
        Psu = 0,
        Nsm = 1,
        Ctrl = 2,
        Ifc_1G4G = 3,
        Ifc_1G10G = 4,
        Ifc_10G4G = 5,
        Ifc_1G4G_a2209_slot1 = 6, // 1G IFB forced to slot 1, 4G SFM is forced to slot 2 in chasis A2209
        Ifc_1G4G_a2209_slot2 = 7, // 1G IFB forced to slot 2, 4G SFM is forced to slot 1 in chasis A2209
        Psu_HighCapacity = 8,
        Nsm_HighCapacity = 9,
        Ctrl_HighCapacity = 10,
        Ifc_1G10G40G = 11,    // standard interface card in the high capacity chassis
        Ifc_1G10G40G100G = 12,   // standard interface card in the high capacity chassis
        Ifc_1G4G40G_a2215_slot2 = 13, // 1X4X0 card, 4G SFM is fixed in slot 1 in a chasis a2215
        Ifc_1G4G40G_a2215_slot3 = 14, // 1X4X0 card, 4G SFM is fixed in slot 2 in a chasis a2215
        Ifc_1G4G40G_a2215_slot4 = 15, // 1X4X0 card, 4G SFM is fixed in slot 3 in a chasis a2215
        Ifc_1G4G40G_a2215_slot5 = 16, // 1X4X0 card, 4G SFM is fixed in slot 4 in a chasis a2215
        Fan_HighCapacity = 17,
        None = 18, // A capacity type only used by platforms that have no slots and no slot types. (Internal use)
    }

    /// <summary>
    /// Values 0 to 10 describe component states. Values from 11 on describe property and element
    /// states.
    /// </summary>
    public enum Status
    {
        Unknown = 0,
        Starting = 1,
        Started = 2,
        Stopping = 3,
        Stopped = 4,
        Standby = 5,
        Recovering = 6,
        Unreachable = 7,
        Failed = 8,
        DatabaseChanged = 9,
        Closing = 10,
        NotConfigured = 11, // State used for a property where all variables are notconfigured or where there is no eligible variable in the property
        NotRunning = 12, // State used for a property where all variables do not have valid values or where the if the node does not contain the element
        Running = 13, // State used for a property where all variables have valid values
        Down = 14, // State used for a property where all subobjects are in the notrunning state, only used for the node element
        ProcessesDown = 15, // State used for a property where one or more  subobjects are in the notrunning state, used for the service element
        NotReachableOverDCN = 16,
    }

    /// <summary>
    /// Authentication protocol type enumeration.
    /// </summary>
    public enum AuthenticationProtocol
    {
        /// <summary>
        /// No authentication protocol.
        /// </summary>
        None = 0,

        /// <summary>
        /// MD5 authentication protocol.
        /// </summary>
        Md5,

        /// <summary>
        /// SHA authentication protocol.
        /// </summary>
        Sha
    }

    /// <summary>
    /// Privacy protocol type enumeration.
    /// </summary>
    public enum PrivacyProtocol
    {
        /// <summary>
        /// No privacy protocol.
        /// </summary>
        None = 0,

        /// <summary>
        /// DES privacy protocol.
        /// </summary>
        Des,

        /// <summary>
        /// Triple-DES privacy protocol.
        /// </summary>
        TripleDes,

        /// <summary>
        /// AES 128-bit privacy protocol.
        /// </summary>
        Aes128,

        /// <summary>
        /// AES 192-bit privacy protocol.
        /// </summary>
        Aes192,

        /// <summary>
        /// AES 256-bit privacy protocol.
        /// </summary>
        Aes256
    }

    public enum SubscriptionType
    {
        Subscribe,
        Unsubscribe,
    }

    public enum TraceOutput
    {
        ConsoleOutput,
        FileOutput,
    }

    /// <summary>
    /// Ordered from most verbose to least, so a level check can compare the numbers.
    /// </summary>
    public enum TracingLevel
    {
        Debug = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
    }

    /// <summary>
    /// Keys for choosing which registered types to load. Unnumbered, so adding members in the
    /// middle changes the values of later ones.
    /// </summary>
    public enum TypeDestination
    {
        ElementManagerNetwork,
        ElementManagerNode,
        ElementManagerPort,
        ElementManagerCard,

        NetworkConfiguratorNode,
        NetworkConfiguratorPort,
        NetworkConfiguratorCard,
        NetworkConfiguratorWizard,
        NetworkConfiguratorServiceAddon,
        NetworkConfiguratorLink,

        GuiWizard,
        GuiMonitor,

        GUINode,
        GUIPort,
        GUIeLan,
        GUIvLan,
        GUIProtocol,
        GUIProtocolType,
        GUICard,
        GUIMeasuredNode,
        GUIMeasuredCard,
        GUIMeasuredLinkEndPoint,
        GUIService,
        GUIServiceType,
        GUICardProps,

        NetworkMonitorNode,
        NetworkMonitorCard,
        NetworkMonitorPort,
        NetworkMonitorService,
        NetworkMonitorProtocol,

        GuiConfiguredLink,
        NetworkMonitorMeasurement,
        NetworkMonitorResult,

        GuiAssurance,
        GuiAssuranceMeasurement,
        GuiAssuranceResult,

        OmsProxyNode,
        OmsProxyPort,
        GuiAddon,
        GuiExternalMiniApp,
        GuiInventory,
    }

    /// <summary>
    /// DataContract with EnumMember on each member, so only these names take part in serialization;
    /// a new member needs the attribute too.
    /// </summary>
    [DataContract]
    public enum AlarmType
    {
        [EnumMember]
        None,

        [EnumMember]
        Invalid,

        [EnumMember]
        Mismatch,

        [EnumMember]
        Connection,

        [EnumMember]
        RollbackRequired,

        [EnumMember]
        License,

        [EnumMember]
        PersistConfigurationRequired,

        [EnumMember]
        Communication,

        [EnumMember]
        Serial,

        [EnumMember]
        Demo,

        [EnumMember]
        Trap,

        [EnumMember]
        Equipment,

        [EnumMember]
        Quality
    }

    /// <summary>
    /// The kinds of property, which decide where the value comes from and whether writes reach the
    /// device.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// Property backed by database values.
        /// </summary>
        DatabaseProperty,

        /// <summary>
        /// Property used for device indications, where the value is read once from the device and is never subsequently refreshed.
        /// </summary>
        Indication,

        /// <summary>
        /// Property that supports reads and writes.
        /// </summary>
        WriteThrough,

        /// <summary>
        /// Property that supports reads and writes of message transfers between the OMS and the device.
        /// </summary>
        TableWriteThrough,

        /// <summary>
        /// Property that writes to OMS, then device, and when that concludes will attempt to read from the device.
        /// When the read from the device concludes it will fall back to settings from OMS.
        /// </summary>
        Setting,

        /// <summary>
        /// Property that only reads from a device, no Setting concept for this type.
        /// </summary>
        Reading,

        /// <summary>
        /// Property that reads from the device and can write the configured value to the device.
        /// </summary>
        ReadThrough,

        /// <summary>
        /// Property that supports reads and writes, but sets the device remotely.
        /// </summary>
        /// <remarks>
        /// Note that remote read are currently (2013-11-06) not supported.
        /// </remarks>
        CachedWriteThrough,

        /// <summary>
        /// Property that supports reads and writes, but reads the device remotely.
        /// </summary>
        /// <remarks>
        /// Note that remote writes are currently (2013-11-06) not supported.
        /// </remarks>
        CachedReadThrough,

        /// <summary>
        /// Property that stores Information in memory.
        /// </summary>
        Information,
    }

    /// <summary>
    /// Starts at 1. Each pair of names shares one value. InterfaceSlotN is zero-based while IFMN is
    /// one-based, so InterfaceSlot0 is IFM1, which is 5.
    /// </summary>
    public enum RebootType
    {
        EntireNode = 1,
        WholeNode = EntireNode,

        ActiveCSM = 2,
        ThisControllerCard = ActiveCSM,

        InactiveCSM = 3,
        OtherControllerCard = InactiveCSM,

        AllIFMs = 4,
        AllInterfaceCards = AllIFMs,

        IFM1 = 5,
        InterfaceSlot0 = IFM1,

        IFM2 = 6,
        InterfaceSlot1 = IFM2,

        IFM3 = 7,
        InterfaceSlot2 = IFM3,

        IFM4 = 8,
        InterfaceSlot3 = IFM4,

        IFM5 = 9,
        InterfaceSlot4 = IFM5,

        IFM6 = 10,
        InterfaceSlot5 = IFM6,

        IFM7 = 11,
        InterfaceSlot6 = IFM7,

        IFM8 = 12,
        InterfaceSlot7 = IFM8,

        IFM9 = 13,
        InterfaceSlot8 = IFM9,

        IFM10 = 14,
        InterfaceSlot9 = IFM10,

        /// <summary>
        /// The cold variants repeat the warm list with 11 added: IFM1 is 5 and IFM1Cold is 16.
        /// </summary>
        AllIFMsCold = 15,
        AllInterfaceCardsCold = AllIFMsCold,

        IFM1Cold = 16,
        InterfaceSlot0Cold = IFM1Cold,

        IFM2Cold = 17,
        InterfaceSlot1Cold = IFM2Cold,

        IFM3Cold = 18,
        InterfaceSlot2Cold = IFM3Cold,

        IFM4Cold = 19,
        InterfaceSlot3Cold = IFM4Cold,

        IFM5Cold = 20,
        InterfaceSlot4Cold = IFM5Cold,

        IFM6Cold = 21,
        InterfaceSlot5Cold = IFM6Cold,

        IFM7Cold = 22,
        InterfaceSlot6Cold = IFM7Cold,

        IFM8Cold = 23,
        InterfaceSlot7Cold = IFM8Cold,

        IFM9Cold = 24,
        InterfaceSlot8Cold = IFM9Cold,

        IFM10Cold = 25,
        InterfaceSlot9Cold = IFM10Cold,
    }

    /// <summary>
    /// NotUsed is 0, so an element that is zero-initialized counts as not part of a redundant
    /// setup.
    /// </summary>
    public enum RedundancySetup
    {
        /// <summary>
        /// Element is not a part of standard (dual) redundant setup
        /// </summary>
        NotUsed = 0,

        /// <summary>
        /// Element is "master" of a redundant setup
        /// </summary>
        Master,

        /// <summary>
        /// "Slave" element on "master" connected node
        /// </summary>
        ConnectedToMaster,

        /// <summary>
        /// Element is "master of a (slave) redundant setup
        /// </summary>
        Redundant,

        /// <summary>
        /// "Slave" element on "slave" connected node
        /// </summary>
        ConnectedToRedundant,
    }
}
