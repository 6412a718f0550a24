/*
 * Holds one port's spanning-tree wizard settings, identified by PortAddress. Each setting is an
 * int where -1 means "not set"; port-fast becomes 1 or 0 once set, and the link type holds the
 * MStpLinkType value. The data handler uses these markers to leave unset ports out of its
 * dictionaries.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.STP;

namespace BELROBEX.WizardStp.Wizard.DAO
{
    public class MSTPPort
    {
        private Address address;
        private int portPriority = -1;
        private int linkType = -1;
        private int portFast = -1;
        private int helloTime = -1;

        public MSTPPort()
        {
        }

        public Address PortAddress
        {
            get { return address; }
            set { address = value; }
        }

        public int PortPriority
        {
            get { return portPriority; }
            set { portPriority = value; }
        }

        public MStpLinkType LinkType
        {
            get
            {
                // An unset value of -1 casts to an MStpLinkType outside the defined members, so
                // callers check HasLinkType first.
                return (MStpLinkType)linkType;
            }
            set
            {
                linkType = (int)value;
            }
        }

        public bool HasLinkType()
        {
            return linkType != -1;
        }

        public bool PortFast
        {
            // An unset port-fast (-1) reads as false, so only HasPortFast tells unset apart from
            // disabled.
            get { return portFast == 1; }
            set
            {
                if( value )
                {
                    portFast = 1;
                }
                else
                {
                    portFast = 0;
                }
            }
        }

        public bool HasPortFast()
        {
            return portFast != -1;
        }

        public int HelloTime
        {
            get { return helloTime; }
            set { helloTime = value; }
        }
    }
}
