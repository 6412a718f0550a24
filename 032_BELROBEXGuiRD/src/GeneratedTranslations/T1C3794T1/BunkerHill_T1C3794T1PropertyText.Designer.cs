namespace BELROBEX.GuiRD.GeneratedTranslations.T1C3794T1 {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class BunkerHill_T1C3794T1PropertyText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BunkerHill_T1C3794T1PropertyText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.T1C3794T1.BunkerHill_T1C3794T1PropertyText", typeof(BunkerHill_T1C3794T1PropertyText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string E1IfmE1EnablePort1True {
            get {
                return ResourceManager.GetString("E1IfmE1EnablePort1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1EnablePort2False {
            get {
                return ResourceManager.GetString("E1IfmE1EnablePort2False", resourceCulture);
            }
        }
        
        internal static string E1IfmE1JittBuffNotLockedAlarm1True {
            get {
                return ResourceManager.GetString("E1IfmE1JittBuffNotLockedAlarm1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1JittBuffNotLockedAlarm2False {
            get {
                return ResourceManager.GetString("E1IfmE1JittBuffNotLockedAlarm2False", resourceCulture);
            }
        }
        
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
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate1C3794T1IfmT1BertErrInsRate0 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate1C3794T1IfmT1BertErrInsRate0", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate2C3794T1IfmT1BertErrInsRate10e1 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate2C3794T1IfmT1BertErrInsRate10e1", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate3C3794T1IfmT1BertErrInsRate10e2 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate3C3794T1IfmT1BertErrInsRate10e2", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate4C3794T1IfmT1BertErrInsRate10e3 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate4C3794T1IfmT1BertErrInsRate10e3", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate5C3794T1IfmT1BertErrInsRate10e4 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate5C3794T1IfmT1BertErrInsRate10e4", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate6C3794T1IfmT1BertErrInsRate10e5 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate6C3794T1IfmT1BertErrInsRate10e5", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate7C3794T1IfmT1BertErrInsRate10e6 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate7C3794T1IfmT1BertErrInsRate10e6", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertErrorInsertionRate8C3794T1IfmT1BertErrInsRate10e7 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRate8C3794T1IfmT1BertErrInsRate10e7", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect1C3794T1IfmT1BertPatternPrbs2e71 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect1C3794T1IfmT1BertPatternPrbs2e71", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect2C3794T1IfmT1BertPatternPrbs2e91 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect2C3794T1IfmT1BertPatternPrbs2e91", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect3C3794T1IfmT1BertPatternPrbs2e111 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect3C3794T1IfmT1BertPatternPrbs2e111", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect4C3794T1IfmT1BertPatternPrbs2e151 {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect4C3794T1IfmT1BertPatternPrbs2e151", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect5C3794T1IfmT1BertPatternQrss {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect5C3794T1IfmT1BertPatternQrss", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect6C3794T1IfmT1BertPatternRep {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect6C3794T1IfmT1BertPatternRep", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect7C3794T1IfmT1BertPatternAltWord {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect7C3794T1IfmT1BertPatternAltWord", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertPatternSelect8C3794T1IfmT1BertPatternDaly {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelect8C3794T1IfmT1BertPatternDaly", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertRxDir1C3794T1IfmT1BertRxNetworkInput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxDir1C3794T1IfmT1BertRxNetworkInput", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertRxDir2C3794T1IfmT1BertRxLineInput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxDir2C3794T1IfmT1BertRxLineInput", resourceCulture);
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
        
        internal static string E1IfmE1PortConfigTestBertTxDir1C3794T1IfmT1BertTxNetworkOutput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTxDir1C3794T1IfmT1BertTxNetworkOutput", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortConfigTestBertTxDir2C3794T1IfmT1BertTxLineOutput {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTxDir2C3794T1IfmT1BertTxLineOutput", resourceCulture);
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
        
        internal static string E1IfmE1PortStatusTestBertRxState1C3794T1IfmT1BertRxStateIdle {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState1C3794T1IfmT1BertRxStateIdle", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState2C3794T1IfmT1BertRxStateInSync {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState2C3794T1IfmT1BertRxStateInSync", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState3C3794T1IfmT1BertRxStateAllZeros {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState3C3794T1IfmT1BertRxStateAllZeros", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState4C3794T1IfmT1BertRxStateAllOnes {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState4C3794T1IfmT1BertRxStateAllOnes", resourceCulture);
            }
        }
        
        internal static string E1IfmE1PortStatusTestBertRxState5C3794T1IfmT1BertRxStateSyncLoss {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxState5C3794T1IfmT1BertRxStateSyncLoss", resourceCulture);
            }
        }
        
        internal static string E1IfmE1RxAlarmIndicationSignal1True {
            get {
                return ResourceManager.GetString("E1IfmE1RxAlarmIndicationSignal1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1RxAlarmIndicationSignal2False {
            get {
                return ResourceManager.GetString("E1IfmE1RxAlarmIndicationSignal2False", resourceCulture);
            }
        }
        
        internal static string E1IfmE1RxLossOfFrame1True {
            get {
                return ResourceManager.GetString("E1IfmE1RxLossOfFrame1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1RxLossOfFrame2False {
            get {
                return ResourceManager.GetString("E1IfmE1RxLossOfFrame2False", resourceCulture);
            }
        }
        
        internal static string E1IfmE1RxLossOfSignal1True {
            get {
                return ResourceManager.GetString("E1IfmE1RxLossOfSignal1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1RxLossOfSignal2False {
            get {
                return ResourceManager.GetString("E1IfmE1RxLossOfSignal2False", resourceCulture);
            }
        }
        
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
        
        internal static string E1IfmE1RxShortHaulLink1True {
            get {
                return ResourceManager.GetString("E1IfmE1RxShortHaulLink1True", resourceCulture);
            }
        }
        
        internal static string E1IfmE1RxShortHaulLink2False {
            get {
                return ResourceManager.GetString("E1IfmE1RxShortHaulLink2False", resourceCulture);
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
        
        internal static string E1IfmE1TxClockSource1AdaptiveClockRecovery {
            get {
                return ResourceManager.GetString("E1IfmE1TxClockSource1AdaptiveClockRecovery", resourceCulture);
            }
        }
        
        internal static string E1IfmE1TxClockSource2RxClock {
            get {
                return ResourceManager.GetString("E1IfmE1TxClockSource2RxClock", resourceCulture);
            }
        }
        
        internal static string E1IfmE1TxClockSource3SystemClock {
            get {
                return ResourceManager.GetString("E1IfmE1TxClockSource3SystemClock", resourceCulture);
            }
        }
        
        internal static string E1IfmE1TxClockSource4ThroughTiming {
            get {
                return ResourceManager.GetString("E1IfmE1TxClockSource4ThroughTiming", resourceCulture);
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
        
        internal static string E1IfmE1WaitforClkLock1NoWait {
            get {
                return ResourceManager.GetString("E1IfmE1WaitforClkLock1NoWait", resourceCulture);
            }
        }
        
        internal static string E1IfmE1WaitforClkLock2WaitFor15Seconds {
            get {
                return ResourceManager.GetString("E1IfmE1WaitforClkLock2WaitFor15Seconds", resourceCulture);
            }
        }
        
        internal static string E1IfmE1WaitforClkLock3WaitTillStateIs3 {
            get {
                return ResourceManager.GetString("E1IfmE1WaitforClkLock3WaitTillStateIs3", resourceCulture);
            }
        }
        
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
        
        internal static string E1IfmSpecHwErrorI2cAdc1C3794E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cAdc1C3794E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cAdc2C3794E1HwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cAdc2C3794E1HwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cAdc3C3794E1HwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cAdc3C3794E1HwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cIoError1C3794E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cIoError1C3794E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cIoError2C3794E1HwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cIoError2C3794E1HwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cIoError3C3794E1HwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cIoError3C3794E1HwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cTempSensor1C3794E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cTempSensor1C3794E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cTempSensor2C3794E1HwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cTempSensor2C3794E1HwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorI2cTempSensor3C3794E1HwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorI2cTempSensor3C3794E1HwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTdmop1C3794E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTdmop1C3794E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTdmop2C3794E1HwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTdmop2C3794E1HwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTdmop3C3794E1HwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTdmop3C3794E1HwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTrx1C3794E1HwErrorSelfTestPassed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTrx1C3794E1HwErrorSelfTestPassed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTrx2C3794E1HwErrorSelfTestFailed {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTrx2C3794E1HwErrorSelfTestFailed", resourceCulture);
            }
        }
        
        internal static string E1IfmSpecHwErrorTrx3C3794E1HwErrorSelfTestNotDone {
            get {
                return ResourceManager.GetString("E1IfmSpecHwErrorTrx3C3794E1HwErrorSelfTestNotDone", resourceCulture);
            }
        }
        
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
        
        internal static string E1IfmTdmopBundleDesiredState1C3794T1IfmTdmopBundleStateClosed {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleDesiredState1C3794T1IfmTdmopBundleStateClosed", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleDesiredState2C3794T1IfmTdmopBundleStateOpen {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleDesiredState2C3794T1IfmTdmopBundleStateOpen", resourceCulture);
            }
        }
        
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
        
        internal static string E1IfmTdmopBundleState1C3794T1IfmTdmopBundleStateClosed {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleState1C3794T1IfmTdmopBundleStateClosed", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleState2C3794T1IfmTdmopBundleStateOpen {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleState2C3794T1IfmTdmopBundleStateOpen", resourceCulture);
            }
        }
        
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
    }
}
