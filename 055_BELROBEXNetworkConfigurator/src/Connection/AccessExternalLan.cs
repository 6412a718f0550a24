/*
 * Models an access external LAN connection on top of NCConnection and stores it, together with its
 * port membership, in the configuration database. Serialize does nothing unless the connection is
 * Dirty. When it runs, it inserts a new row if DatabaseId is -1, lets the base class store its
 * data, serializes each port, and then unlinks stored network elements that are no longer in
 * PortList. Deserialize loads the base data and then resolves each linked network element to a
 * port found through Owner. Both methods pass one MethodResult along and skip later steps once it
 * reports failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BELROBEX.Common;
using Belrobex = BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection
{
    public class AccessExternalLan: NCConnection, IAccessExternalLan
    {
        #region constructor
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="nc">Network configurator</param>
        public AccessExternalLan(INetworkElementContainer nc)
            : base(nc)
        {
        }     
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nc">Network configurator</param>
        /// <param name="name">Name of the external LAN</param>
        /// <param name="externallanType">Type of the external LAN</param>
        /// <param name="portList">List of ports</param>
        public AccessExternalLan(INetworkElementContainer nc, string name, NCDefinitions.ConnectionTypes externallanType, IEnumerable<INCPort> portList)
            : base(nc, name, externallanType, portList)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nc">Network configurator</param>
        /// <param name="databaseId">Database Id</param>
        public AccessExternalLan(INetworkElementContainer nc, int databaseId)
            : this(nc)
        {
            // Set after the base constructor has run. Any value other than -1 stops Serialize from
            // inserting a new row and lets Deserialize clear the result and load the stored base
            // data.
            DatabaseId = databaseId;
        }        
        #endregion
        /// <summary>
        /// This connection type does nothing with wizard data.
        /// </summary>
        public override void RetrieveConnection(WCFWizardData wizardData)
        {
        }
        /// <summary>
        /// Add the given port to this connection.
        /// </summary>
        public override void AddPort(INCPort port, bool sendNotification, ref MethodResult result)
        {
            // There is no early return. base.AddPort is still called with a result that now
            // carries the linkportAlreadyUsedForService error for this port.
            if (!port.IsAvailable)
            {
                result.AddErrorCode(
                   new NCMethodResult(BELROBEX.Common.NCErrorCode.linkportAlreadyUsedForService,
                                      port.ToString()));                            
            }            
            base.AddPort(port, sendNotification, ref result);
        }
      
        /// <summary>
        /// database serializing
        /// </summary>
        /// <param name="database"></param>
        /// <param name="transactionId"></param>
        /// <param name="result"></param>
        /// <param name="serializationInfo"></param>
        public override void Serialize(ConfigurationDatabaseAccess.IConfigDbAccess database,
                                       int transactionId, ref MethodResult result,
                                       params object[] serializationInfo)
        {
            // A connection that is not Dirty is skipped entirely, including both log lines and the
            // timing.
            if (Dirty)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Start serializing {0}", ToString());

                var stopwatch = Stopwatch.StartNew();

                // -1 marks a connection that has not been stored yet. The id returned by the
                // insert becomes DatabaseId, and base.Serialize and the element queries below use
                // it.
                if (DatabaseId == -1)
                {
                    var accessExpLan = new Belrobex.Belrobex_Accessexternallan();
                    DatabaseId = database.InsertAccessExtLan(transactionId, accessExpLan, ref result);
                    
                }
                // If the insert failed, the base data is not written and none of the port steps
                // run.
                if(result.Success)
                {
                    base.Serialize(database, transactionId, ref result);
                }
                if (result.Success)
                {
                    
                    //Insert new elements or update existing ones
                    var portIds = new List<int>();
                    // Each port is serialized before its DatabaseId is read, so a port that was
                    // inserted just now contributes its new id. The loop stops at the first
                    // failure.
                    foreach (var elem in PortList)
                    {
                        elem.Serialize(database, transactionId, ref result);
                        portIds.Add(elem.DatabaseId);

                        if (!result.Success)
                        {
                            break;
                        }
                    }

                    if (result.Success)
                    {
                        //remove elements from the database that are not present in this collection.
                        foreach (var elementId in database.GetNetworkElementsByAccessExternalLan(transactionId, DatabaseId, ref result))
                        {
                            // Example: the database links elements 5, 7 and 9 to this LAN, and
                            // PortList yields ids 5 and 9. Only 7 is passed to
                            // LinkUnlinkNetworkElementAccessExternalLan, with 0 in place of this
                            // LAN's id.
                            if (!portIds.Contains(elementId.NetworkElement_Id))
                            {
                                database.LinkUnlinkNetworkElementAccessExternalLan(transactionId, elementId.NetworkElement_Id, 0, ref result);
                                if (!result.Success)
                                {
                                    break;
                                }
                            }
                        }
                    }                    
                }
                // Mark connection as serialized
                if (result.Success)
                {
                    // Dirty is cleared only after every step has succeeded. After any failure the
                    // connection stays dirty, so a later Serialize call repeats the whole pass.
                    Dirty = false;
                }
                // The elapsed time and the final result are logged whether serialization succeeded
                // or not.
                stopwatch.Stop();
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug,
                    "Serialization of {0} ends with result {1}: time in method = {2}ms", ToString(), result,
                    stopwatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Deserialize this connection from the database.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="result"></param>
        /// <param name="deserializationInfo"></param>
        public override void Deserialize(ConfigurationDatabaseAccess.IConfigDbAccess database, ref MethodResult result,
                                         params object[] deserializationInfo)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserializing service (id={0})", DatabaseId);
            // Ok, load the service
            if (DatabaseId != -1)
            {
                // Any errors the caller passed in are thrown away here. This only happens when
                // DatabaseId is set.
                result.Clear();
                base.Deserialize(database, ref result);
            }

            // The else branch adds the invalid-database-ID error whenever the result has failed at
            // this point. The failure may come from base.Deserialize, or from a result that was
            // already failed when DatabaseId is -1.
            if (result.Success)
            {
                // Load networkElements in the accessExternalLan
                var networkElements =
                    database.GetNetworkElementsByAccessExternalLan(-1, DatabaseId, ref result);
                if (result.Success)
                {
                    foreach (var networkElement in networkElements)
                    {
                        // Elements with no value in Lnk_Belrobex_NetworkElements are skipped. For
                        // the others, that value and the element id together form the port
                        // address.
                        if(networkElement.Lnk_Belrobex_NetworkElements.HasValue)
                        {
                            // Find networkelement by Id
                            var networkElementAddress = Address.CreatePortAddress(networkElement.Lnk_Belrobex_NetworkElements.Value, networkElement.NetworkElement_Id);
                            // If Owner has no port at the address, loading stops with
                            // elementNotFound. Ports already linked in earlier iterations stay
                            // linked.
                            var port = Owner.FindElement<INCPort>(networkElementAddress);
                            if (port == null)
                            {
                                result.AddErrorCode(new NCMethodResult(BELROBEX.Common.NCErrorCode.elementNotFound, networkElementAddress));
                                break;
                            }
                            //Link it to the connection 
                            port.AddConnection(this);
                            // The link is made in both directions: the port gets this connection,
                            // and PortList gets the port. Adding to PortList directly bypasses the
                            // availability check in AddPort.
                            PortList.Add(port);
                        }                   
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(BELROBEX.Common.NCErrorCode.networkConfiguratorDeserializationFailed, "Invalid database ID while deserializing"));
            }
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug,
                          "Deserialisation complete for external lan {0}: result = {1}", this, result);
        }

        /// <summary>
        /// Unserialize database entries.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="transactionId"></param>
        /// <param name="result"></param>
        public override void Unserialize(ConfigurationDatabaseAccess.IConfigDbAccess database, 
            int transactionId, ref MethodResult result)
        {
            // Deletes by DatabaseId without checking Dirty and without calling the base class.
            database.DeleteAccessExtLan(transactionId, DatabaseId, ref result);
        }

        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            // No measured copy is produced for this connection type.
            return null;
        }
    }
}
