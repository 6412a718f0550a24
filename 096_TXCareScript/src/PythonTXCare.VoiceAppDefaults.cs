/*
 * Reads, prints, exports and sets voice application settings and per-card voice application
 * default properties by driving configuration wizards through their data handlers, and offers
 * script entry points for SNMP northbound and CarIp operations. Public methods take string
 * arguments, convert them and pass them, through Try, to internal overloads that carry a
 * MethodResult by ref. The internal methods create a wizard data handler, fill its inputs and take
 * a numbered wizard step. The callers here use step 0 to load an application or set one card, 1 to
 * set all cards, 3 to list available properties and 4 to read the current defaults. The export
 * methods turn a loaded handler into a list of script call lines built with AddExportCall, and a
 * failed load yields an empty list.
 */
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.InventoryManager;
using BELROBEX.Common.Property;
using BELROBEX.Common.Security;
using BELROBEX.Common.Util;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.CutLinkInsertNode;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using static BELROBEX.WizardDataHandler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TXCare_Script
{
   public static partial class PythonTXCare
   {
      /// <summary>
      /// Points a new handler at an existing application address and takes step 0 to load it. The
      /// handler is returned even when the step fails, so callers must check result.Success before
      /// reading it, as ExportVoiceApplication does.
      /// </summary>
      internal static BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.IVoiceProtocolAppWizardDataHandler RetrieveVoiceApplication(Address appAddress, ref MethodResult result)
      {
         var dataHandler = CreateDataHandlerOfType<VoiceProtocolAppWizardDataHandler>(VoiceProtocolAppWizard.WizardType);
         dataHandler.CreatedProtocolAddress = appAddress;
         TakeWizardStep(0, dataHandler, ref result);
         return dataHandler;
      }


      /// <summary>
      /// Reads the mode from the handler already registered, not a new one, so a voice application
      /// handler must exist first. The disallowed check runs before the allowed check. For example,
      /// with allowed Server and no disallowed mode, a ServerLess service falls through to the
      /// third check, prints the "only available" warning and returns false. A null allowed mode
      /// accepts every mode except the disallowed one.
      /// </summary>
      private static bool RequiredServiceMode(string settingName, Mode? allowed, Mode? disallowed = null)
      {
         var currentMode = GetDataHandlerOfType<VoiceProtocolAppWizardDataHandler>().SelectedServiceMode;
         if (currentMode == allowed) return true;
         if (currentMode == disallowed)
         {
            Console.WriteLine("Warning: Port setting {0} is not avaiable when the used voice service is in {1} mode.", settingName, disallowed);
            return false;
         }
         if (allowed != null)
         {
            Console.WriteLine("Warning: Port setting {0} is only avaiable when the used voice service is in {1} mode.", settingName, allowed);
            return false;
         }
         return true;
      }


      /// <summary>
      /// Which port fields are shown depends on the service mode. The valid input pattern is
      /// skipped in RemoteExtension mode, matching what the export writes.
      /// </summary>
      private static void PrintVoiceApplication(BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.IVoiceProtocolAppWizardDataHandler dataHandler)
      {
         Console.WriteLine("Service: {0}  (Mode: {1})", dataHandler.SelectedServiceAddress, dataHandler.SelectedServiceMode);
         dataHandler.ServiceProperties.DtmfTransmitMode.ToString().WriteLineToConsole("DTMF transmit mode");
         if (dataHandler.SelectedServiceMode != Mode.RemoteExtension)
         {
            dataHandler.ServiceProperties.ValidInputPattern.WriteLineToConsole("Valid input pattern");
         }

         Console.WriteLine("Voice port properties:");
         // Every port prints the base line with display name, user and codec. The mode switch then
         // adds the mode-specific lines, and a mode not named in the switch gets only the base
         // line.
         foreach (var fxsPortProperties in dataHandler.FxsPortPropertiesDictionary)
         {
            Console.WriteLine("    Port: {0}  Display: {1}  User: {2}  Codec: {3}",
               fxsPortProperties.Key, fxsPortProperties.Value.DisplayName, fxsPortProperties.Value.UserName, fxsPortProperties.Value.AudioCodec);
            switch (dataHandler.SelectedServiceMode)
            {
               case Mode.ServerLess:
                  Console.WriteLine("             Use hotline dialing: {0}  string: {1}", fxsPortProperties.Value.UseHotLineDialing, fxsPortProperties.Value.HotLineDialingString);
                  break;
               case Mode.RemoteExtension:
                  Console.WriteLine("             Authentication user name: {0}", fxsPortProperties.Value.AuthUserName);
                  Console.WriteLine("             SIP Server IP Address: {0}:{1}", fxsPortProperties.Value.SipServerIpAddress, fxsPortProperties.Value.SipUdpPort);
                  break;
               case Mode.Server:
                  Console.WriteLine("             Use hotline dialing: {0}  string: {1}", fxsPortProperties.Value.UseHotLineDialing, fxsPortProperties.Value.HotLineDialingString);
                  Console.WriteLine("             Authentication user name: {0}", fxsPortProperties.Value.AuthUserName);
                  Console.WriteLine("             Call waiting service: {0}", fxsPortProperties.Value.UseCallWaitingService);
                  Console.WriteLine("             SIP Server IP Address: {0}:{1}", fxsPortProperties.Value.SipServerIpAddress, fxsPortProperties.Value.SipUdpPort);
                  // The redundant and registration server lines appear only when DefaultToNull
                  // gives a non-null address. Every address is printed with the same SipUdpPort.
                  if (fxsPortProperties.Value.RedundantSipServerIpAddress.DefaultToNull() != null)
                  {
                     Console.WriteLine("             Redundant SIP Server IP Address: {0}:{1}", fxsPortProperties.Value.RedundantSipServerIpAddress, fxsPortProperties.Value.SipUdpPort);
                  }
                  if (fxsPortProperties.Value.RegistrationServerIpAddress.DefaultToNull() != null)
                  {
                     Console.WriteLine("             Registration Server IP Address: {0}:{1}", fxsPortProperties.Value.RegistrationServerIpAddress, fxsPortProperties.Value.SipUdpPort);
                  }
                  if (fxsPortProperties.Value.RedundantRegistrationServerIpAddress.DefaultToNull() != null)
                  {
                     Console.WriteLine("             Redundant Registration Server IP Address: {0}:{1}", fxsPortProperties.Value.RedundantRegistrationServerIpAddress, fxsPortProperties.Value.SipUdpPort);
                  }
                  break;
            }
         }
      }


      /// <summary>
      /// A delete export emits a single DeleteVoiceApplication call and never contacts the wizard.
      /// Otherwise the application is loaded into a local result, so a failure silently produces an
      /// empty command list.
      /// </summary>
      private static List<string> ExportVoiceApplication(Address protocolAddr, bool delete)
      {
         if (delete)
         {
            var commands = new List<string>();
            commands.AddExportCall("DeleteVoiceApplication", protocolAddr);
            return commands;
         }

         var result = MethodResult.OK;
         var dataHandler = RetrieveVoiceApplication(protocolAddr, ref result);
         return result.Success ? ExportVoiceApplication(dataHandler) : new List<string>();
      }

      /// <summary>
      /// The argument count of SetVoicePortProperties varies by mode: 6 for ServerLess (four base
      /// fields plus hotline flag and string), 8 for RemoteExtension (base plus auth user,
      /// password, SIP server and port), and 14 for Server. A port in any other mode gets no line.
      /// Unlike the printout, the export includes AuthUserPassword.
      /// </summary>
      private static List<string> ExportVoiceApplication(BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.IVoiceProtocolAppWizardDataHandler dataHandler)
      {
         var commands = new List<string>();
         commands.AddExportCall("CreateVoiceApplication", dataHandler.SelectedServiceAddress);
         commands.AddExportCall("SetVoiceDtmfTransmitMode", dataHandler.ServiceProperties.DtmfTransmitMode);
         if (dataHandler.SelectedServiceMode != Mode.RemoteExtension)
         {
            commands.AddExportCall("SetVoiceValidInputPattern", dataHandler.ServiceProperties.ValidInputPattern);
         }
         foreach (var fxsPortProperties in dataHandler.FxsPortPropertiesDictionary)
         {
            switch (dataHandler.SelectedServiceMode)
            {
               case Mode.ServerLess:
                  commands.AddExportCall("SetVoicePortProperties", fxsPortProperties.Key, fxsPortProperties.Value.DisplayName, fxsPortProperties.Value.UserName, fxsPortProperties.Value.AudioCodec,
                     fxsPortProperties.Value.UseHotLineDialing, fxsPortProperties.Value.HotLineDialingString);
                  break;
               case Mode.RemoteExtension:
                  commands.AddExportCall("SetVoicePortProperties", fxsPortProperties.Key, fxsPortProperties.Value.DisplayName, fxsPortProperties.Value.UserName, fxsPortProperties.Value.AudioCodec,
                     fxsPortProperties.Value.AuthUserName, fxsPortProperties.Value.AuthUserPassword,
                     fxsPortProperties.Value.SipServerIpAddress, fxsPortProperties.Value.SipUdpPort);
                  break;
               case Mode.Server:
                  commands.AddExportCall("SetVoicePortProperties", fxsPortProperties.Key, fxsPortProperties.Value.DisplayName, fxsPortProperties.Value.UserName, fxsPortProperties.Value.AudioCodec,
                     fxsPortProperties.Value.UseHotLineDialing, fxsPortProperties.Value.HotLineDialingString,
                     fxsPortProperties.Value.AuthUserName, fxsPortProperties.Value.AuthUserPassword,
                     fxsPortProperties.Value.UseCallWaitingService,
                     fxsPortProperties.Value.SipServerIpAddress, fxsPortProperties.Value.SipUdpPort,
                     fxsPortProperties.Value.RedundantSipServerIpAddress, fxsPortProperties.Value.RegistrationServerIpAddress, fxsPortProperties.Value.RedundantRegistrationServerIpAddress);
                  break;
            }
         }
         // Finish closes the command sequence, and the empty string adds a blank separator line to
         // the exported script.
         commands.AddExportCall("Finish");
         commands.Add(string.Empty);
         return commands;
      }

      /// <summary>
      /// applyToAll defaults to false, and a blank rowIndex becomes null so the property carries no
      /// row. When all is true the card argument is never parsed and null is passed, which steers
      /// the call into the apply-to-all branch.
      /// </summary>
      public static void SetVoiceAppDefaultConfig(string cardAddr, string propertyName, string propertyValue, string rowIndex, string applyToAll)
      {
         var all = GetBoolOptional(applyToAll, false);
         rowIndex = string.IsNullOrWhiteSpace(rowIndex) ? null : rowIndex;
         Try(result => SetVoiceAppDefaultConfig(all == true ? null : GetCardAddress(cardAddr), propertyName, propertyValue, rowIndex, all, ref result));
      }

      /// <summary>
      /// A card address wins over applyToAll. With no card and applyToAll not true, no wizard step
      /// runs and nothing is reported.
      /// </summary>
      internal static void SetVoiceAppDefaultConfig(Address cardAddr, string propertyName, string propertyValue, string rowIndex, bool? applyToAll, ref MethodResult result)
      {
         var propertyList = new List<ExpertPropertyValue>
         {
            new ExpertPropertyValue
            {
               Name = propertyName,
               Value = propertyValue,
               RowIndex = rowIndex
            }
         };
         if (cardAddr != null)
         {
            var dataHandler = CreateDataHandlerOfType<VoiceAppDefaultConfigWizardDataHandler>(VoiceAppDefaultConfigWizard.WizardType);
            // Clearing first ensures the handler sends only this one card entry.
            dataHandler.CardPropertiesDictionary.Clear();
            dataHandler.CardPropertiesDictionary.Add(cardAddr, propertyList);
            TakeWizardStep(0, dataHandler, ref result);
            Report("SetVoiceApplicationDefaultConfig", new[] { cardAddr.ToString(), propertyName, propertyValue, rowIndex }, result);
         }
         else if (applyToAll == true)
         {
            var dataHandler = CreateDataHandlerOfType<VoiceAppDefaultConfigWizardDataHandler>(VoiceAppDefaultConfigWizard.WizardType);
            dataHandler.CardPropertiesDictionary.Clear();
            // Apply-to-all uses a freshly created network address as the only key and takes step 1
            // instead of step 0. The report shows an empty card and "True", matching the arguments
            // the export writes for common properties.
            dataHandler.CardPropertiesDictionary.Add(Address.CreateAddress(AddressType.NetworkAddress), propertyList);
            TakeWizardStep(1, dataHandler, ref result);
            Report("SetVoiceApplicationDefaultConfig", new[] { "", propertyName, propertyValue, rowIndex, "True" }, result);
         }
      }

      public static void PrintVoiceAppDefaultConfig()
      {
         Try(result => PrintVoiceAppDefaultConfig(ref result));
      }

      /// <summary>
      /// The handler from RetrieveVoiceAppDefaultConfig is used without checking result. Properties
      /// shared by cards are printed once. Each card header then shows only the count of its
      /// remaining properties, so a card whose properties are all common prints "(0)" with no
      /// lines.
      /// </summary>
      internal static void PrintVoiceAppDefaultConfig(ref MethodResult result)
      {
         var dataHandler = RetrieveVoiceAppDefaultConfig(ref result);
         var commonProperties = dataHandler.GetCommonProperties();
         if (commonProperties.Any())
         {
            Console.WriteLine("Common voice application default config ({0}):", commonProperties.Count);
            foreach (var property in commonProperties)
            {
               PrintProperty(property);
            }
            Console.WriteLine("");
         }
         foreach (var propertiesInCard in dataHandler.CardPropertiesDictionary)
         {
            // Except is a set operation: it removes items equal to common ones under
            // ExpertPropertyValue's equality, and it also drops duplicates within the card's list.
            var propertiesNotInCommon = propertiesInCard.Value.Except(commonProperties).ToList();
            Console.WriteLine("FXS Card: {0} ({1})", propertiesInCard.Key, propertiesNotInCommon.Count);
            if (propertiesNotInCommon.Any())
            {
               foreach (var property in propertiesNotInCommon)
               {
                  PrintProperty(property);
               }
            }
         }

         Report("PrintVoiceApplicationDefaultConfig", new string[0], result);
      }

      /// <summary>
      /// The row index is appended to the name with a dot. For example, name Gain, row "2" and
      /// value 5 print as "    [Gain.2]: 5 ", and a null row prints "[Gain]".
      /// </summary>
      private static void PrintProperty(ExpertPropertyValue property)
      {
         Console.WriteLine("    [{0}{2}]: {1} ", property.Name, property.Value, property.RowIndex != null ? "." + property.RowIndex : "");
      }

      /// <summary>
      /// Step 4 yields the current defaults in CardPropertiesDictionary, which both the printout
      /// and the export read. As with the other loaders, the handler is returned even if the step
      /// failed.
      /// </summary>
      internal static IVoiceAppDefaultConfigWizardDataHandler RetrieveVoiceAppDefaultConfig(ref MethodResult result)
      {
         var dataHandler = CreateDataHandlerOfType<VoiceAppDefaultConfigWizardDataHandler>(BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.VoiceAppDefaultConfigWizard.WizardType);
         TakeWizardStep(4, dataHandler, ref result);
         return dataHandler;
      }

      /// <summary>
      /// A failure to get the element manager skips the second call. Whichever call failed has its
      /// error codes added to result, and an empty list is returned so callers can still iterate.
      /// </summary>
      internal static List<ExpertPropertyDescription> GetExpertPropertyNames(Category category, ref MethodResult result)
      {
         MethodResult methodResult;
         var elementManager = GetElementManager(out methodResult);
         if (methodResult.Success)
         {
            var expertProperties = elementManager.GetExpertPropertyNames(category, Context.Cookie, out methodResult);
            if (methodResult.Success)
            {
               return expertProperties;
            }
         }
         result.AddErrorCodes(methodResult);
         return new List<ExpertPropertyDescription>();
      }

      /// <summary>
      /// A delete export produces no commands. Otherwise the current defaults are loaded, and a
      /// failed load yields an empty list.
      /// </summary>
      private static List<string> ExportVoiceAppDefaultConfig(Address protocolAddr, bool delete)
      {
         if (delete)
         {
            return new List<string>();
         }

         var result = MethodResult.OK;
         var dataHandler = RetrieveVoiceAppDefaultConfig(ref result);
         return result.Success ? ExportVoiceAppDefaultConfig(dataHandler) : new List<string>();
      }

      /// <summary>
      /// Common properties come first as apply-to-all calls with an empty card and true, so the
      /// card-specific values that follow are set after the shared ones when the script is
      /// replayed. A null row index is written as "" for common properties but passed unchanged for
      /// card properties.
      /// </summary>
      private static List<string> ExportVoiceAppDefaultConfig(IVoiceAppDefaultConfigWizardDataHandler dataHandler)
      {
         var commands = new List<string>();

         var commonProperties = dataHandler.GetCommonProperties();

         foreach (var commonProperty in commonProperties)
         {
            commands.AddExportCall("SetVoiceApplicationDefaultConfig", "", commonProperty.Name, commonProperty.Value, commonProperty.RowIndex ?? "", true);
         }
         foreach (var propertiesInCard in dataHandler.CardPropertiesDictionary)
         {
            foreach (var property in propertiesInCard.Value.Except((commonProperties)))
            {
               commands.AddExportCall("SetVoiceApplicationDefaultConfig", propertiesInCard.Key, property.Name, property.Value, property.RowIndex);
            }
         }

         return commands;
      }

      public static void PrintVoiceAppDefaultConfigAllAvailableProperties()
      {
         Try(result => PrintVoiceAppDefaultConfigAllAvailableProperties(ref result));
      }

      /// <summary>
      /// Step 3 fills CardPropertiesDictionary with every available property grouped by table, and
      /// the table name is read from each key's Name. The header's table count includes empty
      /// tables, but the listing skips them.
      /// </summary>
      internal static void PrintVoiceAppDefaultConfigAllAvailableProperties(ref MethodResult result)
      {
         var dataHandler = CreateDataHandlerOfType<VoiceAppDefaultConfigWizardDataHandler>(BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.VoiceAppDefaultConfigWizard.WizardType);
         TakeWizardStep(3, dataHandler, ref result);
         // The total is the sum of all list lengths. For example, tables of 3, 0 and 5 properties
         // print "8 in 3 tables".
         Console.WriteLine("All available properties ({0} in {1} tables):", dataHandler.CardPropertiesDictionary.Sum((kvp => kvp.Value.Count)),
            dataHandler.CardPropertiesDictionary.Count);
         foreach (var propertiesInCard in dataHandler.CardPropertiesDictionary)
         {
            if (propertiesInCard.Value.Any())
            {
               var sampleItem = propertiesInCard.Value.First();
               // The first item's RowIndex is shown as the upper bound of the row range for the
               // whole table. A RowIndex of "8" prints ", index=1..8", and a null RowIndex prints
               // no range.
               var indexString = sampleItem.RowIndex != null ? $", index=1..{sampleItem.RowIndex}" : "";
               Console.WriteLine("- {0} ({1} properties{2})", propertiesInCard.Key.Name, propertiesInCard.Value.Count, indexString);
               foreach (var property in propertiesInCard.Value)
               {
                  Console.WriteLine($"\t- {property.Name}");
               }
            }
         }

         Report("PrintVoiceApplicationDefaultConfigAllAvailableProperties", new string[0], result);
      }

      /// <summary>
      /// Each public SNMP and CarIp method hands off to its internal overload through Try. Argument
      /// conversion such as GetIpAddress, GetInt or GetDouble runs inside the lambda, so it happens
      /// within the Try call.
      /// </summary>
      public static void IsSnmpNorthboundEnabled()
      {
         Try(result => IsSnmpNorthboundEnabled(ref result));
      }

      public static void ReportSnmpNorthboundSettings()
      {
         Try(result => ReportSnmpNorthboundSettings(ref result));
      }

      public static void EnableSnmpNorthbound()
      {
         Try(result => EnableSnmpNorthbound(ref result));
      }

      public static void DisableSnmpNorthbound()
      {
         Try(result => DisableSnmpNorthbound(ref result));
      }

      public static void SetSnmpNorthboundAddress(string ipAddress, string portNumber)
      {
         Try(result => SetSnmpNorthboundAddress(GetIpAddress(ipAddress), GetInt(portNumber), ref result));
      }

      public static void SetSnmpNorthboundRedundantAddress(string ipAddress, string portNumber)
      {
         Try(result => SetSnmpNorthboundRedundantAddress(GetIpAddress(ipAddress), GetInt(portNumber), ref result));
      }

      public static void SetSnmpNorthboundRefreshInterval(string refreshInterval)
      {
         Try(result => SetSnmpNorthboundRefreshInterval(GetDouble(refreshInterval), ref result));
      }

      public static void SetSnmpNorthboundV2Settings(string enabled, string community)
      {
         Try(result => SetSnmpNorthboundV2Settings(GetBool(enabled), community, ref result));
      }

      /// <summary>
      /// The four protocol names are parsed before Try is entered, so an invalid name throws
      /// ArgumentException straight to the caller. Enum.TryParse is case-sensitive here and also
      /// accepts numeric strings.
      /// </summary>
      public static void SetSnmpNorthboundV3Settings(string enabled, string authProtocol, string authPassword,
         string encrProtocol, string encrPassword, string authProtocolAdmin, string authPasswordAdmin, string encrProtocolAdmin,
         string encrPasswordAdmin)
      {
         if (!Enum.TryParse(authProtocol, out AuthenticationProtocol authenticationProtocol))
         {
            throw new ArgumentException(authProtocol + " is not a valid value for the authentication protocol.");
         }
         if (!Enum.TryParse(encrProtocol, out PrivacyProtocol encryptionProtocol))
         {
            throw new ArgumentException(encrProtocol + " is not a valid value for the encryption protocol.");
         }
         if (!Enum.TryParse(authProtocolAdmin, out AuthenticationProtocol authenticationProtocolAdmin))
         {
            throw new ArgumentException(authProtocolAdmin + " is not a valid value for the authentication protocol.");
         }
         if (!Enum.TryParse(encrProtocolAdmin, out PrivacyProtocol encryptionProtocolAdmin))
         {
            throw new ArgumentException(encrProtocolAdmin + " is not a valid value for the encryption protocol.");
         }
         Try(result => SetSnmpNorthboundV3Settings(GetBool(enabled), authenticationProtocol, authPassword,
            encryptionProtocol, encrPassword, authenticationProtocolAdmin, authPasswordAdmin, encryptionProtocolAdmin,
            encrPasswordAdmin, ref result));
      }

      public static void AddSnmpNorthboundManager(string ipAddress, string portNumber)
      {
         Try(result => AddSnmpNorthboundManager(GetIpAddress(ipAddress), GetInt(portNumber), ref result));
      }

      public static void ClearSnmpNorthboundManagers()
      {
         Try(result => ClearSnmpNorthboundManagers(ref result));
      }

      public static void EnableSnmpNorthboundHeartbeat()
      {
         Try(result => EnableSnmpNorthboundHeartbeat(ref result));
      }

      public static void DisableSnmpNorthboundHeartbeat()
      {
         Try(result => DisableSnmpNorthboundHeartbeat(ref result));
      }

      public static void ReportSnmpCounters()
      {
         Try(result => ReportSnmpCounters(ref result));
      }

      public static void AddSnmpCounter(string address, string tableName, string propertyName, string rowIndex, string extraData)
      {
         Try(result => AddSnmpCounter(GetAddress(address), tableName, propertyName, rowIndex, ref result));
      }

      public static void RemoveSnmpCounter(string address, string tableName, string propertyName, string rowIndex)
      {
         Try(result => RemoveSnmpCounter(GetAddress(address), tableName, propertyName, rowIndex, ref result));
      }

      public static void IsCarIpEnabled()
      {
         Try(result => IsCarIpEnabled(ref result));
      }

      public static void ReportCarIpSettings()
      {
         Try(result => ReportCarIpSettings(ref result));
      }

      public static void EnableCarIp()
      {
         Try(result => EnableCarIp(ref result));
      }

      public static void DisableCarIp()
      {
         Try(result => DisableCarIp(ref result));
      }

      /// <summary>
      /// SingleOrDefault returns null when no SN component is configured and throws if more than
      /// one is configured. When the component list cannot be read, the error codes go into result
      /// and null is returned.
      /// </summary>
      private static EndPoint GetSnmpNorthboundEndPoint(ref MethodResult result)
      {
         EndPoint snmpComponent = null;
         MethodResult methodResult;
         var componentList = MasterBootDaemon.GetConfiguredComponents(out methodResult);
         if (methodResult.Success)
         {
            snmpComponent = componentList.SingleOrDefault(ep => ep.ComponentType == ComponentType.SN);
         }
         else
         {
            result.AddErrorCodes(methodResult);
         }
         return snmpComponent;
      }

      /// <summary>
      /// "Enabled" means an SN component is configured. A failed component lookup also prints and
      /// returns False, and the error is left in result.
      /// </summary>
      internal static bool IsSnmpNorthboundEnabled(ref MethodResult result)
      {
         var isEnabled = GetSnmpNorthboundEndPoint(ref result) != null;
         Console.WriteLine($"IsSnmpNorthboundEnabled: {isEnabled}");
         return isEnabled;
      }
   }
}
