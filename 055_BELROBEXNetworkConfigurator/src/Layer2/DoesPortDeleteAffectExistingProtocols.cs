/*
 * Plain data holder for the domain event interface: the port's address, the ports aggregated with
 * it and the names of affected protocols. It has no logic, and both lists stay null until a caller
 * assigns them.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    public class DoesPortDeleteAffectExistingProtocols : IDoesPortDeleteAffectExistingProtocols
    {
        #region IDoesPortDeleteAffectExistingProtocols Members

        public Address Port
        {
            get;
            set;
        }

        public List<INCPort> AggregatedPorts
        {
            get;
            set;
        }

        public List<string> AffectedProtocols
        {
            get;
            set;
        }

        #endregion
    }
}
