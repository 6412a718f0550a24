/*
 * Checks the FXS port properties the wizard collected against length limits and the SIP UDP port
 * range. For services that are not serverless and use a static, non-routable setup, it also checks
 * them against the service's card IP subnet. Each failed check appends an error code naming the
 * port address to result and carries on, so a single run reports every problem. If the selected
 * service address does not resolve to a voice service, nothing is checked.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.InventoryManager;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.WizardSteps
{
    public class VerifyFxsPortPropertiesForServiceWizardStep : AbstractVoiceProtocolAppWizardStep
    {
        /// <summary>
        /// One limit covers the display name, user name, auth name, password and hotline string; a
        /// 64-character value fails.
        /// </summary>
        public const int FieldMaxLength = 63;
        public const int SipUdpPortMin = 1;
        /// <summary>
        /// The port range is inclusive, so 1 and 65535 pass and 0 is rejected.
        /// </summary>
        public const int SipUdpPortMax = 65535;

        public VerifyFxsPortPropertiesForServiceWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IVoiceProtocolAppWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            IVoiceService service = NetworkConfigurator.FindElement<IVoiceService>(wizardDataHandler.SelectedServiceAddress);
            // When the service is missing, the step returns without adding any error.
            if (service != null)
            {
                foreach (KeyValuePair<Address, FxsPortProperties> pair in wizardDataHandler.FxsPortPropertiesDictionary)
                {
                    FxsPortProperties properties = pair.Value;
                    Address fxsAddress = pair.Key;
                    // Length is read directly, so these strings must be non-null.
                    if (properties.DisplayName.Length > FieldMaxLength)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationDisplayNameTooLong, fxsAddress, FieldMaxLength));
                    }
                    if (properties.UserName.Length > FieldMaxLength)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationUserNameTooLong, fxsAddress, FieldMaxLength));
                    }
                    // The auth name and password are only limited when the service is not
                    // serverless.
                    if (service.SelectedMode != Mode.ServerLess && properties.AuthUserName.Length > FieldMaxLength)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationAuthNameTooLong, fxsAddress, FieldMaxLength));
                    }
                    if (service.SelectedMode != Mode.ServerLess && properties.AuthUserPassword.Length > FieldMaxLength)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationAuthPasswordTooLong, fxsAddress, FieldMaxLength));
                    }
                    // The hotline string is only checked when UseHotLineDialing compares equal to
                    // true.
                    if (properties.UseHotLineDialing == true && properties.HotLineDialingString.Length > FieldMaxLength)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationHotlineDialingStringTooLong, fxsAddress, FieldMaxLength));
                    }
                    if (properties.SipUdpPort < SipUdpPortMin || properties.SipUdpPort > SipUdpPortMax)
                    {
                        // For example, port 70000 yields an error carrying 70000, 1 and 65535.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationSipUdpPortOutOfRange, fxsAddress, properties.SipUdpPort, SipUdpPortMin, SipUdpPortMax));
                    }
                }
                // The subnet checks run only for services that are not serverless, not routable
                // and not using DHCP. The port list is walked a second time here so that all
                // length errors come before any subnet errors.
                if (service.SelectedMode != Mode.ServerLess && !service.IsRoutableService && !service.UseDhcpIpConfiguration)
                {
                    MaskedIpAddress serviceMaskedIp = service.CardIpAssignmentRange;
                    foreach (KeyValuePair<Address, FxsPortProperties> pair in wizardDataHandler.FxsPortPropertiesDictionary)
                    {
                        FxsPortProperties properties = pair.Value;
                        Address fxsAddress = pair.Key;
                        if (properties.SipServerIpAddress.DefaultToNull() == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationSipServer1IsRequired, fxsAddress, serviceMaskedIp.GetNetworkAddress(), serviceMaskedIp.Mask.GetCidr()));
                        }
                        else if (!serviceMaskedIp.IsInSameSubnet(properties.SipServerIpAddress))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationSipServer1NotInFxsRange, fxsAddress, serviceMaskedIp.GetNetworkAddress(), serviceMaskedIp.Mask.GetCidr()));
                        }

                        // Only Server mode checks the redundant SIP server and both registration
                        // servers. These are optional: an empty value passes, and only a filled-in
                        // value must lie in the subnet.
                        if (service.SelectedMode == Mode.Server)
                        {
                            if (properties.RedundantSipServerIpAddress.DefaultToNull() != null && !serviceMaskedIp.IsInSameSubnet(properties.RedundantSipServerIpAddress))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationSipServer2NotInFxsRange, fxsAddress, serviceMaskedIp.GetNetworkAddress(), serviceMaskedIp.Mask.GetCidr()));
                            }
                            if (properties.RegistrationServerIpAddress.DefaultToNull() != null && !serviceMaskedIp.IsInSameSubnet(properties.RegistrationServerIpAddress))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationRegistrationServer1NotInFxsRange, fxsAddress, serviceMaskedIp.GetNetworkAddress(), serviceMaskedIp.Mask.GetCidr()));
                            }
                            if (properties.RedundantRegistrationServerIpAddress.DefaultToNull() != null && !serviceMaskedIp.IsInSameSubnet(properties.RedundantRegistrationServerIpAddress))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationRegistrationServer2NotInFxsRange, fxsAddress, serviceMaskedIp.GetNetworkAddress(), serviceMaskedIp.Mask.GetCidr()));
                            }
                        }
                    }
                }
            }
        }
    }
}
