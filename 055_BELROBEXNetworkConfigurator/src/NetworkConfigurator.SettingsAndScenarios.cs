/*
 * Sets default application settings for the network configurator, reads the effective values into
 * static properties and a database-parameter table, and logs them. It also manages the one
 * network-wide property, BFD offload, and loads prepared scenarios onto network elements. The
 * public RunScenarios overloads check that each element's scenario file on disk carries the
 * expected timestamp guid. They then group the valid scenarios by element manager, zip the
 * scenario and subscenario files and upload them to each manager, and step it through the sync
 * steps. Per-node results become NC error codes, and the measured model is updated while the model
 * deserializer thread is stopped; the thread is restarted in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using Guid = System.Guid;

using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Scenarios;


using Microsoft.Practices.Unity;
using System.Diagnostics;
using BELROBEX.Common.Util;
using BELROBEX.UserFeedback;
using ICSharpCode.SharpZipLib.Zip;

namespace BELROBEX.NetworkConfigurator
{
  public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator , INetworkElementContainer
  {
      /// <summary>
      /// Registers defaults before any read, because the logging calls below use GetSetting without
      /// a fallback and depend on a registered default. It then builds databaseParameters from
      /// defaultDatabaseParameters, overriding each entry with any configured value, and finally
      /// registers the element and measured-model tracers.
      /// </summary>
      private void ReadSettings()
      {
          Logging.Write(KnownTracer.NetworkConfigurator , TracingLevel.Debug, "Reading settings for NC (id:{0})" , ComponentId);

          //set default settings
          AppSettings.SetDefaultSettingValue("MaxNumberServicesPerConnection", 32);
          // This default only fills the setting store; the UseBfdOffload property itself is set
          // further down, and its setter is what derives BfdSessionInterval.
          AppSettings.SetDefaultSettingValue("UseBfdOffload", true);
          AppSettings.SetDefaultSettingValue("MaxNodesRing", 16);
          AppSettings.SetDefaultSettingValue("MaxNumSubringsPerLogicalRing", 5);
          AppSettings.SetDefaultSettingValue("SubringMaxLevelsDeep", 4);
          AppSettings.SetDefaultSettingValue("ErpsRingConfigPeriodicTime", 1000);
          AppSettings.SetDefaultSettingValue("CacheTimeoutSeconds", 600);
          AppSettings.SetDefaultSettingValue("MaxNumberServicesPerNode", 64);
          // The inclusive service VLAN range 3700–3799, together with the two E-Tree VLAN ids
          // below, is what IsReservedServiceVlan treats as reserved.
          AppSettings.SetDefaultSettingValue("ServiceVlanIndexMin", 3700);
          AppSettings.SetDefaultSettingValue("ServiceVlanIndexMax", 3799);
          AppSettings.SetDefaultSettingValue("DefaultETreeRootVlanId", 3800);
          AppSettings.SetDefaultSettingValue("DefaultETreeLeafVlanId", 3801);
          // Stored as integers and logged divided by 1000, so these defaults appear in the log as
          // 0.025 and 10.
          AppSettings.SetDefaultSettingValue("CrmiMin", 25);
          AppSettings.SetDefaultSettingValue("CrmiMax", 10000);
          AppSettings.SetDefaultSettingValue("MplsLabelRangeMin", 200001);
          AppSettings.SetDefaultSettingValue("MplsLabelRangeMax", 300000);
          AppSettings.SetDefaultSettingValue("MaxNumberVRRPInstancesPerVRF", 64);
          AppSettings.SetDefaultSettingValue("MaxNumberOfSimultaneousPortMirroringSessions", 4);
          AppSettings.SetDefaultSettingValue("LoadExpMapIdToPriorityMap", true);
          AppSettings.SetDefaultSettingValue("LoadAcPolicing", true);
          AppSettings.SetDefaultSettingValue("MaxNumberServicesPerL3Card", 1000);
          AppSettings.SetDefaultSettingValue("MaxNumberVRRPInstancesPerL3Card", 128);
          AppSettings.SetDefaultSettingValue("MaxNumberVRFsPerL3Card", 16);
          AppSettings.SetDefaultSettingValue("MaxNumberStaticRoutingRulesPerVRF", 100);
          AppSettings.SetDefaultSettingValue("MaxNumberVRFInterfacesPerL3Card", 256);
          AppSettings.SetDefaultSettingValue("MaxNumberOSPFAreasPerL3Card", 64);
          AppSettings.SetDefaultSettingValue("MaxNumberOSPFInterfacesPerVRF", 32);
          AppSettings.SetDefaultSettingValue("LoadWanShaping", true);
          AppSettings.SetDefaultSettingValue("LoadWanPolicing", true);
          AppSettings.SetDefaultSettingValue("MaxMRPInstancesPerNode", 8);
          AppSettings.SetDefaultSettingValue("MaxRGERPInstancesPerNode", 16);
          AppSettings.SetDefaultSettingValue("MstpMaxInstancesPerL3Card", 65);
          AppSettings.SetDefaultSettingValue("MstpMaxInstancesPerL2Card", 17);
          AppSettings.SetDefaultSettingValue("MaxWanLinksPerNode", 15);
          AppSettings.SetDefaultSettingValue("TimeoutBetweenMstpLoads", 1500);
          AppSettings.SetDefaultSettingValue("IgmpSnoopingMaxNumberOfProtocols", 10);
          AppSettings.SetDefaultSettingValue("MaxNumberIGMPInstancesPerL3Card", 64);
          AppSettings.SetDefaultSettingValue("MaxMacAclRulesPerL3Card", 128);
          AppSettings.SetDefaultSettingValue("MaxIPAclRulesPerL3Card", 128);
          // A string setting holding semicolon-separated priority=interval pairs, one for each
          // priority from 0 to 6; this method registers it but does not parse it.
          AppSettings.SetDefaultSettingValue<string>("MinBfdIntervalsForHqosPrio", "0=30;1=50;2=100;3=150;4=200;5=300;6=500");
          AppSettings.SetDefaultSettingValue("AllowRingProtectionServiceWithMoreThanTwoPorts", false);
          AppSettings.SetDefaultSettingValue("MinVrfId9L3AL", 1);

          //copy database restorable parameters
          databaseParameters = new Dictionary<string, int>(defaultDatabaseParameters);

          // The UseBfdOffload setter on the next line assigns BfdSessionInterval again (50 when
          // offload is on, otherwise 10000), so that value is what remains after this method.
          BfdSessionInterval = AppSettings.GetSetting<int>("NCBfdSessionInterval", 10000);
          UseBfdOffload = AppSettings.GetSetting<bool>("UseBfdOffload", true);
          // Passes through the clamping setter: a configured 9 becomes 6, and 0 or a negative
          // value falls back to ServiceNC.MAXIMUM_SERVICE_PRIORITY.
          MaxServicePriority = AppSettings.GetSetting<int>("MaxServicePriority", ServiceNC.MAXIMUM_SERVICE_PRIORITY);

          // Each default key is looked up in the settings with its default as the fallback, so the
          // table always holds exactly the keys of defaultDatabaseParameters.
          foreach (var dbParameter in defaultDatabaseParameters)
          {
              var value = AppSettings.GetSetting(dbParameter.Key, dbParameter.Value);
              databaseParameters[dbParameter.Key] = value;
          }

          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "MPLS Label Range = {0} - {1}", AppSettings.GetSetting<int>("MplsLabelRangeMin"), AppSettings.GetSetting<int>("MplsLabelRangeMax"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Service VLAN Range = {0} - {1}", AppSettings.GetSetting<int>("ServiceVlanIndexMin"), AppSettings.GetSetting<int>("ServiceVlanIndexMax"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "CRMI Range = {0} - {1}", AppSettings.GetSetting<int>("CrmiMin") / 1000.0F, AppSettings.GetSetting<int>("CrmiMax") / 1000.0F);
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Use BFD Offload = {0}", AppSettings.GetSetting<bool>("UseBfdOffload"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "BFD Session Interval = {0}", AppSettings.GetSetting<int>("NCBfdSessionInterval"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Load AC Policing = {0}", AppSettings.GetSetting<bool>("LoadAcPolicing"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Load WAN Policing = {0}", AppSettings.GetSetting<bool>("LoadWanPolicing"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Load WAN Shaping = {0}", AppSettings.GetSetting<bool>("LoadWanShaping"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Load Exp map ID to priority map = {0}", AppSettings.GetSetting<bool>("LoadExpMapIdToPriorityMap"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Bandwidth Capacity Factor = {0}", BandwidthCapacityFactor);
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Max Service Priority = {0}", MaxServicePriority);

		  Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Cache Expiration timeout = {0}s", AppSettings.GetSetting<int>("CacheTimeoutSeconds"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "DefaultETreeRootVlanId = {0}s", AppSettings.GetSetting<int>("DefaultETreeRootVlanId"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "DefaultETreeLeafVlanId = {0}s", AppSettings.GetSetting<int>("DefaultETreeLeafVlanId"));
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Max Number Nodes per Logical Ring = {0}", AppSettings.GetSetting<int>("MaxNodesRing"));
          
          // Logs the effective table after overrides, one "key = value" line per parameter.
          foreach(var dbParameter in databaseParameters)
              Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "{0} = {1}", dbParameter.Key, dbParameter.Value);
          
          traceListener.AddTracer(string.Empty, new NCElementTracer(), false);
          traceListener.AddTracer("MM",new MeasuredModelTracer(), false);
      }

      /// <summary>
      /// Returns 0 for a name not in the table, so a caller cannot tell an unknown name from a
      /// parameter whose stored value is 0.
      /// </summary>
      public int GetDatabaseParameter(string parameterName)
      {
          int value = 0;

          if(databaseParameters.ContainsKey(parameterName))
              value = databaseParameters[parameterName];

          return value;
      }

      /// <summary>
      /// Static, so every instance shares it; ReadSettings writes it into its first log line.
      /// </summary>
      public static int ComponentId { get; private set; }

      /// <summary>
      /// Inclusive range check plus two single ids; with the defaults, 3700, 3799, 3800 and 3801
      /// are reserved and 3699 and 3802 are not. The settings are read on each call.
      /// </summary>
      public static bool IsReservedServiceVlan(int vid)
      {
          return (vid >= NC.AppSettings.GetSetting<int>("ServiceVlanIndexMin") && vid <= NC.AppSettings.GetSetting<int>("ServiceVlanIndexMax"))
              || vid == NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId")
              || vid == NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId");
      }

      public static WizardDataHandler LmDmRunning { get; set; }
      public static WizardDataHandler LspAndTraceRunning { get; set; }

      /// <summary>
      /// Writes or replaces the setting under propertyName; the MethodResult returned through
      /// saveResult is not passed back to the caller.
      /// </summary>
      private void SaveSetting<T>(string propertyName, T value)
      {
          MethodResult saveResult;
          AppSettings.AddOrUpdateSetting(propertyName, value, out saveResult);
      }

      /// <summary>
      /// Only "UseBfdOffload" is acted on, and only while ConnectionList is empty; other names, and
      /// a payload that is not GenericPropertyData&lt;bool&gt;, are ignored. Setting it also
      /// recomputes BfdSessionInterval through the property setter before the value is persisted.
      /// </summary>
      private void SetNetworkWideProperty(IEnumerable<PropertyData> newProperties)
      {
          foreach (PropertyData p in newProperties)
          {
              if (p.PropertyName == "UseBfdOffload" && ConnectionList.Count == 0)
              {
                  GenericPropertyData<bool> bData = p as GenericPropertyData<bool>;
                  if (bData != null)
                  {
                      UseBfdOffload = bData.Value;
                      SaveSetting("UseBfdOffload", bData.Value);
                  }
              }
          }
      }

      /// <summary>
      /// Returns null for every name except "UseBfdOffload", which is wrapped in a new
      /// GenericPropertyData&lt;bool&gt; holding the current static value.
      /// </summary>
      private PropertyData GetNetworkWideProperty(string propName)
      {
          PropertyData prop = null;

          if (propName == "UseBfdOffload")
          {
              prop = new GenericPropertyData<bool>
              {
                  PropertyName = propName
              };
              prop.SetValue(UseBfdOffload);
          }

          return prop;
      }


      /// <summary>
      /// Static and shared by all instances; any assignment also rewrites BfdSessionInterval, so
      /// the two properties never disagree after a set.
      /// </summary>
      public static bool UseBfdOffload
      {
          get { return useBfdOffload; }
          private set
          {
              useBfdOffload = value;
              // true gives 50 and false gives 10000, whatever NCBfdSessionInterval was configured
              // to.
              BfdSessionInterval = (value == true) ? 50 : 10000;
          }
      }

      public static int BfdSessionInterval { get; private set; }

      /// <summary>
      /// A fixed ratio, 8.6 / 10.6 ≈ 0.811, not read from settings.
      /// </summary>
      public static double BandwidthCapacityFactor
      {
          get
          {
              return 8.6 / 10.6;
          }
      }

      /// <summary>
      /// The stored value always lies in 1..6 or equals ServiceNC.MAXIMUM_SERVICE_PRIORITY: the
      /// setter caps at 6 first and then replaces any value below 1.
      /// </summary>
      public static int MaxServicePriority
      {
          get { return maxServicePriority; }
          private set
          {
              maxServicePriority = Math.Min(6, value);
              if (maxServicePriority < 1)
                  maxServicePriority = ServiceNC.MAXIMUM_SERVICE_PRIORITY;
          }
      }

      /// <summary>
      /// Builds a new cookie carrying the user's session id and admin flag with IsTrusted set, and
      /// passes it to the element manager for scenario runs.
      /// </summary>
      internal Cookie GetCookieForElementManager(Cookie userCookie, IWCFElementManager em)
      {
          return new Cookie { SessionId = userCookie.SessionId, IsAdmin = userCookie.IsAdmin, IsTrusted = true };
      }

      /// <summary>
      /// Used for the measurement check in RunScenarios, which runs with this cookie rather than
      /// with the caller's.
      /// </summary>
      private Cookie TrustedCookie
      {
          get { return trustedCookie; }
      }

      public IProtocolType GetProtocolTypeHandler(string protocolType)
      {
          return ProtocolFactory.GetProtocolTypeHandler(protocolType);
      }

      /// <summary>
      /// Keeps only entries whose preparation MethodResult succeeded, keyed by the scenario
      /// TimeStamp guid that the file on disk must match. Skipped entries are only logged and get
      /// no entry in the returned dictionary.
      /// </summary>
      public Dictionary<Address, MethodResult> RunScenarios(Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenarios, FeedbackData feedback, Cookie cookie, ref MethodResult result)
      {
          Dictionary<IElementNc, Guid> elementsToLoad = new Dictionary<IElementNc, Guid>();
          foreach (KeyValuePair<IElementNc, KeyValuePair<Scenario, MethodResult>> pair in scenarios)
          {
              if (pair.Value.Value.Success)
                  elementsToLoad.Add(pair.Key, pair.Value.Key.TimeStamp);
              else
                  Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, " - {0} SKIPPED: {1}", pair.Key, pair.Value.Value);
                  
          }
          return RunScenarios(elementsToLoad, feedback, cookie, ref result);
      }

      /// <summary>
      /// Returns one MethodResult per address that was checked or loaded, and sets result to the
      /// overall outcome. Elements that are not found, or that fail before loading, are left out or
      /// carry the pre-check error.
      /// </summary>
      public Dictionary<Address, MethodResult> RunScenarios(IDictionary<IElementNc, Guid> elementsToLoad, FeedbackData feedback, Cookie cookie, ref MethodResult result)
      {
          Stopwatch sw = Stopwatch.StartNew();
          Stopwatch swTotal = Stopwatch.StartNew();
          Dictionary<IElementNc, Scenario> scenariosToLoad = new Dictionary<IElementNc, Scenario>();

          try
          {
              Dictionary<Address, MethodResult> loadResults = new Dictionary<Address, MethodResult>();

              // An empty or null request returns an empty dictionary; the finally block still
              // restarts the deserializer thread but skips CleanupOldFiles.
              if (elementsToLoad == null || elementsToLoad.Count == 0)
                  return loadResults;

              foreach (var node in elementsToLoad)
              {
                  Address address = node.Key.Address;
                  // The element is looked up again by address, and it goes on only if that
                  // instance is itself a key of elementsToLoad; otherwise it silently gets no
                  // result.
                  IElementNc element = FindElement<IElementNc>(address);
                  if (element != null && elementsToLoad.ContainsKey(element))
                  {
                      
                      // A node whose last load failed is not reloaded: its stored failure is
                      // reported again. So each address lands either in scenariosToLoad or in
                      // loadResults, never both.
                      if (!lastLoadElementResult.ContainsKey(address) || lastLoadElementResult[address].Success)
                      {
                          Scenario scenario;
                          // A missing file, a guid mismatch or a read exception all give
                          // scenariosAreOutOfDate for that address.
                          if (NodeHasValidLoadScenarioFile(element, elementsToLoad[element], out scenario))
                              scenariosToLoad.Add(element, scenario);
                          else
                          {
                              var temp = new MethodResult();
                              temp.AddErrorCode(new NCMethodResult(NCErrorCode.scenariosAreOutOfDate, element.Address));
                              loadResults.Add(address, temp);
                          }
                      }
                      else
                      {
                          loadResults.Add(address, lastLoadElementResult[address]);
                      }
                  }
              }
              Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "checking valid scenario files. elapsed time {0}", sw.ElapsedMilliseconds);

              FeedbackData serverFeedBackItem = null;
              // The server-side feedback item is created only when the caller supplied feedback;
              // otherwise null is passed down to the element managers.
              if (feedback != null)
              {
                  serverFeedBackItem = new ScenarioListWorkPackage(feedback, scenariosToLoad.Values, 0.1).ServerFeedbackItem;
                  feedbackManager.ManageFeedback(serverFeedBackItem);
              }

              // When this check fails, nothing is loaded, lmDmIsRunning is appended to that failed
              // result, and only the pre-check entries are returned.
              NetworkMonitor.MeasurementsRunning(TrustedCookie, out result);

              if (result.Success)
              {
                  Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Running {0} scenarios", scenariosToLoad.Count);

                  // One batch per element manager: prepare, upload and run, then evaluate that
                  // manager's nodes.
                  foreach (var scenariosPerElementManager in SortScenariosByElementManager(scenariosToLoad))
                  {
                      IWCFElementManager curEm = scenariosPerElementManager.Key;
                      List<Scenario> curScenarios = scenariosPerElementManager.Value;
                      Cookie emCookie = GetCookieForElementManager(cookie, curEm);

                      List<MethodResult> scenarioTimes;
                      List<Address> addresses = curScenarios.Select(x => x.Address).ToList();

                      sw.Restart();
                      curEm.PrepareLoadScenario(out result);

                      // A failed preparation returns at once with the results gathered so far, so
                      // nodes of this manager and of later ones get no entries, and result holds
                      // the preparation failure.
                      if (!result.Success)
                      {
                          return loadResults;
                      }

                      RunScenarios(curEm, addresses, serverFeedBackItem, emCookie, out scenarioTimes);
                      if (ForTestingOnly.IsEnabled)
                          foreach (Address nc in addresses)
                              ForTestingOnly.AddLoadedNode(nc);

                      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "RunScenarios. elapsed time {0}", sw.ElapsedMilliseconds);
                      sw.Restart();
                      //in order for the MMdeserializer not to overlap with the transaction used here
                      StopModelDeserializerThread();

                      // Results are matched to curScenarios by index, which relies on the helper
                      // returning them in the order of addresses. If it returns fewer entries, for
                      // example none after a successful upload with no sync-step pairs, the
                      // remaining nodes get no entry.
                      for (int i = 0; i < scenarioTimes.Count; i++)
                      {
                          MethodResult mr = MethodResult.OK;
                          Scenario nodeScenario = curScenarios[i];
                          IElementNc e = FindElement<IElementNc>(nodeScenario.Address);
                          MethodResult scenarioTime = scenarioTimes[i];

                          // A failed node is sorted three ways: a scenario that needs no
                          // persisting gives loadNodeFailedNoRollbackNeeded; a result containing
                          // code 48 or 49 gives ScenarioLoadCancelRequested and still updates the
                          // measured model; anything else gives loadNodeSucceededButSaveFailed.
                          if (!scenarioTime.Success && e != null)
                          {
                              if (!nodeScenario.NeedsToBePersisted)
                              {
                                  mr.AddErrorCode(new NCMethodResult(NCErrorCode.loadNodeFailedNoRollbackNeeded, nodeScenario.Address, scenarioTime.ToMultiLineString()));
                              } 
                              else if (scenarioTime.Contains(48) ||
                                       scenarioTime.Contains(49))
                              {
                                  mr.AddErrorCode(new NCMethodResult(NCErrorCode.ScenarioLoadCancelRequested, nodeScenario.Address));
                                  UpdateMeasuredModelInElement(e, nodeScenario);
                              }
                              else
                              {
                                  mr.AddErrorCode(new NCMethodResult(NCErrorCode.loadNodeSucceededButSaveFailed, nodeScenario.Address, scenarioTime.ToString()));
                              }
                              LogHelper.AddLogEvent(cookie, LogEventCode.NCLoadElementFailed, nodeScenario.Address, nodeScenario.ToString());
                          }
                          else if (e != null)
                          {
                              // The measured model is updated for every successful node before its
                              // outcome is classified.
                              UpdateMeasuredModelInElement(e, nodeScenario);

                              // Warnings are reported only for scenarios without a persist step
                              // and without code 48; a warning result that has a persist step is
                              // logged as a plain success.
                              if (scenarioTime.HasWarnings && !nodeScenario.HasPersistStep && !scenarioTime.Contains(48))
                              {
                                  mr.AddErrorCode(new NCMethodResult(NCErrorCode.ScenarioSuccessfullyAppliedWithWarnings, nodeScenario.Address, scenarioTime.ToMultiLineString()));
                              }
                              else if (scenarioTime.Contains(48))
                              {
                                  mr.AddErrorCode(new NCMethodResult(NCErrorCode.ScenarioLoadCancelRequested, nodeScenario.Address));
                              }
                              else
                              {
                                  LogHelper.AddLogEvent(cookie, LogEventCode.NCLoadElementSuccess, nodeScenario.Address, nodeScenario.ToString());
                              }
                          }

                          INode node = e as INode;
                          // The call below overwrites result, but result is rebuilt from
                          // loadResults after all managers are done.
                          if (scenarioTime.Contains(48) &&
                              node != null)
                          {
                              // Modification has been canceled, when modification will be run again node will need to be loaded all configuration will be replaced but nodes needs 
                              // first to be set in NC as operational to do that we need to call SetProperty with operational value.
                              PropertyData kv = node.GetSaveRequiredPropertyData(true);
                              if ((kv != null) )
                              {
                                  curEm.SetPropertyValue(nodeScenario.Address, kv, SetTo.SuppliedValue, cookie, out result);
                              }
                          }
                          // Add cannot meet a duplicate here, because addresses given pre-check
                          // entries never reach scenariosToLoad and each element belongs to one
                          // manager.
                          loadResults.Add(nodeScenario.Address, mr);
                          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, " - {0}({2} steps): {1}", scenariosPerElementManager.Key, scenarioTime, nodeScenario.StepsCount);
                      }
                      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "UpdateMeasuredModel for all nodes that have been loaded. elapsed time {0}", sw.ElapsedMilliseconds);
                  }
                  swTotal.Stop();
                  Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Run {0} scenarios complete: result = {1}; time = {2}ms", scenariosToLoad.Count, loadResults, swTotal.ElapsedMilliseconds);

                  Log2File.Write2FileWithTimestamp("RunScenarios", "", XtranTracingPath, WizardStepsDirectory, ".wdxml");

                  // The overall result counts failed entries across the whole dictionary,
                  // pre-check failures included. For example, one out-of-date node and one failed
                  // load among five give loadFailedForANumberOfNodes with 2.
                  result = MethodResult.OK;
                  int error_count = 0;
                  foreach (MethodResult lr in loadResults.Values)
                          if (!lr.Success)
                              ++error_count;
                  if (error_count > 0)
                      result.AddErrorCode(new NCMethodResult(NCErrorCode.loadFailedForANumberOfNodes, error_count));

              }
              else
              {
                  result.AddErrorCode(new NCMethodResult(NCErrorCode.lmDmIsRunning));
              }
              return loadResults;
          }
          finally
          {
              // Runs on every exit path, including the early returns, so the deserializer is
              // restarted even when it was never stopped.
              StartModelDeserializerThread();
              if (elementsToLoad != null && elementsToLoad.Count > 0)
                  CleanupOldFiles();
          }
      }

      /// <summary>
      /// Sets ConfigDbAccess.IsMeasuredModelSerializing for the duration of the helper updates and
      /// clears it in finally, so an exception in a helper cannot leave the flag set.
      /// </summary>
      private void UpdateMeasuredModelInElement(IElementNc element, Scenario nodeScenario)
      {
          Stopwatch sw = Stopwatch.StartNew();
          INode node = element.GetNode();
          ConfigDbAccess.IsMeasuredModelSerializing = true;
          try
          {
              Stopwatch swEm = Stopwatch.StartNew();
              var loadHelpers = node.GetLoadHelpersForElement(element);
              // Every load helper of the element gets the same scenario, database access and
              // lastTransactionId.
              foreach (var curHelper in loadHelpers)
                  curHelper.UpdateMeasuredModel(nodeScenario, Database, lastTransactionId);
              swEm.Stop();
          }
          finally
          {
              ConfigDbAccess.IsMeasuredModelSerializing = false;
              Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "UpdateMeasuredModel for node {0}. elapsed time {1}", nodeScenario.Address, sw.ElapsedMilliseconds);
              sw.Stop();
          }
      }

      /// <summary>
      /// True only when the scenario file derived from the element's address exists and its
      /// TimeStamp equals guid; then scenario holds the parsed file, otherwise it is null. Any
      /// exception while reading is logged and gives false.
      /// </summary>
      private bool NodeHasValidLoadScenarioFile(IElementNc element, Guid guid, out Scenario scenario)
      {
          scenario = null;
          try
          {
              var fileName = element.Address.GetScenarioFilenameFromElement();
              Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NodeHasValidLoadScenarioFile for element {0}. Expected file {1}", element.Address, fileName);
              if (File.Exists(fileName))
              {
                  Scenario actualLoadedScenario = fileName.ReadScenarioFromFile().Key;
                  bool canLoad = actualLoadedScenario.TimeStamp.Equals(guid);
                  if (canLoad)
                      scenario = actualLoadedScenario;
                  else
                      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NodeHasValidLoadScenarioFile for element {0}. expected guid is {1} but scenario guid is {2}.", element.Address, guid, actualLoadedScenario.TimeStamp);

                  return canLoad;
              }
              else
                  Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NodeHasValidLoadScenarioFile for element {0}. File {1} not found.", element.Address, fileName);
              return false;
          }
          catch (Exception ex)
          {
              Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NodeHasValidLoadScenarioFile for element {0} failed with exception {1}", element.Address, ex.ToString());
              return false;
          }
      }

      /// <summary>
      /// Uploads one zip holding the scenario file and all subscenario files of every node. It then
      /// drives the manager through each consecutive pair of sync steps, collecting per-node
      /// results in the order of nodes.
      /// </summary>
      private void RunScenarios(IWCFElementManager em, List<Address> nodes, FeedbackData serverFeedBackItem, Cookie trustCookie, out List<MethodResult> scenarioResults)
      {
          scenarioResults = new List<MethodResult>();
          var scenarioZipFile = "scenarios.zip";
          FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip();
          fz.CompressionLevel = ICSharpCode.SharpZipLib.Zip.Compression.Deflater.CompressionLevel.BEST_SPEED;
          string filenames = "";

          foreach (Address nc in nodes)
          {
            var filename = nc.GetScenarioFilenameFromElement();
            var scenario = filename.ReadScenarioFromFile();
            lock (nc)
            {
              var elementFileIdentifier = nc.GetElementFileIdentifier();
              // Subscenario files are named "<elementFileIdentifier>_<parent node id>_<element
              // id>_<subscenario guid>" under SubScenariosPath, with ".subscenario" added to the
              // filter entry below.
              var subscenarioGuidPrefix = string.Format("{0}_{1}_{2}_", elementFileIdentifier, nc.GetParentAddress(AddressType.NodeAddress).Id, nc.Id);
              // FastZip treats its file filter as semicolon-separated regular expressions, so each
              // path is regex-escaped; the leading backslash makes it match the path under the "."
              // source directory.
              filenames += Regex.Escape("\\" + filename) + ";";
              foreach (SubScenario subScenario in scenario.Key.SubScenarios)
              {
                var subscenarioFileName = Path.Combine(IWCF.ScenarioExtensions.SubScenariosPath, subscenarioGuidPrefix + subScenario.Guid);
                filenames += Regex.Escape("\\" + subscenarioFileName) + ".subscenario;";
              }
            }
            
            if(ForTestingOnly.IsEnabled && File.Exists("cleared" + nc.ParentAddress.Name + nc.Name))
                  File.Delete("cleared" + nc.ParentAddress.Name + nc.Name);
          }

          // Zips the current directory recursively, keeping only files that match the filter, into
          // scenarios.zip in that directory.
          fz.CreateZip(scenarioZipFile, ".", true, filenames);
          try
          {
              MethodResult scenarioTimes;
              using (FileStream s = File.OpenRead(scenarioZipFile))
                  em.LoadScenario(s, out scenarioTimes);
              // Only a failed upload adds an entry, and it is a single entry for the whole batch
              // rather than one per node.
              if (!scenarioTimes.Success)
                  scenarioResults.Add(scenarioTimes);
          }
          catch (Exception ex)
          {
              var temp = new MethodResult();
              temp.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, ex.ToString()));
              scenarioResults.Add(temp);
          }
          finally
          {
              // Up to five delete attempts, stopping as soon as the file is gone; delete errors
              // are swallowed, so a leftover zip does not fail the load.
              for (int second = 0; second < 5; ++second)
              {
                  try
                  {
                      File.Delete(scenarioZipFile);
                  }
                  catch (Exception)
                  {
                  }
                  if (!File.Exists(scenarioZipFile))
                      break;
              }
          }

          // Runs consecutive pairs of SyncSteps: with steps A, B, C it runs A→B and then B→C, and
          // with fewer than two steps it runs none. Each call is long-running, and the helper
          // blocks until its communication id completes.
          for (int i = 1; i < SyncSteps.Count; i++)
          {
              List<MethodResult> tempResults;
              LongRunningWcfCallHelper callHelper = new LongRunningWcfCallHelper(Guid.NewGuid(), (ILongRunningWcf) em);
              em.RunScenarios(nodes, SyncSteps[i - 1], SyncSteps[i], serverFeedBackItem, trustCookie, callHelper.CommunicationId);
              tempResults = callHelper.WaitForCommunicationTocomplete();

              MergeScenarioResults(scenarioResults, tempResults);
          }

          GC.Collect();
      }

      /// <summary>
      /// The first batch of results is taken as is; later batches are merged element by element
      /// only when the counts match. For example, a single upload-failure entry followed by three
      /// sync results leaves the three unmerged.
      /// </summary>
      private static void MergeScenarioResults(List<MethodResult> scenarioResults, List<MethodResult> tempResults)
      {
          if (scenarioResults.Count == 0)
              scenarioResults.AddRange(tempResults);
          else if (scenarioResults.Count == tempResults.Count)
          {
              for (int i = 0; i < scenarioResults.Count; i++)
                  scenarioResults[i].AddErrorCodes(tempResults[i]);
          }
      }

      /// <summary>
      /// Groups scenarios by the element manager of each element's node, with each list in the
      /// dictionary's enumeration order, which fixes the order of addresses and results.
      /// </summary>
      private Dictionary<IWCFElementManager, List<Scenario>> SortScenariosByElementManager(Dictionary<IElementNc, Scenario> scenarios)
      {
          var result = new Dictionary<IWCFElementManager, List<Scenario>>();

          foreach (var kv in scenarios)
          {
              IWCFElementManager em = kv.Key.GetNode().ElementManager;
              if (!result.ContainsKey(em))
                  result.Add(em, new List<Scenario>());

              result[em].Add(kv.Value);
          }

          return result;
      }

      /// <summary>
      /// Created on first access and reused after that.
      /// </summary>
      internal IConfigDbAccess Database
      {
          get
          {
              if (database == null)
              {
                  database = new ConfigDbAccess(); ;
              }

              return database;
          }
      }

      /// <summary>
      /// Returns a new list on each call, so callers cannot change the stored restoration results.
      /// </summary>
      public List<MethodResult> DatabaseRestorationResult
      {
          get { return new List<MethodResult>(databaseRestorationResult); }
      }

      /// <summary>
      /// Asks the database for its info and returns only the name; the connect string and the
      /// returned MethodResult are discarded.
      /// </summary>
      public string CurrentDatabaseName
      {
          get
          {
              string databaseConnectString = "";
              string dbName = "";
              MethodResult getResult = MethodResult.OK;
              Database.GetDatabaseinfo(ref databaseConnectString, ref dbName, ref getResult);
              return dbName; 
          }
      }
  }
}
