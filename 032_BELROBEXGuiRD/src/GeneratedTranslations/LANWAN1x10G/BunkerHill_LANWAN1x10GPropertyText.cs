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
    internal class BunkerHill_LANWAN1x10GPropertyText {
        
        /// <summary>
        /// This is the 10G value-text cache. Besides the Glan10 keys, it also holds the MelremexPortCtrl
        /// texts for port duplex, flow control, mode and speed.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means lookups use the thread's CurrentUICulture. This field is not shared with the
        /// 10G label or alarm classes.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BunkerHill_LANWAN1x10GPropertyText() {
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
                    // The base name is split over two literals and must match the embedded
                    // resource once joined. Otherwise every lookup throws.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.LANWAN1x10G.BunkerHill_LANWAN1x10GPropertyT" +
                            "ext", typeof(BunkerHill_LANWAN1x10GPropertyText).Assembly);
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
                // Null restores the fallback to CurrentUICulture for every text in this class,
                // including the MelremexPortCtrl entries.
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enable.
        /// </summary>
        internal static string Glan10Port10GLanPhyMode1True {
            get {
                // The number before True or False tags the value text, with 1 for True and 2 for
                // False, as in the 40G value texts.
                return ResourceManager.GetString("Glan10Port10GLanPhyMode1True", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Disable.
        /// </summary>
        internal static string Glan10Port10GLanPhyMode2False {
            get {
                return ResourceManager.GetString("Glan10Port10GLanPhyMode2False", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enable.
        /// </summary>
        internal static string Glan10PortLanMode1True {
            get {
                return ResourceManager.GetString("Glan10PortLanMode1True", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Disable.
        /// </summary>
        internal static string Glan10PortLanMode2False {
            get {
                return ResourceManager.GetString("Glan10PortLanMode2False", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Some part of the transponder has experienced a failure.
        ///Hardware fault condition (e.g. laser cooling fault).
        ///.
        /// </summary>
        internal static string Glan10XfpAlarmHw1True {
            get {
                return ResourceManager.GetString("Glan10XfpAlarmHw1True", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à No fault detected, optic normal state.
        /// </summary>
        internal static string Glan10XfpAlarmHw2False {
            get {
                return ResourceManager.GetString("Glan10XfpAlarmHw2False", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à No para&apos;s of the transponder yet in initial states.
        ///Bit 10 is set when any one of the following conditions exists:
        ///1. Transceiver failure, S12E or S13E clock not frequency locked.
        ///2. ENABLE Bit is low.
        ///3. Transceiver is uninitialized.
        ///4. PHYXS in reset or powered down.
        ///5. PCS in reset or powered down.
        ///6. 10G ULP in reset or powered down.
        ///.
        /// </summary>
        internal static string Glan10XfpAlarmLos1True {
            get {
                // This text spans many lines in one .resx entry. Translators must keep the whole
                // numbered list inside that entry.
                return ResourceManager.GetString("Glan10XfpAlarmLos1True", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à No Loss of signal has been detected.
        ///At least one of the transponder&apos;s parts are running at initial state.
        /// </summary>
        internal static string Glan10XfpAlarmLos2False {
            get {
                return ResourceManager.GetString("Glan10XfpAlarmLos2False", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à * Transmitter Bias Current &gt; 130 % of nominal, or.
        ///* Modulator Bias Current out fault, or
        ///* VCSEL Temperature &gt; 120 &amp;#176;C.
        ///.
        /// </summary>
        internal static string Glan10XfpAlarmTxFault1True {
            get {
                // The comparison and degree signs are stored as escaped markup. This matters to
                // whatever renders the returned text.
                return ResourceManager.GetString("Glan10XfpAlarmTxFault1True", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transmitter is working in nominal condition.
        /// </summary>
        internal static string Glan10XfpAlarmTxFault2False {
            get {
                return ResourceManager.GetString("Glan10XfpAlarmTxFault2False", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à DWDM, wavelength tunable.
        /// </summary>
        internal static string Glan10XfpId11XfpIdDwdm {
            get {
                // The type numbers match the 40G keys: 11 for DWDM, 3 for SFP and 6 for XFP.
                return ResourceManager.GetString("Glan10XfpId11XfpIdDwdm", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à SFP.
        /// </summary>
        internal static string Glan10XfpId3XfpIdSfp {
            get {
                return ResourceManager.GetString("Glan10XfpId3XfpIdSfp", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à XFP.
        /// </summary>
        internal static string Glan10XfpId6XfpIdXfp {
            get {
                return ResourceManager.GetString("Glan10XfpId6XfpIdXfp", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Inserted.
        /// </summary>
        internal static string Glan10XfpPresent1True {
            get {
                return ResourceManager.GetString("Glan10XfpPresent1True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Not Inserted.
        /// </summary>
        internal static string Glan10XfpPresent2False {
            get {
                return ResourceManager.GetString("Glan10XfpPresent2False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Empty.
        /// </summary>
        internal static string Glan10XfpRangeId1OpticalTrmRangeEmpty {
            get {
                // Range numbers 1 to 3 are status texts. The entries from 512 onward name the
                // Ethernet reach classes.
                return ResourceManager.GetString("Glan10XfpRangeId1OpticalTrmRangeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Unknown.
        /// </summary>
        internal static string Glan10XfpRangeId2OpticalTrmRangeUnknown {
            get {
                return ResourceManager.GetString("Glan10XfpRangeId2OpticalTrmRangeUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code Error.
        /// </summary>
        internal static string Glan10XfpRangeId3OpticalTrmRangeCodeError {
            get {
                return ResourceManager.GetString("Glan10XfpRangeId3OpticalTrmRangeCodeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-SR.
        /// </summary>
        internal static string Glan10XfpRangeId512OpticalTrmRange10GBaseSR {
            get {
                // The numbers run 512 to 516 for SR, LR, ER, LRM and ZR. A value outside them has
                // no text here, and GetString is never asked for it by these properties.
                return ResourceManager.GetString("Glan10XfpRangeId512OpticalTrmRange10GBaseSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-LR.
        /// </summary>
        internal static string Glan10XfpRangeId513OpticalTrmRange10GBaseLR {
            get {
                return ResourceManager.GetString("Glan10XfpRangeId513OpticalTrmRange10GBaseLR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-ER.
        /// </summary>
        internal static string Glan10XfpRangeId514OpticalTrmRange10GBaseER {
            get {
                return ResourceManager.GetString("Glan10XfpRangeId514OpticalTrmRange10GBaseER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-LRM.
        /// </summary>
        internal static string Glan10XfpRangeId515OpticalTrmRange10GBaseLRM {
            get {
                return ResourceManager.GetString("Glan10XfpRangeId515OpticalTrmRange10GBaseLRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10G BASE-ZR.
        /// </summary>
        internal static string Glan10XfpRangeId516OpticalTrmRange10GBaseZR {
            get {
                return ResourceManager.GetString("Glan10XfpRangeId516OpticalTrmRange10GBaseZR", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Full.
        /// </summary>
        internal static string MelremexPortCtrlDuplex1Full {
            get {
                // Unlike the Glan10 keys, these MelremexPortCtrl keys end in the value's name, for
                // example Duplex1Full and Duplex2Half.
                return ResourceManager.GetString("MelremexPortCtrlDuplex1Full", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Half.
        /// </summary>
        internal static string MelremexPortCtrlDuplex2Half {
            get {
                return ResourceManager.GetString("MelremexPortCtrlDuplex2Half", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enable.
        /// </summary>
        internal static string MelremexPortCtrlFlowControl1Enable {
            get {
                return ResourceManager.GetString("MelremexPortCtrlFlowControl1Enable", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Disable.
        /// </summary>
        internal static string MelremexPortCtrlFlowControl2Disable {
            get {
                return ResourceManager.GetString("MelremexPortCtrlFlowControl2Disable", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Auto.
        /// </summary>
        internal static string MelremexPortCtrlMode1Auto {
            get {
                // The mode number tags the text: 1 for Auto and 2 for No Negotiation.
                return ResourceManager.GetString("MelremexPortCtrlMode1Auto", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à No Negotiation.
        /// </summary>
        internal static string MelremexPortCtrlMode2NoNegotiation {
            get {
                return ResourceManager.GetString("MelremexPortCtrlMode2NoNegotiation", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10 MBPS.
        /// </summary>
        internal static string MelremexPortCtrlSpeed1TenMBPS {
            get {
                // The speed numbers rise with the rate: 1 for 10 MBPS up to 5 for 40 GB.
                return ResourceManager.GetString("MelremexPortCtrlSpeed1TenMBPS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 100 MBPS.
        /// </summary>
        internal static string MelremexPortCtrlSpeed2HundredMBPS {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed2HundredMBPS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 1 GB.
        /// </summary>
        internal static string MelremexPortCtrlSpeed3OneGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed3OneGB", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 10 GB.
        /// </summary>
        internal static string MelremexPortCtrlSpeed4TenGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed4TenGB", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 40 GB.
        /// </summary>
        internal static string MelremexPortCtrlSpeed5FortyGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed5FortyGB", resourceCulture);
            }
        }
    }
}
