/*
 * Ties the DHCP server into the DD MIB factory helpers and turns a property change on a node into
 * a Scenario. Each SetDependentProperty overload looks up the protocol-dependent element for the
 * node's address and optionally runs a caller-supplied setter first. It then combines, in this
 * order, the scenario for loading that element and the scenario for setting the named property on
 * it.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
  [N50DDMIBHelper]
  public class DHCPServerDDMibHandler : DDMibFactoryProtocolHelper<DHCPServer>
  {
    /// <summary>
    /// A setter returns its own Scenario, which SetDependentProperty merges ahead of the element
    /// load. elementReference is passed through to the setter untouched.
    /// </summary>
    public delegate Scenario SetProperty<T, U>(T value, U elementReference, bool addRow);

    public delegate Scenario SetProperty<T>(T value, bool addRow);

    public DHCPServerDDMibHandler(NetworkConfigurator nc) : base(nc, typeof(DHCPServer).Name)
        {
        }

    public override string HelperType { get { return "DHCPServerDDMibHandler"; } }

    /// <summary>
    /// Lists the helpers this one depends on; here only the VRF handler.
    /// </summary>
    protected override IEnumerable<string> PrerequisiteHelpers
    {
      get
      {
        return new List<string>
               {
                 "VrfDDMibHandler",
               };
      }
    }

    /// <summary>
    /// A null propertySetter is skipped, which gives the same result as the overload without a
    /// setter. The element is requested for the node's address with shared: false.
    /// </summary>
    public static Scenario SetDependentProperty<T, U>(string propertyName, Node node, NCProtocol protocol, SetProperty<T, U> propertySetter, U elementReference, T value, bool addRow = false)
    {
      MethodResult result = MethodResult.OK;
      Address address = node.Address;
      IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement(address, ref result, shared: false);
      Scenario scenario = new Scenario(address, true);

      if (propertySetter != null)
      {
        scenario.Combine(propertySetter.Invoke(value, elementReference, addRow));
      }

      scenario.Combine(LoadProtocolDependentElement(node, protocolDependentElement, protocol));
      scenario.Combine(SetProtocolDependentProperty(node, protocolDependentElement, propertyName, value));

      return scenario;
    }

    public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol, SetProperty<T> propertySetter, T value, bool addRow = false)
    {
      MethodResult result = MethodResult.OK;
      Address address = node.Address;
      IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement(address, ref result, shared: false);
      Scenario scenario = new Scenario(address, true);

      if (propertySetter != null)
      {
        scenario.Combine(propertySetter.Invoke(value, addRow));
      }

      scenario.Combine(LoadProtocolDependentElement(node, protocolDependentElement, protocol));
      scenario.Combine(SetProtocolDependentProperty(node, protocolDependentElement, propertyName, value));

      return scenario;
    }

    /// <summary>
    /// Has no setter: only the element load and the property set are combined into the scenario.
    /// </summary>
    public static Scenario SetDependentProperty<T>(string propertyName, Node node, NCProtocol protocol, T value)
    {
      MethodResult result = MethodResult.OK;
      Address address = node.Address;
      IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement(address, ref result, shared: false);
      Scenario scenario = new Scenario(address, true);

      scenario.Combine(LoadProtocolDependentElement(node, protocolDependentElement, protocol));
      scenario.Combine(SetProtocolDependentProperty(node, protocolDependentElement, propertyName, value));

      return scenario;
    }
  }
}
