namespace BELROBEX.GuiRD.AlviRel {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TranslationsAlviRel {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TranslationsAlviRel() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.AlviRel.TranslationsAlviRel", typeof(TranslationsAlviRel).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Alarm_30_864_hlp {
            get {
                return ResourceManager.GetString("Alarm_30_864_hlp", resourceCulture);
            }
        }

        internal static string Alarm_30_864_msg {
            get {
                return ResourceManager.GetString("Alarm_30_864_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_30_864_txt {
            get {
                return ResourceManager.GetString("Alarm_30_864_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_30_866_hlp {
            get {
                return ResourceManager.GetString("Alarm_30_866_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_30_866_msg {
            get {
                return ResourceManager.GetString("Alarm_30_866_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_30_866_txt {
            get {
                return ResourceManager.GetString("Alarm_30_866_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_0_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_0_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_0_msg {
            get {
                return ResourceManager.GetString("Alarm_5_0_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_0_txt {
            get {
                return ResourceManager.GetString("Alarm_5_0_txt", resourceCulture);
            }
        }

        internal static string Alarm_5_1_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_1_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_1_msg {
            get {
                return ResourceManager.GetString("Alarm_5_1_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_1_txt {
            get {
                return ResourceManager.GetString("Alarm_5_1_txt", resourceCulture);
            }
        }

        internal static string Alarm_5_10_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_10_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_10_msg {
            get {
                return ResourceManager.GetString("Alarm_5_10_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_10_txt {
            get {
                return ResourceManager.GetString("Alarm_5_10_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_11_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_11_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_11_msg {
            get {
                return ResourceManager.GetString("Alarm_5_11_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_11_txt {
            get {
                return ResourceManager.GetString("Alarm_5_11_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_12_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_12_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_12_msg {
            get {
                return ResourceManager.GetString("Alarm_5_12_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_12_txt {
            get {
                return ResourceManager.GetString("Alarm_5_12_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_13_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_13_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_13_msg {
            get {
                return ResourceManager.GetString("Alarm_5_13_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_13_txt {
            get {
                return ResourceManager.GetString("Alarm_5_13_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_14_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_14_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_14_msg {
            get {
                return ResourceManager.GetString("Alarm_5_14_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_14_txt {
            get {
                return ResourceManager.GetString("Alarm_5_14_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_15_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_15_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_15_msg {
            get {
                return ResourceManager.GetString("Alarm_5_15_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_15_txt {
            get {
                return ResourceManager.GetString("Alarm_5_15_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_16_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_16_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_16_msg {
            get {
                return ResourceManager.GetString("Alarm_5_16_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_16_txt {
            get {
                return ResourceManager.GetString("Alarm_5_16_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_17_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_17_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_17_msg {
            get {
                return ResourceManager.GetString("Alarm_5_17_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_17_txt {
            get {
                return ResourceManager.GetString("Alarm_5_17_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_18_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_18_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_18_msg {
            get {
                return ResourceManager.GetString("Alarm_5_18_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_18_txt {
            get {
                return ResourceManager.GetString("Alarm_5_18_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_19_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_19_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_19_msg {
            get {
                return ResourceManager.GetString("Alarm_5_19_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_19_txt {
            get {
                return ResourceManager.GetString("Alarm_5_19_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_2_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_2_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_2_msg {
            get {
                return ResourceManager.GetString("Alarm_5_2_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_2_txt {
            get {
                return ResourceManager.GetString("Alarm_5_2_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_22_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_22_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_22_msg {
            get {
                return ResourceManager.GetString("Alarm_5_22_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_22_txt {
            get {
                return ResourceManager.GetString("Alarm_5_22_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_23_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_23_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_23_msg {
            get {
                return ResourceManager.GetString("Alarm_5_23_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_23_txt {
            get {
                return ResourceManager.GetString("Alarm_5_23_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_24_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_24_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_24_msg {
            get {
                return ResourceManager.GetString("Alarm_5_24_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_24_txt {
            get {
                return ResourceManager.GetString("Alarm_5_24_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_25_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_25_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_25_msg {
            get {
                return ResourceManager.GetString("Alarm_5_25_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_25_txt {
            get {
                return ResourceManager.GetString("Alarm_5_25_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_26_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_26_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_26_msg {
            get {
                return ResourceManager.GetString("Alarm_5_26_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_26_txt {
            get {
                return ResourceManager.GetString("Alarm_5_26_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_27_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_27_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_27_msg {
            get {
                return ResourceManager.GetString("Alarm_5_27_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_27_txt {
            get {
                return ResourceManager.GetString("Alarm_5_27_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_28_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_28_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_28_msg {
            get {
                return ResourceManager.GetString("Alarm_5_28_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_28_txt {
            get {
                return ResourceManager.GetString("Alarm_5_28_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_29_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_29_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_29_msg {
            get {
                return ResourceManager.GetString("Alarm_5_29_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_29_txt {
            get {
                return ResourceManager.GetString("Alarm_5_29_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_3_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_3_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_3_msg {
            get {
                return ResourceManager.GetString("Alarm_5_3_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_3_txt {
            get {
                return ResourceManager.GetString("Alarm_5_3_txt", resourceCulture);
            }
        }

        internal static string Alarm_5_30_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_30_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_30_msg {
            get {
                return ResourceManager.GetString("Alarm_5_30_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_30_txt {
            get {
                return ResourceManager.GetString("Alarm_5_30_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_31_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_31_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_31_msg {
            get {
                return ResourceManager.GetString("Alarm_5_31_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_31_txt {
            get {
                return ResourceManager.GetString("Alarm_5_31_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_32_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_32_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_32_msg {
            get {
                return ResourceManager.GetString("Alarm_5_32_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_32_txt {
            get {
                return ResourceManager.GetString("Alarm_5_32_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_33_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_33_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_33_msg {
            get {
                return ResourceManager.GetString("Alarm_5_33_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_33_txt {
            get {
                return ResourceManager.GetString("Alarm_5_33_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_34_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_34_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_34_msg {
            get {
                return ResourceManager.GetString("Alarm_5_34_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_34_txt {
            get {
                return ResourceManager.GetString("Alarm_5_34_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_35_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_35_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_35_msg {
            get {
                return ResourceManager.GetString("Alarm_5_35_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_35_txt {
            get {
                return ResourceManager.GetString("Alarm_5_35_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_36_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_36_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_36_msg {
            get {
                return ResourceManager.GetString("Alarm_5_36_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_36_txt {
            get {
                return ResourceManager.GetString("Alarm_5_36_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_4_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_4_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_4_msg {
            get {
                return ResourceManager.GetString("Alarm_5_4_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_4_txt {
            get {
                return ResourceManager.GetString("Alarm_5_4_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_5_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_5_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_5_msg {
            get {
                return ResourceManager.GetString("Alarm_5_5_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_5_txt {
            get {
                return ResourceManager.GetString("Alarm_5_5_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_6_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_6_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_6_msg {
            get {
                return ResourceManager.GetString("Alarm_5_6_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_6_txt {
            get {
                return ResourceManager.GetString("Alarm_5_6_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_7_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_7_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_7_msg {
            get {
                return ResourceManager.GetString("Alarm_5_7_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_7_txt {
            get {
                return ResourceManager.GetString("Alarm_5_7_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_8_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_8_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_8_msg {
            get {
                return ResourceManager.GetString("Alarm_5_8_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_8_txt {
            get {
                return ResourceManager.GetString("Alarm_5_8_txt", resourceCulture);
            }
        }
        
        internal static string Alarm_5_9_hlp {
            get {
                return ResourceManager.GetString("Alarm_5_9_hlp", resourceCulture);
            }
        }
        
        internal static string Alarm_5_9_msg {
            get {
                return ResourceManager.GetString("Alarm_5_9_msg", resourceCulture);
            }
        }
        
        internal static string Alarm_5_9_txt {
            get {
                return ResourceManager.GetString("Alarm_5_9_txt", resourceCulture);
            }
        }
    }
}
