/*
 * Lets the user pick hardware or software BFD handling, stored on the server as the boolean
 * UseBfdOffload property for all nodes. The constructor builds the translated choice texts and
 * reads the current value straight into the backing field, so opening the view writes nothing.
 * Each later assignment to BfdSelectedIndex writes the value back through IWCF_NC and shows an
 * error box if that fails.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Common;

    using DevExpress.Xpf.Core;

    using GuiRD;

    public class NetworkSettingsVM : BaseControl
    {
        /// <summary>
        /// Declaration order matters: the index in BfdSelection and BfdSelectedIndex is the enum
        /// value, Hardware 0 meaning offload true and Software 1 meaning false.
        /// </summary>
        public enum Bfdvalues
        {
            BfdValueHardware,

            BfdValueSoftware
        }

        private int bfdSelectedIndex;

        public int BfdSelectedIndex
        {
            get
            {
                return this.bfdSelectedIndex;
            }

            set
            {
                // Starts as OK so an index with no matching case, such as -1, sends nothing and
                // shows no error.
                var result = MethodResult.OK;

                GenericPropertyData<bool> pr = new GenericPropertyData<bool> { PropertyName = "UseBfdOffload" };
                // Stored before the call, so the new index stays even if the write fails.
                this.bfdSelectedIndex = value;
                switch ((Bfdvalues)this.bfdSelectedIndex)
                {
                    case Bfdvalues.BfdValueHardware :
                        pr.Value = true;
                        GUIModel.Statics.IWCF_NC.SetPropertyValue(new AllNodesAddress(), new List<PropertyData> { pr }, GUIModel.Statics.UserCookie, out result);
                        break;
                    case Bfdvalues.BfdValueSoftware :
                        pr.Value = false;
                        GUIModel.Statics.IWCF_NC.SetPropertyValue(new AllNodesAddress(), new List<PropertyData> { pr }, GUIModel.Statics.UserCookie, out result);
                        break;
                }

                if (!result.Success)
                {
                    DXMessageBox.Show(
                        Application.Current.MainWindow,
                        GuiTranslation.Translate("NetworkSettingsFailed"),
                        GuiTranslation.Translate("NetworkSettingsFailedTitle"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
            }
        }

        public List<string> BfdSelection { get; set; }

        /// <summary>
        /// Evaluated on every read: the choice is only editable while the model has no connections.
        /// </summary>
        public bool BfdEnabled => GUIModel.Statics.ItsIModel.GetConnections().Count == 0;

        public NetworkSettingsVM()
        {
            this.BfdSelection = new List<string>();
            // Enum.GetNames returns names in value order, so each translated text lands at its
            // enum's index; keys look like NetworkSettingBfdValueHardware.
            foreach (string enumName in Enum.GetNames(typeof(Bfdvalues)))
            {
                string result = GuiTranslation.Translate("NetworkSetting" + enumName, ModuleType.MainApp);
                this.BfdSelection.Add(result);
            }

            MethodResult gpr = MethodResult.OK;
            PropertyData bfdProp = GUIModel.Statics.IWCF_NC.GetPropertyValue(new AllNodesAddress(), "UseBfdOffload", GUIModel.Statics.UserCookie, out gpr);
            // -1 when the read fails or returns null, so no entry is selected; otherwise true maps
            // to 0 and false to 1.
            this.bfdSelectedIndex = !gpr.Success || bfdProp == null ? -1 : (bool)bfdProp.GetValue() ? (int)Bfdvalues.BfdValueHardware : (int)Bfdvalues.BfdValueSoftware;
        }
    }
}
