/*
 * Supplies localized display text for FourWire and E1 configuration and status values, with one
 * static string property per value, each fetched by its key from a single shared ResourceManager.
 * Every getter passes the shared Culture value to that manager, so setting Culture once changes
 * the language of all later lookups from any thread. The manager is built on first use and then
 * reused. No call order is required: leaving Culture null makes each lookup follow the calling
 * thread's current UI culture. Keys combine a field name, an ordinal and a value name.
 */
namespace BELROBEX.GuiRD.GeneratedTranslations.FourWire {
    /// <summary>
    ///   Une classe de ressource fortement typée de recherche des chaînes localisées, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, comme ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BunkerHill_FourWirePropertyText {
        
        /// <summary>
        /// Holds the one manager that every property reads through. It stays null until the
        /// ResourceManager getter first runs and nothing resets it afterwards. Because it is
        /// static, the manager and the resource sets it caches per culture are shared by all
        /// callers for the life of the program.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Passed as the culture argument of every GetString call below. It starts null, and a null
        /// culture makes the manager use the calling thread's CurrentUICulture at the moment of
        /// each lookup. Until this field is set, two threads with different UI cultures can
        /// therefore read different text from the same property.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member of the class is static, so an instance carries no state and constructing
        /// one has no effect. The attribute only silences the analyzer rule that reports a
        /// non-public constructor nobody calls.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BunkerHill_FourWirePropertyText() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Builds the manager lazily, so no resource machinery is created until text is first
            // requested; after that, every access returns the same instance.
            get {
                // The test and the later assignment are not under a lock, so concurrent first
                // accesses may each construct a manager, and the last assignment is the one kept.
                // Each is built from the same base name and assembly, so every property returns
                // the same text whichever instance remains.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded resources, which
                    // is this class's namespace followed by its class name. If the .resx is moved
                    // or renamed without regenerating, construction still succeeds, but the first
                    // GetString throws MissingManifestResourceException. Satellite assemblies for
                    // other cultures are looked up relative to the assembly passed here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.FourWire.BunkerHill_FourWirePropertyText", typeof(BunkerHill_FourWirePropertyText).Assembly);
                    // The field is written only after the constructor returns. If construction
                    // throws, the field stays null and the next access tries again instead of
                    // caching a broken value.
                    resourceMan = temp;
                }
                // On later calls the null test fails and this returns the cached instance. That
                // instance also keeps the per-culture resource sets it has already loaded, so
                // repeated lookups do not reload them.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // Returns only the override that was stored, or null if none was set. It does not
            // report the culture a lookup actually resolves to, which for null is the thread's
            // CurrentUICulture.
            get {
                return resourceCulture;
            }
            // Nothing is validated: any CultureInfo, including null, is stored and applies to
            // every property read after this point. Text already fetched is not refreshed, so a
            // screen built before the change keeps its old language until it reads the properties
            // again.
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The string literal, not the property name, is what the manager searches for; the two
        /// match only because both are generated from the .resx entry name. For example, with
        /// Culture null and a UI culture of fr-FR, this lookup tries the fr-FR resources, then fr,
        /// then the neutral resources in this assembly. If none holds this key it returns null, so
        /// a caller may receive a null string.
        /// </summary>
        internal static string E1IfmE1EnablePort1True {
            get {
                return ResourceManager.GetString("E1IfmE1EnablePort1True", resourceCulture);
            }
        }

        /// <summary>
        /// Throughout this file, the True text of a two-value field sits under ordinal 1 and the
        /// False text under ordinal 2. Any code that builds these keys from a bool has to map true
        /// to 1True and false to 2False, not to 0 and 1.
        /// </summary>
        internal static string E1IfmE1EnablePort2False {
            get {
                return ResourceManager.GetString("E1IfmE1EnablePort2False", resourceCulture);
            }
        }

        /// <summary>
        /// The Commit and Committed fields have separate keys and separate entries. Their texts can
        /// be translated differently, and one never stands in for the other when an entry is
        /// absent.
        /// </summary>
        internal static string E1IfmE1PortConfigCommit1True {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigCommit1True", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigCommit2False {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigCommit2False", resourceCulture);
            }
        }

        /// <summary>
        /// A missing Committed entry yields null from GetString rather than falling back to the
        /// Commit text above. Fallback only moves from culture to parent culture, never from key to
        /// key.
        /// </summary>
        internal static string E1IfmE1PortConfigCommitted1True {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigCommitted1True", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigCommitted2False {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigCommitted2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys in this group join the field name, an ordinal from 1 to 8 and a value name that
        /// carries its own token. The whole string is matched exactly and no part of it is parsed,
        /// so the digits in the trailing token matter only as characters of the key.
        /// </summary>
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate1E1IfmE1BertErrInsRate0 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate1E1IfmE1BertErrInsRate0", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate2E1IfmE1BertErrInsRate10e1 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate2E1IfmE1BertErrInsRate10e1", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate3E1IfmE1BertErrInsRate10e2 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate3E1IfmE1BertErrInsRate10e2", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate4E1IfmE1BertErrInsRate10e3 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate4E1IfmE1BertErrInsRate10e3", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate5E1IfmE1BertErrInsRate10e4 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate5E1IfmE1BertErrInsRate10e4", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate6E1IfmE1BertErrInsRate10e5 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate6E1IfmE1BertErrInsRate10e5", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate7E1IfmE1BertErrInsRate10e6 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate7E1IfmE1BertErrInsRate10e6", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate8E1IfmE1BertErrInsRate10e7 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate8E1IfmE1BertErrInsRate10e7", resourceCulture);
            }
        }
        
        /// <summary>
        /// The eight pattern keys run from ordinal 1 to 8 in the same field, ordinal and value
        /// form. A value added to the .resx becomes reachable only after the class is regenerated,
        /// since each key exists solely as a literal inside its own getter.
        /// </summary>
        internal static string E1IfmE1PortConfigTestBertPatternSelect1E1IfmE1BertPatternPrbs2e71 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect1E1IfmE1BertPatternPrbs2e71", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect2E1IfmE1BertPatternPrbs2e91 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect2E1IfmE1BertPatternPrbs2e91", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect3E1IfmE1BertPatternPrbs2e111 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect3E1IfmE1BertPatternPrbs2e111", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect4E1IfmE1BertPatternPrbs2e151 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect4E1IfmE1BertPatternPrbs2e151", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect5E1IfmE1BertPatternQrss {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect5E1IfmE1BertPatternQrss", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect6E1IfmE1BertPatternRep {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect6E1IfmE1BertPatternRep", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect7E1IfmE1BertPatternAltWord {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect7E1IfmE1BertPatternAltWord", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect8E1IfmE1BertPatternDaly {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect8E1IfmE1BertPatternDaly", resourceCulture);
            }
        }
        
        /// <summary>
        /// The receive and transmit direction fields each have two keys, ordinals 1 and 2, with
        /// distinct value names. The Rx pair here and the Tx pair further on are looked up
        /// independently, even where their texts read alike.
        /// </summary>
        internal static string E1IfmE1PortConfigTestBertRxDir1E1IfmE1BertRxNetworkInput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxDir1E1IfmE1BertRxNetworkInput", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertRxDir2E1IfmE1BertRxLineInput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxDir2E1IfmE1BertRxLineInput", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertRxEnable1True {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxEnable1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertRxEnable2False {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxEnable2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each get performs a fresh lookup in the manager's cached resource set instead of keeping
        /// the string in a field. If Culture changes between two reads of this property, the second
        /// read returns the text for the new culture.
        /// </summary>
        internal static string E1IfmE1PortConfigTestBertSingleErrorInsertion1True {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertSingleErrorInsertion1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertSingleErrorInsertion2False {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertSingleErrorInsertion2False", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertTxDir1E1IfmE1BertTxNetworkOutput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTxDir1E1IfmE1BertTxNetworkOutput", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertTxDir2E1IfmE1BertTxLineOutput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTxDir2E1IfmE1BertTxLineOutput", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertTxEnable1True {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTxEnable1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertTxEnable2False {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTxEnable2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three loopback keys, ordinals 1 to 3, belong to this field. Each is a separate entry, so
        /// a translation can exist for one ordinal and not another, and then only that ordinal's
        /// getter falls back or returns null.
        /// </summary>
        internal static string E1IfmE1PortConfigTestTrxLoopback1LoopbackIdle {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestTrxLoopback1LoopbackIdle", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestTrxLoopback2LoopbackLine {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestTrxLoopback2LoopbackLine", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestTrxLoopback3LoopbackNetwork {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestTrxLoopback3LoopbackNetwork", resourceCulture);
            }
        }

        /// <summary>
        /// These keys use PortStatus rather than PortConfig in the field part and run through
        /// ordinals 1 to 5. They have their own entries even where a value name resembles one used
        /// by a configuration field.
        /// </summary>
        internal static string E1IfmE1PortStatusTestBertRxState1E1IfmE1BertRxStateIdle {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState1E1IfmE1BertRxStateIdle", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState2E1IfmE1BertRxStateInSync {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState2E1IfmE1BertRxStateInSync", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState3E1IfmE1BertRxStateAllZeros {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState3E1IfmE1BertRxStateAllZeros", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState4E1IfmE1BertRxStateAllOnes {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState4E1IfmE1BertRxStateAllOnes", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState5E1IfmE1BertRxStateSyncLoss {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState5E1IfmE1BertRxStateSyncLoss", resourceCulture);
            }
        }

        /// <summary>
        /// The receive and transmit alarm fields below each keep their own True and False pair.
        /// Changing the text for one direction in the .resx does not affect the other.
        /// </summary>
        internal static string E1IfmE1RxRemoteAlarmIndication1True {
            get {
                return ResourceManager.GetString("E1IfmE1RxRemoteAlarmIndication1True", resourceCulture);
            }
        }

        internal static string E1IfmE1RxRemoteAlarmIndication2False {
            get {
                return ResourceManager.GetString("E1IfmE1RxRemoteAlarmIndication2False", resourceCulture);
            }
        }

        internal static string E1IfmE1TxAlarmIndicationSignal1True {
            get {
                return ResourceManager.GetString("E1IfmE1TxAlarmIndicationSignal1True", resourceCulture);
            }
        }

        internal static string E1IfmE1TxAlarmIndicationSignal2False {
            get {
                return ResourceManager.GetString("E1IfmE1TxAlarmIndicationSignal2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only ordinals 1 and 3 appear for this field, so the number inside a key identifies a
        /// value rather than its position in the group. Counting a group's properties does not give
        /// its highest ordinal.
        /// </summary>
        internal static string E1IfmE1TxClockSource1AdaptiveClockRecovery {
            get {
                return ResourceManager.GetString("E1IfmE1TxClockSource1AdaptiveClockRecovery", resourceCulture);
            }
        }
        
        internal static string E1IfmE1TxClockSource3SystemClock {
            get {
                return ResourceManager.GetString("E1IfmE1TxClockSource3SystemClock", resourceCulture);
            }
        }

        internal static string E1IfmE1TxRemoteAlarmIndication1True {
            get {
                return ResourceManager.GetString("E1IfmE1TxRemoteAlarmIndication1True", resourceCulture);
            }
        }

        internal static string E1IfmE1TxRemoteAlarmIndication2False {
            get {
                return ResourceManager.GetString("E1IfmE1TxRemoteAlarmIndication2False", resourceCulture);
            }
        }

        /// <summary>
        /// GetString throws InvalidOperationException when the entry under a key holds a non-string
        /// object. Each key read here must therefore map to a string value in the .resx.
        /// </summary>
        internal static string E1IfmPortCommandClearCounters1True {
            get {
                return ResourceManager.GetString("E1IfmPortCommandClearCounters1True", resourceCulture);
            }
        }

        internal static string E1IfmPortCommandClearCounters2False {
            get {
                return ResourceManager.GetString("E1IfmPortCommandClearCounters2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three loopback fields, LineData, NetworkData and NetworkMgmt, each have their own True
        /// and False pair under the SpecGeneralConfigTest prefix, giving six keys in all.
        /// </summary>
        internal static string E1IfmSpecGeneralConfigTestLoopbackLineData1True {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackLineData1True", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecGeneralConfigTestLoopbackLineData2False {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackLineData2False", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecGeneralConfigTestLoopbackNetworkData1True {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackNetworkData1True", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecGeneralConfigTestLoopbackNetworkData2False {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackNetworkData2False", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecGeneralConfigTestLoopbackNetworkMgmt1True {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackNetworkMgmt1True", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecGeneralConfigTestLoopbackNetworkMgmt2False {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackNetworkMgmt2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// Five hardware-error fields, I2cAdc, I2cIoError, I2cTempSensor, Tdmop and Trx, each use
        /// ordinal 1 for Passed, 2 for Failed and 3 for NotDone. The value part is spelled
        /// E1HwError for ordinal 1 and E1hwError for ordinals 2 and 3. GetString compares keys
        /// case-sensitively unless IgnoreCase is set, which this class never does, so each key must
        /// be written exactly as here.
        /// </summary>
        internal static string E1IfmSpecHwErrorI2cAdc1E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cAdc1E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cAdc2E1hwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cAdc2E1hwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cAdc3E1hwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cAdc3E1hwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cIoError1E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cIoError1E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cIoError2E1hwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cIoError2E1hwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cIoError3E1hwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cIoError3E1hwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cTempSensor1E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cTempSensor1E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cTempSensor2E1hwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cTempSensor2E1hwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cTempSensor3E1hwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cTempSensor3E1hwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three outcomes are repeated under every hardware-error field rather than shared, so
        /// each field can carry its own wording for Passed, Failed and NotDone without changing the
        /// others.
        /// </summary>
        internal static string E1IfmSpecHwErrorTdmop1E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTdmop1E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTdmop2E1hwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTdmop2E1hwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTdmop3E1hwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTdmop3E1hwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTrx1E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTrx1E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTrx2E1hwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTrx2E1hwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTrx3E1hwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTrx3E1hwErrorSelfTestNotDone", resourceCulture);
            }
        }

        /// <summary>
        /// The Tdmop bundle keys begin here. This CESoP pair is distinct from the
        /// E1IfmTdmopPortConfigCESoP pair further down, and the two fields never share an entry.
        /// </summary>
        internal static string E1IfmTdmopBundleCESoP1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleCESoP1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleCESoP2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleCESoP2False", resourceCulture);
            }
        }

        /// <summary>
        /// DesiredState and the later State field use the same value names but different keys.
        /// Editing the Closed or Open text for one leaves the other unchanged.
        /// </summary>
        internal static string E1IfmTdmopBundleDesiredState1FourWireTdmopBundleStateClosed {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleDesiredState1FourWireTdmopBundleStateClosed", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleDesiredState2FourWireTdmopBundleStateOpen {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleDesiredState2FourWireTdmopBundleStateOpen", resourceCulture);
            }
        }

        /// <summary>
        /// The hitless switching, RTP and single-path flags each map their own field name to a pair
        /// of keys. As elsewhere, ordinal 1 holds the True text and ordinal 2 holds the False text.
        /// </summary>
        internal static string E1IfmTdmopBundleEnableHitlessSwitching1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEnableHitlessSwitching1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEnableHitlessSwitching2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEnableHitlessSwitching2False", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEnableRtp1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEnableRtp1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEnableRtp2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEnableRtp2False", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEnableSinglePath1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEnableSinglePath1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEnableSinglePath2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEnableSinglePath2False", resourceCulture);
            }
        }

        /// <summary>
        /// The two EthRx flags follow the same two-key pattern. Their getters differ only in the
        /// literal passed, so a typo in either literal silently yields null rather than a compile
        /// error.
        /// </summary>
        internal static string E1IfmTdmopBundleEthRxMismatchFrameLen1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxMismatchFrameLen1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEthRxMismatchFrameLen2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxMismatchFrameLen2False", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEthRxPacketsReceived1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxPacketsReceived1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleEthRxPacketsReceived2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxPacketsReceived2False", resourceCulture);
            }
        }

        /// <summary>
        /// The buffer overflow and sequence number error flags keep the abbreviated spellings Ovflw
        /// and SeqNbr in their keys. Lookups must use exactly these spellings.
        /// </summary>
        internal static string E1IfmTdmopBundleHitlessBufferOvflw1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessBufferOvflw1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleHitlessBufferOvflw2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessBufferOvflw2False", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleHitlessSeqNbrError1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessSeqNbrError1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleHitlessSeqNbrError2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessSeqNbrError2False", resourceCulture);
            }
        }

        /// <summary>
        /// The hitless status field has four keys, ordinals 1 to 4. Each value name repeats the
        /// TdmopHitlessStatus prefix as part of the key string.
        /// </summary>
        internal static string E1IfmTdmopBundleHitlessStatus1TdmopHitlessStatusIdle {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessStatus1TdmopHitlessStatusIdle", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleHitlessStatus2TdmopHitlessStatusWait {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessStatus2TdmopHitlessStatusWait", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleHitlessStatus3TdmopHitlessStatusOnePathActive {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessStatus3TdmopHitlessStatusOnePathActive", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleHitlessStatus4TdmopHitlessStatusTwoPathsActive {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessStatus4TdmopHitlessStatusTwoPathsActive", resourceCulture);
            }
        }

        /// <summary>
        /// The counter reset and Jb reset fields each have their own True and False pair. The
        /// ResetJbEnable field further down uses separate keys again.
        /// </summary>
        internal static string E1IfmTdmopBundleResetCounters1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleResetCounters1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleResetCounters2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleResetCounters2False", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleResetJb1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleResetJb1True", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleResetJb2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleResetJb2False", resourceCulture);
            }
        }

        /// <summary>
        /// Row status has six keys, ordinals 1 to 6. Each text is fetched independently, so a
        /// culture may translate some of these and leave others to fall back to the neutral
        /// resources.
        /// </summary>
        internal static string E1IfmTdmopBundleRowStatus1Active {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleRowStatus1Active", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleRowStatus2NotInService {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleRowStatus2NotInService", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleRowStatus3NotReady {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleRowStatus3NotReady", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleRowStatus4CreateAndGo", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleRowStatus5CreateAndWait", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleRowStatus6Destroy {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleRowStatus6Destroy", resourceCulture);
            }
        }

        /// <summary>
        /// This State pair mirrors the DesiredState pair above value for value. Its keys differ
        /// only in the field part, so each keeps a separate translation.
        /// </summary>
        internal static string E1IfmTdmopBundleState1FourWireTdmopBundleStateClosed {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleState1FourWireTdmopBundleStateClosed", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleState2FourWireTdmopBundleStateOpen {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleState2FourWireTdmopBundleStateOpen", resourceCulture);
            }
        }

        /// <summary>
        /// The field part of these keys is spelled Tdmop while the value part is spelled Tmop. Both
        /// spellings belong to the exact key, and ordinals run from 1 to 4.
        /// </summary>
        internal static string E1IfmTdmopClockRecoveryState1TmopClockRecoveryStateIdle {
            get {
                return ResourceManager.GetString("E1IfmTdmopClockRecoveryState1TmopClockRecoveryStateIdle", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopClockRecoveryState2TmopClockRecoveryStateLocking {
            get {
                return ResourceManager.GetString("E1IfmTdmopClockRecoveryState2TmopClockRecoveryStateLocking", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopClockRecoveryState3TmopClockRecoveryStateLocked {
            get {
                return ResourceManager.GetString("E1IfmTdmopClockRecoveryState3TmopClockRecoveryStateLocked", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopClockRecoveryState4TmopClockRecoveryStateLossOfLock {
            get {
                return ResourceManager.GetString("E1IfmTdmopClockRecoveryState4TmopClockRecoveryStateLossOfLock", resourceCulture);
            }
        }
        
        /// <summary>
        /// The general Tdmop configuration has Commit and Committed fields, each with a True and
        /// False pair, kept apart from the port configuration pairs below.
        /// </summary>
        internal static string E1IfmTdmopGeneralConfigCommit1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopGeneralConfigCommit1True", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopGeneralConfigCommit2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopGeneralConfigCommit2False", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopGeneralConfigCommitted1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopGeneralConfigCommitted1True", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopGeneralConfigCommitted2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopGeneralConfigCommitted2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// This port configuration CESoP pair is separate from the bundle CESoP pair above. The two
        /// can show different text even though their value names match.
        /// </summary>
        internal static string E1IfmTdmopPortConfigCESoP1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigCESoP1True", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopPortConfigCESoP2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigCESoP2False", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopPortConfigCommit1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigCommit1True", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopPortConfigCommit2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigCommit2False", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopPortConfigCommitted1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigCommitted1True", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopPortConfigCommitted2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigCommitted2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Jb reset enable field adds one more True and False pair. It is the last key in this
        /// file that begins with E1Ifm.
        /// </summary>
        internal static string E1IfmTdmopPortConfigResetJbEnable1True {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigResetJbEnable1True", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopPortConfigResetJbEnable2False {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigResetJbEnable2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here the keys start with FourWire instead of E1Ifm. The CSM1 and CSM2 clock fields
        /// each keep their own True and False pair.
        /// </summary>
        internal static string FourWireClkFromCSM1Good1True {
            get {
                return ResourceManager.GetString("FourWireClkFromCSM1Good1True", resourceCulture);
            }
        }

        internal static string FourWireClkFromCSM1Good2False {
            get {
                return ResourceManager.GetString("FourWireClkFromCSM1Good2False", resourceCulture);
            }
        }

        internal static string FourWireClkFromCSM2Good1True {
            get {
                return ResourceManager.GetString("FourWireClkFromCSM2Good1True", resourceCulture);
            }
        }

        internal static string FourWireClkFromCSM2Good2False {
            get {
                return ResourceManager.GetString("FourWireClkFromCSM2Good2False", resourceCulture);
            }
        }

        /// <summary>
        /// The two out-of-lock fields, for the CSM clock here and for the recovered clock below,
        /// are separate keys. Each pair can carry its own wording.
        /// </summary>
        internal static string FourWireDPLLForCSMClkOutOfLock1True {
            get {
                return ResourceManager.GetString("FourWireDPLLForCSMClkOutOfLock1True", resourceCulture);
            }
        }

        internal static string FourWireDPLLForCSMClkOutOfLock2False {
            get {
                return ResourceManager.GetString("FourWireDPLLForCSMClkOutOfLock2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// The selected-input field has three keys, ordinals 1 to 3. Its value names reuse the CSM1
        /// and CSM2 clock names, but as parts of different keys, so they do not read the texts of
        /// the clock-good fields above.
        /// </summary>
        internal static string FourWireDPLLForCSMClkSelectedInput1FourWireNoInputSourceSelected {
            get {
                return ResourceManager.GetString("FourWireDPLLForCSMClkSelectedInput1FourWireNoInputSourceSelected", resourceCulture);
            }
        }
        
        internal static string FourWireDPLLForCSMClkSelectedInput2FourWireClkFromCSM1 {
            get {
                return ResourceManager.GetString("FourWireDPLLForCSMClkSelectedInput2FourWireClkFromCSM1", resourceCulture);
            }
        }
        
        internal static string FourWireDPLLForCSMClkSelectedInput3FourWireClkFromCSM2 {
            get {
                return ResourceManager.GetString("FourWireDPLLForCSMClkSelectedInput3FourWireClkFromCSM2", resourceCulture);
            }
        }

        internal static string FourWireDPLLForRecoveredClkOutOfLock1True {
            get {
                return ResourceManager.GetString("FourWireDPLLForRecoveredClkOutOfLock1True", resourceCulture);
            }
        }

        internal static string FourWireDPLLForRecoveredClkOutOfLock2False {
            get {
                return ResourceManager.GetString("FourWireDPLLForRecoveredClkOutOfLock2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// The general test configuration's Commit and Committed pairs follow the same pattern as
        /// the E1Ifm commit fields, but use their own entries.
        /// </summary>
        internal static string FourWireGeneralConfigTestCommit1True {
            get {
                return ResourceManager.GetString("FourWireGeneralConfigTestCommit1True", resourceCulture);
            }
        }
        
        internal static string FourWireGeneralConfigTestCommit2False {
            get {
                return ResourceManager.GetString("FourWireGeneralConfigTestCommit2False", resourceCulture);
            }
        }
        
        internal static string FourWireGeneralConfigTestCommitted1True {
            get {
                return ResourceManager.GetString("FourWireGeneralConfigTestCommitted1True", resourceCulture);
            }
        }
        
        internal static string FourWireGeneralConfigTestCommitted2False {
            get {
                return ResourceManager.GetString("FourWireGeneralConfigTestCommitted2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// The level meter enable field is a plain True and False pair, ordinals 1 and 2.
        /// </summary>
        internal static string FourWireLevelMeterEnable1True {
            get {
                return ResourceManager.GetString("FourWireLevelMeterEnable1True", resourceCulture);
            }
        }
        
        internal static string FourWireLevelMeterEnable2False {
            get {
                return ResourceManager.GetString("FourWireLevelMeterEnable2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the one field in the file whose ordinals start at 0. Its five keys run from
        /// 0NotUsed through 4Port4, so code that assumes every group starts at 1 would skip this
        /// field's first entry.
        /// </summary>
        internal static string FourWireLevelMeterPortSelection0NotUsed {
            get {
                return ResourceManager.GetString("FourWireLevelMeterPortSelection0NotUsed", resourceCulture);
            }
        }
        
        internal static string FourWireLevelMeterPortSelection1Port1 {
            get {
                return ResourceManager.GetString("FourWireLevelMeterPortSelection1Port1", resourceCulture);
            }
        }
        
        internal static string FourWireLevelMeterPortSelection2Port2 {
            get {
                return ResourceManager.GetString("FourWireLevelMeterPortSelection2Port2", resourceCulture);
            }
        }
        
        internal static string FourWireLevelMeterPortSelection3Port3 {
            get {
                return ResourceManager.GetString("FourWireLevelMeterPortSelection3Port3", resourceCulture);
            }
        }
        
        internal static string FourWireLevelMeterPortSelection4Port4 {
            get {
                return ResourceManager.GetString("FourWireLevelMeterPortSelection4Port4", resourceCulture);
            }
        }

        /// <summary>
        /// These keys are spelled Commited with a single t, unlike the Committed keys of other
        /// fields. Because lookups match the string exactly, a key built with the other spelling
        /// finds no entry and returns null.
        /// </summary>
        internal static string FourWirePortConfigCommited1True {
            get {
                return ResourceManager.GetString("FourWirePortConfigCommited1True", resourceCulture);
            }
        }

        internal static string FourWirePortConfigCommited2False {
            get {
                return ResourceManager.GetString("FourWirePortConfigCommited2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FourWire flag and the MSignal fixed and value flags each have their own True and
        /// False pair under the PortConfig prefix.
        /// </summary>
        internal static string FourWirePortConfigFourWire1True {
            get {
                return ResourceManager.GetString("FourWirePortConfigFourWire1True", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigFourWire2False {
            get {
                return ResourceManager.GetString("FourWirePortConfigFourWire2False", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigMSignalFixed1True {
            get {
                return ResourceManager.GetString("FourWirePortConfigMSignalFixed1True", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigMSignalFixed2False {
            get {
                return ResourceManager.GetString("FourWirePortConfigMSignalFixed2False", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigMSignalValue1True {
            get {
                return ResourceManager.GetString("FourWirePortConfigMSignalValue1True", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigMSignalValue2False {
            get {
                return ResourceManager.GetString("FourWirePortConfigMSignalValue2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// The port test configuration has Commit and Committed pairs that are separate from the
        /// Commited pair above.
        /// </summary>
        internal static string FourWirePortConfigTestCommit1True {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestCommit1True", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigTestCommit2False {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestCommit2False", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigTestCommitted1True {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestCommitted1True", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigTestCommitted2False {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestCommitted2False", resourceCulture);
            }
        }
        
        /// <summary>
        /// The loopback field has five keys, ordinals 1 to 5, each repeating the FourWireLoopback
        /// prefix inside its value name.
        /// </summary>
        internal static string FourWirePortConfigTestLoopback1FourWireLoopbackIdle {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestLoopback1FourWireLoopbackIdle", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigTestLoopback2FourWireLoopbackFrontEndLine {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestLoopback2FourWireLoopbackFrontEndLine", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigTestLoopback3FourWireLoopbackFrontEndNetwork {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestLoopback3FourWireLoopbackFrontEndNetwork", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigTestLoopback4FourWireLoopbackPcmLine {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestLoopback4FourWireLoopbackPcmLine", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigTestLoopback5FourWireLoopbackPcmNetwork {
            get {
                return ResourceManager.GetString("FourWirePortConfigTestLoopback5FourWireLoopbackPcmNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        /// Tone generator selection has three keys, ordinals 1 to 3, with the no-generator value
        /// under ordinal 1.
        /// </summary>
        internal static string FourWirePortConfigToneGeneratorSelection1FourWireNoToneGenerator {
            get {
                return ResourceManager.GetString("FourWirePortConfigToneGeneratorSelection1FourWireNoToneGenerator", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigToneGeneratorSelection2FourWireToneGeneratorOne {
            get {
                return ResourceManager.GetString("FourWirePortConfigToneGeneratorSelection2FourWireToneGeneratorOne", resourceCulture);
            }
        }
        
        internal static string FourWirePortConfigToneGeneratorSelection3FourWireToneGeneratorTwo {
            get {
                return ResourceManager.GetString("FourWirePortConfigToneGeneratorSelection3FourWireToneGeneratorTwo", resourceCulture);
            }
        }

        /// <summary>
        /// The port-up status field keeps the usual pairing, with True under ordinal 1 and False
        /// under ordinal 2.
        /// </summary>
        internal static string FourWirePortStatusPortUp1True {
            get {
                return ResourceManager.GetString("FourWirePortStatusPortUp1True", resourceCulture);
            }
        }

        internal static string FourWirePortStatusPortUp2False {
            get {
                return ResourceManager.GetString("FourWirePortStatusPortUp2False", resourceCulture);
            }
        }

        /// <summary>
        /// The recovered clock good flag is a separate pair from the recovered-clock out-of-lock
        /// flag above.
        /// </summary>
        internal static string FourWireRecoveredClkGood1True {
            get {
                return ResourceManager.GetString("FourWireRecoveredClkGood1True", resourceCulture);
            }
        }

        internal static string FourWireRecoveredClkGood2False {
            get {
                return ResourceManager.GetString("FourWireRecoveredClkGood2False", resourceCulture);
            }
        }

        /// <summary>
        /// The E and M signal activity fields below each have their own True and False pair, looked
        /// up independently.
        /// </summary>
        internal static string FourWireSignalEActive1True {
            get {
                return ResourceManager.GetString("FourWireSignalEActive1True", resourceCulture);
            }
        }

        internal static string FourWireSignalEActive2False {
            get {
                return ResourceManager.GetString("FourWireSignalEActive2False", resourceCulture);
            }
        }

        internal static string FourWireSignalMActive1True {
            get {
                return ResourceManager.GetString("FourWireSignalMActive1True", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter here, this one returns null when neither the chosen culture, its
        /// parents nor the neutral resources hold the key. It throws only when no neutral resource
        /// set can be found at all.
        /// </summary>
        internal static string FourWireSignalMActive2False {
            get {
                return ResourceManager.GetString("FourWireSignalMActive2False", resourceCulture);
            }
        }
    }
}
