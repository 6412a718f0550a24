/*
 * Implements the node-level service operations of the element manager: adding and removing
 * property table rows, creating and deleting nodes, listing them, and clearing, rebooting and
 * connecting them. Most public operations share one shape: log the call, start a stopwatch, build
 * a fresh MethodResult, run each step only while result.Success holds, turn any thrown exception
 * into an unknownException error code, and log the result with the elapsed milliseconds. The
 * operations share the element tree under root, the database and its TransactionId, the license
 * manager and the thread manager. Several also write their input as a timestamped wdxml trace
 * file, and a failure to write it is logged or swallowed without failing the operation.
 */
using System.Linq;
namespace BELROBEX.ElementManager
{
  using System;
  using System.IO;
  using System.Collections.Generic;
  using System.Diagnostics;

  using ICSharpCode.SharpZipLib.Zip;


  using BELROBEX.Common;
  using BELROBEX.Common.Model;
  using BELROBEX.Common.Property;
  using BELROBEX.Common.Util;
  using BELROBEX.ConfigurationDatabaseAccess;
  using BELROBEX.IWCF;

  using System.Runtime.Serialization;
  //---------------------------------------------
#pragma warning disable 612, 618
  using Devart.Data.Linq;
#pragma warning restore 612, 618
  using System.Collections.Concurrent;

  //---------------------------------------------
  public partial class ElementManager : WCFElementManagerServer, IDisposable
  {
    //--------------- WCF methods -----------------------------------------------
    public override void CreatePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreatePropertyTableRow({0},{1})", address, tableName);
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();
      try
      {
        // An untrusted cookie skips all work and yields only insufficientRights; no element is
        // looked up.
        if (cookie.IsTrusted)
        {
          // GetElement and GetPropertyTable report a missing element or table through result, so
          // each later step is guarded by result.Success rather than by a null check.
          IElement insElement = GetElement(address, ref result);
          if (result.Success)
          {

            PropertyTable tapsTable = insElement.GetPropertyTable(tableName, ref result);
            if (result.Success)
            {
              // The row always goes into the configured rows first; only when that succeeds and
              // the caller asked for Selection.Measured is it also created on the device through
              // SNMP, so a configured-only request never reaches the agent.
              tapsTable.AddToRows(rowIndex, Selection.Configured, ref result);

              if (result.Success && select == Selection.Measured)
              {
                tapsTable.InternalCreateRowInSNMP(rowIndex, ref result);
              }
        }
      }
        }
        else
        {
          result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreatePropertyTableRow finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
    }
    public override void DeletePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeletePropertyTableRow({0},{1})", address, tableName);
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();
      try
      {
        if (cookie.IsTrusted)
        {
          IElement insElement = GetElement(address, ref result);
          if (result.Success)
          {
            PropertyTable propertyTable = insElement.GetPropertyTable(tableName, ref result);
            if (result.Success)
            {
              // For Selection.Measured the row is first put into the configured rows and then
              // deleted on the device by SNMP; if either step fails, the database and in-memory
              // removals below are skipped and the row stays where it was.
              if (select == Selection.Measured)
              {
                propertyTable.AddToRows(rowIndex, Selection.Configured, ref result);
                if (result.Success)
                {
                  propertyTable.InternalDeleteRowInSNMP(rowIndex, ref result);
                }
              }
              if (result.Success)
              {
                // The row is removed from the database before it leaves the in-memory configured
                // rows, so a failed database removal leaves both copies in place. Unserialize gets
                // -1 as its third argument here, where CreateNode passes TransactionId to
                // Serialize.
                propertyTable.Unserialize(rowIndex, database, -1, ref result);
                if (result.Success)
                {
                  propertyTable.RemoveFromRows(rowIndex, Selection.Configured, ref result);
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
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeletePropertyTableRow finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
    }
    public override int CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateNode({0},{1},{2},{3},{4})", parentAddress, type, name, ipAddress, number);
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();

      // id stays 0 unless the node is created, committed and added to its parent; once that
      // happens it is set even if the license step afterwards reports an error.
      int id = 0;
      IElement newNode = null;
      try
      {
        // The request is traced as a wdxml file under Log2File.Locker before any validation or
        // rights check, so rejected requests are traced too; a failure while serializing or
        // writing is only logged.
        lock (Log2File.Locker)
        {
          CreateNodeDto createNodeDto = new CreateNodeDto()
          {
            ParentAddress = parentAddress,
            Type = type,
            Name = name,
            IpAddress = ipAddress,
            Number = number
          };
          try
          {
            string wizardString = Serialization.GetXMLSerializedValue(createNodeDto, new System.Runtime.Serialization.NetDataContractSerializer());
            Log2File.Write2FileWithTimestamp("CreateNode", wizardString, XtranTracingPath, WizardStepsDirectory, ".wdxml");
          }
          catch (Exception ex)
          {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateNode exception writing wdxml file : {0}", ex.ToString());

          }
        }
        // The transaction is opened before the rights check; the finally block closes it on every
        // path, including rejected input and exceptions.
        CreateDatabaseTransaction(ref result);
        if (result.Success)
        {
          if (cookie.IsTrusted)
          {
            NodeNumber nodeNumber = new NodeNumber();
            // Accepted numbers are 9001, -1, or any value inside the NodeNumber range with both
            // ends included: a number equal to GetMaximum() passes, GetMaximum() + 1 gives
            // invalidNodeNumber.
            if (number == 9001 || number == -1 || (number >= nodeNumber.GetMinimum() && number <= nodeNumber.GetMaximum()))
            {
              // get the parent element
              INetworkElement networkParentElement = root.GetElement<INetworkElement>(parentAddress, ref result);
              // A failed parent lookup leaves result failed, and nothing is created or written.
              if (result.Success)
              {
                // The limit is checked on the trimmed name, so leading or trailing spaces don't
                // count against NodeName.MaximumLength, while the untrimmed name is the one put
                // into the address.
                if (name.Trim().Length <= NodeName.MaximumLength)
                {
                  NetworkElementData networkElementData = new NetworkElementData(Address.CreateAddress(parentAddress: null,
                                                                                                       name: name,
                                                                                                       // A node's id is the number it is given, unique among the nodes (the equipment view
                                                                                                       // checks it so); its number is its element manager's id (the northbound finds the
                                                                                                       // node's manager so).
                                                                                                       id: number,
                                                                                                       type: AddressType.NodeAddress,
                                                                                                       number: Id),
                                                                                                       type: type);

                  // The node is built with this manager and its parent, but the parent's child
                  // list is only changed once the database commit has succeeded.
                  newNode = Element.CreateElement(this, networkElementData, networkParentElement, ref result);
                  if (result.Success)
                  {
                    // Order matters: the node row is written, its children are created and the
                    // transaction is committed before the node joins networkParentElement's
                    // children, so a failed write or commit never leaves the new node in the
                    // in-memory tree.
                    newNode.Serialize(database, TransactionId, ref result);
                    if (result.Success)
                    {
                      newNode.CreateChildren(ref result);
                      if (result.Success)
                      {
                        database.CommitTransactionContext(TransactionId, ref result);
                        if (result.Success)
                        {
                          networkParentElement.AddToChildren(newNode, ref result);
                          if (result.Success)
                          {
                            // An empty or whitespace ipAddress leaves the node's IP address unset.
                            if (!string.IsNullOrWhiteSpace(ipAddress))
                            {
                              ((newNode as INode)).SetIpAddress(ipAddress);
                            }

                            // ConsumeLicense writes result through out, replacing everything
                            // accumulated so far, so the returned result is the license step's;
                            // the node stays created and committed whatever it reports.
                            LicenseManager.ConsumeLicense(((newNode as INode)).GetNodeLicenseType(),
                                                          ((IAddressedElement)newNode).GetElementAddress(),
                                                          true,
                                                          TrustedCookie,
                                                          out result);

                            id = newNode.Id;
                            // Pending model-synchronisation callbacks are committed only after the
                            // node is in the tree and its license has been requested.
                            NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();

                            // The log entry carries the node type and the result as it stands
                            // after the license step.
                            LogHelper.AddLogEvent(cookie, LogEventCode.EMCreateNode, ((IAddressedElement)newNode).GetElementAddress(), new object[] { type, result });
                          }
                        }
                      }
                    }

                  }
                }
                else
                {
                  result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeNameTooLong, NodeName.MaximumLength));
                }
              }
            }
            else
            {
              result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidNodeNumber));
            }
          }
          else
          {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      finally
      {
        CloseDatabaseTransaction();
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateNode finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
      return id;
    }
    public override void DeleteNode(Address address, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteNode({0})", address);
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();
      try
      {
        if (cookie.IsTrusted)
        {
          try
          {
            // The trace is written under Log2File.Locker before the node is looked up, so
            // deletions of unknown addresses are traced too; a write failure is only logged.
            lock (Log2File.Locker)
            {
              Log2File.Write2FileWithTimestamp("DeleteNode", Serialization.GetXMLSerializedValue(address, new System.Runtime.Serialization.NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
            }
          }
          catch (Exception ex)
          {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteNode exception writing wdxml file : {0}", ex.ToString());

          }

          // Only an element that resolves as an INode can be deleted; any other address leaves
          // result failed.
          INode node = root.GetElement<INode>(address, ref result);
          if (result.Success)
          {
            // Name and id are saved before the node is unserialized and disposed, for the log
            // entry built once the node is gone.
            string nodeName = node.Name;
            int nodeId = node.Id;
            // Release PoE license (if one was acquired before)
            LicenseManager.ReleaseLicense(node.GetPoELicenseType(),
                                          address,
                                          TrustedCookie,
                                          out result);
            // This call writes result through out again, so only the outcome of releasing the node
            // license decides whether the deletion continues.
            LicenseManager.ReleaseLicense(node.GetNodeLicenseType(),
                                          ((IAddressedElement)node).GetElementAddress(),
                                          TrustedCookie,
                                          out result);
            if (result.Success)
            {
              // Database removal comes before detaching from the parent and disposing, so a
              // database failure leaves the node in the tree and usable.
              node.Unserialize(database, -1, ref result);
              if (result.Success)
              {
                node.Parent.RemoveFromChildren(node, ref result);
                if (result.Success)
                {
                  // The node is disposed only after it is out of both the database and its
                  // parent's children.
                  node.Dispose();
                  NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();

                  // log event with node number and name instead of address because address is invalid by now
                  Address addressForLog = Address.CreateNodeAddress(nodeId, nodeName);
                  LogHelper.AddLogEvent(cookie, LogEventCode.EMDeleteNode, addressForLog, new object[] { node.Type, result });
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
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteNode finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
    }
    public override List<int> GetNodeIds(Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetNodeIds()");
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();
      List<int> ret = null;
      try
      {
        // result is replaced inside the try so the lookup's errors land in the returned result;
        // ret stays null if GetChildrenIds throws.
        result = new MethodResult();
        ret = root.GetChildrenIds(ref result);
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetNodeIds finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
      return ret;
    }

    public override List<string> GetNodeNames(Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetNodeNames()");
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();

      // ret starts empty, so a failed child lookup returns an empty list rather than null.
      List<string> ret = new List<string>();
      try
      {
        IEnumerable<KeyValuePair<int, INetworkElement>> nodes = root.GetChildren(ref result);
        if (result.Success)
        {
          foreach (KeyValuePair<int, INetworkElement> node in nodes)
          {
            // Each child is cast with as; a child that isn't an INode gives null, reading its Name
            // throws, and the catch reports unknownException while the names gathered so far are
            // still returned.
            INode node1 = node.Value as INode;
            ret.Add(node1.Name);
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetNodeNames finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
      return ret;
    }

    public override void ClearNode(List<Address> elementAddresses, Cookie cookie, bool clearDcn, out MethodResult result)
    {
      result = new MethodResult();
      // In test mode no element is touched: an empty file named "cleared" plus the parent name
      // plus the element name is created in the current directory for each address, and the method
      // returns at once with an empty result and no logging.
      if (ForTestingOnly.IsEnabled)
      {
        foreach (var address in elementAddresses)
        {
          using (System.IO.File.Create("cleared" + address.ParentAddress.Name + address.Name))
          { }
        }
        return;
      }

      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "ClearElement({0})", elementAddresses.Count);
      Stopwatch watch = Stopwatch.StartNew();
      try
      {
        MethodResult methodResultTemp = new MethodResult();
        var elementsToClear = new List<ISNMPElement>();
        foreach (Address address in elementAddresses)
        {
          // An address whose parent address is also in the list is skipped, so only the parent
          // goes through the checks: for a list holding a node N and an element of N, only N is
          // checked and cleared.
          if (!elementAddresses.Contains(address.ParentAddress))
          {
            // methodResultTemp is reset for each address, so each address's errors are copied into
            // result exactly once.
            methodResultTemp.Clear();
            if (CheckUserRights(address, cookie, ref methodResultTemp))
            {
              var snmpElement = GetElement<ISNMPElement>(address, ref methodResultTemp);
              if (methodResultTemp.Success)
              {
                // Only elements that are online and reachable are queued; others add
                // networkElementIsOffline or networkElementIsNotReachable with their address and
                // are left untouched, while the rest of the list still goes ahead.
                if (snmpElement.GetLineState() == LineState.Values.Online)
                {
                  if (snmpElement.GetConnectionState() == ConnectionState.Values.Reachable)
                  {
                    elementsToClear.Add(snmpElement);
                  }
                  else
                  {
                    methodResultTemp.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsNotReachable, address.ToString()));
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "ClearNode failed: Node {0} is not reachable", address);
                  }
                }
                else
                {
                  methodResultTemp.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, address.ToString()));
                  Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "ClearNode failed: Node {0} is offline", address);
                }
              }
            }

            result.AddErrorCode(methodResultTemp.ErrorCodes);
          }
        }

        // Polling is stopped for all queued elements, in parallel, before the first clear thread
        // is created.
        System.Threading.Tasks.Parallel.ForEach(elementsToClear,
                node => {
                  node.StopPollingThread();
                });

        foreach (var element in elementsToClear)
        {
          methodResultTemp.Clear();
          // The thread name, built from the element address, is the key that both CreateThread and
          // StartThread use; clearDcn is handed to StartThread as well as to ClearSNMPAgent.
          string threadName = "Clear thread for element " + element.GetElementAddress();
          ThreadManager.CreateThread(threadName, () => element.ClearSNMPAgent(clearDcn), ref methodResultTemp);
          ThreadManager.StartThread(threadName, ref methodResultTemp, clearDcn);
          // The log text is "with discovery" when clearDcn is set and empty otherwise.
          LogHelper.AddLogEvent(cookie, LogEventCode.EMClearNode, element.GetElementAddress(), new object[] { string.Format("{0}", clearDcn ? "with discovery" : "") });

          result.AddErrorCode(methodResultTemp.ErrorCodes);
        }

        // The trace is written after the clear threads are started, under a name that depends on
        // clearDcn; any failure here is swallowed.
        try
        {
          if (clearDcn)
          {
            Log2File.Write2FileWithTimestamp("ClearNodeAndDcn", Serialization.GetXMLSerializedValue(elementAddresses, new System.Runtime.Serialization.NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
          }
          else
          {
            Log2File.Write2FileWithTimestamp("ClearNode", Serialization.GetXMLSerializedValue(elementAddresses, new System.Runtime.Serialization.NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
          }
        }
        catch { }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "ClearElement finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
    }

    public override void RebootNode(Address address, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RebootNode({0})", address);
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();
      try
      {
        // CheckUserRights reports missing rights through result, and nothing else is done then.
        if (CheckUserRights(address, cookie, ref result))
        {
          var node = GetNode(address, ref result);
          if (result.Success)
          {
            // The reboot is only started for a node that is online and reachable; otherwise the
            // matching error carries the address and a warning is logged.
            if (node.GetSNMPElement().GetLineState() == LineState.Values.Online)
            {
              if (node.GetSNMPElement().GetConnectionState() == ConnectionState.Values.Reachable)
              {
                // Polling is stopped before the reboot thread is created, and the thread is
                // identified by a name built from the node name.
                node.GetSNMPElement().StopPollingThread();
                MethodResult methodResultTemp = new MethodResult();
                string threadName = "Reboot thread for node " + node.Name;
                ThreadManager.CreateThread(threadName, node.RebootSNMPAgent, ref methodResultTemp);
                ThreadManager.StartThread(threadName, ref methodResultTemp, null);
                // The log event records result as it was before the thread manager's errors are
                // added on the next line.
                LogHelper.AddLogEvent(cookie, LogEventCode.EMRebootNode ,node.GetElementAddress(), new object[]{result});
                result.AddErrorCode(methodResultTemp.ErrorCodes);
              }
              else
              {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsNotReachable, address.ToString()));
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "RebootNode failed: Node {0} is not reachable", address);
              }
            }
            else
            {
              result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, address.ToString()));
              Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "RebootNode failed: Node {0} is offline", address);
            }
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Rebooting Node finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
    }

    public override void RebootNodeWithType(List<Address> addresses, Dictionary<Address, List<RebootType>> rebootType, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RebootNodeWithType({0})", addresses.Count);
      Stopwatch watch = Stopwatch.StartNew();

      result = new MethodResult();
      try
      {
        MethodResult methodResultTemp = new MethodResult();
        var rebootNodes = new List<INode>();
        // Each address is checked on its own; a rights, lookup or state failure adds that
        // address's errors to result and the loop moves on to the next one.
        foreach (Address address in addresses)
        {
          methodResultTemp.Clear();
          if (CheckUserRights(address, cookie, ref methodResultTemp))
          {
            var node = GetNode(address, ref methodResultTemp);
            if (methodResultTemp.Success)
            {
              if (node.GetSNMPElement().GetLineState() == LineState.Values.Online)
              {
                if (node.GetSNMPElement().GetConnectionState() == ConnectionState.Values.Reachable)
                {
                  rebootNodes.Add(node);
                }
                else
                {
                  methodResultTemp.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsNotReachable, address.ToString()));
                  Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "RebootNode: Node {0} is not reachable", address);
                }
              }
              else
              {
                methodResultTemp.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, address.ToString()));
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "RebootNode failed: Node {0} is offline", address);
              }
            }
          }
          result.AddErrorCode(methodResultTemp.ErrorCodes);
        }

        // Polling is stopped for every queued node, in parallel, before any reboot thread is
        // created.
        System.Threading.Tasks.Parallel.ForEach(rebootNodes, node =>
        {
          node.GetSNMPElement().StopPollingThread();
        });

        foreach (var node in rebootNodes)
        {
          // rebootType needs an entry for each queued node's element address, otherwise the
          // indexer throws KeyNotFoundException and the catch reports unknownException. One thread
          // is started and one log entry made per listed type; each thread name carries that type,
          // while RebootSNMPAgentWithParam and StartThread get the node's whole list. An empty
          // list starts nothing for that node.
          foreach (var rType in rebootType[node.GetElementAddress()])
          {
            methodResultTemp.Clear();
            var types = rebootType[node.GetElementAddress()];
            string threadName = string.Format("Reboot thread for node {0} (type = {1}) ", node.Name, rType);
            ThreadManager.CreateThread(threadName, () => node.RebootSNMPAgentWithParam(types), ref methodResultTemp);
            ThreadManager.StartThread(threadName, ref methodResultTemp, types);
            LogReboot(node.GetElementAddress(), rType, cookie);
            result.AddErrorCode(methodResultTemp.ErrorCodes);
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Rebooting Node finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Copies resultPerNode's error codes into result only when none of their texts already appears
    /// in result, and returns whether it copied. Example: result holds text A; a per-node result
    /// with B and A adds nothing and returns false, one with only B adds B and returns true.
    /// </summary>
    private bool AddErrorCodeNodeConnect(MethodResult result, MethodResult resultPerNode)
    {
      foreach (var errorResource in resultPerNode.ErrorCodes)
      {
        var errorMessage = errorResource.ErrorText;
        foreach (ErrorCode error in result.ErrorCodes)
        {
          if (error.ErrorText.Equals(errorMessage))
            return false;
        }
      }
      result.AddErrorCode(resultPerNode.ErrorCodes);
      return true;
    }

    public override void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "ConnectNodes({0})", addresses.ToString());
      Stopwatch watch = Stopwatch.StartNew();
      result = new MethodResult();
      try
      {
        Dictionary<int, INetworkElement> nodes = new Dictionary<int, INetworkElement>();
        // A single root address selects every child of root and a single other address just that
        // node; several addresses are resolved one by one, and the loop stops at the first failed
        // lookup with result failed, so no node is connected.
        if (addresses.Count == 1)
        {
          if (addresses[0].AddressType == AddressType.RootAddress)
          {
            nodes = root.GetChildren(ref result).ToDictionary(x => x.Key, x => x.Value);
          }
          else
          {
            var node = GetNode(addresses[0], ref result);
            if (result.Success)
            {
              nodes.Add(node.Id, node);
            }
          }
        }
        else
        {
          foreach (Address address in addresses)
          {
            var node = GetNode(address, ref result);
            if (!result.Success)
              break;
            // Keys are node ids, so the same node listed twice makes Dictionary.Add throw and the
            // catch reports unknownException.
            nodes.Add(node.Id, node);
          }
        }
        if (result.Success)
        {
          // The rights check stops at the first node the caller may not act on, and then no node
          // in the request is connected.
          foreach (INode node in nodes.Values)
          {
            if (!CheckUserRights(node.GetElementAddress(), cookie, ref result))
            {
              break;
            }
          }

          // This must be done before using the data,
          // because it could also have been changed since last get call.
          // Or even if the node was new
          if (result.Success)
          {
            // The discard drops the inventory call's own result; each returned address's Id must
            // be a key in nodes, since the indexer throws on a missing one.
            foreach (KeyValuePair<Address, string> pair in InventoryManager.GetIpAddressForNodes(addresses, cookie, out _))
            {
              ((nodes[pair.Key.Id]) as INode).SetIpAddress(pair.Value);
            }
          }

          if (result.Success)
          {
            // Create a dictionary from 'INode' keys that have had a problem to MethodResults. Can be non-empty
            // if the MethodResults for at least one node were not successfull.
            BELROBEX.Common.Util.ThreadsafeDictionary<INode, MethodResult> methodResults = new BELROBEX.Common.Util.ThreadsafeDictionary<INode, MethodResult>();
            // Nodes are handled in parallel: each checks and takes its license, connects only when
            // its per-node result succeeded and the check returned true, and is recorded in the
            // thread-safe methodResults only when its per-node result failed. A node whose result
            // succeeded but whose check returned false is neither connected nor recorded.
            System.Threading.Tasks.Parallel.ForEach(
              nodes.Values,
              networkElement =>
                {
                  // 'networkElement' is an 'INode' object. Using the C# 'as' operator (instead of a cast) to keep this code robust.
                  INode node = networkElement as INode;
                  if (node != null)
                  {
                    MethodResult methodResultPerNode;
                    bool licenseisOk = node.CheckAndUseNodeLicense(out methodResultPerNode);

                    if (methodResultPerNode.Success && licenseisOk)
                    {
                      node.Connect(true);
                      LogHelper.AddLogEvent(cookie, LogEventCode.NCConnectNode, node.GetElementAddress(), new object[] { methodResultPerNode } );

                    }
                    if (!methodResultPerNode.Success)
                    {
                      methodResults.Add(node, methodResultPerNode);
                    }
                  }
                });

            // iterate over the dictionary with MethodResults per node that are not successfull 
            foreach (var problemNode in methodResults)
            {
              // Each failed node's errors are added unless one of their texts is already present,
              // so nodes failing with the same message add it once, while
              // failNodeConnectDueToLicense is added for every failed node with its address and
              // license type name.
              AddErrorCodeNodeConnect(result, problemNode.Value);
              result.AddErrorCode(new EMMethodResult(EMErrorCode.failNodeConnectDueToLicense, problemNode.Key.GetElementAddress(), problemNode.Key.GetNodeLicenseTypeFriendlyName()));
              Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "ConnectNodes: Invalid or oversubscribed license. Connecting the node not possible.");
            }

            // The trace is written only once lookup, rights and the IP refresh have succeeded,
            // after the connect attempts; any failure writing it is swallowed.
            try
            {
              Log2File.Write2FileWithTimestamp("ConnectNodes", Serialization.GetXMLSerializedValue(addresses, new System.Runtime.Serialization.NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
            }
            catch { }
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }
      watch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "ConnectNodes finished : result = {0} (time in method: {1})", result, watch.ElapsedMilliseconds);
    }
  }
}
