namespace NetFwTypeLib
{
    /// <summary>
    /// The protocol numbers of the Windows firewall rules (INetFwRule.Protocol).
    /// </summary>
    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17,
        NET_FW_IP_PROTOCOL_ANY = 256
    }
}
