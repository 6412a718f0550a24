namespace BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x40G {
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
    internal class BunkerHill_LANWAN1x40GPropertyText {
        
        /// <summary>
        /// This is a separate cache from the label class. It loads its own embedded resource, so a
        /// missing PropertyText resource does not affect label lookups.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means lookups use the thread's CurrentUICulture. Setting the culture on the label
        /// class does not change this field.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BunkerHill_LANWAN1x40GPropertyText() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and assignment are not locked. Concurrent first calls may each create
                // a manager, and the later assignment replaces the earlier one.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is split across two literals that join into one name. It must
                    // stay identical to the embedded resource name, or every lookup throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x40G.BunkerHill_LANWAN1x40GPropertyT" +
                            "ext", typeof(BunkerHill_LANWAN1x40GPropertyText).Assembly);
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
                // Assigning null restores the fallback to the thread's CurrentUICulture for every
                // value text in this class.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enable.
        /// </summary>
        internal static string Ifm1p40glanTenGigPortConfig10GLanPhyMode1True {
            get {
                // In these keys, a number before True or False tags the value text. Here 1 goes
                // with True and 2 with False.
                return ResourceManager.GetString("Ifm1p40glanTenGigPortConfig10GLanPhyMode1True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Disable.
        /// </summary>
        internal static string Ifm1p40glanTenGigPortConfig10GLanPhyMode2False {
            get {
                // The key differs from the one above only in its suffix, so a typo in either
                // suffix shows the wrong state text.
                return ResourceManager.GetString("Ifm1p40glanTenGigPortConfig10GLanPhyMode2False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enable.
        /// </summary>
        internal static string Ifm1p40glanTenGigPortConfigLanMode1True {
            get {
                return ResourceManager.GetString("Ifm1p40glanTenGigPortConfigLanMode1True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Disable.
        /// </summary>
        internal static string Ifm1p40glanTenGigPortConfigLanMode2False {
            get {
                return ResourceManager.GetString("Ifm1p40glanTenGigPortConfigLanMode2False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Some part of the transponder has experienced a failure.
        /// Hardware fault condition (e.g. laser cooling fault).
        ///.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmHw1True {
            get {
                // The texts for the raised and the clear state are two separate keys. Both must
                // exist in each culture, or one state shows as null.
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmHw1True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No fault detected, optic normal state.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmHw2False {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmHw2False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No para&apos;s of the transponder yet in initial states.
        /// Bit 10 is set when any one of the following conditions exists:
        /// 1. Transceiver failure, S12E or S13E clock not frequency locked.
        /// 2. ENABLE Bit is low.
        /// 3. Transceiver is uninitialized.
        /// 4. PHYXS in reset or powered down.
        /// 5. PCS in reset or powered down.
        /// 6. 10G ULP in reset or powered down.
        ///.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmLos1True {
            get {
                // This text is long and spans several lines. Because it is stored in the .resx,
                // translators must keep its numbered list inside the same entry.
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmLos1True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No Loss of signal has been detected.
        ///At least one of the transponder&apos;s parts are running at initial state.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmLos2False {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmLos2False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à * Transmitter Bias Current &gt; 130 % of nominal, or
        /// * Modulator Bias Current out fault, or
        /// * VCSEL Temperature &gt; 120 &amp;#176;C.
        ///.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmTxFault1True {
            get {
                // The comparison signs and degree sign are stored as escaped markup in the .resx.
                // This matters to whatever renders the returned string.
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmTxFault1True", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transmitter is working in nominal condition.
        /// </summary>
        internal static string Ifm1p40glanXfpAlarmTxFault2False {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpAlarmTxFault2False", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à DWDM, wavelength tunable.
        /// </summary>
        internal static string Ifm1p40glanXfpId11XfpIdDwdm {
            get {
                // In the Id keys, the number after XfpId tags the transceiver type: 11 for DWDM, 3
                // for SFP and 6 for XFP.
                return ResourceManager.GetString("Ifm1p40glanXfpId11XfpIdDwdm", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à SFP.
        /// </summary>
        internal static string Ifm1p40glanXfpId3XfpIdSfp {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpId3XfpIdSfp", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP.
        /// </summary>
        internal static string Ifm1p40glanXfpId6XfpIdXfp {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpId6XfpIdXfp", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Inserted.
        /// </summary>
        internal static string Ifm1p40glanXfpPresent1True {
            get {
                // The presence texts follow the same pattern: 1 with True means inserted, and 2
                // with False means not inserted.
                return ResourceManager.GetString("Ifm1p40glanXfpPresent1True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Not Inserted.
        /// </summary>
        internal static string Ifm1p40glanXfpPresent2False {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpPresent2False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Empty.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId1OpticalTrmRangeEmpty {
            get {
                // In the RangeId keys, the number tags the range entry. 1, 2 and 3 are the status
                // texts Empty, Unknown and Code Error.
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId1OpticalTrmRangeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Unknown.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId2OpticalTrmRangeUnknown {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId2OpticalTrmRangeUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code Error.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId3OpticalTrmRangeCodeError {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId3OpticalTrmRangeCodeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-SR.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId512OpticalTrmRange10GBaseSR {
            get {
                // From here, the range numbers continue from 512 upward. For example, 512 goes
                // with 10G BASE-SR and 516 with 10G BASE-ZR, one key per Ethernet reach class.
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId512OpticalTrmRange10GBaseSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-LR.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId513OpticalTrmRange10GBaseLR {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId513OpticalTrmRange10GBaseLR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-ER.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId514OpticalTrmRange10GBaseER {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId514OpticalTrmRange10GBaseER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-LRM.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId515OpticalTrmRange10GBaseLRM {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId515OpticalTrmRange10GBaseLRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-ZR.
        /// </summary>
        internal static string Ifm1p40glanXfpRangeId516OpticalTrmRange10GBaseZR {
            get {
                return ResourceManager.GetString("Ifm1p40glanXfpRangeId516OpticalTrmRange10GBaseZR", resourceCulture);
            }
        }
    }
}
