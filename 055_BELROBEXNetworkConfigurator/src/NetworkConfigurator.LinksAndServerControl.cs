/*
 * Creates and deletes links between front ports, returns single elements and links, and answers
 * server-control calls (stop, trace, ping, switching an element manager's endpoint, checking WCF
 * connections) for the network configurator. CreateLink and DeleteLink take the instance lock and
 * open a database transaction. They call DoCreateLink or DoDeleteLink, which first run the
 * matching Can… check and then update the HasConfiguredLink port property through each node's
 * element manager and write to the database. Only after all of that succeeds are the ports' MyLink
 * and the shared linkList changed. The transaction is closed and notifications ended in a finally
 * block, and audit log events are written after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Common.Model;
using BELROBEX.Common.AppSettings;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator
{
  public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, Interface.INetworkConfigurator
  {
    /// <summary>
    /// Checks a proposed link and, if every check passes, builds it without registering it
    /// anywhere. Errors are gathered into result in stages, and each stage runs only if all earlier
    /// ones passed. On failure it returns null.
    /// </summary>
    public Interface.ILink CanCreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result)
    {
      result = MethodResult.OK;
      MethodResult methodResult = new MethodResult();
      IFrontPort fromPort = RootNetworkElement.GetElement<IFrontPort>(linkAddress.FirstEndPoint, ref methodResult);
      if (!methodResult.Success)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.linkEndpointDoesntExist, linkAddress.FirstEndPoint));
        // The shared MethodResult is reset here so that the second lookup's Success reflects only
        // the second endpoint and not an error left over from the first.
        methodResult = new MethodResult();
      }
      IFrontPort toPort = RootNetworkElement.GetElement<IFrontPort>(linkAddress.SecondEndPoint, ref methodResult);
      if (!methodResult.Success)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.linkEndpointDoesntExist, linkAddress.SecondEndPoint));
      }

      // Check that the MSE in which this FrontPort exists is owned by the user
      if (result.Success)
      {
        // Both ports are dereferenced here, so these checks run only when both lookups succeeded.
        // Errors from both ports are collected rather than stopping at the first.
        CheckUserRights(cookie, fromPort, ref result);
        CheckUserRights(cookie, toPort, ref result);
      }

      // Check that there is no link already existing between these ports
      if (result.Success)
      {
        if (fromPort.MyLink != null)
          result.AddErrorCode(new NCMethodResult(NCErrorCode.alreadyLinkOnPort, linkAddress.FirstEndPoint));
        if (toPort.MyLink != null)
          result.AddErrorCode(new NCMethodResult(NCErrorCode.alreadyLinkOnPort, linkAddress.SecondEndPoint));
      }

      if (result.Success)
      {
        // Builds a flat list of the node addresses of every WAN link, so the number of times a
        // node appears is its current WAN link count.
        List<Address> addresses = WanLinks.SelectMany(link => link.Nodes).Select(n => n.Address).ToList();
        Address node1 = linkAddress.FirstEndPoint.NodeAddress;
        // For example, if MaxWanLinksPerNode is 4 and node1 already occurs 4 times, then 4 >= 4
        // records maxLinksOnNodeExceeded, so a node can never exceed the configured maximum. Each
        // endpoint node is checked separately.
        if (addresses.Count(n => n.Equals(node1)) >= AppSettings.GetSetting<int>("MaxWanLinksPerNode"))
          result.AddErrorCode(new NCMethodResult(NCErrorCode.maxLinksOnNodeExceeded, AppSettings.GetSetting<int>("MaxWanLinksPerNode"), node1));
        Address node2 = linkAddress.SecondEndPoint.NodeAddress;
        if (addresses.Count(n => n.Equals(node2)) >= AppSettings.GetSetting<int>("MaxWanLinksPerNode"))
          result.AddErrorCode(new NCMethodResult(NCErrorCode.maxLinksOnNodeExceeded, AppSettings.GetSetting<int>("MaxWanLinksPerNode"), node2));
      }
      // Create and return the link
      if (result.Success)
        return LinkFactory.ConstructNewLink(-1, fromPort, toPort, linkType, ref result);
      else
        return null;
    }

    /// <summary>
    /// Runs CanCreateLink and then commits the new link, all under the instance lock. The lock can
    /// be re-entered because CreateLink already holds it. The constructed link is returned whenever
    /// one was built, even if a later step put errors into result, so callers must check result as
    /// well as null.
    /// </summary>
    public Interface.ILink DoCreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result)
    {
      lock(this)
      {
        // These start as OK so that, when a step is skipped, the merge below finds no errors from
        // it.
        MethodResult fromMethodResult = MethodResult.OK;
        MethodResult toMethodResult = MethodResult.OK;

        Interface.ILink newLink = CanCreateLink(linkAddress, linkType, cookie, out result);
        if (newLink != null)
        {
          if (result.Success && !string.IsNullOrEmpty(linkAddress.Name))
            newLink.LinkName = linkAddress.Name;

          if (result.Success)
          {
            GenericPropertyData<bool> newPropertyData = new GenericPropertyData<bool>();
            newPropertyData.PropertyName = typeof(HasConfiguredLink).Name; //"HasConfiguredLink"
            newPropertyData.Value = true;
            // Marks the from-port as having a configured link on its node's element manager, using
            // a cookie made for that manager.
            newLink.FromNode.ElementManager.SetPropertyValue(newLink.FromPort.Address, newPropertyData, SetTo.SuppliedValue, GetCookieForElementManager(cookie, newLink.FromNode.ElementManager), out fromMethodResult);
          }
          // The to-port is marked only if the from-port update succeeded, so a failure on the
          // first node stops before the second node is touched.
          if (result.Success && fromMethodResult.Success)
          {
            GenericPropertyData<bool> newPropertyData = new GenericPropertyData<bool>();
            newPropertyData.PropertyName = typeof(HasConfiguredLink).Name; //"HasConfiguredLink"
            newPropertyData.Value = true;
            newLink.ToNode.ElementManager.SetPropertyValue(newLink.ToPort.Address, newPropertyData, SetTo.SuppliedValue, GetCookieForElementManager(cookie, newLink.ToNode.ElementManager), out toMethodResult);
          }
          
          if (!fromMethodResult.Success || !toMethodResult.Success)
          {
            result.AddErrorCodes(fromMethodResult);
            result.AddErrorCodes(toMethodResult);
          }

          if (result.Success) //Serilize Link
          {
            // Writes the link to the database using lastTransactionId. This happens before any
            // in-memory registration, so a failed write leaves the ports and linkList as they
            // were.
            newLink.Serialize(Database, lastTransactionId, ref result, new object[]{});
          }
          
          if (result.Success)
          {
            // Attaching the link to both ports is what makes CanCreateLink report
            // alreadyLinkOnPort for later requests on these ports.
            newLink.FromPort.MyLink = newLink;
            newLink.ToPort.MyLink = newLink;
            AddLinkInternal(newLink);
          }
        }
        return newLink;
      }
    }

    /// <summary>
    /// Interface function for creating of a Link.
    /// </summary>
    /// <param name="linkAddress">Address of the Link to create</param>
    /// <param name="linkType">Type of the Link to create</param>
    /// <param name="result">OK if the Link was created successfully</param>
    public override Links.LinkData CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result)
    {
      // Public entry point: logs the call, times it, and wraps the creation in a database
      // transaction.
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CreateLink({0})", linkAddress);
      Stopwatch timer = Stopwatch.StartNew();
      MethodResult closeDbMethodResult = MethodResult.OK;
      int dbTransactionId = -1;
      // This flag becomes true only after a successful create. It tells CloseDatabaseTransaction
      // and EndNotifications in the finally block whether changes should be announced.
      bool beginNotifications = false;

      result = MethodResult.OK;
      Interface.ILink newLink = null;
      IConnection backbone = null;
      lock(this)
      {
        try
        {
          dbTransactionId = CreateDatabaseTransaction(ref result);
          if (result.Success)
          {
            newLink = DoCreateLink(linkAddress, linkType, cookie, out result);
          }
          
          if (result.Success && newLink != null)
          {
            beginNotifications = true;
            // Records the request as XML in the wizard-steps trace directory, only for creations
            // that succeeded.
            Log2File.Write2FileWithTimestamp("CreateLink", Serialization.GetXMLSerializedValue(linkAddress, new System.Runtime.Serialization.NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");

            if (result.Success && newLink.CreateConnectionOnCreate)
            {
              // Links flagged CreateConnectionOnCreate build their backbone connection at once.
              // That step reports into closeDbMethodResult, so a failure can be turned into its
              // own error code instead of a raw failure.
              backbone = newLink.AutoCreateConnection(ref closeDbMethodResult);
              if (!closeDbMethodResult.Success)
              {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CreateLink ({0}) succeeded but failed to create Connection automatically", linkAddress);
                result.AddErrorCode(new NCMethodResult(NCErrorCode.autoConnectionCreationFailedAtLinkCreation, newLink.ToString()));
                //Do not delete the link; Keep the UI as it is
              }
              else if (backbone != null)
              {
                // A connection that was created is written to the database within this transaction
                // and added to the configurator's elements.
                backbone.Serialize(database, dbTransactionId, ref result);
                AddElement(backbone, ref result);
              }
            }
          }
        } 
        catch (Exception ex)
        {
          // Any exception is turned into an unknownException error, so the finally block still
          // closes the transaction.
          result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ex.ToString()));
        }
        finally
        {
          CloseDatabaseTransaction(dbTransactionId, beginNotifications, ref result);
          EndNotifications(beginNotifications);
        }
      }
      
      timer.Stop();
      // Audit events are written outside the lock and only on full success. A tunnel event follows
      // only when an automatic connection was created.
      if (result.Success && newLink != null)
      {
        string linkTypeReadable = GetReadableElementName(newLink.LinkType);
        LogHelper.AddLogEvent(cookie, LogEventCode.NCCreateLink, linkAddress, linkTypeReadable);
        if (backbone != null)
        {
          LogHelper.AddLogEvent(cookie, LogEventCode.NCCreateTunnel, backbone.Address);
        }
      }
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CreateLink({0}): result = {1} (time in method: {2})", linkAddress, result, timer.ElapsedMilliseconds);
      // Data is returned for any constructed link, so callers must check result to tell whether
      // the link was actually created.
      if (newLink != null)
        return newLink.ToLinkData();
      else
        return null;
    }

    /// <summary>
    /// Check whether a Link can be deleted. 
    /// </summary>
    /// <param name="linkAddress">Address of the Link to delete</param>
    /// <param name="result">An error code indicating the result of the operation</param>
    public 
    Interface.ILink CanDeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
    {
      // The link is returned even when a check fails, but it is null if no link has the address.
      // Callers must rely on result before using it.
      result = MethodResult.OK;
      Interface.ILink link = FindLink(linkAddress);
      if (link == null)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownLink, linkAddress));
      }
      else
      {
        bool isWanLink = link is Interface.IWanLink;
        Interface.IWanLink test = link as WanLink;
        // Check that the MSE that this link belongs to is owned by the user
        if (result.Success)
        {
          // Both endpoint ports are checked, so rights on either side can block the delete.
          CheckUserRights(cookie, link.FromPort, ref result);
          CheckUserRights(cookie, link.ToPort, ref result);
        }
        
        // A WAN link is blocked while it still carries LSPs. Any other link is blocked while a
        // service contains its automatic connection.
        if (isWanLink)
        {
          if (test != null && test.LSPs.Count != 0)
          {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.linkStillInUse));
          }
        }
        else
        {
          // Not allowed to delete a Link used by services.
          if (link.AutoConnection != null && ServiceList.Where(s => s.ContainsConnection(link.AutoConnection.Address)).Any())
            result.AddErrorCode(new NCMethodResult(NCErrorCode.linkStillInUse));
        }
      }
      return link;
    }

    /// <summary>
    /// Runs CanDeleteLink and then clears the port properties and database records under the
    /// re-entrant instance lock. The link leaves memory only if every step succeeded.
    /// </summary>
    public Interface.ILink DoDeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
    {
      lock(this)
      {
        MethodResult localResult = MethodResult.OK;
        Interface.ILink deletedLink = CanDeleteLink(linkAddress, cookie, out result);

        if (result.Success)
        {
          GenericPropertyData<bool> newPropertyData = new GenericPropertyData<bool>();
          newPropertyData.PropertyName = "HasConfiguredLink"; 
          // SetTo.NoValue clears HasConfiguredLink on the from-port, undoing what DoCreateLink
          // set.
          deletedLink.FromPort.Node.ElementManager.SetPropertyValue(deletedLink.FromPort.Address, newPropertyData, SetTo.NoValue, GetCookieForElementManager(cookie, deletedLink.FromPort.Node.ElementManager), out localResult);
        }

        // The to-port is cleared only if clearing the from-port succeeded.
        if (result.Success && localResult.Success)
        {
          GenericPropertyData<bool> newPropertyData = new GenericPropertyData<bool>();
          newPropertyData.PropertyName = "HasConfiguredLink";
          deletedLink.ToPort.Node.ElementManager.SetPropertyValue(deletedLink.ToPort.Address, newPropertyData, SetTo.NoValue, GetCookieForElementManager(cookie, deletedLink.ToPort.Node.ElementManager), out localResult);
        }
        
        if (result.Success)
        {
          // The automatic connection is removed from the database before it is removed from
          // memory. If unserializing it fails, the error is recorded and the link itself is then
          // not unserialized.
          if (deletedLink.AutoConnection != null)
          {
            deletedLink.AutoConnection.Unserialize(Database, lastTransactionId, ref result);
            if (!result.Success)
            {
              result.AddErrorCode(new NCMethodResult(NCErrorCode.autoConnectionDeletionFailed, deletedLink.ToString()));
            }
            else
            {
              // The automatic connection is taken out of the configurator and off both ports only
              // after its database removal succeeded.
              RemoveConnection(deletedLink.AutoConnection, true);
              deletedLink.FromPort.RemoveConnection(deletedLink.AutoConnection);
              deletedLink.ToPort.RemoveConnection(deletedLink.AutoConnection);
            }
          }
          if (result.Success)
            deletedLink.Unserialize(Database, lastTransactionId, ref result);
        }

        if (result.Success)
        {
          // Detaching the ports and removing the link from linkList last keeps memory in step with
          // the database. After this, both ports can accept a new link.
          deletedLink.FromPort.MyLink = null;
          deletedLink.ToPort.MyLink = null;
          linkList.Remove(deletedLink);
        }
        return deletedLink;
      }
    }

    /// <summary>
    /// Adds a link to the shared list with no checks. Callers are expected to have set up port
    /// ownership and persistence already.
    /// </summary>
    public void AddLinkInternal(Interface.ILink link)
    {
      linkList.Add(link);
    }

    /// <summary>
    /// Public entry point for deleting a link. It mirrors CreateLink: a transaction, then the
    /// delete, with notifications enabled only on success. No data is returned.
    /// </summary>
    public override void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteLink({0})", linkAddress);
      Stopwatch timer = Stopwatch.StartNew();
      int dbTransactionId = -1;
      bool beginNotifications = false;

      result = MethodResult.OK;      

      Interface.ILink deletedLink = null;
      lock(this)
      {
        try
        {
          // As in CreateLink, the database transaction is opened before the delete runs, and it
          // is then closed in the finally block.
          dbTransactionId = CreateDatabaseTransaction(ref result);
          if (result.Success)
          {
            deletedLink = DoDeleteLink(linkAddress, cookie, out result);
          }

          if (result.Success)
          {
            beginNotifications = true;
            Log2File.Write2FileWithTimestamp("DeleteLink", Serialization.GetXMLSerializedValue(linkAddress, new System.Runtime.Serialization.NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
          }    
        } 
        catch (Exception ex)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ex.ToString()));
        }
        finally
        {
          // Runs on success, on failure and on exceptions, so a transaction that was opened is
          // always passed back to CloseDatabaseTransaction.
          CloseDatabaseTransaction(dbTransactionId, beginNotifications, ref result);
          EndNotifications(beginNotifications);
        }
      }
      
      timer.Stop();
      // The audit event is written only when the delete succeeded and a link was found.
      if (result.Success && deletedLink != null)
      {
        string linkTypeReadable = GetReadableElementName(deletedLink.LinkType);
        LogHelper.AddLogEvent(cookie, LogEventCode.NCDeleteLink, linkAddress, linkTypeReadable);
      }
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteLink({0}): result = {1} (time in method: {2})", linkAddress, result, timer.ElapsedMilliseconds);
    }

    /// <summary>
    /// Looks up any element under the root by address under the lock. A failed lookup leaves the
    /// result null and the error in result.
    /// </summary>
    public override NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetNetworkElement({0})", elementAddress);
      Stopwatch timer = Stopwatch.StartNew();

      result = MethodResult.OK;
      NetworkElementData networkElementData = null;
      lock(this)
      {
        try
        {
          INetworkElement element = RootNetworkElement.GetElement<INetworkElement>(elementAddress, ref result);
          if (result.Success)
          {
            networkElementData = element.GetNetworkElementData(true);
          }
        } 
        catch (Exception ex)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ex.ToString()));
        }
      }
      timer.Stop();
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetNetworkElement(): result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds);
      return networkElementData;
    }
    /// <summary>
    /// Returns only the address, name and type of a link. An address that is not a LinkAddress, or
    /// that matches no link, gives null and unknownLink.
    /// </summary>
    public override Links.LinkData GetLink(Address linkAddress, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetLink({0})", linkAddress);
      Stopwatch timer = Stopwatch.StartNew();

      result = MethodResult.OK;
      Links.LinkData linkData = null;
      lock(this)
      {
        try
        {
          // The interface takes a plain Address, so a different Address subtype skips the lookup
          // entirely.
          LinkAddress lkAddress = linkAddress as LinkAddress;
          if (lkAddress != null)
          {
          Interface.ILink link = FindLink(lkAddress);
          if (link != null)
          {
            linkData = new Links.LinkData();
            linkData.LinkAddress = link.LinkAddress;
            linkData.LinkName = link.LinkName;
            linkData.LinkType = link.LinkType;
          }
          }
        } 
        catch (Exception ex)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ex.ToString()));
        }
      }
      // This is checked outside the try, so an exception during the lookup reports unknownLink in
      // addition to unknownException.
      if (linkData == null)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownLink, linkAddress));
      }
      timer.Stop();
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetLink(): result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds);
      return linkData;
    }

    /// <summary>
    /// Disposes the configurator and always reports OK. Exceptions thrown by Dispose are not caught
    /// here.
    /// </summary>
    public override void Stop(out MethodResult result)
    {
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Disposing");
      result = MethodResult.OK;
      Dispose();
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Disposed");
    }

    public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
    {
      result = MethodResult.OK;
      
      result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, "This method has not been implemented yet."));
    }

    public override string GetComponentSetting(string settingKey, out MethodResult result)
    {
      result = MethodResult.OK;
      
      result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, "This method has not been implemented yet."));
      return string.Empty;
    }

    /// <summary>
    /// Passes the request to the trace listener under the instance lock, so the trace sees a
    /// consistent state. The whole formatted trace is also written to the log.
    /// </summary>
    public override string Trace(string tracer, string parameters)
    {
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: Trace({0}, {1})", tracer, parameters);
      Stopwatch timer = Stopwatch.StartNew();

      string formattedTrace = "";
      lock(this)
      {
        formattedTrace = traceListener.Trace(this, tracer, parameters);
      }
      timer.Stop();
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: Trace(): result = {0} (time in method: {1})", formattedTrace, timer.ElapsedMilliseconds);
      return formattedTrace;
    }
    /// <summary>
    /// Health check used by clients. The not-started state is reported before any database
    /// restoration failure, and a callback is attempted only when both checks pass.
    /// </summary>
    public override void Ping(Guid guid, out MethodResult result)
    {
      result = MethodResult.OK;
      try
      {
        if (!started)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorNotFullyStarted));
        }
        else if (databaseRestorationResult.Any(res => res.Success == false))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "NetworkConfigurator startup failed: {0}!", result);
        }
        else
        {
          IWCFNetworkConfiguratorCallback callbackChannel = OperationContextWrapper.GetCurrentCallbackChannel<IWCFNetworkConfiguratorCallback>();
          if (callbackChannel != null)
          {
            try
            {
              callbackChannel.PingCallback();
              // The caller is registered for notifications under its guid only after its callback
              // answered. A failed callback leaves it unregistered and returns callbackFailed.
              NotificationHandler<IWCFNetworkConfiguratorCallback>.AddStaticClient(callbackChannel, guid);
            }
            catch (Exception ex)
            {
              Logging.Write(KnownTracer.WCF, TracingLevel.Error, "PingCallback failed {0}", ex.ToString());
              result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
            }
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ex.ToString()));
      }
    }
    /// <summary>
    /// Moves an element manager client to a new IP address and port. If componentId does not
    /// resolve to a WCFElementManagerClient, nothing changes and result stays OK.
    /// </summary>
    public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
    {
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SwitchServer({0}, {1}, {2})", componentId, ipAddress, port);
      Stopwatch watch = Stopwatch.StartNew();

      result = MethodResult.OK;
      lock(this)
      {
        WCFElementManagerClient client = GetElementManager(componentId) as WCFElementManagerClient;
        if (client != null)
        {
          client.ChangeEndpointAddress(ipAddress, port, ref result);
        }
      }
      watch.Stop();
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SwitchServer(): result = {0} (time in method: {1} ms)", result, watch.ElapsedMilliseconds);
    }
    /// <summary>
    /// Pings the fixed servers first and then every element manager and network monitor. Each has
    /// its own name, for example "EM 3", and errors from all of them are collected into one result.
    /// </summary>
    public override void CheckWCFConnections(out MethodResult result)
    {
      result = new MethodResult();
      PingServer(logServer, "LogServer", ref result);
      PingServer(alarmServer, "AlarmServer", ref result);
      PingServer(userManagementClient, "UserManager", ref result);
      PingServer(inventoryManager, "IM", ref result);

      foreach(int componentID in elementManagersById.Keys)
      {
        PingServer(elementManagersById[componentID], "EM " + componentID, ref result);
      }

      foreach(int componentID in networkMonitorsById.Keys)
      {
        PingServer(networkMonitorsById[componentID], "NM " + componentID, ref result);
      }
    }
    /// <summary>
    /// Pings one server. If the first ping fails, it logs the failure, tries once more, and raises
    /// the WCF communication alarm in either case. Errors are added to result only when the retry
    /// also fails.
    /// </summary>
    private void PingServer(IWCFPingable server, string serverName, ref MethodResult result)
    {
      MethodResult methodResult = new MethodResult();
      server.Ping(guid, out methodResult);
      methodResult.IgnoreErrorCode(ErrorCode.ErrorDomain.Wcf, (int)WCFErrorCode.callbackFailed); // Since we also get a Communication exception from Callback routine
      if (!methodResult.Success)
      {
        // The log message depends on whether callbackFailed is among the remaining error codes.
        // That decides whether the callback direction or the outgoing direction is logged.
        if (methodResult.Contains(ErrorCode.ErrorDomain.Wcf, (int)WCFErrorCode.callbackFailed))
        {
          Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Callback {0} => NC failed", serverName);
        }
        else
        {
          Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Communication NC => {0} failed", serverName);
        }
        // Test again and restore communication if successful
        methodResult.Clear();
        server.Ping(guid, out methodResult);
        if (methodResult.Success)
        {
          Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Restored communication NC => {0}", serverName);
        }
        else
        {
          result.AddErrorCode(methodResult.ErrorCodes);
        }
        // The alarm is raised after any failed first ping, even when the retry restored
        // communication.
        wcfCommunicationAlarmState.Raise();
      }
      else
      {
        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Communication NC => {0} OK", serverName);
      }
    }
    
    /// <summary>
    /// Offers a connection to each link that creates connections on creation, in list order. The
    /// first link that accepts it claims it, the connection is marked as auto-created, and the loop
    /// stops, so at most one link registers it.
    /// </summary>
    private void RegisterAutoConnectionForLink(IConnection conn)
    {
      foreach (Interface.ILink link in linkList)
      {
        if (link.CreateConnectionOnCreate && link.RegisterAutoCreatedConnection(conn))
        {
          conn.IsAutoCreated = true;
          break;
        }
      }
    }
  }
}
