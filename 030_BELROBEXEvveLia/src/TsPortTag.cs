/*
 * Plain holder for a port number TsNumber, fixed at construction, plus flags for selection,
 * allowed actions and TdmProtocolIsT1.
 */
namespace BELROBEX.EvveLia
{
    public class TsPortTag
    {
        public int TsNumber { get; private set; }

        public bool IsSelected { get; set; }

        public bool ActionAllowed { get; set; }

        public bool TdmProtocolIsT1 { get; set; }

        public TsPortTag(int tsNumber, bool actionAllowed)
        {
            TsNumber = tsNumber;
            ActionAllowed = actionAllowed;
        }
    }
}
