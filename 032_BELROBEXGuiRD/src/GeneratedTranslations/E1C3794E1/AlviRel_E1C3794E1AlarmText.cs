/*
 * Gives typed access to localized alarm strings stored in the assembly's embedded resources under
 * the base name "BELROBEX.GuiRD.GeneratedTranslations.E1C3794E1.AlviRel_E1C3794E1AlarmText". The
 * shared ResourceManager is created on the first read of any string property. After that, every
 * lookup reuses it. Each string property passes its own key plus the class-wide culture field to
 * GetString, so the Culture setter changes the language of every later read. The keys cover alarm
 * numbers 0 through 45 under the prefix Alarm_18_, with three keys (_hlp, _msg, _txt) for each
 * number, 138 string properties in all.
 */
namespace BELROBEX.GuiRD.GeneratedTranslations.E1C3794E1 {
    /// <summary>
    /// Everything in the class is static. The Culture value and the cached ResourceManager are
    /// shared by all callers in the process, and any code in the same assembly can change the
    /// culture that every other caller sees.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AlviRel_E1C3794E1AlarmText {
        
        /// <summary>
        /// Cached manager for the embedded resources, null until the ResourceManager getter first
        /// runs. It is never reset, so one instance serves every string property for the lifetime
        /// of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString call. While it stays null (the default),
        /// ResourceManager resolves each lookup against the calling thread's CurrentUICulture, so
        /// two threads with different UI cultures can get different text for the same property.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor does nothing, and no member reads instance state. Callers use the static
        /// properties directly, and creating an instance gains nothing.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AlviRel_E1C3794E1AlarmText() {
        }
        
        /// <summary>
        /// Exposes the lazily built manager so other code in the assembly can look up keys by
        /// string, for example a key assembled at runtime from an alarm number, instead of going
        /// through a named property.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The reference check makes construction lazy: no resource lookup work happens
                // until the first string is requested. There is no lock, so two threads arriving
                // together may each build a manager and the later assignment stays. Both are built
                // from the same base name and assembly.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the name of the embedded .resources file in this
                    // assembly, including the namespace part. If it does not, GetString throws
                    // MissingManifestResourceException at the first lookup, because no resource
                    // set can be found for the neutral culture. Satellite assemblies for other
                    // cultures are searched relative to this same assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.E1C3794E1.AlviRel_E1C3794E1AlarmText", typeof(AlviRel_E1C3794E1AlarmText).Assembly);
                    // Assigning through a local means the field only ever holds a fully
                    // constructed manager, never a partly set-up one.
                    resourceMan = temp;
                }
                // Later reads skip construction and return the cached instance. ResourceManager
                // keeps its own per-culture cache of loaded resource sets, so repeated property
                // reads do not reload resource files.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Culture override for all lookups in this class. Setting it to, say, de-DE makes the next
        /// read of any Alarm_ property search de-DE, then de, then the neutral resources. Setting
        /// it back to null returns to the thread's CurrentUICulture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns only what was last stored. When the getter yields null, lookups follow
                // the current thread's UI culture rather than a fixed one.
                return resourceCulture;
            }
            set {
                // No validation or copying happens here. The value takes effect on the next
                // property read, and strings already returned keep the language they had.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property below follows the same pattern: the key is a literal equal to the
        /// property's own name, and it is resolved against the current resourceCulture on every
        /// read. Nothing is cached here.
        /// </summary>
        internal static string Alarm_18_0_hlp {
            get {
                // When the key is absent from both the requested culture and its fallbacks,
                // GetString returns null instead of throwing, so callers that format or display
                // the result should expect null.
                return ResourceManager.GetString("Alarm_18_0_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Worked trace: with Culture null and a thread UI culture of fr-CA, this read tries fr-CA,
        /// then fr, then the neutral resources. The first resource set that contains Alarm_18_0_msg
        /// supplies the text.
        /// </summary>
        internal static string Alarm_18_0_msg {
            get {
                return ResourceManager.GetString("Alarm_18_0_msg", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three properties for alarm number 0 differ only in the key suffix. They are separate
        /// entries in the resource file, so each one can be translated, or left missing, on its
        /// own.
        /// </summary>
        internal static string Alarm_18_0_txt {
            get {
                return ResourceManager.GetString("Alarm_18_0_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is not derived from the property name. Renaming this property keeps the
        /// old key, and editing the literal without changing the resource file makes the getter
        /// return null.
        /// </summary>
        internal static string Alarm_18_1_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_1_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_1_msg {
            get {
                return ResourceManager.GetString("Alarm_18_1_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_1_txt {
            get {
                return ResourceManager.GetString("Alarm_18_1_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_2_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_2_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_2_msg {
            get {
                return ResourceManager.GetString("Alarm_18_2_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_2_txt {
            get {
                return ResourceManager.GetString("Alarm_18_2_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 45 is declared here, between 2 and 3. Declaration order has no effect on lookups,
        /// because each key is matched by name in the resource set.
        /// </summary>
        internal static string Alarm_18_45_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_45_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_45_msg {
            get {
                return ResourceManager.GetString("Alarm_18_45_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_45_txt {
            get {
                return ResourceManager.GetString("Alarm_18_45_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The sequence resumes at 3 after the 45 group. Numbers 3 through 16 follow in order with
        /// the same three-key pattern.
        /// </summary>
        internal static string Alarm_18_3_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_3_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_3_msg {
            get {
                return ResourceManager.GetString("Alarm_18_3_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_3_txt {
            get {
                return ResourceManager.GetString("Alarm_18_3_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_4_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_4_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_4_msg {
            get {
                return ResourceManager.GetString("Alarm_18_4_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_4_txt {
            get {
                return ResourceManager.GetString("Alarm_18_4_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_5_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_5_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_5_msg {
            get {
                return ResourceManager.GetString("Alarm_18_5_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_5_txt {
            get {
                return ResourceManager.GetString("Alarm_18_5_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_6_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_6_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_6_msg {
            get {
                return ResourceManager.GetString("Alarm_18_6_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_6_txt {
            get {
                return ResourceManager.GetString("Alarm_18_6_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_7_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_7_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_7_msg {
            get {
                return ResourceManager.GetString("Alarm_18_7_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_7_txt {
            get {
                return ResourceManager.GetString("Alarm_18_7_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_8_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_8_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_8_msg {
            get {
                return ResourceManager.GetString("Alarm_18_8_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_8_txt {
            get {
                return ResourceManager.GetString("Alarm_18_8_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_9_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_9_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_9_msg {
            get {
                return ResourceManager.GetString("Alarm_18_9_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_9_txt {
            get {
                return ResourceManager.GetString("Alarm_18_9_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two-digit numbers appear in the key exactly as written, so this key is Alarm_18_10_hlp,
        /// with no zero padding. A caller that builds keys by string must format the number the
        /// same way.
        /// </summary>
        internal static string Alarm_18_10_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_10_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_10_msg {
            get {
                return ResourceManager.GetString("Alarm_18_10_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_10_txt {
            get {
                return ResourceManager.GetString("Alarm_18_10_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_11_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_11_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_11_msg {
            get {
                return ResourceManager.GetString("Alarm_18_11_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_11_txt {
            get {
                return ResourceManager.GetString("Alarm_18_11_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_12_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_12_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_12_msg {
            get {
                return ResourceManager.GetString("Alarm_18_12_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_12_txt {
            get {
                return ResourceManager.GetString("Alarm_18_12_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_13_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_13_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_13_msg {
            get {
                return ResourceManager.GetString("Alarm_18_13_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_13_txt {
            get {
                return ResourceManager.GetString("Alarm_18_13_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_14_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_14_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_14_msg {
            get {
                return ResourceManager.GetString("Alarm_18_14_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_14_txt {
            get {
                return ResourceManager.GetString("Alarm_18_14_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_15_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_15_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_15_msg {
            get {
                return ResourceManager.GetString("Alarm_18_15_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_15_txt {
            get {
                return ResourceManager.GetString("Alarm_18_15_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_16_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_16_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_16_msg {
            get {
                return ResourceManager.GetString("Alarm_18_16_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_16_txt {
            get {
                return ResourceManager.GetString("Alarm_18_16_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 43 sits between 16 and 17. Any code that walks these entries in declaration order
        /// would see 43 before 17.
        /// </summary>
        internal static string Alarm_18_43_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_43_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_43_msg {
            get {
                return ResourceManager.GetString("Alarm_18_43_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_43_txt {
            get {
                return ResourceManager.GetString("Alarm_18_43_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ascending run continues from 17 to 21, after which 38 is inserted before 22.
        /// </summary>
        internal static string Alarm_18_17_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_17_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_17_msg {
            get {
                return ResourceManager.GetString("Alarm_18_17_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_17_txt {
            get {
                return ResourceManager.GetString("Alarm_18_17_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_18_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_18_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_18_msg {
            get {
                return ResourceManager.GetString("Alarm_18_18_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_18_txt {
            get {
                return ResourceManager.GetString("Alarm_18_18_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_19_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_19_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_19_msg {
            get {
                return ResourceManager.GetString("Alarm_18_19_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_19_txt {
            get {
                return ResourceManager.GetString("Alarm_18_19_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_20_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_20_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_20_msg {
            get {
                return ResourceManager.GetString("Alarm_18_20_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_20_txt {
            get {
                return ResourceManager.GetString("Alarm_18_20_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_21_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_21_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_21_msg {
            get {
                return ResourceManager.GetString("Alarm_18_21_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_21_txt {
            get {
                return ResourceManager.GetString("Alarm_18_21_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 38 is placed here, out of numeric order. Like every other entry, it reads
        /// resourceCulture at call time, so a Culture change made just before this read applies to
        /// it.
        /// </summary>
        internal static string Alarm_18_38_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_38_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_38_msg {
            get {
                return ResourceManager.GetString("Alarm_18_38_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_38_txt {
            get {
                return ResourceManager.GetString("Alarm_18_38_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The run 22 to 24 follows, and then 44 is placed before 25.
        /// </summary>
        internal static string Alarm_18_22_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_22_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_22_msg {
            get {
                return ResourceManager.GetString("Alarm_18_22_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_22_txt {
            get {
                return ResourceManager.GetString("Alarm_18_22_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_23_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_23_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_23_msg {
            get {
                return ResourceManager.GetString("Alarm_18_23_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_23_txt {
            get {
                return ResourceManager.GetString("Alarm_18_23_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_24_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_24_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_24_msg {
            get {
                return ResourceManager.GetString("Alarm_18_24_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_24_txt {
            get {
                return ResourceManager.GetString("Alarm_18_24_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 44 follows the same three-suffix pattern as the rest. A missing translation in
        /// one culture falls back to the neutral text, not to another alarm's text.
        /// </summary>
        internal static string Alarm_18_44_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_44_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_44_msg {
            get {
                return ResourceManager.GetString("Alarm_18_44_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_44_txt {
            get {
                return ResourceManager.GetString("Alarm_18_44_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Numbers 25 through 29 follow in order. After 29 come 41, 42 and 40, in that sequence.
        /// </summary>
        internal static string Alarm_18_25_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_25_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_25_msg {
            get {
                return ResourceManager.GetString("Alarm_18_25_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_25_txt {
            get {
                return ResourceManager.GetString("Alarm_18_25_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_26_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_26_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_26_msg {
            get {
                return ResourceManager.GetString("Alarm_18_26_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_26_txt {
            get {
                return ResourceManager.GetString("Alarm_18_26_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_27_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_27_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_27_msg {
            get {
                return ResourceManager.GetString("Alarm_18_27_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_27_txt {
            get {
                return ResourceManager.GetString("Alarm_18_27_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_28_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_28_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_28_msg {
            get {
                return ResourceManager.GetString("Alarm_18_28_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_28_txt {
            get {
                return ResourceManager.GetString("Alarm_18_28_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_29_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_29_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_29_msg {
            get {
                return ResourceManager.GetString("Alarm_18_29_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_29_txt {
            get {
                return ResourceManager.GetString("Alarm_18_29_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 41 is placed after 29 and before 42. Its three keys are looked up independently,
        /// so the _hlp text can exist in a culture where the _msg text falls back to neutral.
        /// </summary>
        internal static string Alarm_18_41_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_41_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_41_msg {
            get {
                return ResourceManager.GetString("Alarm_18_41_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_41_txt {
            get {
                return ResourceManager.GetString("Alarm_18_41_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 42 comes next, then 40, which is the reverse of numeric order for those two. This
        /// has no effect on what each getter returns.
        /// </summary>
        internal static string Alarm_18_42_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_42_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_42_msg {
            get {
                return ResourceManager.GetString("Alarm_18_42_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_42_txt {
            get {
                return ResourceManager.GetString("Alarm_18_42_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 40 closes the out-of-order group. The numeric run picks up again at 30 right
        /// after it.
        /// </summary>
        internal static string Alarm_18_40_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_40_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_40_msg {
            get {
                return ResourceManager.GetString("Alarm_18_40_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_40_txt {
            get {
                return ResourceManager.GetString("Alarm_18_40_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Numbers 30 through 35 follow in order. Then 39 appears, and 36 and 37 close the class.
        /// </summary>
        internal static string Alarm_18_30_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_30_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_30_msg {
            get {
                return ResourceManager.GetString("Alarm_18_30_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_30_txt {
            get {
                return ResourceManager.GetString("Alarm_18_30_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_31_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_31_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_31_msg {
            get {
                return ResourceManager.GetString("Alarm_18_31_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_31_txt {
            get {
                return ResourceManager.GetString("Alarm_18_31_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_32_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_32_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_32_msg {
            get {
                return ResourceManager.GetString("Alarm_18_32_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_32_txt {
            get {
                return ResourceManager.GetString("Alarm_18_32_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_33_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_33_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_33_msg {
            get {
                return ResourceManager.GetString("Alarm_18_33_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_33_txt {
            get {
                return ResourceManager.GetString("Alarm_18_33_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_34_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_34_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_34_msg {
            get {
                return ResourceManager.GetString("Alarm_18_34_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_34_txt {
            get {
                return ResourceManager.GetString("Alarm_18_34_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_18_35_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_35_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_35_msg {
            get {
                return ResourceManager.GetString("Alarm_18_35_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_35_txt {
            get {
                return ResourceManager.GetString("Alarm_18_35_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number 39 is inserted between 35 and 36. As with every entry, reading it on a thread
        /// whose UI culture has no satellite resources yields the neutral text, or null if the
        /// neutral file lacks the key.
        /// </summary>
        internal static string Alarm_18_39_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_39_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_39_msg {
            get {
                return ResourceManager.GetString("Alarm_18_39_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_39_txt {
            get {
                return ResourceManager.GetString("Alarm_18_39_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Numbers 36 and 37 are the last two groups. Together with the earlier entries, every
        /// number from 0 to 45 has exactly one _hlp, one _msg and one _txt property.
        /// </summary>
        internal static string Alarm_18_36_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_36_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_36_msg {
            get {
                return ResourceManager.GetString("Alarm_18_36_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_18_36_txt {
            get {
                return ResourceManager.GetString("Alarm_18_36_txt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each property read performs a fresh dictionary lookup in the cached resource set for the
        /// chosen culture. Callers that show the same text repeatedly can keep the returned string,
        /// as long as they do not need later Culture changes to show up.
        /// </summary>
        internal static string Alarm_18_37_hlp {
            get {
                return ResourceManager.GetString("Alarm_18_37_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_18_37_msg {
            get {
                return ResourceManager.GetString("Alarm_18_37_msg", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last entry resolves Alarm_18_37_txt. Adding a new alarm text means adding the key to
        /// the resource files and, for typed access, a property whose literal matches that key
        /// exactly.
        /// </summary>
        internal static string Alarm_18_37_txt {
            get {
                return ResourceManager.GetString("Alarm_18_37_txt", resourceCulture);
            }
        }
    }
}
