// The SNMP objects of the Nx0 switches (058), written from their callers: objects of public MIBs at their published OIDs, the switch's own under DEFINES.SYSTEM_OID + ".58", one branch per table.
using BELROBEX.Common;

namespace BELROBEX.ElementManager.Nx0
{
    /// <summary>
    /// The power of the first supply that may go to PoE, in watts.
    /// </summary>
    public class PethMainPowerBudget1 : Setting<int>
    {
        public PethMainPowerBudget1(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.16.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The power of the second supply that may go to PoE, in watts.
    /// </summary>
    public class PethMainPowerBudget2 : Setting<int>
    {
        public PethMainPowerBudget2(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.16.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The external limit on each supply, in watts (0: none).
    /// </summary>
    public class OssPoeMainPseMaxPower : Setting<int>
    {
        public OssPoeMainPseMaxPower(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.16.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Written to clear the PSE's error.
    /// </summary>
    public class OssPoeMainPseErrorReset : WriteThrough<int>
    {
        public OssPoeMainPseErrorReset(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.16.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The PSE's input error.
    /// </summary>
    public class OssPoeMainPseInpError : Reading<int>
    {
        public OssPoeMainPseInpError(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.16.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The port's maximum power, in milliwatts (0: unlimited).
    /// </summary>
    public class OssPoePsePortMaxPower : Setting<int>
    {
        public OssPoePsePortMaxPower(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.16.2.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The power the port delivers, in milliwatts.
    /// </summary>
    public class OssPoePsePortConsumedPower : Reading<int>
    {
        public OssPoePsePortConsumedPower(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.16.2.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The module's vendor name.
    /// </summary>
    public class SfpName : Reading<string>
    {
        public SfpName(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The module's revision.
    /// </summary>
    public class SfpRevision : Reading<string>
    {
        public SfpRevision(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The module's serial number.
    /// </summary>
    public class SfpSerial : Reading<string>
    {
        public SfpSerial(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The module's date code.
    /// </summary>
    public class SfpDate : Reading<string>
    {
        public SfpDate(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }

    /// <summary>
    /// The wavelength, in nm.
    /// </summary>
    public class SfpWaveLength : Reading<int>
    {
        public SfpWaveLength(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The module's range.
    /// </summary>
    public class SfpRangeId : Reading<int>
    {
        public SfpRangeId(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// Loss of signal.
    /// </summary>
    public class SfpAlarmLos : Reading<int>
    {
        public SfpAlarmLos(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.7.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// A hardware fault.
    /// </summary>
    public class SfpAlarmHw : Reading<int>
    {
        public SfpAlarmHw(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// A transmitter fault.
    /// </summary>
    public class SfpAlarmTxFault : Reading<int>
    {
        public SfpAlarmTxFault(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The module's temperature.
    /// </summary>
    public class SfpTemperature : Reading<int>
    {
        public SfpTemperature(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.10.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The laser bias current.
    /// </summary>
    public class SfpBias : Reading<int>
    {
        public SfpBias(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.11.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The transmitted power.
    /// </summary>
    public class SfpTxPower : Reading<int>
    {
        public SfpTxPower(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.12.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// The received power.
    /// </summary>
    public class SfpRxPower : Reading<int>
    {
        public SfpRxPower(IElement parent, string portNumber)
            : base(parent, portNumber)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.17.2.1.13.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }

    /// <summary>
    /// MRP taken (1) or returned (2) on the switch.
    /// </summary>
    public class OssMrpLicense : Setting<int>
    {
        public OssMrpLicense(IElement parent)
            : base(parent)
        {
        }

        public override string GetOid()
        {
            return DEFINES.SYSTEM_OID + ".58.18.1.1.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
