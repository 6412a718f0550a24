/*
 * Gives named access to alarm strings in a separate embedded resource set. It uses the same
 * pattern as BunkerHill_E1 (a lazily built shared ResourceManager plus a static Culture override),
 * but with its own manager and its own override. Each alarm ID of the form 8_n has three
 * properties, suffixed _hlp, _msg and _txt, and each property reads the key that equals its own
 * name. IDs 0 through 43 are all present, 132 properties in all, declared out of numeric order.
 * Reads may come in any order, since whichever property is read first triggers creation of the
 * manager.
 */
namespace BELROBEX.GuiRD.GeneratedTranslations.E1 {
    /// <summary>
    /// Both attributes are metadata only; neither changes what any property returns.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class BunkerHill_E1AlarmText {
        /// <summary>
        /// This is a separate static from the manager in BunkerHill_E1, so the two classes load and
        /// cache their resource sets independently.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Affects alarm lookups only. Setting BunkerHill_E1.Culture leaves alarm text on the
        /// thread's UI culture, and setting this leaves the labels unchanged.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// No member reads instance state, so an instance gives nothing beyond what the static
        /// properties already provide.
        /// </summary>
        internal BunkerHill_E1AlarmText() {
        }

        /// <summary>
        /// Callers can also use this manager directly with any key. A direct GetString call applies
        /// resourceCulture only if the caller passes it; otherwise it uses the thread's UI culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // True only before the first read completes its assignment. After that, the cached
                // manager is returned.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name differs from BunkerHill_E1's only in the class part. If it
                    // does not match the embedded .resources name, GetString throws
                    // MissingManifestResourceException rather than returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.E1.BunkerHill_E1AlarmText", typeof(BunkerHill_E1AlarmText).Assembly);
                    // The field is written only after the constructor returns, because the local
                    // holds the new manager first.
                    resourceMan = temp;
                }
                // Returns the same instance every time, so its per-culture cache is reused across
                // all 132 properties.
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this applies to every thread that reads these properties afterward, since the
        /// backing field is a plain static.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Null unless assigned. Null makes GetString use CurrentUICulture, and
                // CultureInfo.InvariantCulture makes it go straight to the neutral set.
                return resourceCulture;
            }
            set {
                // Example: with de-AT set, Alarm_8_5_txt tries de-AT resources, then de, then the
                // neutral set. A culture with no satellite assembly is skipped rather than raising
                // an error.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// First of the three keys for alarm 8_1. The suffixes are independent entries, so a
        /// resource set may hold one without the others, and any absent key reads as null.
        /// </summary>
        internal static string Alarm_8_1_hlp {
            get {
                // The key must match the resource entry exactly, case included, because IgnoreCase
                // is left at its default of false.
                return ResourceManager.GetString("Alarm_8_1_hlp", resourceCulture);
            }
        }

        /// <summary>
        /// Same ID, different suffix. The key string is the only thing that differs from the
        /// neighbouring properties.
        /// </summary>
        internal static string Alarm_8_1_msg {
            get {
                return ResourceManager.GetString("Alarm_8_1_msg", resourceCulture);
            }
        }

        /// <summary>
        /// Closes the 8_1 triple. The next triple is 8_43, not 8_2, because declaration order here
        /// is not numeric; order has no effect on lookup.
        /// </summary>
        internal static string Alarm_8_1_txt {
            get {
                return ResourceManager.GetString("Alarm_8_1_txt", resourceCulture);
            }
        }

        /// <summary>
        /// 8_43 is the highest ID in this class, so no property reads a higher ID.
        /// </summary>
        internal static string Alarm_8_43_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_43_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_43_msg {
            get {
                return ResourceManager.GetString("Alarm_8_43_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_43_txt {
            get {
                return ResourceManager.GetString("Alarm_8_43_txt", resourceCulture);
            }
        }

        /// <summary>
        /// Numbering resumes at 8_2 and runs upward through 8_15 before the next out-of-sequence
        /// ID.
        /// </summary>
        internal static string Alarm_8_2_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_2_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_2_msg {
            get {
                return ResourceManager.GetString("Alarm_8_2_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_2_txt {
            get {
                return ResourceManager.GetString("Alarm_8_2_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_3_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_3_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_3_msg {
            get {
                return ResourceManager.GetString("Alarm_8_3_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_3_txt {
            get {
                return ResourceManager.GetString("Alarm_8_3_txt", resourceCulture);
            }
        }

        /// <summary>
        /// Nothing is stored per property; each read calls GetString again. A Culture change made
        /// between two reads is reflected in the second.
        /// </summary>
        internal static string Alarm_8_4_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_4_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_4_msg {
            get {
                return ResourceManager.GetString("Alarm_8_4_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_4_txt {
            get {
                return ResourceManager.GetString("Alarm_8_4_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_5_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_5_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_5_msg {
            get {
                return ResourceManager.GetString("Alarm_8_5_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_5_txt {
            get {
                return ResourceManager.GetString("Alarm_8_5_txt", resourceCulture);
            }
        }

        /// <summary>
        /// If the resource set holds a non-string object under this key, GetString throws
        /// InvalidOperationException instead of converting it.
        /// </summary>
        internal static string Alarm_8_6_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_6_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_6_msg {
            get {
                return ResourceManager.GetString("Alarm_8_6_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_6_txt {
            get {
                return ResourceManager.GetString("Alarm_8_6_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_7_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_7_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_7_msg {
            get {
                return ResourceManager.GetString("Alarm_8_7_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_7_txt {
            get {
                return ResourceManager.GetString("Alarm_8_7_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_8_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_8_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_8_msg {
            get {
                return ResourceManager.GetString("Alarm_8_8_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_8_txt {
            get {
                return ResourceManager.GetString("Alarm_8_8_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_9_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_9_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_9_msg {
            get {
                return ResourceManager.GetString("Alarm_8_9_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_9_txt {
            get {
                return ResourceManager.GetString("Alarm_8_9_txt", resourceCulture);
            }
        }

        /// <summary>
        /// Two-digit IDs are written without padding: the key is Alarm_8_10_hlp, so a caller
        /// building keys must not zero-fill the number.
        /// </summary>
        internal static string Alarm_8_10_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_10_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_10_msg {
            get {
                return ResourceManager.GetString("Alarm_8_10_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_10_txt {
            get {
                return ResourceManager.GetString("Alarm_8_10_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_11_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_11_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_11_msg {
            get {
                return ResourceManager.GetString("Alarm_8_11_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_11_txt {
            get {
                return ResourceManager.GetString("Alarm_8_11_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_12_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_12_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_12_msg {
            get {
                return ResourceManager.GetString("Alarm_8_12_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_12_txt {
            get {
                return ResourceManager.GetString("Alarm_8_12_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_13_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_13_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_13_msg {
            get {
                return ResourceManager.GetString("Alarm_8_13_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_13_txt {
            get {
                return ResourceManager.GetString("Alarm_8_13_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_14_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_14_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_14_msg {
            get {
                return ResourceManager.GetString("Alarm_8_14_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_14_txt {
            get {
                return ResourceManager.GetString("Alarm_8_14_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_15_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_15_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_15_msg {
            get {
                return ResourceManager.GetString("Alarm_8_15_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_15_txt {
            get {
                return ResourceManager.GetString("Alarm_8_15_txt", resourceCulture);
            }
        }

        /// <summary>
        /// 8_41 is declared between 8_15 and 8_16. To find an alarm's accessor, search for its key
        /// rather than counting positions.
        /// </summary>
        internal static string Alarm_8_41_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_41_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_41_msg {
            get {
                return ResourceManager.GetString("Alarm_8_41_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_41_txt {
            get {
                return ResourceManager.GetString("Alarm_8_41_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_16_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_16_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_16_msg {
            get {
                return ResourceManager.GetString("Alarm_8_16_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_16_txt {
            get {
                return ResourceManager.GetString("Alarm_8_16_txt", resourceCulture);
            }
        }

        /// <summary>
        /// The raw resource value is returned as stored. Any placeholders in it are left for the
        /// caller to fill, and an empty entry comes back as an empty string, not null.
        /// </summary>
        internal static string Alarm_8_17_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_17_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_17_msg {
            get {
                return ResourceManager.GetString("Alarm_8_17_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_17_txt {
            get {
                return ResourceManager.GetString("Alarm_8_17_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_18_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_18_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_18_msg {
            get {
                return ResourceManager.GetString("Alarm_8_18_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_18_txt {
            get {
                return ResourceManager.GetString("Alarm_8_18_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_19_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_19_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_19_msg {
            get {
                return ResourceManager.GetString("Alarm_8_19_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_19_txt {
            get {
                return ResourceManager.GetString("Alarm_8_19_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_20_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_20_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_20_msg {
            get {
                return ResourceManager.GetString("Alarm_8_20_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_20_txt {
            get {
                return ResourceManager.GetString("Alarm_8_20_txt", resourceCulture);
            }
        }

        /// <summary>
        /// 8_36 is declared between 8_20 and 8_21, and like every ID here its triple is complete.
        /// </summary>
        internal static string Alarm_8_36_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_36_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_36_msg {
            get {
                return ResourceManager.GetString("Alarm_8_36_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_36_txt {
            get {
                return ResourceManager.GetString("Alarm_8_36_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_21_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_21_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_21_msg {
            get {
                return ResourceManager.GetString("Alarm_8_21_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_21_txt {
            get {
                return ResourceManager.GetString("Alarm_8_21_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_22_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_22_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_22_msg {
            get {
                return ResourceManager.GetString("Alarm_8_22_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_22_txt {
            get {
                return ResourceManager.GetString("Alarm_8_22_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_23_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_23_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_23_msg {
            get {
                return ResourceManager.GetString("Alarm_8_23_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_23_txt {
            get {
                return ResourceManager.GetString("Alarm_8_23_txt", resourceCulture);
            }
        }

        /// <summary>
        /// 8_42 follows 8_23, and 8_24 through 8_28 then come in order.
        /// </summary>
        internal static string Alarm_8_42_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_42_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_42_msg {
            get {
                return ResourceManager.GetString("Alarm_8_42_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_42_txt {
            get {
                return ResourceManager.GetString("Alarm_8_42_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_24_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_24_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_24_msg {
            get {
                return ResourceManager.GetString("Alarm_8_24_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_24_txt {
            get {
                return ResourceManager.GetString("Alarm_8_24_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_25_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_25_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_25_msg {
            get {
                return ResourceManager.GetString("Alarm_8_25_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_25_txt {
            get {
                return ResourceManager.GetString("Alarm_8_25_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_26_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_26_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_26_msg {
            get {
                return ResourceManager.GetString("Alarm_8_26_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_26_txt {
            get {
                return ResourceManager.GetString("Alarm_8_26_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_27_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_27_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_27_msg {
            get {
                return ResourceManager.GetString("Alarm_8_27_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_27_txt {
            get {
                return ResourceManager.GetString("Alarm_8_27_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_28_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_28_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_28_msg {
            get {
                return ResourceManager.GetString("Alarm_8_28_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_28_txt {
            get {
                return ResourceManager.GetString("Alarm_8_28_txt", resourceCulture);
            }
        }

        /// <summary>
        /// Three high IDs are declared in a row here, 8_39, 8_40 and then 8_38, before numbering
        /// returns to 8_29.
        /// </summary>
        internal static string Alarm_8_39_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_39_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_39_msg {
            get {
                return ResourceManager.GetString("Alarm_8_39_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_39_txt {
            get {
                return ResourceManager.GetString("Alarm_8_39_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_40_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_40_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_40_msg {
            get {
                return ResourceManager.GetString("Alarm_8_40_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_40_txt {
            get {
                return ResourceManager.GetString("Alarm_8_40_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_38_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_38_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_38_msg {
            get {
                return ResourceManager.GetString("Alarm_8_38_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_38_txt {
            get {
                return ResourceManager.GetString("Alarm_8_38_txt", resourceCulture);
            }
        }

        /// <summary>
        /// 8_29 through 8_33 follow in order. Then 8_37 is declared before 8_34 and 8_35.
        /// </summary>
        internal static string Alarm_8_29_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_29_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_29_msg {
            get {
                return ResourceManager.GetString("Alarm_8_29_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_29_txt {
            get {
                return ResourceManager.GetString("Alarm_8_29_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_30_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_30_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_30_msg {
            get {
                return ResourceManager.GetString("Alarm_8_30_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_30_txt {
            get {
                return ResourceManager.GetString("Alarm_8_30_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_31_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_31_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_31_msg {
            get {
                return ResourceManager.GetString("Alarm_8_31_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_31_txt {
            get {
                return ResourceManager.GetString("Alarm_8_31_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_32_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_32_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_32_msg {
            get {
                return ResourceManager.GetString("Alarm_8_32_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_32_txt {
            get {
                return ResourceManager.GetString("Alarm_8_32_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_33_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_33_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_33_msg {
            get {
                return ResourceManager.GetString("Alarm_8_33_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_33_txt {
            get {
                return ResourceManager.GetString("Alarm_8_33_txt", resourceCulture);
            }
        }

        /// <summary>
        /// 8_37 is the last out-of-sequence ID before the list ends with 8_34, 8_35 and 8_0.
        /// </summary>
        internal static string Alarm_8_37_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_37_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_37_msg {
            get {
                return ResourceManager.GetString("Alarm_8_37_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_37_txt {
            get {
                return ResourceManager.GetString("Alarm_8_37_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_34_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_34_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_34_msg {
            get {
                return ResourceManager.GetString("Alarm_8_34_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_34_txt {
            get {
                return ResourceManager.GetString("Alarm_8_34_txt", resourceCulture);
            }
        }

        internal static string Alarm_8_35_hlp {
            get {
                return ResourceManager.GetString("Alarm_8_35_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_35_msg {
            get {
                return ResourceManager.GetString("Alarm_8_35_msg", resourceCulture);
            }
        }

        internal static string Alarm_8_35_txt {
            get {
                return ResourceManager.GetString("Alarm_8_35_txt", resourceCulture);
            }
        }

        /// <summary>
        /// 8_0 is declared last although it is the lowest ID. With it, IDs 0 to 43 are all covered,
        /// each with all three suffixes.
        /// </summary>
        internal static string Alarm_8_0_hlp {
            get {
                // With resourceCulture null and a thread UI culture of fr-FR, this tries fr-FR,
                // then fr, then the neutral set. If none of them holds the key, the result is
                // null.
                return ResourceManager.GetString("Alarm_8_0_hlp", resourceCulture);
            }
        }

        internal static string Alarm_8_0_msg {
            get {
                return ResourceManager.GetString("Alarm_8_0_msg", resourceCulture);
            }
        }

        /// <summary>
        /// Last accessor. For a new alarm ID to be readable by name, it needs three matching
        /// resource entries and three properties of this shape.
        /// </summary>
        internal static string Alarm_8_0_txt {
            get {
                return ResourceManager.GetString("Alarm_8_0_txt", resourceCulture);
            }
        }
    }
}
