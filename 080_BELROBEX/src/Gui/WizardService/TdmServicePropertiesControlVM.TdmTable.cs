using System.Collections.ObjectModel;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// The rest of TdmServicePropertiesControlVM (not in the sources): the TDM table of the service's properties,
    /// one row with the TDM settings stored in the wizard data, and the flags the view reads from it.
    /// </summary>
    public partial class TdmServicePropertiesControlVM
    {
        private ObservableCollection<ElementPropertyRowTag> GetTdmTable(TdmWizardDataHandler handler)
        {
            HasHitlessSwitching = handler.HitlessSwitching;
            IsSerial = handler.TdmProtocol == TdmDefines.TdmProtocol.Serial;
            IsOpticalLowSpeed = handler.TdmProtocol == TdmDefines.TdmProtocol.OpticalLowSpeedSerial;

            var row = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService));
            row.AddValue("TdmType", handler.TdmType.ToString());
            row.AddValue("TdmProtocol", handler.TdmProtocol.ToString());
            row.AddValue("BundleNumber", handler.BundleNumber.ToString());
            row.AddValue("NumberOfFramesPerPacket", handler.NumberOfFramesPerPacket.ToString());
            row.AddValue("NetworkJitter", handler.NetworkJitter.ToString());
            row.AddValue("HitlessSwitching", handler.HitlessSwitching);
            if (handler.HitlessSwitching)
            {
                row.AddValue("HitlessSwitchingTimeout", handler.HitlessSwitchingTimeout.ToString());
                row.AddValue("NumberOfBuffersForHitlessSwitching", handler.NumberOfBuffersForHitlessSwitching.ToString());
            }
            return new ObservableCollection<ElementPropertyRowTag> { row };
        }
    }
}
