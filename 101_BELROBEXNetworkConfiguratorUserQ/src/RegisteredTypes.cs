/*
 * Publishes the user QoS wizard type, keyed by its class name, only for the network configurator
 * wizard destination and only while the user QoS feature toggle is on. In every other case it
 * returns an empty dictionary, never null.
 */
using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var returnValue = new Dictionary<string, Type>();
            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureUserQos>() && destination == TypeDestination.NetworkConfiguratorWizard)
                returnValue.Add(typeof(UserQosWizard).Name, typeof(UserQosWizard));
            return returnValue;
        }
    }
}
