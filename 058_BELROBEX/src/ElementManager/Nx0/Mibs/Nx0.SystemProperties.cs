// The SNMP objects of the Nx0 switches (058), written from their callers: objects of public MIBs at their published OIDs, the switch's own under DEFINES.SYSTEM_OID + ".58", one branch per table.
using BELROBEX.Common;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// The time of the switch's last configuration change.
    /// </summary>
    public class Timestamp : Reading<string>
    {
        public Timestamp(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.19.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// Written 1 before the switch is reset to its default configuration.
    /// </summary>
    public class ClearOtnData : WriteThrough<int>
    {
        public ClearOtnData(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.19.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Written 1 before the configuration is saved.
    /// </summary>
    public class SaveOtnData : WriteThrough<int>
    {
        public SaveOtnData(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.19.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Written 1 before the switch restarts from its saved configuration.
    /// </summary>
    public class RestoreOtnData : WriteThrough<int>
    {
        public RestoreOtnData(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.19.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The subnet mask of the switch's management address.
    /// </summary>
    public class NetMask : DatabaseProperty<string>
    {
        public NetMask(IElement parent)
            : base(parent)
        {
        }
    }

    /// <summary>
    /// SNMPv2c (true) or SNMPv3 (false) towards the switch.
    /// </summary>
    public class UseSNMPv2 : DatabaseProperty<bool>
    {
        public UseSNMPv2(IElement parent)
            : base(parent)
        {
        }

        public override bool GetDefaultValue()
        {
            return true;
        }
    }

    /// <summary>
    /// The SNMPv2c community.
    /// </summary>
    public class SNMPCommunity : DatabaseProperty<string>
    {
        public SNMPCommunity(IElement parent)
            : base(parent)
        {
        }

        public override string GetDefaultValue()
        {
            return "private";
        }
    }

    /// <summary>
    /// The SNMPv3 user (encrypted).
    /// </summary>
    public class SNMPUser : DatabaseProperty<string>
    {
        public SNMPUser(IElement parent)
            : base(parent)
        {
        }
    }

    /// <summary>
    /// The SNMPv3 authentication password (encrypted).
    /// </summary>
    public class SNMPAuthPassword : DatabaseProperty<string>
    {
        public SNMPAuthPassword(IElement parent)
            : base(parent)
        {
        }
    }

    /// <summary>
    /// The SNMPv3 privacy password (encrypted).
    /// </summary>
    public class SNMPPrivPassword : DatabaseProperty<string>
    {
        public SNMPPrivPassword(IElement parent)
            : base(parent)
        {
        }
    }

    /// <summary>
    /// The switch's management address, kept in the database (IpAddressConfiguredValue).
    /// </summary>
    public class IpAddress : DatabaseProperty<string>
    {
        public IpAddress(IElement parent)
            : base(parent)
        {
            ConfiguredValue = new IpAddressConfiguredValue(parent) { OwningProperty = this };
        }
    }

    /// <summary>
    /// The value of a PoE budget: worked out on each read from the configured values of the
    /// switch's supplies (PethMainPowerBudget1 and 2) and external limit (OssPoeMainPseMaxPower),
    /// in milliwatts; when one of those changes, the subscribers are told the new budget.
    /// </summary>
    public abstract class PoeBudgetValue : ICustomConfiguredValue<int>
    {
        private IPropertyEM owningProperty;
        private readonly EMNotificationHandlerConfiguredPropertyChanges notificationHandler = new EMNotificationHandlerConfiguredPropertyChanges();

        protected abstract int Calculate(Nx0xx node, int psu1Power, int psu2Power, int limitExternalPower);

        public IProperty OwningProperty
        {
            set { owningProperty = value as IPropertyEM; }
        }

        public int Get(ref MethodResult result)
        {
            var node = owningProperty.ParentElement as Nx0xx;
            if (node == null)
            {
                return 0;
            }
            int psu1Power = node.GetProperty(typeof(PethMainPowerBudget1).Name).GetPropertyValue<int>(Selection.Configured, ref result);
            int psu2Power = node.GetProperty(typeof(PethMainPowerBudget2).Name).GetPropertyValue<int>(Selection.Configured, ref result);
            int limitExternalPower = node.GetProperty(typeof(OssPoeMainPseMaxPower).Name).GetPropertyValue<int>(Selection.Configured, ref result);
            return Calculate(node, psu1Power, psu2Power, limitExternalPower);
        }

        /// <summary>
        /// The budget is worked out, never set.
        /// </summary>
        public bool Set(NullableValue<int> nullableValue, ref MethodResult result)
        {
            return false;
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
        }

        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            notificationHandler.ChangeSubscription(profile, type);
        }

        public void NotifySourceDataChanged(PropertyData[] data)
        {
            var result = new MethodResult();
            owningProperty.SendNotification(notificationHandler, Get(ref result));
        }
    }

    /// <summary>
    /// The PoE budget of the critical ports: the weaker supply alone.
    /// </summary>
    public class PethPowerBudgetCritical : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }

    /// <summary>
    /// Works out the critical budget from the switch's configured supplies and limit.
    /// </summary>
    public class PethPowerBudgetCriticalValue : PoeBudgetValue
    {
        protected override int Calculate(Nx0xx node, int psu1Power, int psu2Power, int limitExternalPower)
        {
            return node.CalculateCriticalPoeBudget(psu1Power, psu2Power, limitExternalPower);
        }
    }

    /// <summary>
    /// The PoE budget of the high priority ports: the stronger supply.
    /// </summary>
    public class PethPowerBudgetHigh : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }

    /// <summary>
    /// Works out the high budget from the switch's configured supplies and limit.
    /// </summary>
    public class PethPowerBudgetHighValue : PoeBudgetValue
    {
        protected override int Calculate(Nx0xx node, int psu1Power, int psu2Power, int limitExternalPower)
        {
            return node.CalculateHighPoeBudget(psu1Power, psu2Power, limitExternalPower);
        }
    }

    /// <summary>
    /// The PoE budget of all ports: both supplies together.
    /// </summary>
    public class PethPowerBudgetLow : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }

    /// <summary>
    /// Works out the low budget from the switch's configured supplies and limit.
    /// </summary>
    public class PethPowerBudgetLowValue : PoeBudgetValue
    {
        protected override int Calculate(Nx0xx node, int psu1Power, int psu2Power, int limitExternalPower)
        {
            return node.CalculateLowPoeBudget(psu1Power, psu2Power, limitExternalPower);
        }
    }

    /// <summary>
    /// The element type of a switch, as the GUI shows it.
    /// </summary>
    public class NodeType : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }

    /// <summary>
    /// The name of a port ("GE1", "SLAN2", "LAG1"), as the GUI shows it.
    /// </summary>
    public class PortName : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }

    /// <summary>
    /// The number of a port, as the GUI shows it.
    /// </summary>
    public class PortNumber : IPropertyImplementationCommon<int>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }

    /// <summary>
    /// The element type of a port, as the GUI shows it.
    /// </summary>
    public class PortType : IPropertyImplementationCommon<string>
    {
        public override PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }
}
