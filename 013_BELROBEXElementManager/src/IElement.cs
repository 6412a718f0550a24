using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// An interface for elements.
    /// </summary>
    public interface IElement : INetworkElement, IAddressedElement, ISerializable
    {
        /// <summary>
        /// Gets the EM object.
        /// </summary>
        ElementManager EM { get; }
        /// <summary>
        /// Gets the list of property groups in this element
        /// </summary>
        List<IPropertyGroup> PropertyGroups { get; }
        /// <summary>
        /// Gets or sets the EM notifier.
        /// </summary>
        EMNotificationHandlerStateChanges NotificationHandlerStateChanges { get; set; }

        /// <summary>
        /// Gets the property table identifier by <paramref name="tableName"/>.
        /// </summary>
        /// <param name="tableName">The property table identifier.</param>
        /// <param name="result"> When this method returns, <paramref name="result"/> contains a method result object saying if the property table <paramref name="tableName"/> was found or not. 
        /// Otherwise, it is returned as null.</param>
        /// <returns>If the property table is found then the property table reference; otherwise, null.</returns>
        PropertyTable GetPropertyTable(string tableName, ref MethodResult result);
        
        /// <summary>
        /// Retrieves the names of the <see cref="BELROBEX.ElementManager.PropertyTable"/> present in this element.
        ///</summary>
        /// <returns>A list of names of the <see cref="BELROBEX.ElementManager.PropertyTable"/> present in this element.</returns>
        List<string> GetPropertyTableNames();

        /// <summary>
        /// This method creates and the children of the element.<br/>
        /// The method is called when the constructor of the element has been called.
        /// </summary>
        void CreateChildren(ref MethodResult result);

        /// <summary>
        /// This method initiates the calculation of the alarm state in the element and updates it accordingly.
        /// </summary>
        void UpdateAlarmState();

        /// <summary>
        /// "Pushes up" the alarm state of a property to the parent elements
        /// </summary>
        void SetAndPropagateAlarmSeverity(AlarmStateProperty.Values state);

        /// <summary>
        /// For every element this method returns its highest alarm state
        /// </summary>
        AlarmStateProperty.Values GetAlarmSeverity();

        /// <summary>
        /// Sets the subscription profile for receiving updates from the element.<br/>
        /// If the element has child elements then the child elements are also updated depending of the parameter <paramref name="applyToChildren"/>.
        /// The element manager makes all the necessary network requests.
        /// </summary>
        /// <param name="profile">The profile for which the elements should send updates.</param>
        /// <param name="applyToChildren"><code>true</code> if the updates must be received for all the children; otherwise, <code>false</code> to receive updates only for the elements at the root of the subtree.</param>
        /// <param name="type">The kind of subscription requested.</param>
        /// <param name="result">The object which will contain the result of the request. Cannot be <c>null</c>.</param>
        void ChangeSubscriptionEM(NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result);

        /// <summary>
        /// Sets the subscription profile for receiving updates from the element.<br/>
        /// If the element has child elements then the child elements are also updated depending of the parameter <paramref name="applyToChildren"/>.
        /// The element manager makes all the necessary network requests.
        /// </summary>
        /// <param name="properties">
        /// A list of PropertyIdentifiers for the properties to be subscribed.
        /// </param>
        /// <param name="profile">The profile for which the elements should send updates.</param>
        /// <param name="applyToChildren"><code>true</code> if the updates must be received for all the children; otherwise, <code>false</code> to receive updates only for the elements at the root of the subtree.</param>
        /// <param name="type">The kind of subscription requested.</param>
        /// <param name="result">The object which will contain the result of the request. Cannot be <c>null</c>.</param>
        void ChangeSubscriptionEM(List<PropertyIdentifier> properties, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result);

        /// <summary>
        /// Reads the configured(stored) value of all the properties owned by this element.<br/>
        /// Additionally, sets the measured values to the read values.
        /// </summary>
        /// <param name="phase">Specifies the phase of loading which must be done to the element.</param>
        /// <param name="forceLoadAllProperties">if set to <c>true</c> then all the property values must be retrieved 
        /// from the network element.<br/>
        /// if set to <c>false</c> then only those property values are loaded whose configured and measured(Actual) values do not match.
        /// </param>
        /// <param name="result">The object which will contain the result of the request. Cannot be <c>null</c>.</param>
        void Load(LoadPhase phase, bool forceLoadAllProperties, ref MethodResult result, IElement initiator);

        /// <summary>
        /// Reads the actual(measured) values from all the properties owned by this element and persists the read 
        /// values as configured values.<br/>
        /// </summary>
        /// <param name="result">The object which will contain the result of the request. Cannot be <c>null</c>.</param>
        void Save(ref MethodResult result);

        /// <summary>
        /// This method retrieves the number of properties present in the element which match the specified criteria.
        /// </summary>
        /// <param name="predicate">The criteria to be checked for on each property.</param>
        /// <returns>The number of properties matching the criteria.</returns>
        int GetNumberOfProperties(Func<IProperty, bool> predicate);

        /// <summary>
        /// Refreshes the measured/actual value of the element depending on the <paramref name="pollingMode"/>.
        /// </summary>
        /// <param name="pollingMode">Gets the polling mode.</param>
        /// <param name="initiator">The element which initiated the update.</param>
        /// <param name="result">the object which will contain the result of the request. Cannot be <c>null</c>.</param>
        void UpdateMeasuredValue(PollingMode pollingMode, IElement initiator, ref MethodResult result);

        /// <summary>
        /// Causes the element to invalidate the measured values of the elements which communicate with a network element. 
        /// Basicallay the SNMPElement and the first level of its children.
        /// </summary>
        /// <param name="initiator">The element which initiated the invalidation.</param>
        void Invalidate(IElement initiator);

        /// <summary>
        /// Returns the element that carries the SNMP communication.
        /// </summary>
        ISNMPElement GetSNMPElement();

        /// <summary>
        /// Gets a value indicating whether this instance is disposing.
        /// </summary>
        bool IsDisposing { get; }

        /// <summary>
        /// Gets the node address of this element.
        /// </summary>
        Address NodeAddress { get; }

        /// <summary>
        /// Gets the list of elements which use the element.<br/>
        /// This list gets populated when any element adds itself to the current one
        /// so this doesn't reflect to the elements to which the current one was added as child.
        /// </summary>
        List<IElement> Owners { get; }

        /// <summary>
        /// Returns true if extended children element(s) force a communication with SNMP agent.
        /// This function is used in load phase to make sure that all the OIDs are loaded.
        /// </summary>
        /// <returns></returns>
        bool NeedsToForceLoadOfAllproperties();

        /// <summary>
        /// Retrieves the collection of the <see cref="PropertyTable"/> present in this element.<br/>
        /// Note: this is an expensive call as it makes a copy of the list, which can be avoided if possible.
        /// 
        /// Using <see cref="GetPropertyTableNames" /> will give you a list of names, and you can
        /// look up the table itself using <see cref="GetPropertyTable"/> without copying
        /// the list itself.
        /// </summary>
        /// <returns>A list of <see cref="PropertyTable"/>.</returns>
        List<PropertyTable> GetPropertyTables();

        /// <summary>
        /// This method is used to set a property value. This property value can be a table growable property or a state property.<br/>
        /// It does this in the following fashion:<br/>
        /// 
        /// 1. Find the table (named TTable inside this element).<br/>
        /// 2. Find the row index. It it is empty, [use extended address binding - not supported]<br/>
        /// 3. Make the config into a PropertyData.<br/>
        /// 4. [Update the configured value and propagate the change to any extended handlers - not supported]<br/>
        /// 5. If not, then make the property object (named TProp) and return it<br/>
        /// 
        /// To retrieve the corresponding table (<see cref="GetPropertyTable(string, ref MethodResult)" />) and property (<see cref="PropertyEM{T}.GetProperty"/>) without risking an exception, 
        /// see <see cref="PropertyTable{TRef}"/>
        /// </summary>
        /// <typeparam name="TProp">The type of the property.</typeparam>
        /// <typeparam name="TTable">The type of the table.</typeparam>
        /// <typeparam name="T">The type of the property value.</typeparam>
        /// <param name="value">The value to be set into the property.</param>
        /// <param name="rowIndex">The index of the row in the table. If empty, then the rowindex will be subsituted from the <paramref name="result"/>.</param>
        /// <param name="setTo">The square state to be set.</param>
        /// <param name="result">The result of the method.</param>
        void SetPropertyValue<TProp, TTable, T>(T value, string rowIndex, SetTo setTo, ref MethodResult result);

        /// <summary>
        /// Sets the value to the given property.<br/>
        /// The property may be the top level property as well as the property of any extended child, the client
        /// need not be worried about which property has to be target.<br/>
        /// The method is capable of determining the property which needs the set operation.<br/>
        /// The method sets the value in the previous fashion if the target property is a parent property/top level property.<br/>
        /// The method invokes the set operation in the extended child if the target property exists in extended child.
        /// </summary>
        /// <typeparam name="TProp">The type of the property.</typeparam>
        /// <typeparam name="TTable">The type of the table.</typeparam>
        /// <typeparam name="T">The type of the property value.</typeparam>
        /// <param name="rowIndex">The index of the row in the table. If empty, then the rowindex will be subsituted from the <paramref name="result"/>.</param>
        /// <param name="value">The value to be set into the property.</param>
        /// <param name="setTo">The square state to be set.</param>
        /// <param name="result">The result of the method.</param>
        /// <param name="forced">if set to <code>true</code> then value is forcefully set.<br/>
        /// if set to <code>false</code> then none of the squares get set if any one of the square fails to set the value.
        /// </param>
        void SetTablePropertyValue<TTable, TProp, T>(string rowIndex, T value, SetTo setTo, ref MethodResult result, bool forced);

        /// <summary>
        /// Gets the value of the given property.
        /// </summary>
        /// <typeparam name="TProp">The type of the property.</typeparam>
        /// <typeparam name="TTable">The type of the table.</typeparam>
        /// <typeparam name="T">The type of the property value.</typeparam>
        /// <param name="rowIndex">The index of the row in the table. If empty, then the rowindex will be subsituted from the <paramref name="result"/>.</param>
        /// <param name="selection">The square to be read.</param>
        /// <param name="result">The result of the method.</param>
        T GetPropertyValue<TProp, TTable, T>(string rowIndex, Selection selection, ref MethodResult result);

        /// <summary>
        /// Reports through result whether an extension child is available.
        /// </summary>
        INetworkElement GetExtensionChild(ref MethodResult result);
    }
}
