/*
 * Plain holder of four string values describing one MAC table row, with no behaviour of its own.
 */
namespace BELROBEX.Gui.WizardMacLimit
{
    public class MacRowDAO
    {
        public string ServiceAddress { get; set; }
        public string Mac { get; set; }
        public string SourceAddress { get; set; }
        public string SourceNode { get; set; }
    }
}
