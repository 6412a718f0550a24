namespace TXCare_Script
{
    /// <summary>
    /// Element type names the script export compares with: the L3 card's virtual (LOOPBACKn) ports,
    /// which it recreates with CreateVirtualPort.
    /// </summary>
    public static class RegisteredTypes
    {
        public const string TYPE_L3CARD_VIRTUALPORT = "L3CardVirtualPort";
    }
}
