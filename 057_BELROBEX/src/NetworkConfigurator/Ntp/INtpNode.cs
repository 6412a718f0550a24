/*
 * Defines what a node must offer to take part in NTP configuration: a validity flag, identifiers
 * of its NTP type, two server-address and UTC time properties, and converters between property
 * data and NtpType or string values.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.NetworkConfigurator.Ntp
{
    public enum NtpPropertyType { NtpServerAddress, NtpServerAddress2, UtcTime }

    public interface INtpNode : INode, IPropertyDataConverter<NtpWizardDataHandler.NtpType>, IIdentifiedPropertyDataConverter<string, NtpPropertyType>
    {
        bool IsValidNtpNode { get; }

        FullPropertyIdentifier NtpTypePropertyIdentifier { get; }
        FullPropertyIdentifier NtpServerIpAddressPropertyIdentifier { get; }
        FullPropertyIdentifier NtpServerIpAddress2PropertyIdentifier { get; }
        FullPropertyIdentifier UtcTimePropertyIdentifier { get; }
    }
}
