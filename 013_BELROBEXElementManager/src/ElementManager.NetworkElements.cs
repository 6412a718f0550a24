/*
 * Carries out the element manager's remote operations on network elements: changing notification
 * subscriptions, fetching CLI output, running the load phases, saving an element, creating and
 * deleting LAGs, moving ports into and out of a LAG, creating and deleting cards, and reading
 * element data. Each public method logs its arguments, times itself with a Stopwatch and reports
 * its outcome through a MethodResult, with later steps chained on result.Success. CreateLag,
 * AddPortsToLag, RemovePortsFromLag and CreateCard open a database transaction and commit it
 * before updating the in-memory children. They then release queued notifications with
 * CommitCallbacks and close the transaction in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using ICSharpCode.SharpZipLib.Core;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Property;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;

// ReSharper disable once CheckNamespace
namespace BELROBEX.ElementManager
{
    public partial class ElementManager : WCFElementManagerServer, IDisposable
    {
#region interface functions
        /// <summary>
        /// Subscribes to notifications for the element at address with the given profile,
        /// optionally extending to its children, by passing SubscriptionType.Subscribe to
        /// ChangeSubscription; the four subscription methods share this shape and differ only in
        /// that flag and in whether a property list is passed.
        /// </summary>
        public override void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            // The entry log line pairs with the "finished" line below, so the two can be matched
            // when reading the trace.
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Subscribe({0},{1},{2})", address, profile, applyToChildren);
            Stopwatch stopwatch = Stopwatch.StartNew();

            // The result is created before the try block so the catch always has an object to add
            // to, and the out parameter is assigned on every path, as C# requires before the
            // method returns.
            result = new MethodResult();
            try
            {
                // ChangeSubscription records its own errors in result by reference; this method
                // adds nothing on top of them.
                ChangeSubscription(address, profile, applyToChildren, SubscriptionType.Subscribe, ref result);
            }
            catch (Exception exc)
            {
                // Any exception becomes an unknownException error code carrying the full exception
                // text, including the stack trace, instead of leaving the method.
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            // The elapsed milliseconds cover ChangeSubscription plus any exception handling, and
            // the final result is written with them.
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Subscribe finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Mirror of Subscribe: the same call path, with SubscriptionType.Unsubscribe handed to
        /// ChangeSubscription.
        /// </summary>
        public override void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Unsubscribe({0},{1},{2})", address, profile, applyToChildren);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                // The same ChangeSubscription overload as Subscribe; only the subscription type
                // differs.
                ChangeSubscription(address, profile, applyToChildren, SubscriptionType.Unsubscribe, ref result);
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Unsubscribe finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Narrows a subscription to the listed properties by using the ChangeSubscription overload
        /// that takes a property list ahead of the profile.
        /// </summary>
        public override void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SubscribeProperties({0},{1},{2},{3})", properties.ToCommaSeparatedString(), address, profile, applyToChildren);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                // The properties list is passed through unchanged; ChangeSubscription decides how
                // each identifier is applied to the element and, when applyToChildren is set, to
                // its children.
                ChangeSubscription(address, properties, profile, applyToChildren, SubscriptionType.Subscribe, ref result);
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SubscribeProperties finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Removes property-level subscriptions through the same overload as SubscribeProperties,
        /// with SubscriptionType.Unsubscribe.
        /// </summary>
        public override void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "UnsubscribeProperties({0},{1},{2},{3})", properties.ToCommaSeparatedString(), address, profile, applyToChildren);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                ChangeSubscription(address, properties, profile, applyToChildren, SubscriptionType.Unsubscribe, ref result);
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "UnsubscribeProperties finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Runs a CLI command on a node by resolving nodeAddress to an ISNMPElement and calling its
        /// GetCliOutput; openMelremex is handed through unchanged.
        /// </summary>
        public override List<string> GetCliOutput(Address nodeAddress, string command, bool openMelremex, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetCliOutput({0},{1})", nodeAddress, command);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            // Created up front so the caller receives an empty list rather than null when the
            // lookup fails or an exception is caught.
            List<string> output = new List<string>();
            try
            {
                // get GetCliOutput method from the element (ISNMPElement interface)
                ISNMPElement node = GetElement<ISNMPElement>(nodeAddress, ref result);
                // The node is only used when the typed lookup recorded no error in result.
                if (result.Success)
                {
                    // The node shares the same result, so errors it reports reach the caller
                    // together with whatever lines were copied into output.
                    output.AddRange(node.GetCliOutput(command, openMelremex, ref result));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetCliOutput finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            return output;
        }

        /// <summary>
        /// One of four phase entry points (PreLoad, Load, Commit, PostLoad) that differ only in the
        /// LoadPhase value passed on; all work, including assigning result, happens in
        /// LoadOrCommitNetworkElement.
        /// </summary>
        public override void PreLoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "PreLoadNetworkElement({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            // The cookie is forwarded, and result is assigned through LoadOrCommitNetworkElement's
            // out parameter rather than created here.
            LoadOrCommitNetworkElement(address, LoadPhase.PreLoad, cookie, out result);

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "PreLoadNetworkElement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Same wrapper as PreLoadNetworkElement with LoadPhase.Load.
        /// </summary>
        public override void LoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "LoadNetworkElement({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            LoadOrCommitNetworkElement(address, LoadPhase.Load, cookie, out result);

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "LoadNetworkElement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Same wrapper as PreLoadNetworkElement with LoadPhase.Commit.
        /// </summary>
        public override void CommitNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
          Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CommitNetworkElement({0})", address);
          Stopwatch stopwatch = Stopwatch.StartNew();

          LoadOrCommitNetworkElement(address, LoadPhase.Commit, cookie, out result);

          stopwatch.Stop();
          Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CommitNetworkElement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Same wrapper as PreLoadNetworkElement with LoadPhase.PostLoad.
        /// </summary>
        public override void PostLoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "PostLoadNetworkElement({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            LoadOrCommitNetworkElement(address, LoadPhase.PostLoad, cookie, out result);

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "PostLoadNetworkElement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Saves a single element: for a trusted cookie it resolves the address and calls the
        /// element's Save, otherwise it records insufficientRights without touching the element.
        /// </summary>
        public override void SaveNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SaveNetworkElement({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                if (cookie.IsTrusted)
                {
                    IElement element = GetElement(address, ref result);
                    if (result.Success)
                    {
                        // Save reports through the shared result, so a failed lookup above and a
                        // failed save here both end up in the same object.
                        element.Save(ref result);
                        if (!result.Success)
                        {
                            // Save failures are written at Error level in addition to the
                            // Information-level "finished" line, which makes them stand out in the
                            // trace.
                            Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "SaveNetworkElement failed : {0}", result.ToString());
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SaveNetworkElement finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Creates a LAG port on an aggregatable element: inside a transaction it asks the element
        /// for the port's type, id and name at portNumber, adds the port, commits, then attaches
        /// the port to the in-memory children and returns its NetworkElementData. Null is returned
        /// when any step before that fails.
        /// </summary>
        public override NetworkElementData CreateLag(Address address, int portNumber, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateLag({0},{1})", address, portNumber);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            NetworkElementData networkElementData = null;
            callbackData = new List<CallbackDataNC>();
            try
            {
                // The transaction is opened before the rights check, so an untrusted call still
                // opens one, and the finally block closes it again.
                CreateDatabaseTransaction(ref result);
                if (result.Success)
                {
                    if (cookie.IsTrusted)
                    {
                        IAggregatableElement aggregatableElement = root.GetElement<IAggregatableElement>(address, ref result);
                        if (result.Success)
                        {
                            int type;
                            string id, name;
                            // The out values type, id and name are produced here and consumed only
                            // by AddPort on the next step; false is passed where AddPortsToLag
                            // passes true for the same kind of call.
                            aggregatableElement.GetPortTypeAndName(portNumber, false, out type, out id, out name, ref result);

                            if (result.Success)
                            {
                                // AddPort persists the port within the open transaction; it is not
                                // yet part of the element's children.
                                Port newPort = aggregatableElement.AddPort(type, id, portNumber, name, ref result);
                                if (result.Success)
                                {
                                    // Committing before AddToChildren means the in-memory tree
                                    // only gains the port after the database accepted it; if the
                                    // commit fails, nothing is attached and null is returned.
                                    database.CommitTransactionContext(TransactionId, ref result);
                                    if (result.Success)
                                    {
                                        aggregatableElement.AddToChildren(newPort, ref result);
                                        // The data is built whether or not AddToChildren
                                        // succeeded; the Success check below only decides whether
                                        // queued callbacks are released.
                                        networkElementData = newPort.GetNetworkElementData(false);
                                        if (result.Success)
                                        {
                                            // Commit callbacks (future callbacks should be delayed until transaction is committed).
                                            NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                    }
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }
            finally
            {
                // Runs on every path, after a successful commit, after an early failure or after
                // an exception, so no transaction stays open past this call.
                CloseDatabaseTransaction();
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateLag finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            return networkElementData;
        }

        /// <summary>
        /// Deletes a LAG by asking its parent element to remove the port at lagAddress; unlike the
        /// create path, no database transaction is opened here.
        /// </summary>
        public override void DeleteLag(Address lagAddress, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteLag({0})", lagAddress);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            callbackData = new List<CallbackDataNC>();
            try
            {
                if (cookie.IsTrusted)
                {
                    // Only addresses with the LAG subtype are accepted; any other subtype yields
                    // illegalAddress before any lookup.
                    if (lagAddress.AddressSubtype == AddressSubtypes.LAG)
                    {
                        // The LAG itself is not fetched: its parent, found through ParentAddress,
                        // owns the port and performs the removal.
                        IAggregatableElement aggregatableElement = root.GetElement<IAggregatableElement>(lagAddress.ParentAddress, ref result);
                        if (result.Success)
                        {
                            aggregatableElement.RemovePort(lagAddress, ref result);
                            if (result.Success)
                            {
                                // Commit callbacks (future callbacks should be delayed until transaction is committed).
                                NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
                    }
                }
                else
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteLag finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Moves ports from their cards into a LAG in two stages. Inside the transaction, each port
        /// is resolved and a matching LAG member is created from its card's type, id and name.
        /// After the commit, each port is removed from its card and each new member is attached to
        /// the LAG's children.
        /// </summary>
        public override void AddPortsToLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "AddPortsToLag({0},{1})", lagAddress, portAddresses.ToCommaSeparatedString());
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            callbackData = new List<CallbackDataNC>();
            try
            {
                // The transaction is opened before validation, so every rejection below still
                // passes through CloseDatabaseTransaction in finally.
                CreateDatabaseTransaction(ref result);
                if (result.Success)
                {
                    if (cookie.IsTrusted)
                    {
                        if (lagAddress.AddressSubtype == AddressSubtypes.LAG)
                        {
                            // An empty port list is rejected with invalidPortsParameter before the
                            // LAG is even looked up.
                            if (portAddresses.Count > 0)
                            {
                                IElement element = GetElement(lagAddress, ref result);
                                
                                if (result.Success)
                                {
                                    // The as cast yields null for an element that is not a Lag,
                                    // which is reported as illegalAddress even though the subtype
                                    // check passed.
                                    Lag lag = element as Lag;
                                    if (lag != null)
                                    {
                                        if (result.Success)
                                        {
                                            int type;
                                            string id, name;
                                            List<Port> lagPorts = new List<Port>();
                                            // Keyed by port address; a duplicate address in
                                            // portAddresses makes Dictionary.Add throw
                                            // ArgumentException, which the catch turns into
                                            // unknownException with nothing committed.
                                            Dictionary<Address, IAggregatableElementProvider> cardPorts = new Dictionary<Address, IAggregatableElementProvider>();
                                            foreach (Address address in portAddresses)
                                            {
                                                // The direct cast means an address that resolves to
                                                // something other than a Port throws
                                                // InvalidCastException, which ends up as
                                                // unknownException.
                                                Port port = (Port)GetElement(address, ref result);
                                                if (!result.Success)
                                                {
                                                    // Each break leaves result unsuccessful, which skips
                                                    // the commit block below, so a single bad port stops
                                                    // the whole move.
                                                    break;
                                                }
                                                IAggregatableElementProvider card = port.GetParent<IAggregatableElementProvider>();
                                                // The port's own number is used to ask its card for
                                                // type, id and name; true is passed here, while
                                                // RemovePortsFromLag passes false to the same call.
                                                card.GetPortTypeAndName(port.Number, true, out type, out id, out name, ref result);
                                                if (!result.Success)
                                                {
                                                    break;
                                                }

                                                // The card is remembered only after its lookup
                                                // succeeded, so the post-commit loop removes each
                                                // port from exactly the card that described it.
                                                cardPorts.Add(address, card);
                                                // The new LAG member gets the original port's number
                                                // and DatabaseId along with the card-supplied type,
                                                // id and name.
                                                Port lagPort = lag.AddLagPort(type, id, port.Number, name, port.DatabaseId, ref result);
                                                if (!result.Success)
                                                {
                                                    break;
                                                }

                                                lagPorts.Add(lagPort);
                                            }

                                            if (result.Success)
                                            {
                                                // The commit happens only after every port passed
                                                // the first stage; all in-memory changes below
                                                // follow it.
                                                database.CommitTransactionContext(TransactionId, ref result);

                                                // For ports A on card C1 and B on card C2, cardPorts
                                                // holds A to C1 and B to C2, so this loop calls
                                                // C1.RemoveLagPort(A) and C2.RemoveLagPort(B) before
                                                // any member is attached to the LAG.
                                                foreach (KeyValuePair<Address, IAggregatableElementProvider> pair in cardPorts)
                                                {
                                                    pair.Value.RemoveLagPort(pair.Key, ref result);
                                                    if (!result.Success)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // lagPorts was filled in the order of portAddresses,
                                                // so members are attached to the LAG in the order
                                                // the caller listed the ports.
                                                foreach (Port lagPort in lagPorts)
                                                {
                                                    lag.AddToChildren(lagPort, ref result);
                                                    if (!result.Success)
                                                    {
                                                        // A failure here stops attaching the remaining
                                                        // members; the callbacks are still released
                                                        // afterwards.
                                                        break;
                                                    }
                                                }

                                                // Commit callbacks (future callbacks should be delayed until transaction is committed).
                                                NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
                                    }
                                }
                            }
                            else
                            {
                                // Reached only when the caller passed an empty list of port
                                // addresses.
                                result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidPortsParameter));
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
                        }
                    }
                    else
                    {
                        // Reached only for a cookie that is not trusted, after the transaction has
                        // already been opened.
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                    }
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }
            finally
            {
                CloseDatabaseTransaction();
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "AddPortsToLag finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Reverses AddPortsToLag. Inside the transaction, each LAG member is resolved and a port
        /// with the same number and DatabaseId is created again on its parent card. After the
        /// commit, the members are removed from the LAG and the recreated ports are attached to
        /// their cards' children.
        /// </summary>
        public override void RemovePortsFromLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RemovePortsFromLag({0},{1})", lagAddress, portAddresses.ToCommaSeparatedString());
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            callbackData = new List<CallbackDataNC>();
            try
            {
                CreateDatabaseTransaction(ref result);
                if (result.Success)
                {
                    if (cookie.IsTrusted)
                    {
                        if (lagAddress.AddressSubtype == AddressSubtypes.LAG)
                        {
                            // As in AddPortsToLag, an empty list is rejected with
                            // invalidPortsParameter before the LAG is looked up.
                            if (portAddresses.Count > 0)
                            {
                                IElement element = GetElement(lagAddress, ref result);
                                if (result.Success)
                                {
                                    Lag lag = element as Lag;
                                    if (lag != null)
                                    {
                                        if (result.Success)
                                        {
                                            int type;
                                            string id, name;
                                            // Keyed by the newly created card port, with the card
                                            // that must adopt it after the commit as the value.
                                            Dictionary<Port, IAggregatableElementProvider> cardPorts = new Dictionary<Port, IAggregatableElementProvider>();
                                            foreach (Address address in portAddresses)
                                            {
                                                // The direct cast throws InvalidCastException for a
                                                // non-Port element, which the catch records as
                                                // unknownException.
                                                Port port = (Port)GetElement(address, ref result);
                                                if (!result.Success)
                                                {
                                                    break;
                                                }

                                                IAggregatableElementProvider card = port.GetParent<IAggregatableElementProvider>();
                                                // A member without an IAggregatableElementProvider
                                                // parent has no card to return to, so it is reported
                                                // as illegalAddress and the loop stops.
                                                if (card == null)
                                                {
                                                    result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
                                                    break;
                                                }
                                                // false is passed here where AddPortsToLag passes
                                                // true; the returned type, id and name describe the
                                                // port as it will be recreated on the card.
                                                card.GetPortTypeAndName(port.Number, false, out type, out id, out name, ref result);
                                                if (!result.Success)
                                                {
                                                    break;
                                                }
                                                // The card-side port reuses the member's number and
                                                // DatabaseId, so it matches the port that was moved
                                                // into the LAG.
                                                Port cardPort = card.AddLagPort(type, id, port.Number, name, port.DatabaseId, ref result);
                                                if (!result.Success)
                                                {
                                                    break;
                                                }

                                                cardPorts.Add(cardPort, card);
                                            }

                                            if (result.Success)
                                            {
                                                // The commit comes only after every member was
                                                // prepared; the tree changes below follow it.
                                                database.CommitTransactionContext(TransactionId, ref result);

                                                // Iterates the caller's address list rather than the
                                                // dictionary, so members leave the LAG in the order
                                                // given.
                                                foreach (Address address in portAddresses)
                                                {
                                                    lag.RemoveLagPort(address, ref result);
                                                    if (!result.Success)
                                                    {
                                                        break;
                                                    }
                                                }
                                                foreach (KeyValuePair<Port, IAggregatableElementProvider> pair in cardPorts)
                                                {
                                                    // Each card adopts the port that was created for it
                                                    // above; the first failure stops the remaining
                                                    // attachments.
                                                    pair.Value.AddToChildren(pair.Key, ref result);
                                                    if (!result.Success)
                                                    {
                                                        break;
                                                    }
                                                }

                                                // Commit callbacks (future callbacks should be delayed until transaction is committed).
                                                NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
                                    }
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidPortsParameter));
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                    }
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }
            finally
            {
                CloseDatabaseTransaction();
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RemovePortsFromLag finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Creates a card in a node slot: it writes a wizard-step record of the request, then,
        /// inside a transaction and for admin cookies only, has the node create the card, commits,
        /// attaches it, handles its license, releases callbacks and logs an audit event. Null is
        /// returned when the card is not created.
        /// </summary>
        public override Address CreateCard(Address nodeAddress, string slotName, string cardType, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateCard({0},{1},{2})", nodeAddress, slotName, cardType);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            Card newCard = null;
            Address newCardAddress = null;

            try
            {
                // Locking Log2File.Locker serializes this file write with other writers that take
                // the same lock, such as DeleteCard.
                lock (Log2File.Locker)
                {
                    try
                    {
                        // The DTO captures the three call arguments; it is serialized to XML with
                        // NetDataContractSerializer and written with a timestamp under
                        // XtranTracingPath and WizardStepsDirectory with the .wdxml extension.
                        var wdObj = new CreateCardDto(){NodeAddress = nodeAddress, SlotName = slotName, CardType = cardType};
                        string wdXml = Serialization.GetXMLSerializedValue(wdObj, new NetDataContractSerializer());
                        Log2File.Write2FileWithTimestamp("CreateCard", wdXml, XtranTracingPath, WizardStepsDirectory, ".wdxml");
                    }
                    catch (Exception ioe)
                    {
                        // A failed record write is only logged at Information level; it never adds
                        // an error to result and never stops the card creation.
                        Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateCard exception writing wdxml file : {0}", ioe.ToString());
                    }
                }

                // The record above is written before both the transaction and the rights check, so
                // it is written even for calls that are later refused.
                CreateDatabaseTransaction(ref result);
                if (result.Success)
                {
                    // Card creation requires IsAdmin, while DeleteCard checks IsTrusted.
                    if (cookie.IsAdmin)
                    {
                        INode spectraNode = GetNode(nodeAddress, ref result);

                        if (result.Success)
                        {
                            // The node builds the card for slotName and cardType within the open
                            // transaction; the card is not yet among the node's children.
                            newCard = spectraNode.CreateCard(slotName, cardType, ref result);

                            if (result.Success)
                            {
                                // Committing first means the card is only attached in memory once
                                // its database records have been accepted.
                                database.CommitTransactionContext(TransactionId, ref result);
                                if (result.Success)
                                {
                                    spectraNode.AddToChildren(newCard, ref result);
                                    if (result.Success)
                                    {
                                        // The license is consumed only after the card is attached
                                        // to the node.
                                        newCard.ConsumeCardLicense(ref result);
                                        // Example: when ConsumeCardLicense succeeds and the node's
                                        // SNMP element reports LineState Unknown,
                                        // CheckAndUseCardLicense runs as well; for any other line
                                        // state it is skipped.
                                        if (result.Success && spectraNode.GetSNMPElement().GetLineState() == LineState.Values.Unknown)
                                        {
                                            newCard.CheckAndUseCardLicense(ref result);
                                        }

                                        // The address is taken whatever the license steps
                                        // reported, so a caller can receive an address together
                                        // with a license error in result.
                                        newCardAddress = newCard.GetElementAddress();
                                        // Commit callbacks (future callbacks should be delayed until transaction is committed).
                                        NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                                        // The audit event records the cookie, the new card's
                                        // address and the requested card type.
                                        LogHelper.AddLogEvent(cookie, LogEventCode.EMCreateCard, newCardAddress, cardType);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                    }
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }
            finally
            {
                CloseDatabaseTransaction();
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateCard finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            return newCardAddress;
        }

        /// <summary>
        /// Deletes a card without opening a database transaction: for a trusted cookie it records
        /// the request, has the parent node delete the card, removes it from the node's children,
        /// releases its license, disposes it, releases callbacks and writes an audit event.
        /// </summary>
        public override void DeleteCard(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteCard({0})", address.ToString());
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                if (cookie.IsTrusted)
                {
                    // Unlike CreateCard, the wizard-step record is written only after the rights
                    // check passed.
                    lock (Log2File.Locker)
                    {
                        try
                        {
                            // Only the address is serialized, with the same serializer and target
                            // folder as CreateCard's record.
                            string wdXml = Serialization.GetXMLSerializedValue(address, new NetDataContractSerializer());
                            Log2File.Write2FileWithTimestamp("DeleteCard", wdXml, XtranTracingPath, WizardStepsDirectory, ".wdxml");
                        }
                        catch (Exception ioe)
                        {
                            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteCard exception writing wdxml file : {0}", ioe.ToString());
                        }
                    }

                    Card card = root.GetElement<Card>(address, ref result);
                    // If the lookup succeeds but yields null, or the parent below is not an INode,
                    // the method returns with result unchanged and nothing deleted.
                    if (result.Success && card != null)
                    {
                        INode spectraNode = card.Parent as INode;
                        if (result.Success && spectraNode != null)
                        {
                            // The node deletes the card from its own data first; the in-memory
                            // child is only removed if this succeeded.
                            spectraNode.DeleteCard(address, ref result);
                            if (result.Success)
                            {
                                spectraNode.RemoveFromChildren(card, ref result);
                                if (result.Success)
                                {
                                    // The license is released only after the card has left the
                                    // node's children.
                                    card.ReleaseCardLicense(ref result);
                                    card.Dispose();
                                    // Commit callbacks (future callbacks should be delayed until transaction is committed).
                                    NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                                    // Passing result lets the audit event carry the outcome,
                                    // including any error from releasing the license.
                                    LogHelper.AddLogEvent(cookie, LogEventCode.EMDeleteCard, address, card.Type, result);
                                }
                            }
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteCard finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns one NetworkElementData, built with the argument true, for each address that
        /// resolves to an INetworkElement; the log line records only how many addresses were asked
        /// for.
        /// </summary>
        public override List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetChildren({0})", addresses.Count);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();
            List<NetworkElementData> childrenData = new List<NetworkElementData>();
            try
            {
                // The same result object is shared by every lookup, so an error recorded for one
                // address is still present when later addresses are checked.
                foreach (Address address in addresses)
                {
                    INetworkElement networkElement = root.GetElement<INetworkElement>(address, ref result);
                    if (result.Success)
                    {
                        // Data is added only while result reports success, so the returned list
                        // can be shorter than the address list, and an exception returns whatever
                        // was collected before it.
                        childrenData.Add(networkElement.GetNetworkElementData(true));
                    }
                }
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exc.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetChildren finished : result = {0} (time in method: {1})", result, stopwatch.ElapsedMilliseconds);
            return childrenData;
        }
#endregion
    }
}
