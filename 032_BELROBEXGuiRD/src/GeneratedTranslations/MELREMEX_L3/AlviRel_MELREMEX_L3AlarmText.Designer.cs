namespace BELROBEX.GuiRD.GeneratedTranslations.MELREMEX_L3 {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class AlviRel_MELREMEX_L3AlarmText {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AlviRel_MELREMEX_L3AlarmText() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.MELREMEX_L3.AlviRel_MELREMEX_L3AlarmText", typeof(AlviRel_MELREMEX_L3AlarmText).Assembly);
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
        internal static string Alarm_28_0_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_0_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_0_msg {
            get {
                return ResourceManager.GetString("Alarm_28_0_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_0_txt {
            get {
                return ResourceManager.GetString("Alarm_28_0_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_1_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_1_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_1_msg {
            get {
                return ResourceManager.GetString("Alarm_28_1_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_1_txt {
            get {
                return ResourceManager.GetString("Alarm_28_1_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_10_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_10_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_10_msg {
            get {
                return ResourceManager.GetString("Alarm_28_10_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_10_txt {
            get {
                return ResourceManager.GetString("Alarm_28_10_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_11_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_11_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_11_msg {
            get {
                return ResourceManager.GetString("Alarm_28_11_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_11_txt {
            get {
                return ResourceManager.GetString("Alarm_28_11_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_12_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_12_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_12_msg {
            get {
                return ResourceManager.GetString("Alarm_28_12_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_12_txt {
            get {
                return ResourceManager.GetString("Alarm_28_12_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_13_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_13_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_13_msg {
            get {
                return ResourceManager.GetString("Alarm_28_13_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_13_txt {
            get {
                return ResourceManager.GetString("Alarm_28_13_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_14_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_14_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_14_msg {
            get {
                return ResourceManager.GetString("Alarm_28_14_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_14_txt {
            get {
                return ResourceManager.GetString("Alarm_28_14_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_15_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_15_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_15_msg {
            get {
                return ResourceManager.GetString("Alarm_28_15_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_15_txt {
            get {
                return ResourceManager.GetString("Alarm_28_15_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_16_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_16_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_16_msg {
            get {
                return ResourceManager.GetString("Alarm_28_16_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_16_txt {
            get {
                return ResourceManager.GetString("Alarm_28_16_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_2_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_2_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_2_msg {
            get {
                return ResourceManager.GetString("Alarm_28_2_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_2_txt {
            get {
                return ResourceManager.GetString("Alarm_28_2_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_3_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_3_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_3_msg {
            get {
                return ResourceManager.GetString("Alarm_28_3_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_3_txt {
            get {
                return ResourceManager.GetString("Alarm_28_3_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_4_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_4_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_4_msg {
            get {
                return ResourceManager.GetString("Alarm_28_4_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_4_txt {
            get {
                return ResourceManager.GetString("Alarm_28_4_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_5_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_5_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_5_msg {
            get {
                return ResourceManager.GetString("Alarm_28_5_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_5_txt {
            get {
                return ResourceManager.GetString("Alarm_28_5_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_6_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_6_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_6_msg {
            get {
                return ResourceManager.GetString("Alarm_28_6_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_6_txt {
            get {
                return ResourceManager.GetString("Alarm_28_6_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_79_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_79_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_79_msg {
            get {
                return ResourceManager.GetString("Alarm_28_79_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_79_txt {
            get {
                return ResourceManager.GetString("Alarm_28_79_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_8_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_8_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_8_msg {
            get {
                return ResourceManager.GetString("Alarm_28_8_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_8_txt {
            get {
                return ResourceManager.GetString("Alarm_28_8_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_80_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_80_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_80_msg {
            get {
                return ResourceManager.GetString("Alarm_28_80_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_80_txt {
            get {
                return ResourceManager.GetString("Alarm_28_80_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_81_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_81_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_81_msg {
            get {
                return ResourceManager.GetString("Alarm_28_81_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_81_txt {
            get {
                return ResourceManager.GetString("Alarm_28_81_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_82_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_82_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_82_msg {
            get {
                return ResourceManager.GetString("Alarm_28_82_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_82_txt {
            get {
                return ResourceManager.GetString("Alarm_28_82_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_83_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_83_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_83_msg {
            get {
                return ResourceManager.GetString("Alarm_28_83_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_83_txt {
            get {
                return ResourceManager.GetString("Alarm_28_83_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_84_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_84_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_84_msg {
            get {
                return ResourceManager.GetString("Alarm_28_84_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_84_txt {
            get {
                return ResourceManager.GetString("Alarm_28_84_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_85_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_85_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_85_msg {
            get {
                return ResourceManager.GetString("Alarm_28_85_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_85_txt {
            get {
                return ResourceManager.GetString("Alarm_28_85_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_86_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_86_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_86_msg {
            get {
                return ResourceManager.GetString("Alarm_28_86_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_86_txt {
            get {
                return ResourceManager.GetString("Alarm_28_86_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_87_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_87_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_87_msg {
            get {
                return ResourceManager.GetString("Alarm_28_87_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_87_txt {
            get {
                return ResourceManager.GetString("Alarm_28_87_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_88_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_88_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_88_msg {
            get {
                return ResourceManager.GetString("Alarm_28_88_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_88_txt {
            get {
                return ResourceManager.GetString("Alarm_28_88_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_89_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_89_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_89_msg {
            get {
                return ResourceManager.GetString("Alarm_28_89_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_89_txt {
            get {
                return ResourceManager.GetString("Alarm_28_89_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_9_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_9_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_9_msg {
            get {
                return ResourceManager.GetString("Alarm_28_9_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_9_txt {
            get {
                return ResourceManager.GetString("Alarm_28_9_txt", resourceCulture);
            }
        }
        internal static string Alarm_28_90_hlp {
            get {
                return ResourceManager.GetString("Alarm_28_90_hlp", resourceCulture);
            }
        }
        internal static string Alarm_28_90_msg {
            get {
                return ResourceManager.GetString("Alarm_28_90_msg", resourceCulture);
            }
        }
        internal static string Alarm_28_90_txt {
            get {
                return ResourceManager.GetString("Alarm_28_90_txt", resourceCulture);
            }
        }
    }
}
