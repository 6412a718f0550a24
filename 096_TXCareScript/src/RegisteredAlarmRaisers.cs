namespace TXCare_Script
{
    /// <summary>
    /// The component ids under which the script registers as an alarm raiser: the ids of the
    /// components in the configuration database (its defaults give the network configurator 2).
    /// </summary>
    public static class RegisteredAlarmRaisers
    {
        public const int kNetworkConfigurator = 2;
    }
}
