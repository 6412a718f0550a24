using System.Windows.Input;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What a protocol wizard hands on to a mini app.
    /// </summary>
    public interface IProtocolWizardToMiniAppInfo : IWizardToMiniAppInfo
    {
        ICommand ConfigProtocolTypeCommand { get; }
        IElement SelectedProtocolType { get; set; }
        BaseControl CustomProtocolControlVM();
    }
}
