/*
 * Exposes localized label strings for the E1 screens as static read-only properties, each a lookup
 * by one fixed key in a single embedded resource set. The first read of any property creates one
 * shared ResourceManager bound to this class's assembly and base name, and every later read reuses
 * it. When the class-wide Culture override is set, it is passed to each lookup. When it is null,
 * each lookup follows the calling thread's UI culture. No call order is required, because the
 * manager is built on demand and Culture can be changed between any two reads.
 */
namespace BELROBEX.GuiRD.GeneratedTranslations.E1 {
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these accessors when Just My Code is on, so
    /// breakpoints inside them are not hit in that mode.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class BunkerHill_E1 {
        /// <summary>
        /// Null until the first ResourceManager read. Because it is static, every property of this
        /// class shares one manager and its cache of loaded per-culture resource sets.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Culture override shared by all lookups in this class, where null means each GetString
        /// call uses the thread's CurrentUICulture. It is a separate field from the one of the same
        /// name in BunkerHill_E1AlarmText.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// An instance carries no state; every member is static and is reached through the type
        /// name.
        /// </summary>
        internal BunkerHill_E1() {
        }

        /// <summary>
        /// EditorBrowsable Advanced only changes how editors list the member; at run time the
        /// property behaves like any other.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // object.ReferenceEquals tests the reference itself, unaffected by any operator
                // overload. Once the field is set, construction is skipped.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the embedded .resources name (namespace plus class
                    // name), and satellite assemblies are searched under the same name. If no
                    // neutral set with this name exists, later GetString calls throw
                    // MissingManifestResourceException instead of returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.E1.BunkerHill_E1", typeof(BunkerHill_E1).Assembly);
                    // Going through the local means the field is assigned only after the
                    // constructor has returned.
                    resourceMan = temp;
                }
                // Every later call gets this same instance.
                return resourceMan;
            }
        }

        /// <summary>
        /// The field behind this property is static and not per-thread. Setting it changes the
        /// culture for every property below, on every thread.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns null until a culture is assigned.
                return resourceCulture;
            }
            set {
                // Assigning null puts lookups back on the thread's UI culture. For example, with
                // fr-CA set, a read of E1IfmE1EnablePortLabel tries fr-CA resources, then fr, then
                // the neutral set in the main assembly, and takes the first set that holds the
                // key.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The quoted key, not the property name, selects the entry. Keys match case-sensitively,
        /// because IgnoreCase is left at its default of false.
        /// </summary>
        internal static string E1IfmE1EnablePortLabel {
            get {
                // GetString returns null when no culture in the fallback chain has this key. If
                // the entry exists but is not a string, it throws InvalidOperationException.
                return ResourceManager.GetString("E1IfmE1EnablePortLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1TxClockSourceLabel {
            get {
                return ResourceManager.GetString("E1IfmE1TxClockSourceLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1RxShortHaulLinkLabel {
            get {
                return ResourceManager.GetString("E1IfmE1RxShortHaulLinkLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1RxLossOfSignalLabel {
            get {
                return ResourceManager.GetString("E1IfmE1RxLossOfSignalLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1RxLossOfFrameLabel {
            get {
                return ResourceManager.GetString("E1IfmE1RxLossOfFrameLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1RxAlarmIndicationSignalLabel {
            get {
                return ResourceManager.GetString("E1IfmE1RxAlarmIndicationSignalLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1RxRemoteAlarmIndicationLabel {
            get {
                return ResourceManager.GetString("E1IfmE1RxRemoteAlarmIndicationLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusRxLevelLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusRxLevelLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1TxAlarmIndicationSignalLabel {
            get {
                return ResourceManager.GetString("E1IfmE1TxAlarmIndicationSignalLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1TxRemoteAlarmIndicationLabel {
            get {
                return ResourceManager.GetString("E1IfmE1TxRemoteAlarmIndicationLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Lookup depends only on the key, so properties can be added or reordered without changing
        /// any result.
        /// </summary>
        internal static string E1IfmE1PortConfigTestTrxLoopbackLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestTrxLoopbackLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertRxEnableLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxEnableLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertRxDirLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRxDirLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertTxEnableLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTxEnableLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertPatternSelectLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertPatternSelectLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertRepetitivePatternLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertRepetitivePatternLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertTimeslotRxLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertTimeslotRxLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertErrorInsertionRateLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertErrorInsertionRateLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortConfigTestBertSingleErrorInsertionLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortConfigTestBertSingleErrorInsertionLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Nothing is cached per property; each read repeats the lookup. A Culture change made
        /// between two reads therefore gives the second read the new language.
        /// </summary>
        internal static string E1IfmE1PortStatusTestBertBitCounterLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertBitCounterLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusTestBertErrorCounterLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertErrorCounterLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusTestBertRxStateLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertRxStateLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusTestBertGoodSecondsLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertGoodSecondsLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusTestBertAllZerosSecondsLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertAllZerosSecondsLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusTestBertAllOnesSecondsLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertAllOnesSecondsLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusTestBertErrorSecondsLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertErrorSecondsLabel", resourceCulture);
            }
        }

        internal static string E1IfmE1PortStatusTestBertMeasureTimeLabel {
            get {
                return ResourceManager.GetString("E1IfmE1PortStatusTestBertMeasureTimeLabel", resourceCulture);
            }
        }

        /// <summary>
        /// The raw resource text is returned as stored. No placeholders are filled in here, and an
        /// empty entry comes back as an empty string, not null.
        /// </summary>
        internal static string E1IfmTdmopGeneralConfigCommitLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopGeneralConfigCommitLabel", resourceCulture);
            }
        }

        internal static string E1IfmTdmopPortConfigCESoPLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigCESoPLabel", resourceCulture);
            }
        }

        internal static string E1IfmTdmopCESoPBundleIdForClockRecoveryLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopCESoPBundleIdForClockRecoveryLabel", resourceCulture);
            }
        }

        internal static string E1IfmTdmopPortConfigResetJbEnableLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigResetJbEnableLabel", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleStateLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleStateLabel", resourceCulture);
            }
        }

        internal static string E1IfmTdmopBundleHitlessStatusLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessStatusLabel", resourceCulture);
            }
        }

        internal static string E1IfmSpecGeneralConfigTestLoopbackNetworkDataLabel {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackNetworkDataLabel", resourceCulture);
            }
        }

        internal static string E1IfmSpecGeneralConfigTestLoopbackNetworkMgmtLabel {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackNetworkMgmtLabel", resourceCulture);
            }
        }

        internal static string E1IfmSpecGeneralConfigTestLoopbackLineDataLabel {
            get {
                return ResourceManager.GetString("E1IfmSpecGeneralConfigTestLoopbackLineDataLabel", resourceCulture);
            }
        }

        /// <summary>
        /// With Culture null, two threads whose UI cultures differ can get different text from this
        /// same property at the same time.
        /// </summary>
        internal static string E1IfmE1TdmIdleCodeLabel {
            get {
                return ResourceManager.GetString("E1IfmE1TdmIdleCodeLabel", resourceCulture);
            }
        }

        internal static string E1IfmTdmopPortConfigDataTxRxOosCodeLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopPortConfigDataTxRxOosCodeLabel", resourceCulture);
            }
        }

        internal static string E1IfmTdmopClockRecoveryStateLabel {
            get {
                return ResourceManager.GetString("E1IfmTdmopClockRecoveryStateLabel", resourceCulture);
            }
        }

        /// <summary>
        /// To add a label, put an entry in the resource set and add a property of this shape whose
        /// literal matches that entry's key exactly.
        /// </summary>
        internal static string E1IfmE1WaitforClkLockLabel {
            get {
                return ResourceManager.GetString("E1IfmE1WaitforClkLockLabel", resourceCulture);
            }
        }
    }
}
