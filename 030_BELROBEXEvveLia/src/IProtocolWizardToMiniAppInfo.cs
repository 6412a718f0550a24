using System.Windows.Input;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What a protocol wizard hands on to a mini app: the command that configures the protocol type,
    /// the protocol type selected in the list and the custom control of its protocol list.
    /// </summary>
    public interface IProtocolWizardToMiniAppInfo : IWizardToMiniAppInfo
    {
        ICommand ConfigProtocolTypeCommand { get; }

        IElement SelectedProtocolType { get; set; }

        BaseControl CustomProtocolControlVM();
    }
}
