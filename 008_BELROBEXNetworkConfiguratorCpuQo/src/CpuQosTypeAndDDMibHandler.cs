/*
 * Connects the CpuQos protocol to the configurator's protocol factory and to its DDMib loading.
 * CpuQosType supplies no default protocols and no extra DDMib property names. It loads an element
 * as a scenario at the element's own address, and it fills wizard data for an existing protocol by
 * running the wizard's retrieve step. CpuQosProtocolDDMibHandler has no prerequisite helpers. Its
 * static LoadProperty helpers merge the scenario from an optional caller setter with the scenario
 * the base helper returns when it writes the protocol-dependent property.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;


namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public class CpuQosType : ProtocolType
    {
        public CpuQosType(INetworkElementContainer owner)
            : base(owner, CpuQos.ProtocolTypeName)
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // Returns null rather than an empty list, so no default CpuQos protocol is offered for
            // a new element.
            return null;
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            RetreiveCpuQosHandler handler = new RetreiveCpuQosHandler(this.NetworkConfigurator as INetworkConfigurator);
            CpuQosWizardDataHandler dataHandler = new CpuQosWizardDataHandler(CpuQosWizard.WizardType);
            // Setting CreatedProtocol replaces the involved-element entry with this protocol's
            // address before the retrieve step runs.
            dataHandler.CreatedProtocol = ((ElementNc)protocol).Address;

            // Any error from the retrieve step lands in the caller's result. The wizard data is
            // returned either way, but it is only filled when a protocol was found or initialized
            // and the result stayed successful.
            handler.HandleThisStep(dataHandler, cookie, ref result);

            return dataHandler.WizardData;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            return new Scenario(((IAddressable)node).Address, true);
        }


        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }

    [N50DDMIBHelper]
    public class CpuQosProtocolDDMibHandler : DDMibFactoryProtocolHelper<
        CpuQos>
    {
        public CpuQosProtocolDDMibHandler(NetworkConfigurator nc)
            : base((INetworkConfigurator)nc, typeof(CpuQos).Name)
        {
        }

        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get { return new string[] { }; }
        }

        #region private classes and methods

        /// <summary>
        /// Setter that LoadProperty calls with the value and the addRow flag; the scenario it
        /// returns is merged into the one LoadProperty builds.
        /// </summary>
        public delegate Scenario SetProperty<T>(
          T value,
          bool addRow);

        /// <summary>
        /// Same as the one-type setter, but it also receives the element reference the caller
        /// passed to LoadProperty.
        /// </summary>
        public delegate Scenario SetProperty<T, U>(
           T value, U elementReference,
           bool addRow);

        public static Scenario LoadProperty<T, U>(
                            string propertyName,
                            INode node,
                            NCProtocol protocol,
                            SetProperty<T, U> propertySetter,
                            U elementReference,
                            T value,
                            bool addRow = false,
                            bool shared = false)
        {
            MethodResult result = MethodResult.OK;
            Address pdeAddress = ((IAddressable)node).Address;
            // Uses the node's own address as the protocol-dependent element address and a fresh OK
            // result, which is not passed back to the caller.
            return LoadProperty<T, U>(propertyName, node, pdeAddress, protocol, propertySetter, elementReference, value, ref result, addRow, shared);
        }

        public static Scenario LoadProperty<T, U>(
                            string propertyName,
                            INode node,
                            Address pdeAddress,
                            NCProtocol protocol,
                            SetProperty<T, U> propertySetter,
                            U elementReference,
                            T value,
                            ref MethodResult result,
                            bool addRow = false,
                            bool shared = false)
        {
            // The scenario is rooted at the node's address even when pdeAddress differs. The
            // setter runs first, then the base helper writes the property using the caller's
            // result and shared flag.
            Scenario scenario = new Scenario(((IAddressable)node).Address, true);
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, elementReference, addRow));
            }
            scenario.Combine(DDMibFactoryProtocolHelper<CpuQos>.SetProtocolDependentProperty(propertyName, node, pdeAddress, protocol, value, ref result, shared));
            return scenario;
        }

        public static Scenario LoadProperty<T>(
                    string propertyName,
                    Node node,
                    NCProtocol protocol,
                    SetProperty<T> propertySetter,
                    T value, bool addRow = false)
        {
            MethodResult result = MethodResult.OK;
            Address address = node.Address;
            // The lookup result is local and then dropped, so a failed lookup is not reported. The
            // element is loaded first and only then is its property set.
            IProtocolDependentElement pde = protocol.GetProtocolDependentElement(address, ref result);
            Scenario scenario = new Scenario(address, true);
            if (propertySetter != null)
            {
                scenario.Combine(propertySetter(value, addRow));
            }
            scenario.Combine(DDMibFactoryProtocolHelper<CpuQos>.LoadProtocolDependentElement(node, pde, protocol));
            scenario.Combine(DDMibFactoryProtocolHelper<CpuQos>.SetProtocolDependentProperty(node, pde, propertyName, value));
            return scenario;
        }

        #endregion private classes and methods


    }
}
