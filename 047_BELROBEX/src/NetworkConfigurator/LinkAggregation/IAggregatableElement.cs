using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
    /// <summary>
    /// A Cards which can have one or more LAGs as interfaces e.g. Op2-Cards
    /// </summary>
    public interface IAggregatableElement: BELROBEX.NetworkConfigurator.Interface.IAggregatableElement, ICanBeMeasuredModel, ISerializable
    {

        /// <summary>
        /// The card's own ports, which AddPort and RemovePort maintain; a LAG stands in for a port,
        /// so LAGs can be listed here too.
        /// </summary>
        ICollection<INCPort> PortList { get; }

        /// <summary>
        /// Adds the port to port list.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="result">The result.</param>
        void AddPort(INCPort port, ref MethodResult result);

        /// <summary>
        /// Removes the port.
        /// </summary>
        /// <param name="port">The port.</param>
        void RemovePort(INCPort port);

        /// <summary>
        /// Looks up a port on this card by its address, as used by the Scenario methods that take a
        /// lag address.
        /// </summary>
        INCPort FindPort(BELROBEX.Common.Address portAddress);


        /// <summary>
        /// gets a list of Numbers corresponding to available lags on this card
        /// </summary>
        /// <returns></returns>
        List<int> GetLagNumbers();
        
        /// <summary>
        /// returns the name of a port corresponding to a lagNumber
        /// </summary>
        /// <param name="lagNumber">number of Lag</param>
        string GetPortNameForLag(int lagNumber);

        /// <summary>
        /// Loads a configured LinkAggregation unto a Card.
        /// </summary>
        /// <param name="linkAggregation">The link aggregation to be configured.</param>
        /// <param name="bringUp">should this port be uped.</param>
        Scenario LoadAggregation(ILinkAggregation linkAggregation, bool bringUp);


        /// <summary>
        /// Unloads a configured link aggregation from a card
        /// </summary>
        /// <param name="linkAggregation">The link aggregation to be unloaded.</param>
        Scenario UnloadAggregation(ILinkAggregation linkAggregation);


        /// <summary>
        /// Modifies a LinkAggregation an its port on a card.
        /// </summary>
        /// <param name="confLinkAggregation"></param>
        /// <param name="measLinkAggregation"></param>
        Scenario ModifyAggregation(ILinkAggregation confLinkAggregation, ILinkAggregation measLinkAggregation);



        /// <summary>
        /// remove a LAG-port from a LinkAggregation
        /// </summary>
        /// <param name="port"></param>
        Scenario RemovePortFromLAG(INCPort port);


        /// <summary>
        /// gets the Number of the port on the card the given LinkAggregation is configured on
        ///  it is used to find the LAG-port
        /// </summary>
        /// <param name="linkAggregation"></param>
        int GetHardwarePortNumber(ILinkAggregation linkAggregation);


        /// <summary>
        /// the initial name for a lag port
        /// </summary>
        string GetLagPortType();


        /// <summary>
        /// Sets down the port of the given LinkAggregation 
        /// </summary>
        /// <param name="lagAddress"></param>
        /// <param name="portNumber"></param>
        Scenario SetLagPortDown(Address lagAddress, int portNumber);

        /// <summary>
        /// Sets up the port of the given LinkAggregation 
        /// </summary>
        /// <param name="lagAddress"></param>
        /// <param name="portNumber"></param>
        Scenario SetLagPortUp(Address lagAddress, int portNumber);

        /// <summary>
        /// Sets the lag port properties on the element manager.
        /// </summary>
        /// <param name="lagAddress">The lag address.</param>
        /// <param name="negotiationMode">The negotiation mode.</param>
        /// <param name="duplexMode">The duplex mode.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="flowControl">The flow control.</param>
        /// <param name="lagMode">The lag mode.</param>
        /// <param name="result">The result.</param>
        /// <param name="description">The description.</param>
        void SetLagPropertiesOnEM(BELROBEX.Common.Address lagAddress, int negotiationMode, int duplexMode, int speed, int flowControl, int lagMode, ref MethodResult result, string description = "");


        /// <summary>
        /// gets the lag port properties  from the element manager.
        /// </summary>
        /// <param name="lagAddress">The lag address.</param>
        /// <param name="negotiationMode">The negotiation mode.</param>
        /// <param name="duplexMode">The duplex mode.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="flowControl">The flow control.</param>
        /// <param name="result">The result.</param>
        void GetLagPropertiesOnEM(BELROBEX.Common.Address lagAddress, out int negotiationMode, out int duplexMode, out int speed, out int flowControl, ref MethodResult result);
    }
}
