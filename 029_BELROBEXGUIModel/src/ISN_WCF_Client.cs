namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The GUI's client of the SNMP northbound server (SN_WCF_Client), which queues the server's counter
    /// callbacks for the model. The model reaches the server through Statics.IWCF_SN.
    /// </summary>
    public interface ISN_WCF_Client
    {
    }
}
