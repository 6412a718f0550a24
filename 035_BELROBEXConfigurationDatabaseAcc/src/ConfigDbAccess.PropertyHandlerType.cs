/*
 * Declares, nested in the partial ConfigDbAccess class, an enumeration naming kinds of property
 * handler, such as service, connection, protocol, link, measurement and group handlers; it holds
 * no logic or state.
 */
using System;
using System.Data.SqlClient;
using System.Security.Authentication;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.OleDb;
using Devart.Data.MySql.Linq;
using Devart.Data.Linq.Mapping;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Members get implicit values from zero in declaration order, so inserting or reordering
        /// one renumbers all later members.
        /// </summary>
        public enum PropertyHandlerType
        {
            /// <summary>
            /// Being zero, this is the default of any unassigned PropertyHandlerType.
            /// </summary>
            EmptyPropertyHandler,
            ServicePropertyHandler,
            ConnectionPropertyHandler,
            ProtocolPropertyHandler,
            ProtocolPropertyContainerPropertyHandler,
            ProtocolTypePropertyHandler,
            NetworkElementPropertyHandler,
            AccessExtLanPropertyHandler,
            ExtLanTerminationPropertyHandler,
            ServiceDependantPropertyPropertyHandler,
            LspPropertyHandler,
            LinkPropertyHandler,
            LTLinkLspPropertyHandler,
            PseudoWirePropertyHandler,
            LTNetworkElementServicePropertyHandler,
            ServiceTypePropertyHandler,
            MeasurementPropertyHandler,
            MeasurementResultPropertyHandler,
            GroupPropertyHandler,
        }
    }
}
