namespace BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x40G {
    using System;
    
    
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
    internal class BunkerHill_LANWAN1x40G {
        
        /// <summary>
        /// Created on first use of ResourceManager and then reused by every lookup in this class.
        /// It is static, so all threads and all callers share one instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null until Culture is set. While it is null, every GetString call below falls back to
        /// the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Only static members are ever used, so this constructor exists just to satisfy the code
        /// analysis rule it names.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BunkerHill_LANWAN1x40G() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and assignment are not locked. Two threads arriving together may each
                // build a manager, and the later assignment replaces the earlier one.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the namespace plus class name under which the .resx
                    // is embedded. If they differ, GetString throws
                    // MissingManifestResourceException rather than returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x40G.BunkerHill_LANWAN1x40G", typeof(BunkerHill_LANWAN1x40G).Assembly);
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
            // This setting is static and applies to every lookup in this class only. The sibling
            // resource classes keep their own culture field, so each one must be set separately.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LAN Mode.
        /// </summary>
        internal static string Ifm1p40glanTenGigPortConfigLanModeLabel {
            get {
                // The key must match the .resx entry exactly, because ResourceManager compares
                // case-sensitively by default. If the key is absent from the chosen culture and
                // all of its fallbacks, the result is null.
                return ResourceManager.GetString("Ifm1p40glanTenGigPortConfigLanModeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G LAN PHY Mode.
        /// </summary>
        internal static string Ifm1p40glanTenGigPortConfig10GLanPhyModeLabel {
            get {
                // The property name and the key are the same text, so renaming one without the
                // other breaks the lookup.
                return ResourceManager.GetString("Ifm1p40glanTenGigPortConfig10GLanPhyModeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Equipment Fault.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmHwLabel {
            get {
                // This is a field label, not a state text. Its value texts are in
                // BunkerHill_LANWAN1x40GPropertyText under the same Ifm1p40glanXfpAlarmHw prefix.
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmHwLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transmitter Faul.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmTxFaultLabel {
            get {
                // This label pairs with the Ifm1p40glanXfpAlarmTxFault value texts in
                // BunkerHill_LANWAN1x40GPropertyText.
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmTxFaultLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Temperature.
        /// </summary>
        internal static string Ifm1p40glanXfpTemperatureLabel {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpTemperatureLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bias.
        /// </summary>
        internal static string Ifm1p40glanXfpBiasLabel {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpBiasLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Revision.
        /// </summary>
        internal static string Ifm1p40glanXfpRevisionLabel {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRevisionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Serial.
        /// </summary>
        internal static string Ifm1p40glanXfpSerialLabel {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpSerialLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date.
        /// </summary>
        internal static string Ifm1p40glanXfpDateLabel {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpDateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Wave Length.
        /// </summary>
        internal static string Ifm1p40glanXfpWaveLengthLabel {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpWaveLengthLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Range.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeLabel {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRangeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Loss of Signal.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmLosLabel {
            get {
                // This label pairs with the Ifm1p40glanXfpAlarmLos value texts, which describe
                // both the raised and the clear state.
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmLosLabel", resourceCulture);
            }
        }
    }
}
