namespace BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x10G {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la recherche de chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BunkerHill_LANWAN1x10GAlarmText {
        
        /// <summary>
        /// This class holds alarm texts. Each alarm code has three keys: _txt for the short title,
        /// _msg for the message and _hlp for the hints.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means the thread's CurrentUICulture is used. This setting is independent of the
        /// other 10G resource classes.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BunkerHill_LANWAN1x10GAlarmText() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and assignment are not locked. Concurrent first calls may each create
                // a manager, and the later one is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the embedded alarm-text resource name. Any mismatch
                    // throws MissingManifestResourceException on the first lookup.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x10G.BunkerHill_LANWAN1x10GAlarmText", typeof(BunkerHill_LANWAN1x10GAlarmText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // All three text kinds of every alarm follow this culture, so a title and its
                // message are always in the same language.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Important Hints &amp; Limitations:
        ///                    - Alarm is raised in case of any fault condition on the XFP HW module.
        ///.
        /// </summary>
        internal static string Alarm_19_6_hlp {
            get {
                // Keys are built as Alarm_ followed by two numbers and a suffix. A caller with
                // codes 19 and 6 and the suffix hlp reads Alarm_19_6_hlp.
                return ResourceManager.GetString("Alarm_19_6_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An XFP alarm has been raised since the XFP HW module is not working as expected..
        /// </summary>
        internal static string Alarm_19_6_msg {
            get {
                return ResourceManager.GetString("Alarm_19_6_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP Equipment Fault (critical).
        /// </summary>
        internal static string Alarm_19_6_txt {
            get {
                // The severity in parentheses is part of the stored text. Changing it in the .resx
                // changes only what is displayed.
                return ResourceManager.GetString("Alarm_19_6_txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Important Hints &amp; Limitations:
        ///                    - Alarm is raised in case a transmitter failure is detected.
        ///.
        /// </summary>
        internal static string Alarm_19_5_hlp {
            get {
                return ResourceManager.GetString("Alarm_19_5_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An XFP alarm has been raised because the XFP transmitter is not working as expected..
        /// </summary>
        internal static string Alarm_19_5_msg {
            get {
                return ResourceManager.GetString("Alarm_19_5_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP Transmitter Failure (critical).
        /// </summary>
        internal static string Alarm_19_5_txt {
            get {
                return ResourceManager.GetString("Alarm_19_5_txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Important Hints &amp; Limitations:
        ///                    - No Solution.
        /// </summary>
        internal static string Alarm_19_1_hlp {
            get {
                return ResourceManager.GetString("Alarm_19_1_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An XFP alarm has been raised because XFP module has been removed..
        /// </summary>
        internal static string Alarm_19_1_msg {
            get {
                return ResourceManager.GetString("Alarm_19_1_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP Removed (critical).
        /// </summary>
        internal static string Alarm_19_1_txt {
            get {
                // The removed alarm (19_1) and the inserted alarm (19_3) are separate codes, each
                // with its own three keys.
                return ResourceManager.GetString("Alarm_19_1_txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Important Hints &amp; Limitations:
        ///                    - Alarm is raised when there is no received optical signal on the XFP.
        ///                    - If the XFP port is in initial state, then it is possible that
        ///                      the field is displayed with initial value..
        /// </summary>
        internal static string Alarm_19_2_hlp {
            get {
                return ResourceManager.GetString("Alarm_19_2_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An XFP alarm has been raised because no optical signal was received..
        /// </summary>
        internal static string Alarm_19_2_msg {
            get {
                return ResourceManager.GetString("Alarm_19_2_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP LOS Loss Of Signal (major).
        /// </summary>
        internal static string Alarm_19_2_txt {
            get {
                // The hint text for 19_2 warns that an uninitialized port may still show its
                // initial value while this alarm is raised.
                return ResourceManager.GetString("Alarm_19_2_txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Important Hints &amp; Limitations:
        ///                    - No Solution.
        /// </summary>
        internal static string Alarm_19_3_hlp {
            get {
                return ResourceManager.GetString("Alarm_19_3_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An XFP alarm has been raised because XFP module has been detected..
        /// </summary>
        internal static string Alarm_19_3_msg {
            get {
                return ResourceManager.GetString("Alarm_19_3_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP Inserted (info).
        /// </summary>
        internal static string Alarm_19_3_txt {
            get {
                return ResourceManager.GetString("Alarm_19_3_txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Important Hints &amp; Limitations:
        ///                    - No Solution.
        /// </summary>
        internal static string Alarm_19_4_hlp {
            get {
                return ResourceManager.GetString("Alarm_19_4_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An XFP alarm has been raised because a new XFP module has been installed.
        ///                Alarm Loss Of Signal (LOS) will be raised because XFP port has been cleared
        ///                and is in initial state..
        /// </summary>
        internal static string Alarm_19_4_msg {
            get {
                // The 19_4 message says a LOS alarm follows a module change. This is why the alarm
                // texts 19_4 and 19_2 can appear together.
                return ResourceManager.GetString("Alarm_19_4_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP Module Changed (info).
        /// </summary>
        internal static string Alarm_19_4_txt {
            get {
                return ResourceManager.GetString("Alarm_19_4_txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Important Hints &amp; Limitations:
        ///                    - No Solution.
        /// </summary>
        internal static string Alarm_19_0_hlp {
            get {
                return ResourceManager.GetString("Alarm_19_0_hlp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An XFP alarm has been cleared since the XFP HW module has previously been raised but resolved.
        ///                Alarm Loss Of Signal (LOS) will be raised because XFP port has been cleared
        ///                and is in initial state..
        /// </summary>
        internal static string Alarm_19_0_msg {
            get {
                // Code 19_0 is the cleared notice, and its title carries no severity in
                // parentheses. Its message also mentions the LOS that follows.
                return ResourceManager.GetString("Alarm_19_0_msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP Alarm Cleared.
        /// </summary>
        internal static string Alarm_19_0_txt {
            get {
                return ResourceManager.GetString("Alarm_19_0_txt", resourceCulture);
            }
        }
    }
}
