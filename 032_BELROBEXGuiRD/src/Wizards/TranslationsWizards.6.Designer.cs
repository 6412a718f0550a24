namespace BELROBEX.GuiRD.Wizards
{
    internal partial class TranslationsWizards
    {
        internal static System.Drawing.Bitmap VRRP_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("VRRP_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string VRRPWizardInfoPageText1
        {
            get
            {
                return ResourceManager.GetString("VRRPWizardInfoPageText1", resourceCulture);
            }
        }

        internal static string VRRPWizardInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("VRRPWizardInfoPageTitle", resourceCulture);
            }
        }

        internal static string WizardChangeConfigAction
        {
            get
            {
                return ResourceManager.GetString("WizardChangeConfigAction", resourceCulture);
            }
        }

        internal static string WizardGetL3BackendPortNodeModuleSelection
        {
            get
            {
                return ResourceManager.GetString("WizardGetL3BackendPortNodeModuleSelection", resourceCulture);
            }
        }

        internal static string WizardInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("WizardInfoPageTitle", resourceCulture);
            }
        }

        internal static string WizardLabelAddKnownVlans
        {
            get
            {
                return ResourceManager.GetString("WizardLabelAddKnownVlans", resourceCulture);
            }
        }

        internal static string WizardLabelCommonModuleSelect
        {
            get
            {
                return ResourceManager.GetString("WizardLabelCommonModuleSelect", resourceCulture);
            }
        }

        internal static string WizardLabelDeleteVlans
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDeleteVlans", resourceCulture);
            }
        }

        internal static string WizardLabelDhcpAdd
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDhcpAdd", resourceCulture);
            }
        }

        internal static string WizardLabelDhcpCancel
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDhcpCancel", resourceCulture);
            }
        }

        internal static string WizardLabelDhcpDelete
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDhcpDelete", resourceCulture);
            }
        }

        internal static string WizardLabelDhcpOption
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDhcpOption", resourceCulture);
            }
        }

        internal static string WizardLabelDhcpOptionType
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDhcpOptionType", resourceCulture);
            }
        }

        internal static string WizardLabelDhcpOptionValue
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDhcpOptionValue", resourceCulture);
            }
        }

        internal static string WizardLabelDhcpSave
        {
            get
            {
                return ResourceManager.GetString("WizardLabelDhcpSave", resourceCulture);
            }
        }

        internal static string WizardLabelKnownVlans
        {
            get
            {
                return ResourceManager.GetString("WizardLabelKnownVlans", resourceCulture);
            }
        }

        internal static string WizardLabelProtocolInstanceName
        {
            get
            {
                return ResourceManager.GetString("WizardLabelProtocolInstanceName", resourceCulture);
            }
        }

        internal static string WizardLabelProtocolName
        {
            get
            {
                return ResourceManager.GetString("WizardLabelProtocolName", resourceCulture);
            }
        }

        internal static string WizardOpticalLowSpeedSerialPortParamsPage
        {
            get
            {
                return ResourceManager.GetString("WizardOpticalLowSpeedSerialPortParamsPage", resourceCulture);
            }
        }

        internal static string WizardProceedWithAction
        {
            get
            {
                return ResourceManager.GetString("WizardProceedWithAction", resourceCulture);
            }
        }

        internal static string WizardVrfGlobalServiceIPModify
        {
            get
            {
                return ResourceManager.GetString("WizardVrfGlobalServiceIPModify", resourceCulture);
            }
        }

        internal static string WizardVrfIpAddress
        {
            get
            {
                return ResourceManager.GetString("WizardVrfIpAddress", resourceCulture);
            }
        }

        internal static string WizardVrfSelected
        {
            get
            {
                return ResourceManager.GetString("WizardVrfSelected", resourceCulture);
            }
        }

        internal static string WizardVrfSelectService
        {
            get
            {
                return ResourceManager.GetString("WizardVrfSelectService", resourceCulture);
            }
        }
    }
}
