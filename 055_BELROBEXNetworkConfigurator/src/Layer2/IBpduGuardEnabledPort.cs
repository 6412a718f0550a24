namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// A port on which BPDU guard can be switched on (the CSM configures its layer 2 control
    /// protocol rules).
    /// </summary>
    public interface IBpduGuardEnabledPort : Layer2.INCPort
    {
    }
}
