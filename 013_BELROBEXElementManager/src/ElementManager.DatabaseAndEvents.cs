/*
 * Loads the element manager's element tree from the configuration database, guards requests with
 * user-rights checks and a write-locked database transaction, and reacts to node events.
 * Deserialize first copies network security parameters from the inventory manager into DEFINES,
 * then builds one element per child of the stored network collection, deserializes it and attaches
 * it under root, collecting errors instead of stopping. CreateDatabaseTransaction takes
 * transactionLock and opens a transaction whose id stays in TransactionId until
 * CloseDatabaseTransaction destroys it and releases the lock, so the two calls must be paired. The
 * event handlers keep the notification server's node IP translation in step with the inventory
 * manager and write reboot events to the log.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;

#endregion

namespace BELROBEX.ElementManager
{
    public partial class ElementManager : WCFElementManagerServer, IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Rebuilds the children of root from the database. Each failing step adds its errors to
        /// methodResult and clears aResult, so the shared aResult reads as success for the next
        /// step; the combined result and the total time are only written to the log.
        /// </summary>
        private void Deserialize(IConfigDbAccess database)
        {
            MethodResult methodResult = new MethodResult();

            MethodResult aResult = new MethodResult();
            string db_server = "";
            string db_db = "";

            // Server and database names are fetched only for the debug log line below.
            database.GetDatabaseinfo(ref db_server, ref db_db, ref aResult);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Debug, "Deserialize() : server={0} database={1}", db_server, db_db);

            Stopwatch totTimer = Stopwatch.StartNew();
            try
            {

                bool useSnmpV2;
                string community, user, auth, priv;
                // The SNMP settings reach the static DEFINES fields only when the inventory
                // manager call succeeds; otherwise the values already there stay in place.
                this.InventoryManager.GetNetworkSecurityParameters(out useSnmpV2, out community, out user, out auth, out priv, this.trustedCookie, out aResult);
                if ( aResult.Success )
                {
                    DEFINES.USE_SNMPv2_BUNKERHILL            = useSnmpV2;
                    DEFINES.SNMP_COMMUNITY_BUNKERHILL        = community;
                    DEFINES.SNMP_USER_BUNKERHILL             = user;
                    DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL     = auth;
                    DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL     = priv;
                }
                

                // Elements the model cannot place are returned in the unknownElements field.
                NetworkElement collectionElement = database.GetModelFromNetworkTable(this.RegisteredTypes, -1, this.id, out unknownElements, ref aResult);
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Deserialize GetModelFromNetworkTable, result: {0}", aResult.Errors.ToCommaSeparatedString());
                if (aResult.Success && (collectionElement != null))
                {
                    List<NetworkElement> collectionChildren = collectionElement.GetChildren<NetworkElement>(ref aResult);
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Deserialize children count {0}, result: {1}", collectionChildren.Count, aResult.Errors.ToCommaSeparatedString());
                    if (aResult.Success)
                    {
                        // A child that fails CreateElement is skipped, but one that fails its own
                        // Deserialize is still attached to root, so a partly loaded element stays
                        // in the tree.
                        foreach (NetworkElement child in collectionChildren)
                        {
                            // Create a new child element which is stored in the database.
                            IElement localElement = Element.CreateElement(this, child.GetNetworkElementData(false), this.root, ref aResult);

                            if (aResult.Success)
                            {
                                Logging.Write(KnownTracer.ElementManager, TracingLevel.Debug, "Deserialize CreateElement : element={0}, {1}", localElement, localElement.GetElementAddress());
                                // Load the data from the database for each child
                                localElement.Deserialize(database, ref aResult, child);

                                // Merge the results from the downlevel element deserialization.
                                if (!aResult.Success)
                                {
                                    methodResult.AddErrorCode(aResult.Errors);
                                    aResult.Clear();
                                }

                                // Connect child element to the parent element.
                                this.root.AddToChildren(localElement, ref aResult);

                                // Merge the results as overall result.
                                if (!aResult.Success)
                                {
                                    methodResult.AddErrorCode(aResult.Errors);
                                    aResult.Clear();
                                }

                            }
                            else
                            {
                                methodResult.AddErrorCode(aResult.Errors);
                                aResult.Clear();
                            }
                        }
                    }
                    else
                    {
                        methodResult.AddErrorCode(aResult.Errors);
                        aResult.Clear();
                    }
                }
                else
                {
                    methodResult.AddErrorCode(aResult.Errors);
                    aResult.Clear();
                }

            }
            catch (Exception ex)
            {
                // An exception ends the loop at the current child; children already attached stay
                // under root and the error is reported as deserializeFailed.
                methodResult.AddErrorCode(new EMMethodResult(EMErrorCode.deserializeFailed));
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "Exception while deserializing EM from database: {0}", ex.ToString());
            }

            totTimer.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Deserialize finished : result = {0} (time in method: {1})", methodResult, totTimer.ElapsedMilliseconds);
        }

        private void ReconnectNodes()
        {
            MethodResult methodResult = new MethodResult();

            // Errors from GetChildren land in methodResult and are not checked; only the INode
            // children of root are reconnected.
            foreach (var node in this.root.GetChildren<INode>(ref methodResult))
            {
                node.Reconnect();
            }
        }

        /// <summary>
        /// Returns false when the caller may not access address. Admin or trusted cookies pass
        /// without a check. Otherwise one resource claim for the address, not its children, is sent
        /// to the user manager; any claim it hands back is treated as not granted, so only an empty
        /// list means allowed.
        /// </summary>
        private bool CheckUserRights(Common.Address address, Common.Cookie cookie, ref MethodResult result)
        {
            bool allowed = true;
            if (!cookie.IsAdmin && !cookie.IsTrusted)
            {
                List<UserManagement.Claim> claims = new List<UserManagement.Claim>();

                UserManagement.BE.ResourceClaim readClaim = new UserManagement.BE.ResourceClaim();
                readClaim.Address = address;
                readClaim.Children = false;
                claims.Add(readClaim);

                if ( this.UserManager != null )
                {
                    // GetClaims writes result through its out parameter, so anything the caller
                    // had in result before this call is replaced.
                    List<UserManagement.Claim> result_lst = this.UserManager.GetClaims(cookie.SessionId, claims, out result);

                    if ( !result.Success || result_lst.Count != 0 )
                    {
                        allowed = false;
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                        foreach (var claim in result_lst)
                        {
                            Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "CheckUserRights: invalid claim {0}.", claim.ToString());
                        }
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "CheckUserRights: UM-server not available");
                    allowed = false;
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.umServerNotAvailable));
                }
            }

            return allowed;
        }

        private void CreateDatabaseTransaction(ref MethodResult result)
        {
            // The write lock is kept after this method returns, even if CreateTransactionContext
            // reports an error in result, and is released only by CloseDatabaseTransaction. On
            // timeout no lock is held and TransactionId is left unchanged.
            if (transactionLock.TryEnterWriteLock(LockTimeout))
            {
                TransactionId = database.CreateTransactionContext(ref result, true);
            }
            else
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "TransactionLock timeout {0}", LockTimeout);
                result.AddErrorCode(new EMMethodResult(EMErrorCode.transactionLockTimeout, LockTimeout));
            }
        }

        /// <summary>
        /// Must follow a successful CreateDatabaseTransaction, because it exits the write lock
        /// taken there. The destroy result is discarded and TransactionId is reset to -1.
        /// </summary>
        private void CloseDatabaseTransaction()
        {
            var result = new MethodResult();
            database.DestroyTransactionContext(TransactionId, ref result);
            TransactionId = -1;
            transactionLock.ExitWriteLock();
        }
        #endregion

        #region Events


        public void RegisterNodeTraps(SNMP.ITrapOidRegistrationOwner element)
        {
            notificationServer.RegisterTrapProperties(element);
        }

        /// <summary>
        /// Registers every node IP to address pair the inventory manager returns with the
        /// notification server; when the sync call fails nothing is registered.
        /// </summary>
        private void InitializeNotificationServer()
        {
            MethodResult result;
            var nodeTranslation = this.InventoryManager.SyncNodeIpAddresses(this.TrustedCookie, out result);
            if (result.Success)
            {
                foreach (var nodeIp in nodeTranslation)
                {
                    notificationServer.RegisterNodeIpTranslation(nodeIp.Key, nodeIp.Value);
                }
            }
        }

        private void ElementManager_IpAddressChangeEvent(string nodeIp, Address nodeAddress, IList<string> otherIps)
        {
            // The log shows otherIps without its first entry.
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Received ip-address change from inventory manager, {0} : {1} ({2})",
                nodeIp, nodeAddress, otherIps.Skip(1).ToCommaSeparatedString());
            MethodResult result = new MethodResult();
            // When the node is not found only the IP update on the element is skipped; the
            // notification server translation below is updated in every case.
            var element = this.GetNode(nodeAddress, ref result);
            if (result.Success)
            {
                element.SetIpAddress(nodeIp);
            }

            notificationServer.UpdateNodeIpTranslation(nodeAddress, otherIps);
        }


        /// <summary>
        /// Picks the log event and the address it is logged against. Whole-node and all-card reboot
        /// types log against the node itself; a single IFM reboot logs against a card address built
        /// from the node name.
        /// </summary>
        private void LogReboot(Address nodeAddress, RebootType rebootType, Cookie cookie)
        {
            Address address;
            LogEventCode logEvent;
            if (rebootType == RebootType.InactiveCSM)
            {
                logEvent = LogEventCode.EMStandbyCSM;
                address = nodeAddress;
            }
            else if (rebootType == RebootType.ActiveCSM)
            {
                logEvent = LogEventCode.EMActiveCSM;
                address = nodeAddress;
            }
            else if (rebootType == RebootType.AllIFMs)
            {
                logEvent = LogEventCode.EMRebootAllIFMs;
                address = nodeAddress;
            }
            else if (rebootType == RebootType.AllIFMsCold)
            {
                logEvent = LogEventCode.EMColdRebootAllIFMs;
                address = nodeAddress;
            }
            else if (rebootType >= RebootType.IFM1 && rebootType <= RebootType.IFM10)
            {
                //this is a IFM or OSN card
                logEvent = LogEventCode.EMRebootIFM;
                // Relies on IFM1 to IFM10 being consecutive enum values: for IFM3, IFM3 - IFM1 + 1
                // = 3 gives card name IFM-3.
                address = Address.CreateCardAddress(nodeAddress.Name, "IFM-" + (rebootType - RebootType.IFM1 + 1));
            }
            else if (rebootType >= RebootType.IFM1Cold && rebootType <= RebootType.IFM10Cold)
            {
                //this is a ODF or OSN card
                logEvent = LogEventCode.EMColdRebootIFM;
                // Same numbering counted from IFM1Cold, so IFM10Cold gives IFM-10.
                address = Address.CreateCardAddress(nodeAddress.Name, "IFM-" + (rebootType - RebootType.IFM1Cold + 1));
            }
            else
            {
                // Any other reboot type, including values outside the listed ranges, is logged as
                // a node reboot.
                address = nodeAddress;
                logEvent = LogEventCode.EMRebootNode;
            }

            LogHelper.AddLogEvent(cookie, logEvent, address);
        }
        #endregion        

 
    }
}
