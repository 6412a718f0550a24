/*
 * Pairs a port with a pseudowire label and an LSP label, and compares instances by value so
 * duplicates can be detected in sets and dictionaries.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Used to allocate the desired PW labels to ports
    /// </summary>
    public class PortLabels
    {
        public INCPort Port { get; set; }

        public int PwLabel { get; set; }

        public int LspLabel { get; set; }

        public override bool Equals(object obj)
        {
            var o = obj as PortLabels;
            if (o == null)
            {
                return false;
            }

            // Ports are compared by address, not by reference, so two port objects with the same
            // address and labels are equal.
            return Equals(Port.Address, o.Port.Address) &&
                   Equals(PwLabel, o.PwLabel) &&
                   Equals(LspLabel, o.LspLabel);
        }

        public override int GetHashCode()
        {
            // The hash uses the same three values as Equals, so equal instances always produce
            // equal hashes.
            return new { Address = Port.Address, PwLabel, LspLabel }.GetHashCode();
        }
    }
}
