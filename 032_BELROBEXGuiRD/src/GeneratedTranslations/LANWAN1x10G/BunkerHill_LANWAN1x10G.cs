namespace BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x10G {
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
    internal class BunkerHill_LANWAN1x10G {
        
        /// <summary>
        /// This is the 10G card's label cache. It is independent of the 40G classes even where the
        /// displayed texts match.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means the thread's CurrentUICulture is used. This field is separate from the 40G
        /// classes' culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BunkerHill_LANWAN1x10G() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and assignment are not locked. Concurrent first calls may each build a
                // manager, and the later one is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // This base name must match the embedded 10G label resource. A mismatch makes
                    // GetString throw instead of returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x10G.BunkerHill_LANWAN1x10G", typeof(BunkerHill_LANWAN1x10G).Assembly);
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
                // This applies only to this class. The 10G value-text class and alarm-text class
                // each need their own Culture setting.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LAN Mode.
        /// </summary>
        internal static string Glan10PortLanModeLabel {
            get {
                // The keys use the Glan10 prefix where the 40G card uses
                // Ifm1p40glanTenGigPortConfig, so the same label text has different keys on each
                // card.
                return ResourceManager.GetString("Glan10PortLanModeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Equipment Fault.
        /// </summary>
        internal static string Glan10XfpAlarmHwLabel {
            get {
                // This label pairs with the Glan10XfpAlarmHw value texts in
                // BunkerHill_LANWAN1x10GPropertyText.
                return ResourceManager.GetString("Glan10XfpAlarmHwLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transmitter Faul.
        /// </summary>
        internal static string Glan10XfpAlarmTxFaultLabel {
            get {
                return ResourceManager.GetString("Glan10XfpAlarmTxFaultLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Temperature.
        /// </summary>
        internal static string Glan10XfpTemperatureLabel {
            get {
                return ResourceManager.GetString("Glan10XfpTemperatureLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bias.
        /// </summary>
        internal static string Glan10XfpBiasLabel {
            get {
                return ResourceManager.GetString("Glan10XfpBiasLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Name.
        /// </summary>
        internal static string Glan10XfpNameLabel {
            get {
                // The 10G card has this Name label, and the shown 40G label class has no
                // counterpart for it.
                return ResourceManager.GetString("Glan10XfpNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Revision.
        /// </summary>
        internal static string Glan10XfpRevisionLabel {
            get {
                return ResourceManager.GetString("Glan10XfpRevisionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Serial.
        /// </summary>
        internal static string Glan10XfpSerialLabel {
            get {
                return ResourceManager.GetString("Glan10XfpSerialLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date.
        /// </summary>
        internal static string Glan10XfpDateLabel {
            get {
                return ResourceManager.GetString("Glan10XfpDateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Wave Length.
        /// </summary>
        internal static string Glan10XfpWaveLengthLabel {
            get {
                return ResourceManager.GetString("Glan10XfpWaveLengthLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Range.
        /// </summary>
        internal static string Glan10XfpRangeLabel {
            get {
                return ResourceManager.GetString("Glan10XfpRangeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Loss of Signal.
        /// </summary>
        internal static string Glan10XfpAlarmLosLabel {
            get {
                // This label pairs with the Glan10XfpAlarmLos value texts, which describe both
                // states.
                return ResourceManager.GetString("Glan10XfpAlarmLosLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G LAN PHY Mode.
        /// </summary>
        internal static string Glan10Port10GLanPhyModeLabel {
            get {
                return ResourceManager.GetString("Glan10Port10GLanPhyModeLabel", resourceCulture);
            }
        }
    }
}
