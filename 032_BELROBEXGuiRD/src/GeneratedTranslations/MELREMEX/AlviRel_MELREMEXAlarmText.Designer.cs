namespace BELROBEX.GuiRD.GeneratedTranslations.MELREMEX {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AlviRel_MELREMEXAlarmText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AlviRel_MELREMEXAlarmText() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.MELREMEX.AlviRel_MELREMEXAlarmText", typeof(AlviRel_MELREMEXAlarmText).Assembly);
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

        internal static string Alarm_10_0_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_0_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_0_msg {
            get {
                return ResourceManager.GetString("Alarm_10_0_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_0_txt {
            get {
                return ResourceManager.GetString("Alarm_10_0_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_1_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_1_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_1_msg {
            get {
                return ResourceManager.GetString("Alarm_10_1_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_1_txt {
            get {
                return ResourceManager.GetString("Alarm_10_1_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_10_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_10_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_10_msg {
            get {
                return ResourceManager.GetString("Alarm_10_10_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_10_txt {
            get {
                return ResourceManager.GetString("Alarm_10_10_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_11_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_11_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_11_msg {
            get {
                return ResourceManager.GetString("Alarm_10_11_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_11_txt {
            get {
                return ResourceManager.GetString("Alarm_10_11_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_12_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_12_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_12_msg {
            get {
                return ResourceManager.GetString("Alarm_10_12_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_12_txt {
            get {
                return ResourceManager.GetString("Alarm_10_12_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_13_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_13_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_13_msg {
            get {
                return ResourceManager.GetString("Alarm_10_13_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_13_txt {
            get {
                return ResourceManager.GetString("Alarm_10_13_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_14_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_14_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_14_msg {
            get {
                return ResourceManager.GetString("Alarm_10_14_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_14_txt {
            get {
                return ResourceManager.GetString("Alarm_10_14_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_15_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_15_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_15_msg {
            get {
                return ResourceManager.GetString("Alarm_10_15_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_15_txt {
            get {
                return ResourceManager.GetString("Alarm_10_15_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_16_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_16_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_16_msg {
            get {
                return ResourceManager.GetString("Alarm_10_16_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_16_txt {
            get {
                return ResourceManager.GetString("Alarm_10_16_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_17_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_17_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_17_msg {
            get {
                return ResourceManager.GetString("Alarm_10_17_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_17_txt {
            get {
                return ResourceManager.GetString("Alarm_10_17_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_18_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_18_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_18_msg {
            get {
                return ResourceManager.GetString("Alarm_10_18_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_18_txt {
            get {
                return ResourceManager.GetString("Alarm_10_18_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_19_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_19_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_19_msg {
            get {
                return ResourceManager.GetString("Alarm_10_19_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_19_txt {
            get {
                return ResourceManager.GetString("Alarm_10_19_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_2_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_2_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_2_msg {
            get {
                return ResourceManager.GetString("Alarm_10_2_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_2_txt {
            get {
                return ResourceManager.GetString("Alarm_10_2_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_20_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_20_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_20_msg {
            get {
                return ResourceManager.GetString("Alarm_10_20_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_20_txt {
            get {
                return ResourceManager.GetString("Alarm_10_20_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_21_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_21_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_21_msg {
            get {
                return ResourceManager.GetString("Alarm_10_21_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_21_txt {
            get {
                return ResourceManager.GetString("Alarm_10_21_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_22_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_22_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_22_msg {
            get {
                return ResourceManager.GetString("Alarm_10_22_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_22_txt {
            get {
                return ResourceManager.GetString("Alarm_10_22_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_23_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_23_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_23_msg {
            get {
                return ResourceManager.GetString("Alarm_10_23_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_23_txt {
            get {
                return ResourceManager.GetString("Alarm_10_23_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_24_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_24_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_24_msg {
            get {
                return ResourceManager.GetString("Alarm_10_24_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_24_txt {
            get {
                return ResourceManager.GetString("Alarm_10_24_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_25_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_25_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_25_msg {
            get {
                return ResourceManager.GetString("Alarm_10_25_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_25_txt {
            get {
                return ResourceManager.GetString("Alarm_10_25_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_26_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_26_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_26_msg {
            get {
                return ResourceManager.GetString("Alarm_10_26_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_26_txt {
            get {
                return ResourceManager.GetString("Alarm_10_26_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_27_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_27_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_27_msg {
            get {
                return ResourceManager.GetString("Alarm_10_27_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_27_txt {
            get {
                return ResourceManager.GetString("Alarm_10_27_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_28_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_28_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_28_msg {
            get {
                return ResourceManager.GetString("Alarm_10_28_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_28_txt {
            get {
                return ResourceManager.GetString("Alarm_10_28_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_29_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_29_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_29_msg {
            get {
                return ResourceManager.GetString("Alarm_10_29_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_29_txt {
            get {
                return ResourceManager.GetString("Alarm_10_29_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_3_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_3_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_3_msg {
            get {
                return ResourceManager.GetString("Alarm_10_3_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_3_txt {
            get {
                return ResourceManager.GetString("Alarm_10_3_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_30_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_30_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_30_msg {
            get {
                return ResourceManager.GetString("Alarm_10_30_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_30_txt {
            get {
                return ResourceManager.GetString("Alarm_10_30_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_31_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_31_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_31_msg {
            get {
                return ResourceManager.GetString("Alarm_10_31_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_31_txt {
            get {
                return ResourceManager.GetString("Alarm_10_31_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_32_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_32_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_32_msg {
            get {
                return ResourceManager.GetString("Alarm_10_32_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_32_txt {
            get {
                return ResourceManager.GetString("Alarm_10_32_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_33_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_33_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_33_msg {
            get {
                return ResourceManager.GetString("Alarm_10_33_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_33_txt {
            get {
                return ResourceManager.GetString("Alarm_10_33_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_34_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_34_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_34_msg {
            get {
                return ResourceManager.GetString("Alarm_10_34_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_34_txt {
            get {
                return ResourceManager.GetString("Alarm_10_34_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_35_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_35_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_35_msg {
            get {
                return ResourceManager.GetString("Alarm_10_35_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_35_txt {
            get {
                return ResourceManager.GetString("Alarm_10_35_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_36_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_36_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_36_msg {
            get {
                return ResourceManager.GetString("Alarm_10_36_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_36_txt {
            get {
                return ResourceManager.GetString("Alarm_10_36_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_37_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_37_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_37_msg {
            get {
                return ResourceManager.GetString("Alarm_10_37_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_37_txt {
            get {
                return ResourceManager.GetString("Alarm_10_37_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_38_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_38_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_38_msg {
            get {
                return ResourceManager.GetString("Alarm_10_38_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_38_txt {
            get {
                return ResourceManager.GetString("Alarm_10_38_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_39_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_39_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_39_msg {
            get {
                return ResourceManager.GetString("Alarm_10_39_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_39_txt {
            get {
                return ResourceManager.GetString("Alarm_10_39_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_4_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_4_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_4_msg {
            get {
                return ResourceManager.GetString("Alarm_10_4_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_4_txt {
            get {
                return ResourceManager.GetString("Alarm_10_4_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_40_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_40_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_40_msg {
            get {
                return ResourceManager.GetString("Alarm_10_40_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_40_txt {
            get {
                return ResourceManager.GetString("Alarm_10_40_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_41_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_41_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_41_msg {
            get {
                return ResourceManager.GetString("Alarm_10_41_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_41_txt {
            get {
                return ResourceManager.GetString("Alarm_10_41_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_42_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_42_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_42_msg {
            get {
                return ResourceManager.GetString("Alarm_10_42_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_42_txt {
            get {
                return ResourceManager.GetString("Alarm_10_42_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_43_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_43_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_43_msg {
            get {
                return ResourceManager.GetString("Alarm_10_43_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_43_txt {
            get {
                return ResourceManager.GetString("Alarm_10_43_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_44_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_44_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_44_msg {
            get {
                return ResourceManager.GetString("Alarm_10_44_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_44_txt {
            get {
                return ResourceManager.GetString("Alarm_10_44_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_45_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_45_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_45_msg {
            get {
                return ResourceManager.GetString("Alarm_10_45_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_45_txt {
            get {
                return ResourceManager.GetString("Alarm_10_45_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_46_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_46_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_46_msg {
            get {
                return ResourceManager.GetString("Alarm_10_46_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_46_txt {
            get {
                return ResourceManager.GetString("Alarm_10_46_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_47_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_47_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_47_msg {
            get {
                return ResourceManager.GetString("Alarm_10_47_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_47_txt {
            get {
                return ResourceManager.GetString("Alarm_10_47_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_48_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_48_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_48_msg {
            get {
                return ResourceManager.GetString("Alarm_10_48_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_48_txt {
            get {
                return ResourceManager.GetString("Alarm_10_48_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_49_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_49_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_49_msg {
            get {
                return ResourceManager.GetString("Alarm_10_49_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_49_txt {
            get {
                return ResourceManager.GetString("Alarm_10_49_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_5_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_5_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_5_msg {
            get {
                return ResourceManager.GetString("Alarm_10_5_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_5_txt {
            get {
                return ResourceManager.GetString("Alarm_10_5_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_50_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_50_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_50_msg {
            get {
                return ResourceManager.GetString("Alarm_10_50_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_50_txt {
            get {
                return ResourceManager.GetString("Alarm_10_50_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_51_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_51_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_51_msg {
            get {
                return ResourceManager.GetString("Alarm_10_51_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_51_txt {
            get {
                return ResourceManager.GetString("Alarm_10_51_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_52_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_52_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_52_msg {
            get {
                return ResourceManager.GetString("Alarm_10_52_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_52_txt {
            get {
                return ResourceManager.GetString("Alarm_10_52_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_53_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_53_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_53_msg {
            get {
                return ResourceManager.GetString("Alarm_10_53_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_53_txt {
            get {
                return ResourceManager.GetString("Alarm_10_53_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_54_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_54_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_54_msg {
            get {
                return ResourceManager.GetString("Alarm_10_54_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_54_txt {
            get {
                return ResourceManager.GetString("Alarm_10_54_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_55_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_55_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_55_msg {
            get {
                return ResourceManager.GetString("Alarm_10_55_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_55_txt {
            get {
                return ResourceManager.GetString("Alarm_10_55_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_56_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_56_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_56_msg {
            get {
                return ResourceManager.GetString("Alarm_10_56_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_56_txt {
            get {
                return ResourceManager.GetString("Alarm_10_56_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_57_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_57_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_57_msg {
            get {
                return ResourceManager.GetString("Alarm_10_57_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_57_txt {
            get {
                return ResourceManager.GetString("Alarm_10_57_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_58_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_58_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_58_msg {
            get {
                return ResourceManager.GetString("Alarm_10_58_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_58_txt {
            get {
                return ResourceManager.GetString("Alarm_10_58_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_59_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_59_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_59_msg {
            get {
                return ResourceManager.GetString("Alarm_10_59_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_59_txt {
            get {
                return ResourceManager.GetString("Alarm_10_59_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_6_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_6_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_6_msg {
            get {
                return ResourceManager.GetString("Alarm_10_6_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_6_txt {
            get {
                return ResourceManager.GetString("Alarm_10_6_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_60_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_60_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_60_msg {
            get {
                return ResourceManager.GetString("Alarm_10_60_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_60_txt {
            get {
                return ResourceManager.GetString("Alarm_10_60_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_61_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_61_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_61_msg {
            get {
                return ResourceManager.GetString("Alarm_10_61_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_61_txt {
            get {
                return ResourceManager.GetString("Alarm_10_61_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_62_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_62_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_62_msg {
            get {
                return ResourceManager.GetString("Alarm_10_62_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_62_txt {
            get {
                return ResourceManager.GetString("Alarm_10_62_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_63_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_63_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_63_msg {
            get {
                return ResourceManager.GetString("Alarm_10_63_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_63_txt {
            get {
                return ResourceManager.GetString("Alarm_10_63_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_64_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_64_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_64_msg {
            get {
                return ResourceManager.GetString("Alarm_10_64_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_64_txt {
            get {
                return ResourceManager.GetString("Alarm_10_64_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_65_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_65_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_65_msg {
            get {
                return ResourceManager.GetString("Alarm_10_65_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_65_txt {
            get {
                return ResourceManager.GetString("Alarm_10_65_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_66_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_66_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_66_msg {
            get {
                return ResourceManager.GetString("Alarm_10_66_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_66_txt {
            get {
                return ResourceManager.GetString("Alarm_10_66_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_67_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_67_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_67_msg {
            get {
                return ResourceManager.GetString("Alarm_10_67_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_67_txt {
            get {
                return ResourceManager.GetString("Alarm_10_67_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_68_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_68_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_68_msg {
            get {
                return ResourceManager.GetString("Alarm_10_68_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_68_txt {
            get {
                return ResourceManager.GetString("Alarm_10_68_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_7_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_7_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_7_msg {
            get {
                return ResourceManager.GetString("Alarm_10_7_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_7_txt {
            get {
                return ResourceManager.GetString("Alarm_10_7_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_70_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_70_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_70_msg {
            get {
                return ResourceManager.GetString("Alarm_10_70_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_70_txt {
            get {
                return ResourceManager.GetString("Alarm_10_70_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_71_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_71_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_71_msg {
            get {
                return ResourceManager.GetString("Alarm_10_71_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_71_txt {
            get {
                return ResourceManager.GetString("Alarm_10_71_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_8_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_8_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_8_msg {
            get {
                return ResourceManager.GetString("Alarm_10_8_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_8_txt {
            get {
                return ResourceManager.GetString("Alarm_10_8_txt", resourceCulture);
            }
        }

        internal static string Alarm_10_9_hlp {
            get {
                return ResourceManager.GetString("Alarm_10_9_hlp", resourceCulture);
            }
        }

        internal static string Alarm_10_9_msg {
            get {
                return ResourceManager.GetString("Alarm_10_9_msg", resourceCulture);
            }
        }

        internal static string Alarm_10_9_txt {
            get {
                return ResourceManager.GetString("Alarm_10_9_txt", resourceCulture);
            }
        }
    }
}
