/*
 * Holds the description of a generic device and converts it to and from an XML element, adding
 * device-level attributes and child collections to what the base description writes and reads.
 * Serialize writes scalar settings as attributes, leaving several out when they hold defaults,
 * then appends one container element per collection. Deserialize reads these back leniently:
 * missing or malformed values fall back to defaults instead of failing. FromXElement wraps that so
 * any exception or a rejected base element yields null. Each entry in Properties carries a
 * back-reference through Owner, which AddProperty, AddProperties, RemoveProperty and
 * RemoveProperties keep in step with the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// IsReference makes the data contract serializer keep object identity, so an instance reached
    /// twice is written once and referenced after that.
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Name = {Name}, BaseType = {BaseType}, System Oid = {SystemOid}, Number Ports = {Ports.Count}, Number Properties = {Properties.Count}")]
    public class GenericDeviceDescription : Description, IPropertyOwner
    {
        #region Fields

        /// <summary>
        /// These names form the XML layout; renaming any of them stops files that were written with
        /// the old name from being read back.
        /// </summary>
        internal const string GenericDeviceDefinitionElementName = "GenericDeviceDefinition";
        private const string NodeCreationImageElementName = "NodeCreationImage";
        private const string TrapRegistrationsElementName = "TrapRegistrations";
        private const string PortsElementName = "Ports";
        private const string PropertyDefinitionsElementName = "PropertyDefinitions";
        private const string PropertiesElementName = "Properties";
        private const string AlarmDefinitionsElementName = "AlarmDefinitions";
        private const string BaseTypeAttributeName = "BaseType";
        private const string VersionAttributeName = "Version";
        private const string SystemOidAttributeName = "SystemOid";
        private const string DorbevoMonitoringFamilyAttributeName = "DorbevoMonitoringFamily";
        private const string MonitoringTableOidAttributeName = "MonitoringTableOid";
        private const string CycleIntervalOverrideAttributeName = "CycleIntervalOverride";
        private const string TrapReceivePortOverrideAttributeName = "TrapReceivePortOverride";
        private const string SupportsMrpAttributeName = "SupportsMrp";
        private const string SupportsRgerpAttributeName = "SupportsRgerp";

        #endregion

        #region Properties

        [DataMember]
        public GenericDeviceBaseType BaseType { get; set; }
        [DataMember]
        public Version Version { get; set; }
        [DataMember]
        public string SystemOid { get; set; } = string.Empty;
        [DataMember]
        public string MonitoringTableOid { get; set; } = string.Empty;
        [DataMember]
        public DorbevoMonitoringFamily DorbevoMonitoringFamily { get; set; }
        /// <summary>
        /// The override wins when set: an override of 30000 gives 30000, while null gives the fixed
        /// 60000.
        /// </summary>
        public int ActualCycleInterval => CycleIntervalOverride ?? DefaultCycleInterval;
        /// <summary>
        /// Not a data member and not written to XML, so the default cannot be changed per device.
        /// </summary>
        public int DefaultCycleInterval => 60000;
        /// <summary>
        /// Null means no override; it is written to XML only when set, so a round trip keeps it
        /// null.
        /// </summary>
        [DataMember]
        public int? CycleIntervalOverride { get; set; }
        [DataMember]
        public int? TrapReceivePortOverride { get; set; }
        [DataMember]
        public bool SupportsMrp { get; set; }
        [DataMember]
        public bool SupportsRgerp { get; set; }

        [DataMember]
        public string NodeCreationImageFileName { get; set; } = string.Empty;

        [DataMember]
        public List<TrapRegistrationDescription> TrapRegistrations { get; private set; } = new List<TrapRegistrationDescription>();

        [DataMember]
        public List<PortDescription> Ports { get; private set; } = new List<PortDescription>();

        /// <summary>
        /// Add or remove entries through the Add and Remove methods so that each entry's Owner
        /// stays consistent with this list.
        /// </summary>
        [DataMember]
        public List<DeviceDescriptionProperty> Properties { get; private set; } = new List<DeviceDescriptionProperty>();

        [DataMember]
        public List<PropertyDescription> PropertyDescriptions { get; private set; } = new List<PropertyDescription>();

        [DataMember]
        public List<AlarmDescription> AlarmDescriptions { get; private set; } = new List<AlarmDescription>();

        #endregion

        #region Methods

        /// <summary>
        /// Creates the root element and fills it through the overload below, which subclasses can
        /// extend.
        /// </summary>
        internal override XElement Serialize()
        {
            var element = new XElement(GenericDeviceDefinitionElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            // The base attributes are written first; the device-specific ones follow on the same
            // element.
            base.Serialize(element);
            element.SetAttributeValue(BaseTypeAttributeName, BaseType.ToString());
            // A null Version is written as an empty string, which Deserialize cannot parse, so it
            // reads back as 1.0.
            element.SetAttributeValue(VersionAttributeName, Version?.ToString() ?? string.Empty);
            element.SetAttributeValue(SystemOidAttributeName, SystemOid ?? string.Empty);

            // The monitoring family only matters for Dorbevo devices and is omitted otherwise.
            if (BaseType == GenericDeviceBaseType.Dorbevo)
            {
                element.SetAttributeValue(DorbevoMonitoringFamilyAttributeName, this.DorbevoMonitoringFamily.ToString());
            }
            // An empty or whitespace-only OID is omitted, and Deserialize then restores it as an
            // empty string.
            if (!string.IsNullOrWhiteSpace(MonitoringTableOid))
            {
                element.SetAttributeValue(MonitoringTableOidAttributeName, MonitoringTableOid ?? string.Empty);
            }
            if (CycleIntervalOverride.HasValue)
            {
                element.SetAttributeValue(CycleIntervalOverrideAttributeName, CycleIntervalOverride.Value.ToString());
            }

            if (TrapReceivePortOverride.HasValue)
            {
                element.SetAttributeValue(TrapReceivePortOverrideAttributeName, TrapReceivePortOverride.Value.ToString());
            }

            // False is left out, and a missing attribute reads back as false; bool.ToString writes
            // "True", which bool.TryParse accepts.
            if (SupportsMrp)
            {
                element.SetAttributeValue(SupportsMrpAttributeName, SupportsMrp.ToString());
            }

            if (SupportsRgerp)
            {
                element.SetAttributeValue(SupportsRgerpAttributeName, SupportsRgerp.ToString());
            }

            // An empty string still creates the child element, so it is present even when no image
            // is set.
            element.SetElementValue(NodeCreationImageElementName, NodeCreationImageFileName ?? string.Empty);

            // Containers are added even when empty; on reading, an empty or missing container both
            // give an empty list.
            element.Add(new XElement(TrapRegistrationsElementName, TrapRegistrations.Select(tr => tr.Serialize())));
            element.Add(new XElement(PortsElementName, Ports.Select(p => p.Serialize())));

            element.Add(new XElement(PropertiesElementName, Properties.Select(p => p.Serialize())));
            element.Add(new XElement(PropertyDefinitionsElementName, PropertyDescriptions.Select(p => p.Serialize())));
            element.Add(new XElement(AlarmDefinitionsElementName, AlarmDescriptions.Select(a => a.Serialize())));
        }

        internal override bool Deserialize(XElement element)
        {
            // If the base rejects the element, the device fields are not touched and the caller
            // gets false.
            if (!base.Deserialize(element))
            {
                return false;
            }

            string baseTypeString = element.Attribute(BaseTypeAttributeName)?.Value ?? string.Empty;
            // Parsing ignores case, so "dorbevo" gives Dorbevo; a missing or unknown value falls
            // back to GenericDevice.
            BaseType = Enum.TryParse(baseTypeString, true, out GenericDeviceBaseType baseType) ? baseType : GenericDeviceBaseType.GenericDevice;

            string monitoringFamilyString = element.Attribute(DorbevoMonitoringFamilyAttributeName)?.Value ?? string.Empty;
            // The family is read even for non-Dorbevo devices, where it is never written, so
            // those always load with RS.
            this.DorbevoMonitoringFamily = Enum.TryParse(monitoringFamilyString, true, out DorbevoMonitoringFamily monitoringFamily) ? monitoringFamily : DorbevoMonitoringFamily.Classic;

            string versionString = element.Attribute(VersionAttributeName)?.Value ?? string.Empty;
            // Version.TryParse needs at least two components: "2.3" parses, but "2" or a missing
            // attribute gives 1.0.
            Version = Version.TryParse(versionString, out Version version) ? version : new Version(1, 0);

            SystemOid = element.Attribute(SystemOidAttributeName)?.Value ?? string.Empty;
            MonitoringTableOid = element.Attribute(MonitoringTableOidAttributeName)?.Value ?? string.Empty;

            // When the attribute is absent or not an integer, the property keeps its current
            // value, which is null on a fresh instance from FromXElement.
            if (int.TryParse(element.Attribute(CycleIntervalOverrideAttributeName)?.Value ?? string.Empty, out int cycleIntervalOverride))
            {
                CycleIntervalOverride = cycleIntervalOverride;
            }
            if (int.TryParse(element.Attribute(TrapReceivePortOverrideAttributeName)?.Value ?? string.Empty, out int trapReceivePortOverride))
            {
                TrapReceivePortOverride = trapReceivePortOverride;
            }
            // The boolean flags follow the same rule: an unparsable or missing value leaves the
            // current value, which is false on a fresh instance.
            if (bool.TryParse(element.Attribute(SupportsMrpAttributeName)?.Value ?? string.Empty, out bool supportsMrp))
            {
                SupportsMrp = supportsMrp;
            }
            if (bool.TryParse(element.Attribute(SupportsRgerpAttributeName)?.Value ?? string.Empty, out bool supportsRgerp))
            {
                SupportsRgerp = supportsRgerp;
            }

            NodeCreationImageFileName = element.Element(NodeCreationImageElementName)?.Value ?? string.Empty;

            // Only children named TrapRegistration are read, and entries whose FromXElement
            // returns null are dropped instead of failing the whole load.
            TrapRegistrations = element.Element(TrapRegistrationsElementName)?
                .Elements("TrapRegistration")
                .Select(TrapRegistrationDescription.FromXElement)
                .Where(trd => trd != null)
                .ToList() ?? new List<TrapRegistrationDescription>();
            Ports = element.Element(PortsElementName)?
                .Elements("Port")
                .Select(PortDescription.FromXElement)
                .Where(pd => pd != null)
                .ToList() ?? new List<PortDescription>();
            // AddProperties is used rather than assignment so each property's Owner is set; it
            // appends, so calling Deserialize on an instance that already has properties keeps the
            // old ones too.
            AddProperties(element.Element(PropertiesElementName)?
                .Elements("Property")
                .Select(DeviceDescriptionProperty.FromXElement)
                .Where(pd => pd != null)
                .ToList() ?? new List<DeviceDescriptionProperty>());
            // Unlike trap registrations, ports and properties, the definition containers accept
            // child elements of any name.
            PropertyDescriptions = element.Element(PropertyDefinitionsElementName)?
                .Elements()
                .Select(PropertyDescription.FromXElement)
                .Where(pd => pd != null)
                .ToList() ?? new List<PropertyDescription>();
            AlarmDescriptions = element.Element(AlarmDefinitionsElementName)?
                .Elements()
                .Select(AlarmDescription.FromXElement)
                .Where(ad => ad != null)
                .ToList() ?? new List<AlarmDescription>();

            return true;
        }

        /// <summary>
        /// Hides the base FromXElement and returns null both when Deserialize reports false and
        /// when any exception is thrown during parsing.
        /// </summary>
        public new static GenericDeviceDescription FromXElement(XElement element)
        {
            try
            {
                var deviceDescription = new GenericDeviceDescription();
                return deviceDescription.Deserialize(element) ? deviceDescription : null;
            }
            catch
            {
                return null;
            }
        }

        internal string GetNodeCreationImageResourceName()
        {
            return GetClassName(NodeCreationImageElementName);
        }

        /// <summary>
        /// There is no duplicate check: adding the same property twice lists it twice, and its
        /// Owner is simply overwritten.
        /// </summary>
        public void AddProperty(DeviceDescriptionProperty deviceDescriptionProperty)
        {
            Properties.Add(deviceDescriptionProperty);
            deviceDescriptionProperty.Owner = this;
        }

        public void AddProperties(List<DeviceDescriptionProperty> deviceDescriptionProperties)
        {
            Properties.AddRange(deviceDescriptionProperties);
            foreach (var deviceDescriptionProperty in deviceDescriptionProperties)
            {
                deviceDescriptionProperty.Owner = this;
            }
        }

        public void RemoveProperty(DeviceDescriptionProperty deviceDescriptionProperty)
        {
            // List.Remove drops only the first occurrence, and Owner is cleared even when the
            // property was not in the list.
            Properties.Remove(deviceDescriptionProperty);
            deviceDescriptionProperty.Owner = null;
        }

        public void RemoveProperties(List<DeviceDescriptionProperty> deviceDescriptionProperties)
        {
            // Each given property is removed and detached one by one, using the same rules as
            // RemoveProperty.
            foreach (var deviceDescriptionProperty in deviceDescriptionProperties)
            {
                Properties.Remove(deviceDescriptionProperty);
                deviceDescriptionProperty.Owner = null;
            }
        }

        public string GetAdjustedRowIndex(DeviceDescriptionProperty deviceDescriptionProperty)
        {
            // The property's RowIndex is returned unchanged.
            return deviceDescriptionProperty.RowIndex;
        }

        #endregion
    }
}
