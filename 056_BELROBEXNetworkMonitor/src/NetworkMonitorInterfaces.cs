using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkMonitor.Assurance;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    ///   Delegate for element creation
    /// </summary>
    public delegate IGroupElement GroupElementProvider(Address address);

    /// <summary>
    ///   Interface IGroupElement
    /// </summary>
    public interface IGroupElement : IMonitoredElement, IPropertyContainerNM
    {
        /// <summary>
        ///   Events that is triggered when the element connection state changes
        /// </summary>
        event EventHandler<GroupElementConnectionStateChangedEventArgs> GroupElementConnectionStateChanged;

        /// <summary>
        ///   Events that is triggered when the element alarm state changes
        /// </summary>
        event EventHandler<GroupElementAlarmStateChangedEventArgs> GroupElementAlarmStateChanged;


        /// <summary>
        ///   Gets a list of group where this element belong.
        /// </summary>
        /// <value>The list.</value>
        IList<IGroup> OwningGroups { get; }


        /// <summary>
        ///   Gets the address.
        /// </summary>
        /// <returns></returns>
        Address GetAddress();
    }

    /// <summary>
    /// Produces the Number assigned to a group.
    /// </summary>
    public delegate int GroupNumberGenerator(IGroup group);

    /// <summary>
    /// Builds groups. The state calculator and number generator set here go to the groups it
    /// creates.
    /// </summary>
    public interface IGroupFactory
    {
        IGroupStateCalculator GroupStateCalculator { get; set; }
        GroupNumberGenerator GroupNumberGenerator { get; set; }

        IGroup CreateGroup(IGroupManager groupManager, string groupName);
    }


    /// <summary>
    ///   Interface IGroup
    /// </summary>
    public interface IGroup : IGroupElement
    {
        IGroupStateCalculator StateCalculator { get; set; }

        /// <summary>
        /// Hides the Name inherited through IGroupElement and adds a setter.
        /// </summary>
        new string Name { get; set; }


        int Id { get; set; }

        int Number { get; set; }

        /// <summary>
        /// A root group has no owning group and is listed in IGroupManager.RootGroups.
        /// </summary>
        bool IsRootGroup { get; }

        /// <summary>
        ///   Adds an element to the group.
        /// </summary>
        /// <param name="element">The element.</param>
        bool AddElement(IGroupElement element, ref MethodResult result);

        /// <summary>
        ///   Removes an element from the group.
        /// </summary>
        /// <param name="element">The element.</param>
        bool RemoveElement(IGroupElement element, ref MethodResult result);

        /// <summary>
        /// Checks whether the element is a direct member of this group.
        /// </summary>
        bool ContainsElement(IGroupElement element);

        /// <summary>
        ///   Gets a list of all elements belonging to the group (group and nodes).
        /// </summary>
        /// <returns>The list of elements</returns>
        List<IGroupElement> GetElements();

        /// <summary>
        ///   Returns the list of all the groups in the group.
        /// </summary>
        /// <returns>The list of Groups in the Group</returns>
        List<IGroup> GetGroupElements();

        /// <summary>
        ///   Returns the list of all the nodes in the group and all subgroups.
        /// </summary>
        /// <returns>The list of nodes in the group and all subgroups</returns>
        List<IGroupElement> GetNodeElements();

        /// <summary>
        /// Returns a data snapshot of the group, the same type IGroupManager.GetGroupData returns.
        /// </summary>
        GroupData GetGroupData();
    }

    public interface IGroupStateCalculator
    {
        /// <summary>
        ///   Calculates the connection state.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>connection state</returns>
        ConnectionState.Values CalculateConnectionState(IGroup group);

        /// <summary>
        ///   Calculates the alarm state.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>alarm state</returns>
        AlarmStateProperty.Values CalculateAlarmState(IGroup group);
    }

    /// <summary>
    /// Manages the group hierarchy, addressing groups and elements by Address. Failures are
    /// reported through the out MethodResult.
    /// </summary>
    public interface IGroupManager : IDisposable
    {
        IGroupFactory GroupFactory { get; }

        List<IGroup> Groups { get; }
        List<IGroup> RootGroups { get; }

        /// <summary>
        /// The limits below cap the total number of groups, the descendants under one group and the
        /// nesting depth.
        /// </summary>
        int MaxNumberGroups { get; set; }

        int MaxNumberGroupDescendants { get; set; }

        int MaxGroupDepth { get; set; }

        List<GroupData> GetGroupsData(out MethodResult result);

        GroupData GetGroupData(string groupName, out MethodResult result);

        /// <summary>
        /// Loads groups from the configuration database. The provider turns stored addresses into
        /// element instances.
        /// </summary>
        void Init(Common.AppSettings.IAppSettings appSettings,GroupElementProvider groupElementProvider,  out MethodResult result); // init from configuration database

        void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, out MethodResult result);

        void RenameGroup(Address group, string newName, out MethodResult result);

        /// <summary>
        /// When child groups are not deleted, groupElementMoveMode decides where the group's
        /// elements go.
        /// </summary>
        void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode,
                         out MethodResult result);

        bool AddGroupElement(Address group, Address element, out MethodResult result);

        /// <summary>
        /// The plural forms take lists of addresses and return a list of addresses, unlike the
        /// single forms, which return bool.
        /// </summary>
        List<Address> AddGroupElements(Address group, List<Address> elements, out MethodResult result);

        bool RemoveGroupElement(Address group, Address element, out MethodResult result);

        List<Address> RemoveGroupElements(Address group, List<Address> elements, out MethodResult result);

        bool MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode,
                                       out MethodResult result);

        List<Address> MoveGroupElementsFromGroup(Address group, List<Address> elements,
                                                 GroupElementMoveMode groupElementMoveMode, out MethodResult result);

        bool MoveGroupElementToGroup(Address group, Address element, out MethodResult result);
        List<Address> MoveGroupElementsToGroup(Address group, List<Address> elements, out MethodResult result);

        void ChangeSubscription(Address address, NotificationProfile profile, SubscriptionType type,
                                ref MethodResult result);

	    /// <summary>
	    /// Notifications that an element was created or deleted, so group membership can follow.
	    /// </summary>
	    void GroupElementCreated(IGroupElement element);

	    void GroupElementDeleted(IGroupElement element);

        /// <summary>
        /// Places newly found nodes into the root groups.
        /// </summary>
        void AddNewNodesToRootGroups(List<IGroupElement> elements);
    }

    /// <summary>
    /// A link between two ports, identified through LinkAddress by ILinkManager.
    /// </summary>
    public interface ILink : IPropertyContainerNM, ISerializable 
    {
        IPort FirstEndPoint { get; set; }

        IPort SecondEndPoint { get; set; }

        /// <summary>
        /// Updates the link's state(RemotePortDown).
        /// </summary>
        void UpdateLinkState();

        /// <summary>
        /// Gets the link's data.
        /// </summary>
        /// <value>
        /// The link's data.
        /// </value>
        LinkData LinkData { get; }
    }

    public interface ILinkManager 
    {
		/// <summary>
		/// Returns an int identifier for the created link.
		/// </summary>
		int CreateLink(LinkAddress linkAddress, string linkType, ref MethodResult result);
		void DeleteLink(LinkAddress linkAddress, ref MethodResult result);

		/// <summary>
        /// Finds the link.
        /// </summary>
        /// <param name="linkAddress">The link address.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        ILink FindLink(LinkAddress linkAddress, ref MethodResult result);

		List<LinkData> GetAllLinks(ref MethodResult result); //list of LinkData

        /// <summary>
        /// Gets the link state.
        /// </summary>
        /// <param name="linkAddress">The link address.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        PropertyData GetLinkState(LinkAddress linkAddress, ref MethodResult result);

        /// <summary>
        /// Gets all links' states.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        Dictionary<LinkAddress, PropertyData> GetAllLinkStates(ref MethodResult result);
        
        void ChangeSubscription(Address address, NotificationProfile profile, SubscriptionType type, ref MethodResult result);
    }

    /// <summary>
    /// The order is part of each member's value. Insert new codes only at the end so that existing
    /// numbers keep their meaning.
    /// </summary>
    public enum AlarmCodes
    {
        LinkAlarm,
        ServiceAisAlarm,
        ServiceRaiAlarm,
        LSPMinorOperStateAlarm,
        LSPMajorOperStateAlarm,
        PseudowireOperStateAlarm,
        ServiceClockingAlarm,
        BundleStatusAlarm,
        ServiceClockBundleAlarm,
        SerialServicePollingAlarm,
        ExternalLanConnectionAlarm,
        ExternalLanServiceAlarm,
        ExternalLinkAlarm,
        ServiceRbitAlarm,
        ServiceLossOfEthernetPacketsAlarm,
        ServiceConnectionDownAlarmState,
        HitlessSwitchingOnePathDown,
        VoiceServiceIpAlarm,
        VoiceProtocolAppRegistrationAlarm
    }
 
    public interface IConfiguredValueNM<T> : IConfiguredValue<T>
    {
        /// <summary>
        /// setInDatabase controls whether the loaded value is also written back to the database.
        /// </summary>
        void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result);
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
    }
}
