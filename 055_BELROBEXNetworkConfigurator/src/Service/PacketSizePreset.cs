/*
 * Selectable packet size profiles held in IService.PresetPacketSize.
 */
namespace BELROBEX.NetworkConfigurator.Service
{
    public enum PacketSizePreset
    {
        SmallPackets,
        CustomPackets,
        LargePackets
    }
}
