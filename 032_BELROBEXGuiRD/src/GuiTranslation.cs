/*
 * Turns resource keys into display text for the GUI: it picks one of many per-module
 * ResourceManager objects, looks the key up for a culture, replaces brand placeholders of the form
 * {{Name}}, and can append a second lookup marked with " #T". Every public Translate and
 * TranslateOrNull overload ends in Translate(input, ResourceManager, culture,
 * returnInputIfMissing); they differ only in the default module (Default), the default culture
 * (CurrentUICulture) and whether a missing key gives back the input or null. The static
 * constructor binds all managers once and fills the placeholder table from the brand registered in
 * the IoC container. That brand must therefore be registered before the class is first touched, or
 * InitGlobalReplacements must be called again afterwards. Alarm texts are found from a numeric
 * module id and alarm code, with a fallback search through the caller-supplied
 * ModuleResourceManagers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;
using BELROBEX.IocContainer;

namespace BELROBEX.GuiRD
{
    public static class GuiTranslation
    {
        /// <summary>
        /// The text shown for a value that is not there (a row's empty extra info).
        /// </summary>
        public const string DefaultNullValue = "";

        /// <summary>
        /// Each field holds the ResourceManager of one generated resource class. They are assigned
        /// only in the static constructor and handed out by GetModuleResourceSet, one per
        /// ModuleType case, with resourceManagerDefault serving every unlisted case.
        /// </summary>
        private static readonly ResourceManager resourceManagerDefault;
        private static readonly ResourceManager resourceManagerEM;
        private static readonly ResourceManager resourceManagerWizards;
        private static readonly ResourceManager resourceManagerDashboard;
        private static readonly ResourceManager resourceManagerMainApp;
        private static readonly ResourceManager resourceManagerProperties;
        private static readonly ResourceManager resourceManagerAlarms;
        private static readonly ResourceManager resourceManagerDatabaseSelection;
        private static readonly ResourceManager resourceManagerDownLoad;
        private static readonly ResourceManager resourceManagerNx0xx;
        private static readonly ResourceManager resourceManagerNetworkMonitor;
        private static readonly ResourceManager resourceManagerLicenseManager;
        private static readonly ResourceManager resourceManagerBunkerHillE1x16;
        private static readonly ResourceManager resourceManagerBunkerHillE1x16Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillE1x16Property;
        private static readonly ResourceManager resourceManagerIWCF;
        private static readonly ResourceManager resourceManagerInventoryManager;
        private static readonly ResourceManager resourceManagerErrorCodes;
        private static readonly ResourceManager resourceManagerBunkerHill;
        private static readonly ResourceManager resourceManagerBunkerHill_CSM_Alarm;
        private static readonly ResourceManager resourceManagerCommon;
        private static readonly ResourceManager resourceManagerTestNode;
        private static readonly ResourceManager resourceManagerBunkerHillE1;
        private static readonly ResourceManager resourceManagerBunkerHillE1Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillE1Property;
        private static readonly ResourceManager resourceManagerBunkerHillT1x16;
        private static readonly ResourceManager resourceManagerBunkerHillT1x16Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillT1x16Property;
        /// <summary>
        /// The ISSL-named fields below are used as they stand: GetModuleResourceSet returns them
        /// for ModuleType.BunkerHill_MELREMEX_L3 and ModuleType.BunkerHill_MELREMEX_L2.
        /// </summary>
        private static readonly ResourceManager resourceManagerBunkerHillMELREMEX;
        private static readonly ResourceManager resourceManagerBunkerHillMELREMEXAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillMELREMEXProperty;
        private static readonly ResourceManager resourceManagerBunkerHillISSL3;
        private static readonly ResourceManager resourceManagerBunkerHillMELREMEXAlarmL3;
        private static readonly ResourceManager resourceManagerBunkerHillMELREMEXPropertyL3;
        private static readonly ResourceManager resourceManagerBunkerHillISSL2;
        private static readonly ResourceManager resourceManagerBunkerHillMELREMEXAlarmL2;
        private static readonly ResourceManager resourceManagerBunkerHillMELREMEXPropertyL2;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x1G;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x1GAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillFXS8;
        private static readonly ResourceManager resourceManagerBunkerHillFXS8Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillFXS8Property;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x1GProperty;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x1GOptical;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x1GOpticalAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x1GOpticalProperty;
        private static readonly ResourceManager resourceManagerBunkerHillSHDSL;
        private static readonly ResourceManager resourceManagerBunkerHillSHDSLAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillSHDSLProperty;
        private static readonly ResourceManager resourceManagerBunkerHillSystemCard;
        private static readonly ResourceManager resourceManagerBunkerHillSystemCardAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillSystemCardProperty;
        private static readonly ResourceManager resourceManagerBunkerHillC3794E1;
        private static readonly ResourceManager resourceManagerBunkerHillC3794E1Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillC3794E1Property;
        private static readonly ResourceManager resourceManagerBunkerHillC3794;
        private static readonly ResourceManager resourceManagerBunkerHillC3794Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillC3794Property;
        private static readonly ResourceManager resourceManagerBunkerHillT1C3794T1;
        private static readonly ResourceManager resourceManagerBunkerHillT1C3794T1Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillT1C3794T1Property;
        private static readonly ResourceManager resourceManagerBunkerHillT1C3794;
        private static readonly ResourceManager resourceManagerBunkerHillT1C3794Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillT1C3794Property;
        private static readonly ResourceManager resourceManagerBunkerHillT1;
        private static readonly ResourceManager resourceManagerBunkerHillT1Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillT1Property;
        private static readonly ResourceManager resourceManagerBunkerHillSerial;
        private static readonly ResourceManager resourceManagerBunkerHillSerialAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillSerialProperty;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN1x10G;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x10G;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN1x10GAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x10GAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN1x10GProperty;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN4x10GProperty;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN40G;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN40GAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillLANWAN40GProperty;
        private static readonly ResourceManager resourceManagerBunkerHillFOURWIRE;
        private static readonly ResourceManager resourceManagerBunkerHillFOURWIREAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillFOURWIREProperty;
        private static readonly ResourceManager resourceManagerBunkerHillFOURCODIR;
        private static readonly ResourceManager resourceManagerBunkerHillFOURCODIRAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillFOURCODIRProperty;
        private static readonly ResourceManager resourceManagerBunkerHillOLS;
        private static readonly ResourceManager resourceManagerBunkerHillOLSAlarm;
        private static readonly ResourceManager resourceManagerBunkerHillOLSProperty;
        private static readonly ResourceManager resourceManagerBunkerHillOLSE1;
        private static readonly ResourceManager resourceManagerBunkerHillOLSE1Alarm;
        private static readonly ResourceManager resourceManagerBunkerHillOLSE1Property;
        /// <summary>
        /// Maps each placeholder token (for example "{{ProgramName}}") to its brand text.
        /// InitGlobalReplacements clears and refills it, and PerformGlobalReplacements applies
        /// every entry to each looked-up string that contains "{{".
        /// </summary>
        internal static readonly Dictionary<string, string> GlobalReplacements;

        /// <summary>
        /// When true, every successful lookup through any Translate path gets " #T" plus a second
        /// lookup of the same key appended (see AddUniqueNumberSuffix), so this flag changes the
        /// text of the whole GUI at once.
        /// </summary>
        public static bool ShowUniqueNumberSuffix { get; set; }
        /// <summary>
        /// Set from outside this class; null until then. It is read only by the alarm
        /// TranslateOrNull when the module id has no entry in GetModuleType, and then every value
        /// is searched for message, text and help.
        /// </summary>
        public static Dictionary<string, ResourceManager> ModuleResourceManagers { get; set; }

        /// <summary>
        /// Runs once, on first use of any member of the class. If the brand lookup inside
        /// InitGlobalReplacements fails here, the table keeps whatever entries were added before
        /// the failure, and placeholders without an entry stay in the output unchanged until
        /// InitGlobalReplacements is called again.
        /// </summary>
        static GuiTranslation()
        {
            // resourceManagerDefault is what GetModuleResourceSet returns for ModuleType.Default
            // and for any module type without its own case, so the plain Translate(string)
            // overloads read from these resources.
            resourceManagerDefault = Properties.Resources.ResourceManager;
            resourceManagerEM = EM.TranslationsEM.ResourceManager;
            resourceManagerWizards = Wizards.TranslationsWizards.ResourceManager;
            resourceManagerDashboard = Dashboard.TranslationsDashboard.ResourceManager;
            resourceManagerMainApp = MainApp.TranslationsMainApp.ResourceManager;
            resourceManagerProperties = Property.TranslationsProperties.ResourceManager;
            resourceManagerAlarms = Alarms.TranslationsAlarms.ResourceManager;
            resourceManagerDatabaseSelection = DatabaseSelection.TranslationsDatabaseSelection.ResourceManager;
            resourceManagerDownLoad = Download.TranslationsDownLoad.ResourceManager;
            resourceManagerNx0xx = Nx0xx.TranslationsNx0xx.ResourceManager;
            resourceManagerNetworkMonitor = NetworkMonitor.TranslationsNetworkMonitor.ResourceManager;
            resourceManagerLicenseManager = LicenseManager.TranslationsLicenseManager.ResourceManager;
            resourceManagerBunkerHillE1x16 = GeneratedTranslations.E1x16.BunkerHill_E1x16.ResourceManager;
            resourceManagerBunkerHillE1x16Alarm = GeneratedTranslations.E1x16.BunkerHill_E1x16AlarmText.ResourceManager;
            resourceManagerBunkerHillE1x16Property = GeneratedTranslations.E1x16.BunkerHill_E1x16PropertyText.ResourceManager;
            resourceManagerIWCF = IWCF.TranslationsIWCF.ResourceManager;
            resourceManagerInventoryManager = InventoryManager.TranslationsInventoryManager.ResourceManager;
            resourceManagerErrorCodes = ErrorCodes.TranslationsErrorCodes.ResourceManager;
            // This manager comes from the AlviRel resource class but is stored under the
            // BunkerHill name. It is returned for ModuleType.BunkerHill, which GetModuleType gives
            // for alarm module id 5.
            resourceManagerBunkerHill = AlviRel.TranslationsAlviRel.ResourceManager;
            resourceManagerBunkerHill_CSM_Alarm = ElementManager.CSM.TranslationsCSMAlarmText.ResourceManager;
            resourceManagerCommon = Common.TranslationsCommon.ResourceManager;
            resourceManagerTestNode = TestNode.TranslationsTestNode.ResourceManager;
            resourceManagerBunkerHillE1 = GeneratedTranslations.E1.BunkerHill_E1.ResourceManager;
            resourceManagerBunkerHillE1Alarm = GeneratedTranslations.E1.BunkerHill_E1AlarmText.ResourceManager;
            resourceManagerBunkerHillE1Property = GeneratedTranslations.E1.BunkerHill_E1PropertyText.ResourceManager;
            resourceManagerBunkerHillT1x16 = GeneratedTranslations.T1x16.BunkerHill_T1x16.ResourceManager;
            resourceManagerBunkerHillT1x16Alarm = GeneratedTranslations.T1x16.BunkerHill_T1x16AlarmText.ResourceManager;
            resourceManagerBunkerHillT1x16Property = GeneratedTranslations.T1x16.BunkerHill_T1x16PropertyText.ResourceManager;
            resourceManagerBunkerHillMELREMEX = GeneratedTranslations.MELREMEX.BunkerHill_MELREMEX.ResourceManager;
            resourceManagerBunkerHillMELREMEXAlarm = GeneratedTranslations.MELREMEX.AlviRel_MELREMEXAlarmText.ResourceManager;
            resourceManagerBunkerHillMELREMEXProperty = GeneratedTranslations.MELREMEX.BunkerHill_MELREMEXPropertyText.ResourceManager;
            resourceManagerBunkerHillISSL3 = GeneratedTranslations.MELREMEX_L3.BunkerHill_MELREMEX_L3.ResourceManager;
            resourceManagerBunkerHillMELREMEXAlarmL3 = GeneratedTranslations.MELREMEX_L3.AlviRel_MELREMEX_L3AlarmText.ResourceManager;
            resourceManagerBunkerHillMELREMEXPropertyL3 = GeneratedTranslations.MELREMEX_L3.AlviRel_MELREMEX_L3PropertyText.ResourceManager;
            resourceManagerBunkerHillISSL2 = GeneratedTranslations.MELREMEX_L2.BunkerHill_MELREMEX_L2.ResourceManager;
            resourceManagerBunkerHillMELREMEXAlarmL2 = GeneratedTranslations.MELREMEX_L2.BunkerHill_MELREMEX_L2AlarmText.ResourceManager;
            resourceManagerBunkerHillMELREMEXPropertyL2 = GeneratedTranslations.MELREMEX_L2.BunkerHill_MELREMEX_L2PropertyText.ResourceManager;
            resourceManagerBunkerHillLANWAN4x1G = GeneratedTranslations.LANWAN4x1G.BunkerHill_LANWAN4x1G.ResourceManager;
            resourceManagerBunkerHillLANWAN4x1GAlarm = GeneratedTranslations.LANWAN4x1G.BunkerHill_LANWAN4x1GAlarmText.ResourceManager;
            resourceManagerBunkerHillFXS8 = GeneratedTranslations.FXS8.BunkerHill_FXS8.ResourceManager;
            resourceManagerBunkerHillFXS8Alarm = GeneratedTranslations.FXS8.BunkerHill_FXS8AlarmText.ResourceManager;
            resourceManagerBunkerHillFXS8Property = GeneratedTranslations.FXS8.BunkerHill_FXS8PropertyText.ResourceManager;
            resourceManagerBunkerHillLANWAN4x1GProperty = GeneratedTranslations.LANWAN4x1G.BunkerHill_LANWAN4x1GPropertyText.ResourceManager;
            resourceManagerBunkerHillLANWAN4x1GOptical = GeneratedTranslations.LANWAN4x1GOptical.BunkerHill_LANWAN4x1GOptical.ResourceManager;
            resourceManagerBunkerHillLANWAN4x1GOpticalAlarm = GeneratedTranslations.LANWAN4x1GOptical.BunkerHill_LANWAN4x1GOpticalAlarmText.ResourceManager;
            resourceManagerBunkerHillLANWAN4x1GOpticalProperty = GeneratedTranslations.LANWAN4x1GOptical.BunkerHill_LANWAN4x1GOpticalPropertyText.ResourceManager;
            resourceManagerBunkerHillSHDSL = GeneratedTranslations.SHDSL.BunkerHill_SHDSL.ResourceManager;
            resourceManagerBunkerHillSHDSLAlarm = GeneratedTranslations.SHDSL.BunkerHill_SHDSLAlarmText.ResourceManager;
            resourceManagerBunkerHillSHDSLProperty = GeneratedTranslations.SHDSL.BunkerHill_SHDSLPropertyText.ResourceManager;
            resourceManagerBunkerHillSystemCard = GeneratedTranslations.SystemCard.BunkerHill_SystemCard.ResourceManager;
            resourceManagerBunkerHillSystemCardAlarm = GeneratedTranslations.SystemCard.BunkerHill_SystemCardAlarmText.ResourceManager;
            resourceManagerBunkerHillSystemCardProperty = GeneratedTranslations.SystemCard.BunkerHill_SystemCardPropertyText.ResourceManager;
            resourceManagerBunkerHillC3794E1 = GeneratedTranslations.E1C3794E1.BunkerHill_E1C3794E1.ResourceManager;
            resourceManagerBunkerHillC3794E1Alarm = GeneratedTranslations.E1C3794E1.AlviRel_E1C3794E1AlarmText.ResourceManager;
            resourceManagerBunkerHillC3794E1Property = GeneratedTranslations.E1C3794E1.BunkerHill_E1C3794E1PropertyText.ResourceManager;
            resourceManagerBunkerHillC3794 = GeneratedTranslations.E1C3794.BunkerHill_E1C3794.ResourceManager;
            resourceManagerBunkerHillC3794Alarm = GeneratedTranslations.E1C3794.BunkerHill_E1C3794AlarmText.ResourceManager;
            resourceManagerBunkerHillC3794Property = GeneratedTranslations.E1C3794.BunkerHill_E1C3794PropertyText.ResourceManager;
            resourceManagerBunkerHillT1C3794T1 = GeneratedTranslations.T1C3794T1.BunkerHill_T1C3794T1.ResourceManager;
            resourceManagerBunkerHillT1C3794T1Alarm = GeneratedTranslations.T1C3794T1.BunkerHill_T1C3794T1AlarmText.ResourceManager;
            resourceManagerBunkerHillT1C3794T1Property = GeneratedTranslations.T1C3794T1.BunkerHill_T1C3794T1PropertyText.ResourceManager;
            resourceManagerBunkerHillT1C3794 = GeneratedTranslations.T1C3794.BunkerHill_T1C3794.ResourceManager;
            resourceManagerBunkerHillT1C3794Alarm = GeneratedTranslations.T1C3794.BunkerHill_T1C3794AlarmText.ResourceManager;
            resourceManagerBunkerHillT1C3794Property = GeneratedTranslations.T1C3794.BunkerHill_T1C3794PropertyText.ResourceManager;
            resourceManagerBunkerHillT1 = GeneratedTranslations.T1.BunkerHill_T1.ResourceManager;
            resourceManagerBunkerHillT1Alarm = GeneratedTranslations.T1.BunkerHill_T1AlarmText.ResourceManager;
            resourceManagerBunkerHillT1Property = GeneratedTranslations.T1.BunkerHill_T1PropertyText.ResourceManager;
            resourceManagerBunkerHillSerial = GeneratedTranslations.SERIAL.BunkerHill_SERIAL.ResourceManager;
            resourceManagerBunkerHillSerialAlarm = GeneratedTranslations.SERIAL.BunkerHill_SERIALAlarmText.ResourceManager;
            resourceManagerBunkerHillSerialProperty = GeneratedTranslations.SERIAL.BunkerHill_SERIALPropertyText.ResourceManager;
            resourceManagerBunkerHillLANWAN1x10G = GeneratedTranslations.LANWAN1x10G.BunkerHill_LANWAN1x10G.ResourceManager;
            resourceManagerBunkerHillLANWAN4x10G = GeneratedTranslations.LANWAN4x10G.BunkerHill_LANWAN4x10G.ResourceManager;
            resourceManagerBunkerHillLANWAN1x10GAlarm = GeneratedTranslations.LANWAN1x10G.BunkerHill_LANWAN1x10GAlarmText.ResourceManager;
            resourceManagerBunkerHillLANWAN4x10GAlarm = GeneratedTranslations.LANWAN4x10G.BunkerHill_LANWAN4x10GAlarmText.ResourceManager;
            resourceManagerBunkerHillLANWAN1x10GProperty = GeneratedTranslations.LANWAN1x10G.BunkerHill_LANWAN1x10GPropertyText.ResourceManager;
            resourceManagerBunkerHillLANWAN4x10GProperty = GeneratedTranslations.LANWAN4x10G.BunkerHill_LANWAN4x10GPropertyText.ResourceManager;
            resourceManagerBunkerHillLANWAN40G = GeneratedTranslations.LANWAN1x40G.BunkerHill_LANWAN1x40G.ResourceManager;
            resourceManagerBunkerHillLANWAN40GAlarm = GeneratedTranslations.LANWAN1x40G.BunkerHill_LANWAN1x40GAlarmText.ResourceManager;
            resourceManagerBunkerHillLANWAN40GProperty = GeneratedTranslations.LANWAN1x40G.BunkerHill_LANWAN1x40GPropertyText.ResourceManager;
            resourceManagerBunkerHillFOURWIRE = GeneratedTranslations.FourWire.BunkerHill_FourWire.ResourceManager;
            resourceManagerBunkerHillFOURWIREAlarm = GeneratedTranslations.FourWire.BunkerHill_FourWireAlarmText.ResourceManager;
            resourceManagerBunkerHillFOURWIREProperty = GeneratedTranslations.FourWire.BunkerHill_FourWirePropertyText.ResourceManager;
            resourceManagerBunkerHillFOURCODIR = GeneratedTranslations.FourCodir.BunkerHill_FourCodir.ResourceManager;
            resourceManagerBunkerHillFOURCODIRAlarm = GeneratedTranslations.FourCodir.BunkerHill_FourCodirAlarmText.ResourceManager;
            resourceManagerBunkerHillFOURCODIRProperty = GeneratedTranslations.FourCodir.BunkerHill_FourCodirPropertyText.ResourceManager;
            resourceManagerBunkerHillOLS = GeneratedTranslations.OLS.BunkerHill_OLS.ResourceManager;
            resourceManagerBunkerHillOLSAlarm = GeneratedTranslations.OLS.BunkerHill_OLSAlarmText.ResourceManager;
            resourceManagerBunkerHillOLSProperty = GeneratedTranslations.OLS.BunkerHill_OLSPropertyText.ResourceManager;
            resourceManagerBunkerHillOLSE1 = GeneratedTranslations.OLSE1.BunkerHill_OLSE1.ResourceManager;
            resourceManagerBunkerHillOLSE1Alarm = GeneratedTranslations.OLSE1.BunkerHill_OLSE1AlarmText.ResourceManager;
            resourceManagerBunkerHillOLSE1Property = GeneratedTranslations.OLSE1.BunkerHill_OLSE1PropertyText.ResourceManager;
            // The dictionary has to exist before InitGlobalReplacements runs, because that method
            // starts by calling Clear on it.
            GlobalReplacements = new Dictionary<string, string>();
            InitGlobalReplacements();
        }

        /// <summary>
        /// Default resources, current UI culture; a missing key returns the input itself, so the
        /// caller always gets a string to show.
        /// </summary>
        public static string Translate(string input)
        {
            return Translate(input, ModuleType.Default, CultureInfo.CurrentUICulture, true);
        }

        /// <summary>
        /// Same lookup as Translate(string), but a missing or empty translation gives null, so
        /// callers can detect a key with no entry.
        /// </summary>
        public static string TranslateOrNull(string input)
        {
            return Translate(input, ModuleType.Default, CultureInfo.CurrentUICulture, false);
        }

        /// <summary>
        /// Like Translate(string), but for an explicit culture instead of the thread's current UI
        /// culture.
        /// </summary>
        public static string Translate(string input, CultureInfo cultureInfo)
        {
            return Translate(input, ModuleType.Default, cultureInfo, true);
        }

        public static string TranslateOrNull(string input, CultureInfo cultureInfo)
        {
            return Translate(input, ModuleType.Default, cultureInfo, false);
        }

        /// <summary>
        /// Looks the key up in the resources of the given module, using the UI culture at the
        /// moment of the call; a culture change at run time takes effect on the next call.
        /// </summary>
        public static string Translate(string input, ModuleType moduleType)
        {
            return Translate(input, moduleType, CultureInfo.CurrentUICulture, true);
        }

        /// <summary>
        /// Unlike the other TranslateOrNull overloads, this one also treats a resource value
        /// containing the marker **NoTranslation** as missing.
        /// </summary>
        public static string TranslateOrNull(string input, ModuleType moduleType)
        {
            var translation = Translate(input, moduleType, CultureInfo.CurrentUICulture, false);

            // The marker is searched anywhere in the text, after placeholder replacement and any "
            // #T" suffix. For example "**NoTranslation** Port" also gives null.
            if (translation != null && translation.Contains("**NoTranslation**"))
            {
                return null;
            }

            return translation;
        }

        /// <summary>
        /// Module and culture are both explicit; a missing key returns the input.
        /// </summary>
        public static string Translate(string input, ModuleType moduleType, CultureInfo cultureInfo)
        {
            return Translate(input, moduleType, cultureInfo, true);
        }

        /// <summary>
        /// Module and culture are both explicit; a missing key returns null, and the
        /// **NoTranslation** marker is not checked here.
        /// </summary>
        public static string TranslateOrNull(string input, ModuleType moduleType, CultureInfo cultureInfo)
        {
            return Translate(input, moduleType, cultureInfo, false);
        }

        /// <summary>
        /// Resolves the module type to its ResourceManager and delegates; a module type without its
        /// own case falls back to the default resources.
        /// </summary>
        public static string Translate(string input, ModuleType moduleType, CultureInfo cultureInfo,
            bool returnInputIfMissing)
        {
            // GetModuleResourceSet never returns null for a case it lists, because each field was
            // assigned in the static constructor.
            var resourceManager = GetModuleResourceSet(moduleType);
            return Translate(input, resourceManager, cultureInfo, returnInputIfMissing);
        }
        /// <summary>
        /// Core of every lookup: resource value, then placeholder replacement, then the optional
        /// suffix, then the choice between the result, the input or null. Callers with their own
        /// ResourceManager, such as the alarm lookup over ModuleResourceManagers, enter here
        /// directly.
        /// </summary>
        public static string Translate(string input, ResourceManager resourceManager, CultureInfo cultureInfo,
            bool returnInputIfMissing)
        {
            // An empty or null key returns an empty string before any lookup, even when
            // returnInputIfMissing is false, so TranslateOrNull("") gives "" and not null.
            if (string.IsNullOrEmpty(input))
            {
                return String.Empty;
            }

            // ResourceManager.GetString returns null for a key absent from the culture and its
            // fallback cultures, and null is carried through the next two steps.
            string output = resourceManager.GetString(input, cultureInfo);

            // Placeholders are replaced before the suffix is added, so the appended lookup text is
            // not searched for placeholders.
            output = PerformGlobalReplacements(output);

            // With ShowUniqueNumberSuffix on, even an empty resource value becomes non-empty here
            // (" #T" plus the second lookup), so it is returned instead of falling back to the
            // input.
            output = AddUniqueNumberSuffix(input, output, resourceManager);

            // Both null (key not found) and an empty resource value count as missing from here on.
            if (!string.IsNullOrEmpty(output))
            {
                return output;
            }

            // Example: key "Save" with no entry returns "Save" when returnInputIfMissing is true,
            // and null when it is false.
            if (returnInputIfMissing)
            {
                return input;
            }
            return null;
        }

        /// <summary>
        /// Only called from the core Translate. A null output is left null, so a missing key is
        /// never turned into a suffix-only string.
        /// </summary>
        private static string AddUniqueNumberSuffix(string input, string output, ResourceManager resourceManager)
        {
            // The flag is read on every call, so toggling it affects the next lookup without any
            // reload.
            if (ShowUniqueNumberSuffix && output != null)
            {
                // A new CultureInfo is built on each call. The variable name mentions en-GB, but
                // the culture actually used is "en-ZW".
                var cultureEnGbTranslations = new CultureInfo("en-ZW");

                // Example: output "Port" and an "en-ZW" value "42" give "Port #T42". If that
                // second lookup finds nothing, string concatenation treats the null as empty and
                // the result is "Port #T".
                output = output + " #T" + resourceManager.GetString(input, cultureEnGbTranslations);
            }
            return output;
        }

        /// <summary>
        /// Returns the text unchanged when it is null or contains no "{{", so most strings skip the
        /// loop over the table.
        /// </summary>
        private static string PerformGlobalReplacements(string text)
        {
            // The check uses an ordinal search, so it does not depend on the current culture's
            // comparison rules.
            if (text != null && text.IndexOf("{{", StringComparison.Ordinal) >= 0)
            {
                foreach (var replacement in GlobalReplacements)
                {
                    // Each entry is applied in turn to the result of the previous one. If a brand
                    // property was null, string.Replace with a null new value removes the token,
                    // so "Welcome to {{ProgramName}}" would become "Welcome to ".
                    text = text.Replace(replacement.Key ?? "", replacement.Value);
                }
            }

            return text;
        }

        /// <summary>
        /// Public so the table can be rebuilt after the brand is registered or changed. It reads
        /// the IBrand instance from the IoC container at call time and stores its current property
        /// values; later changes to the brand are not seen until the next call.
        /// </summary>
        public static void InitGlobalReplacements()
        {
            try
            {
                // Clearing first makes repeated calls safe against Dictionary.Add's duplicate-key
                // exception, and drops old brand values.
                GlobalReplacements.Clear();
                // If the container has no IBrand, or the call throws for another reason, control
                // jumps to the catch, leaving only the entries added so far.
                var brand = IoContainer.Container.GetInstanceOf<IBrand>();
                // Keys include the braces because PerformGlobalReplacements replaces the whole
                // token, for example "{{CompanyName}}", and not the bare name.
                GlobalReplacements.Add("{{FullCompanyName}}", brand.FullCompanyName);
                GlobalReplacements.Add("{{CompanyName}}", brand.CompanyName);
                GlobalReplacements.Add("{{NetworkName}}", brand.NetworkName);
                GlobalReplacements.Add("{{ProgramName}}", brand.ProgramName);
                GlobalReplacements.Add("{{XT1104}}", brand.XT1104AName);
                GlobalReplacements.Add("{{XT2206}}", brand.XT2206AName);
                GlobalReplacements.Add("{{XT2209}}", brand.XT2209AName);
                GlobalReplacements.Add("{{XT2210}}", brand.XT2210AName);
                GlobalReplacements.Add("{{XT2215}}", brand.XT2215AName);
            }
            catch (Exception)
            {
                // The failure is only written to the console and not rethrown, so the static
                // constructor still completes and translations work without placeholder
                // replacement.
                Console.WriteLine("The Brand should be initialized before loading any translations!");
            }
        }

        /// <summary>
        /// Accepts the module type as its enum member name, for example "Alarms" becomes
        /// ModuleType.Alarms. A missing key always returns the input.
        /// </summary>
        public static string Translate(string input, string moduleType, CultureInfo cultureInfo)
        {
            ModuleType mType;

            try
            {
                // Enum.Parse is case-sensitive and also accepts numeric strings. A number with no
                // enum member parses without error, and GetModuleResourceSet then sends it to the
                // default resources.
                mType = (ModuleType)Enum.Parse(typeof(ModuleType), moduleType);
            }
            catch (Exception)
            {
                // A null, empty or unknown name makes Enum.Parse throw; the lookup then silently
                // uses the default resources instead of failing.
                mType = ModuleType.Default;
            }
            return Translate(input, mType, cultureInfo, true);
        }

        /// <summary>
        /// Alarm lookup in the current UI culture; see the overload below.
        /// </summary>
        public static void TranslateOrNull(int moduleId, int code, out string message, out string text, out string help)
        {
            TranslateOrNull(moduleId, code, out message, out text, out help, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Fills message, text and help for one alarm. Each is null when no resource gives a
        /// non-empty value. The keys are the alarm key plus "msg", "txt" and "hlp".
        /// </summary>
        public static void TranslateOrNull(int moduleId, int code, out string message, out string text, out string help, CultureInfo cultureInfo)
        {
            // All three outputs start as null so that they have a defined value on every path,
            // including an unknown module id while ModuleResourceManagers is null.
            message = text = help = null;

            // Example: module id 8 and code 3 give "Alarm_8_3_", so the three keys are
            // "Alarm_8_3_msg", "Alarm_8_3_txt" and "Alarm_8_3_hlp".
            var alarmKey = GetAlarmKey(moduleId, code);
            // A known id names exactly one resource set; only an unmapped id (for example 3 or 29)
            // leads to the search over ModuleResourceManagers.
            var moduleType = GetModuleType(moduleId);

            if (moduleType.HasValue)
            {
                var resourceManager = GetModuleResourceSet(moduleType.Value);
                // returnInputIfMissing is false, so an absent key yields null and the raw key is
                // never shown as alarm text.
                message = Translate(alarmKey + "msg", resourceManager, cultureInfo, false);
                text = Translate(alarmKey + "txt", resourceManager, cultureInfo, false);
                help = Translate(alarmKey + "hlp", resourceManager, cultureInfo, false);
            }
            else if (ModuleResourceManagers != null)
            {
                // Every manager is visited. Each field keeps the first non-blank value found in
                // the dictionary's enumeration order, and a field that is already filled is not
                // looked up again in later managers.
                foreach (var rm in ModuleResourceManagers.Values)
                {
                    // IsNullOrWhiteSpace also treats a whitespace-only value from an earlier
                    // manager as missing, so a later manager can replace it.
                    if (string.IsNullOrWhiteSpace(message)) message = Translate(alarmKey + "msg", rm, cultureInfo, false);
                    if (string.IsNullOrWhiteSpace(text)) text = Translate(alarmKey + "txt", rm, cultureInfo, false);
                    if (string.IsNullOrWhiteSpace(help)) help = Translate(alarmKey + "hlp", rm, cultureInfo, false);
                }
            }
        }

        /// <summary>
        /// Returns the named resource as a Bitmap, or null when the name is empty, not found, or
        /// refers to a resource of another type.
        /// </summary>
        public static Bitmap GetBitmap(string input, ModuleType module)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }

            // GetObject without a culture argument uses the current UI culture; the as-cast turns
            // a non-Bitmap object into null instead of throwing.
            return GetModuleResourceSet(module).GetObject(input) as Bitmap;
        }

        /// <summary>
        /// Maps each module type to the manager bound in the static constructor. Adding a module
        /// needs a new field, its assignment and a case here; without the case the module silently
        /// reads the default resources.
        /// </summary>
        internal static ResourceManager GetModuleResourceSet(ModuleType module)
        {
            // A plain switch on the enum; each case returns directly, so there is no fall-through.
            switch (module)
            {
                case ModuleType.ElementManager:
                    return resourceManagerEM;
                case ModuleType.Wizard:
                    return resourceManagerWizards;
                case ModuleType.Dashboard:
                    return resourceManagerDashboard;
                case ModuleType.MainApp:
                    return resourceManagerMainApp;
                case ModuleType.Properties:
                    return resourceManagerProperties;
                case ModuleType.Alarms:
                    return resourceManagerAlarms;
                case ModuleType.DatabaseSelection:
                    return resourceManagerDatabaseSelection;
                case ModuleType.Download:
                    return resourceManagerDownLoad;
                case ModuleType.Nx0xx:
                    return resourceManagerNx0xx;
                case ModuleType.NetworkMonitor:
                    return resourceManagerNetworkMonitor;
                case ModuleType.LicenseManager:
                    return resourceManagerLicenseManager;
                case ModuleType.IWCF:
                    return resourceManagerIWCF;
                case ModuleType.InventoryManager:
                    return resourceManagerInventoryManager;
                case ModuleType.ErrorCodes:
                    return resourceManagerErrorCodes;
                case ModuleType.BunkerHill:
                    return resourceManagerBunkerHill;
                case ModuleType.BunkerHill_CSM_Alarm:
                    return resourceManagerBunkerHill_CSM_Alarm;
                case ModuleType.Common:
                    return resourceManagerCommon;
                case ModuleType.TestNode:
                    return resourceManagerTestNode;
                case ModuleType.BunkerHill_E1:
                    return resourceManagerBunkerHillE1;
                case ModuleType.BunkerHill_E1_Alarm:
                    return resourceManagerBunkerHillE1Alarm;
                case ModuleType.BunkerHill_E1_Property:
                    return resourceManagerBunkerHillE1Property;
                case ModuleType.BunkerHill_LANWAN4x1G:
                    return resourceManagerBunkerHillLANWAN4x1G;
                case ModuleType.BunkerHill_LANWAN4x1G_Alarm:
                    return resourceManagerBunkerHillLANWAN4x1GAlarm;
                case ModuleType.BunkerHill_LANWAN4x1G_Property:
                    return resourceManagerBunkerHillLANWAN4x1GProperty;
                case ModuleType.BunkerHill_LANWAN4x1GOptical:
                    return resourceManagerBunkerHillLANWAN4x1GOptical;
                case ModuleType.BunkerHill_LANWAN4x1GOptical_Alarm:
                    return resourceManagerBunkerHillLANWAN4x1GOpticalAlarm;
                case ModuleType.BunkerHill_LANWAN4x1GOptical_Property:
                    return resourceManagerBunkerHillLANWAN4x1GOpticalProperty;
                case ModuleType.BunkerHill_SHDSL:
                    return resourceManagerBunkerHillSHDSL;
                case ModuleType.BunkerHill_SHDSL_Alarm:
                    return resourceManagerBunkerHillSHDSLAlarm;
                case ModuleType.BunkerHill_SHDSL_Property:
                    return resourceManagerBunkerHillSHDSLProperty;
                case ModuleType.BunkerHill_SystemCard:
                    return resourceManagerBunkerHillSystemCard;
                case ModuleType.BunkerHill_SystemCard_Alarm:
                    return resourceManagerBunkerHillSystemCardAlarm;
                case ModuleType.BunkerHill_SystemCard_Property:
                    return resourceManagerBunkerHillSystemCardProperty;
                case ModuleType.BunkerHill_MELREMEX:
                    return resourceManagerBunkerHillMELREMEX;
                case ModuleType.BunkerHill_MELREMEX_Alarm:
                    return resourceManagerBunkerHillMELREMEXAlarm;
                case ModuleType.BunkerHill_MELREMEX_Property:
                    return resourceManagerBunkerHillMELREMEXProperty;
                case ModuleType.BunkerHill_MELREMEX_L3:
                    return resourceManagerBunkerHillISSL3;
                case ModuleType.BunkerHill_MELREMEX_L3_Alarm:
                    return resourceManagerBunkerHillMELREMEXAlarmL3;
                case ModuleType.BunkerHill_MELREMEX_L3_Property:
                    return resourceManagerBunkerHillMELREMEXPropertyL3;

                case ModuleType.BunkerHill_MELREMEX_L2:
                    return resourceManagerBunkerHillISSL2;
                case ModuleType.BunkerHill_MELREMEX_L2_Alarm:
                    return resourceManagerBunkerHillMELREMEXAlarmL2;
                case ModuleType.BunkerHill_MELREMEX_L2_Property:
                    return resourceManagerBunkerHillMELREMEXPropertyL2;
                case ModuleType.BunkerHill_E1C3794E1:
                    return resourceManagerBunkerHillC3794E1;
                case ModuleType.BunkerHill_E1C3794E1_Alarm:
                    return resourceManagerBunkerHillC3794E1Alarm;
                case ModuleType.BunkerHill_E1C3794E1_Property:
                    return resourceManagerBunkerHillC3794E1Property;
                case ModuleType.BunkerHill_E1C3794:
                    return resourceManagerBunkerHillC3794;
                case ModuleType.BunkerHill_E1C3794_Alarm:
                    return resourceManagerBunkerHillC3794Alarm;
                case ModuleType.BunkerHill_E1C3794_Property:
                    return resourceManagerBunkerHillC3794Property;
                case ModuleType.BunkerHill_T1C3794T1:
                    return resourceManagerBunkerHillT1C3794T1;
                case ModuleType.BunkerHill_T1C3794T1_Alarm:
                    return resourceManagerBunkerHillT1C3794T1Alarm;
                case ModuleType.BunkerHill_T1C3794T1_Property:
                    return resourceManagerBunkerHillT1C3794T1Property;
                case ModuleType.BunkerHill_T1C3794:
                    return resourceManagerBunkerHillT1C3794;
                case ModuleType.BunkerHill_T1C3794_Alarm:
                    return resourceManagerBunkerHillT1C3794Alarm;
                case ModuleType.BunkerHill_T1C3794_Property:
                    return resourceManagerBunkerHillT1C3794Property;
                case ModuleType.BunkerHill_T1:
                    return resourceManagerBunkerHillT1;
                case ModuleType.BunkerHill_T1_Alarm:
                    return resourceManagerBunkerHillT1Alarm;
                case ModuleType.BunkerHill_T1_Property:
                    return resourceManagerBunkerHillT1Property;
                case ModuleType.BunkerHill_SERIAL:
                    return resourceManagerBunkerHillSerial;
                case ModuleType.BunkerHill_SERIAL_Alarm:
                    return resourceManagerBunkerHillSerialAlarm;
                case ModuleType.BunkerHill_SERIAL_Property:
                    return resourceManagerBunkerHillSerialProperty;
                case ModuleType.BunkerHill_LANWAN1x10G:
                    return resourceManagerBunkerHillLANWAN1x10G;
                case ModuleType.BunkerHill_LANWAN1x10G_Alarm:
                    return resourceManagerBunkerHillLANWAN1x10GAlarm;
                case ModuleType.BunkerHill_LANWAN1x10G_Property:
                    return resourceManagerBunkerHillLANWAN1x10GProperty;
                case ModuleType.BunkerHill_LANWAN4x10G:
                    return resourceManagerBunkerHillLANWAN4x10G;
                case ModuleType.BunkerHill_LANWAN4x10G_Alarm:
                    return resourceManagerBunkerHillLANWAN4x10GAlarm;
                case ModuleType.BunkerHill_LANWAN4x10G_Property:
                    return resourceManagerBunkerHillLANWAN4x10GProperty;
                case ModuleType.BunkerHill_LANWAN1x40G:
                    return resourceManagerBunkerHillLANWAN40G;
                case ModuleType.BunkerHill_LANWAN1x40G_Alarm:
                    return resourceManagerBunkerHillLANWAN40GAlarm;
                case ModuleType.BunkerHill_LANWAN1x40G_Property:
                    return resourceManagerBunkerHillLANWAN40GProperty;
                case ModuleType.BunkerHill_FourWire:
                    return resourceManagerBunkerHillFOURWIRE;
                case ModuleType.BunkerHill_FourWire_Alarm:
                    return resourceManagerBunkerHillFOURWIREAlarm;
                case ModuleType.BunkerHill_FourWire_Property:
                    return resourceManagerBunkerHillFOURWIREProperty;
                case ModuleType.BunkerHill_FourCodir:
                    return resourceManagerBunkerHillFOURCODIR;
                case ModuleType.BunkerHill_FourCodir_Alarm:
                    return resourceManagerBunkerHillFOURCODIRAlarm;
                case ModuleType.BunkerHill_FourCodir_Property:
                    return resourceManagerBunkerHillFOURCODIRProperty;
                case ModuleType.BunkerHill_OLS:
                    return resourceManagerBunkerHillOLS;
                case ModuleType.BunkerHill_OLS_Alarm:
                    return resourceManagerBunkerHillOLSAlarm;
                case ModuleType.BunkerHill_OLS_Property:
                    return resourceManagerBunkerHillOLSProperty;
                case ModuleType.BunkerHill_FXS8:
                    return resourceManagerBunkerHillFXS8;
                case ModuleType.BunkerHill_FXS8_Alarm:
                    return resourceManagerBunkerHillFXS8Alarm;
                case ModuleType.BunkerHill_FXS8_Property:
                    return resourceManagerBunkerHillFXS8Property;
                case ModuleType.BunkerHill_E1x16:
                    return resourceManagerBunkerHillE1x16;
                case ModuleType.BunkerHill_E1x16_Alarm:
                    return resourceManagerBunkerHillE1x16Alarm;
                case ModuleType.BunkerHill_E1x16_Property:
                    return resourceManagerBunkerHillE1x16Property;
                case ModuleType.BunkerHill_T1x16:
                    return resourceManagerBunkerHillT1x16;
                case ModuleType.BunkerHill_T1x16_Alarm:
                    return resourceManagerBunkerHillT1x16Alarm;
                case ModuleType.BunkerHill_T1x16_Property:
                    return resourceManagerBunkerHillT1x16Property;
                case ModuleType.BunkerHill_OLSE1:
                    return resourceManagerBunkerHillOLSE1;
                case ModuleType.BunkerHill_OLSE1_Alarm:
                    return resourceManagerBunkerHillOLSE1Alarm;
                case ModuleType.BunkerHill_OLSE1_Property:
                    return resourceManagerBunkerHillOLSE1Property;
                // ModuleType.Default and every value without a case end here, including numbers
                // cast to ModuleType that have no member.
                default:
                    return resourceManagerDefault;
            }
        }

        /// <summary>
        /// Builds the common prefix for the three alarm resource keys. The numbers are formatted
        /// with the current culture, which for plain integers gives their digits.
        /// </summary>
        private static string GetAlarmKey(int moduleId, int code)
        {
            // Example: module id 23 and code 105 give "Alarm_23_105_".
            return string.Format("Alarm_{0}_{1}_", moduleId, code);
        }

        /// <summary>
        /// Maps the numeric module id reported with an alarm to the module type whose resources
        /// hold its texts; null means the id is not mapped here.
        /// </summary>
        private static ModuleType? GetModuleType(int moduleId)
        {
            // Ids 3 and 29 and anything outside 1 to 30 have no case here and fall through to
            // null.
            switch (moduleId)
            {
                case 1:
                    return ModuleType.Alarms;
                case 2:
                    return ModuleType.BunkerHill_FourCodir_Alarm;
                case 4:
                    return ModuleType.InventoryManager;
                case 5:
                    return ModuleType.BunkerHill;
                case 6:
                    return ModuleType.BunkerHill_SHDSL_Alarm;
                case 7:
                    return ModuleType.BunkerHill_LANWAN4x1G_Alarm;
                case 8:
                    return ModuleType.BunkerHill_E1_Alarm;
                case 9:
                    return ModuleType.BunkerHill_SystemCard_Alarm;
                case 10:
                    return ModuleType.BunkerHill_MELREMEX_Alarm;
                case 11:
                    return ModuleType.NetworkMonitor;
                case 12:
                    return ModuleType.BunkerHill_E1C3794_Alarm;
                case 13:
                    return ModuleType.BunkerHill_T1_Alarm;
                case 14:
                    return ModuleType.BunkerHill_T1C3794_Alarm;
                case 15:
                    return ModuleType.BunkerHill_T1C3794T1_Alarm;
                case 16:
                    return ModuleType.BunkerHill_SERIAL_Alarm;
                case 17:
                    return ModuleType.BunkerHill_FourWire_Alarm;
                case 18:
                    return ModuleType.BunkerHill_E1C3794E1_Alarm;
                case 19:
                    return ModuleType.BunkerHill_LANWAN1x10G_Alarm;
                case 20:
                    return ModuleType.BunkerHill_OLS_Alarm;
                case 21:
                    return ModuleType.BunkerHill_FourCodir_Alarm;
                case 22:
                    return ModuleType.LicenseManager;
                case 23:
                    return ModuleType.BunkerHill_CSM_Alarm;
                case 24:
                    return ModuleType.BunkerHill_LANWAN4x1GOptical_Alarm;
                case 25:
                    return ModuleType.BunkerHill_FXS8_Alarm;
                case 26:
                    return ModuleType.BunkerHill_T1x16_Alarm;
                case 27:
                    return ModuleType.BunkerHill_E1x16_Alarm;
                case 28:
                    return ModuleType.BunkerHill_MELREMEX_L3_Alarm;
                case 30:
                    return ModuleType.BunkerHill_OLSE1_Alarm;
            }
            // Null tells the alarm lookup to search all ModuleResourceManagers instead of one
            // fixed resource set.
            return null;
        }
    }
}
