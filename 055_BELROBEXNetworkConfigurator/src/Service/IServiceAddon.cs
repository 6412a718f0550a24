/*
 * Defines an add-on that a service registers with RegisterServiceAddon and looks up by type with
 * GetServiceAddon. It adds properties for the service and for each added network element, handles
 * wizard steps and service recreation, and returns scenarios for a node during and after service
 * load.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IServiceAddon : IDisposable
    {
        IService Owner { get; }

        List<IProperty> CreatePropertiesForService();

        List<IProperty> CreatePropertiesForAddedNetworkElement(IServiceNetworkElementProperties propertyContainer, IElementNc addedElement);

        void InitializePropertyValues(ServiceWizardStage wizardStage, ref MethodResult result);

        /// <summary>
        /// Names the add-on types this one depends on, which IService.FixAddonPrerequisiteOrder
        /// relates to.
        /// </summary>
        IEnumerable<string> PrerequisiteAddons { get; }
        string AddonType { get; }

        Scenario ServiceAddonLoad(INode node, IService measuredService);
        Scenario ServiceAddonAfterServiceLoad(INode node, IService measuredService);

        void ClearCache();

        void HandleWizardStep<TDatahandlerType>(TDatahandlerType wizardDataHandler, ref MethodResult result)
            where TDatahandlerType : class, IServiceWizardDataHandler;

        void HandleRecreateService<TDatahandlerType>(TDatahandlerType wizardDataHandler, ref MethodResult result)
            where TDatahandlerType : class, IServiceWizardDataHandler;
    }
}
