/*
 * Turns an entry point record (EntryPointData) into a GUI element that holds a fixed set of named
 * display properties. The constructor builds a network address from the record's name and number,
 * registers a generic expander group and adds ten properties under that group into a private
 * dictionary keyed by name. ProcessProperty handles one incoming update at a time: it matches the
 * name, copies the value into the shared EntryPointData and refreshes the matching property's
 * display. ProcessElementProperties pushes every stored value from the record to the display in
 * one pass. Most other element members return fixed values or empty lists, and their setters
 * discard what they are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;
using BELROBEX.InventoryManager.Helpers;

namespace BELROBEX.GUIModel {
    public class EntryPoint : IElement, IPropertyContainer, IDisposable {
        /// <summary>
        /// The record is shared between the display properties and ProcessProperty, which writes
        /// incoming values into it, so it always holds the latest values that were accepted.
        /// </summary>
        private EntryPointData entryPointData;
        private bool measuredElement;
        /// <summary>
        /// Built once in the constructor, so ElementAddress and ElementNumber keep the record's
        /// name and number as they were at construction.
        /// </summary>
        private Address elementAddress;
        public bool HasLogFileToDownload => false;

        protected IPropertyContainer PropertyContainerImpl {
            get { return propertyContainer; }
            set { propertyContainer = value; }
        }

        public bool IsExternalElement => false;
        public virtual ElementFamilyType ElementFamilyType => ElementFamilyType.XTran;

        private IPropertyContainer propertyContainer = new PropertyContainer();

        /// <summary>
        /// Holds the properties added by AddProperty, keyed by name; every name-based lookup in
        /// this class reads from here.
        /// </summary>
        private readonly Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>();

        public string UserDescription { get; set; }
        
        /// <summary>
        /// Every property is filed under Model.GROUP_DEF_GENERIC_KEY, the group registered just
        /// before. AddProperty uses Dictionary.Add, so two properties with the same name would
        /// throw ArgumentException here. PollState, ActiveDcnIpAddress and ActiveDcnGateway are
        /// wrapped as Information; the others are wrapped as DatabaseProperty.
        /// </summary>
        public EntryPoint(EntryPointData entryPointData, bool measured) {
            NdacServerId = EnumNdacServerId.eNdacInventoryManager;
            this.entryPointData = entryPointData;
            measuredElement = measured;
            elementAddress = Address.CreateAddress(null, -1, entryPointData.Name, entryPointData.Number, AddressType.NetworkAddress);
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, Model.GROUP_DEF_GENERIC_KEY, Model.GROUP_DEF_GENERIC_KEY, true, false);
            AddProperty(new DatabaseProperty<string>(this, new EpName(), new GuiEpName(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new DatabaseProperty<string>(this, new BackupEntryPointName(), new GuiBackupEntryPointName(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new Information<int>(this, new PollState(), new GuiPollState(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new DatabaseProperty<string>(this, new ConfiguredIpAddress(), new GuiConfiguredIpAddress(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new DatabaseProperty<string>(this, new RedundantIpAddress(), new GuiRedundantIpAddress(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new Information<string>(this, new ActiveDcnIpAddress(),
                new GuiActiveDcnIpAddress(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new DatabaseProperty<string>(this, new ConfiguredGateway(), new GuiConfiguredGateway(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new DatabaseProperty<string>(this, new RedundantGateway(), new GuiRedundantGateway(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new Information<string>(this, new ActiveDcnGateway(), new GuiActiveDcnGateway(),
                Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new DatabaseProperty<string>(this, new EpSubRange(), new GuiEpSubRange(),
                Model.GROUP_DEF_GENERIC_KEY));
        }

        public bool MeasuredElement => measuredElement;

        public EntryPointData EntryPointData => entryPointData;

        /// <summary>
        /// Builds a new DeploymentRange on each read from the record's current start address and
        /// mask, so it reflects any later updates from ProcessProperty.
        /// </summary>
        public DeploymentRange DeploymentRange => new DeploymentRange(entryPointData.DeploymentRangeStartIpAddress,
            entryPointData.DeploymentRangeMask);

        /// <summary>
        /// The name always comes from the record, and the setter ignores the value it is given;
        /// GetElementName and GetShortName derive their text from this.
        /// </summary>
        public string ElementAddressName {
            get { return entryPointData.Name; }
            set { }
        }

        public string ElementShortName => GetShortName();

        public EnumNdacServerId NdacServerId { get; set; }

        /// <summary>
        /// The members from here down to ElementAlarmStatus return constants or values derived from
        /// the record, and their setters discard writes.
        /// </summary>
        public string ElementExtraContent {
            get { return string.Empty; }
            set { }
        }

        public bool ElementEnabled {
            get { return true; }
            set { }
        }

        public EnumLedStatus ElementStatus {
            get { return EnumLedStatus.Init; }
            set { }
        }

        public Address ElementAddress => elementAddress;

        /// <summary>
        /// Packs the three parts into a PropertyIdentifier and asks the property container, not the
        /// name dictionary. The MethodResult is local and thrown away, and the `as` cast yields
        /// null when the found property is not an IPropertyGui.
        /// </summary>
        public IPropertyGui GetProperty(string tableName, string rowIndex, string name) {
            MethodResult result = new MethodResult();
            PropertyIdentifier propertyId = new PropertyIdentifier {
                TableName = tableName,
                RowIndex = rowIndex,
                PropertyName = name
            };
            return PropertyContainerImpl.GetProperty(propertyId, ref result) as IPropertyGui;
        }

        /// <summary>
        /// An entry point has no children here: the containment and child queries below each return
        /// a new empty collection.
        /// </summary>
        public ThreadsafeDictionary<Address, IElement> GetContainingElements() {
            return new ThreadsafeDictionary<Address, IElement>();
        }

        public List<IElement> GetContainingElementsAsList() {
            return new List<IElement>();
        }

        public IElement Parent => null;

        public string ElementType {
            get { return "EntryPoint"; }
            set { }
        }

        public int ElementManagerId => -1;

        public int ElementId {
            get { return -1; }
            set { }
        }

        public int ElementDatabaseId {
            get { return -1; }
            set { }
        }

        /// <summary>
        /// Read from the address built at construction, so a later change to entryPointData.Number
        /// does not show here.
        /// </summary>
        public int ElementNumber {
            get { return ElementAddress.Number; }
            set { }
        }

        public EnumLedStatus ElementAlarmStatus {
            get { return EnumLedStatus.Init; }
            set { }
        }

        /// <summary>
        /// A null name list returns every property. Otherwise only properties whose Name is in the
        /// list are returned, and names that match nothing are skipped without a warning. The order
        /// follows the dictionary's enumeration order.
        /// </summary>
        public List<IProperty> GetProperties(List<string> propertyNames) {
            List<IProperty> properties = new List<IProperty>();
            foreach (IProperty property in this.properties.Values) {
                if (propertyNames != null) {
                    if (propertyNames.Contains(property.Name)) {
                        properties.Add(property);
                    }
                } else {
                    properties.Add(property);
                }
            }

            return properties;
        }

        public List<IElement> GetListChildren(ref MethodResult result) {
            return new List<IElement>();
        }

        public List<IElement> GetAllChildsOfType(AddressType type) {
            return new List<IElement>();
        }

        public List<string> GetL3CardSlots() {
            return new List<string>();
        }

        public List<IElement> GetL3Cards() {
            return new List<IElement>();
        }

        /// <summary>
        /// Data is only stored into the record when the matching property is found. If the lookup
        /// fails, GetProperty logs a warning, and both the record and the display keep their old
        /// values. Names that match no branch are ignored.
        /// </summary>
        public void ProcessProperty(PropertyData propData) {
            // The redundant address and gateway go through ProcessIncomingPropertyValue. The
            // record and the visible text are updated only when it reports a change, so a repeated
            // identical value does nothing.
            if (propData.PropertyName == typeof(RedundantIpAddress).Name) {
                IProperty property = GetProperty(typeof(RedundantIpAddress).Name);
                if (property != null) {
                    bool valueChanged;
                    string newValue = ((PropertyGui<string>)property).ProcessIncomingPropertyValue(propData, out valueChanged);
                    if (valueChanged) {
                        entryPointData.RedundantIpAddress = newValue;
                        property.PropertyImplementationGUI.VisibleInfoValue = newValue;
                    }
                }
            } else if (propData.PropertyName == typeof(RedundantGateway).Name) {
                IProperty property = GetProperty(typeof(RedundantGateway).Name);
                if (property != null) {
                    bool valueChanged;
                    string newValue = ((PropertyGui<string>)property).ProcessIncomingPropertyValue(propData, out valueChanged);
                    if (valueChanged) {
                        entryPointData.RedundantGateway = newValue;
                        property.PropertyImplementationGUI.VisibleInfoValue = newValue;
                    }
                }
            } else if (propData.PropertyName == typeof(PollState).Name) {
                IProperty property = GetProperty(typeof(PollState).Name);
                if (property != null) {
                    entryPointData.PollState = ((GenericPropertyData<int>)propData).Value;
                    ((PropertyGui<int>)property).UpdatePropertyValue(propData);
                }
            } else if (propData.PropertyName == typeof(BackupEntryPointName).Name) {
                IProperty property = GetProperty(typeof(BackupEntryPointName).Name);
                if (property != null) {
                    entryPointData.BackupName = ((GenericPropertyData<string>)propData).Value;
                    ((PropertyGui<string>)property).UpdatePropertyValue(propData);
                }
            } else if (propData.PropertyName == typeof(ActiveDcnIpAddress).Name) {
                IProperty property = GetProperty(typeof(ActiveDcnIpAddress).Name);
                if (property != null) {
                    entryPointData.IpAddress = ((GenericPropertyData<string>)propData).Value;
                    ((PropertyGui<string>)property).UpdatePropertyValue(propData);
                }
            } else if (propData.PropertyName == typeof(ActiveDcnGateway).Name) {
                IProperty property = GetProperty(typeof(ActiveDcnGateway).Name);
                if (property != null) {
                    entryPointData.Gateway = ((GenericPropertyData<string>)propData).Value;
                    ((PropertyGui<string>)property).UpdatePropertyValue(propData);
                }
            } else if (propData.PropertyName == typeof(DeploymentRangeStartIpAddress).Name || propData.PropertyName == typeof(DeploymentRangeMask).Name) {
                // Both incoming names feed the single EpSubRange property, which shows the
                // combined range.
                IProperty property = GetProperty(typeof(EpSubRange).Name);
                if (property != null) {
                    if (propData.PropertyName == typeof(DeploymentRangeStartIpAddress).Name) {
                        entryPointData.DeploymentRangeStartIpAddress = ((GenericPropertyData<string>) propData).Value;
                    }

                    if (propData.PropertyName == typeof(DeploymentRangeMask).Name) {
                        entryPointData.DeploymentRangeMask = ((GenericPropertyData<string>)propData).Value;
                    }

                    DeploymentRange deploymentRange = new DeploymentRange(entryPointData.DeploymentRangeStartIpAddress,
                        entryPointData.DeploymentRangeMask);
                    if (deploymentRange.IsValid) {
                        GenericPropertyData<string> newPropertyData =
                            new GenericPropertyData<string>(deploymentRange.ToString());
                        ((PropertyGui<string>)property).UpdatePropertyValue(newPropertyData);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes every display value from the record in a single pass; propIdList and selection
        /// are not read. The literal names used here match the nested class names that
        /// ProcessProperty passes through typeof(...).Name.
        /// </summary>
        public void ProcessElementProperties(List<PropertyIdentifier> propIdList,
            Selection selection = Selection.Measured) {
            IProperty activeDcnIpAddress = GetProperty("ActiveDcnIpAddress");
            if (activeDcnIpAddress != null) {
                activeDcnIpAddress.PropertyImplementationGUI.VisibleInfoValue = entryPointData.IpAddress;
            }

            IProperty activeDcnGateway = GetProperty("ActiveDcnGateway");
            if (activeDcnGateway != null) {
                activeDcnGateway.PropertyImplementationGUI.VisibleInfoValue = entryPointData.Gateway;
            }

            IProperty configuredIpAddress = GetProperty("ConfiguredIpAddress");
            if (configuredIpAddress != null) {
                configuredIpAddress.PropertyImplementationGUI.VisibleInfoValue = entryPointData.ConfiguredIpAddress;
            }

            IProperty configuredGateway = GetProperty("ConfiguredGateway");
            if (configuredGateway != null) {
                configuredGateway.PropertyImplementationGUI.VisibleInfoValue = entryPointData.ConfiguredGatway;
            }

            IProperty epName = GetProperty("EpName");
            if (epName != null) {
                epName.PropertyImplementationGUI.VisibleInfoValue = entryPointData.Name;
            }

            // Unlike ProcessProperty, this sets the range text without checking IsValid.
            IProperty epSubRange = GetProperty("EpSubRange");
            if (epSubRange != null) {
                DeploymentRange deploymentRange = new DeploymentRange(entryPointData.DeploymentRangeStartIpAddress, entryPointData.DeploymentRangeMask);
                epSubRange.PropertyImplementationGUI.VisibleInfoValue = deploymentRange.ToString();
            }


            IProperty redundantIpAddress = GetProperty(typeof(RedundantIpAddress).Name);
            if (redundantIpAddress != null) {
                redundantIpAddress.PropertyImplementationGUI.VisibleInfoValue = entryPointData.RedundantIpAddress;
            }

            IProperty redundantGateway = GetProperty(typeof(RedundantGateway).Name);
            if (redundantGateway != null) {
                redundantGateway.PropertyImplementationGUI.VisibleInfoValue = entryPointData.RedundantGateway;
            }

            // The numeric poll state is turned into display text by indexing the property's
            // VisibleInfoValues list with it, so the state must lie within that list's range.
            IProperty pollState = GetProperty("PollState");
            if (pollState != null) {
                pollState.PropertyImplementationGUI.VisibleInfoValue =
                    pollState.PropertyImplementationGUI.VisibleInfoValues[entryPointData.PollState];
            }

            IProperty backupName = GetProperty("BackupEntryPointName");
            if (backupName != null) {
                backupName.PropertyImplementationGUI.VisibleInfoValue = entryPointData.BackupName;
            }
        }

        /// <summary>
        /// Only properties whose expander group is not -1 are returned. Each dictionary value is
        /// cast to IPropertyGui by the foreach, so a property that does not implement it throws
        /// InvalidCastException.
        /// </summary>
        public List<PropertyIdentifier> GetTreeViewPropertyIds() {
            List<PropertyIdentifier> list = new List<PropertyIdentifier>();
            foreach (IPropertyGui prop in properties.Values) {
                if (prop.GetGroupExpander() != -1) {
                    PropertyIdentifier key = new PropertyIdentifier(prop.TableName, prop.GetNetworkDefinition(), prop.TableRow);
                    list.Add(key);
                }
            }
            return list;
        }

        public bool IsConfigured => false;
        public bool IsPromotable => false;
        public virtual bool HasQosCounters => false;
        public virtual bool HasCpuQosCounters => false;

        /// <summary>
        /// IsPromotable is false, and this leaves result untouched.
        /// </summary>
        public void Promote(ref MethodResult result) {
        }

        /// <summary>
        /// Splits the address name on '/' with empty pieces dropped and returns the last piece. For
        /// example, "net/site/EP1" gives "EP1". A name with no non-empty pieces, such as "///",
        /// comes back unchanged.
        /// </summary>
        public virtual string GetElementName() {
            string[] tokens = ElementAddressName.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0) {
                return ElementAddressName;
            }
            return tokens.Last();
        }

        /// <summary>
        /// Names longer than nine characters are cut to nine and get "..." appended. For example,
        /// "EntryPoint42" (12 characters) becomes "EntryPoin...", while "EP1" is returned as is.
        /// </summary>
        public virtual string GetShortName() {
            const int maxLenght = 9;
            string name = GetElementName();
            if (name.Length <= maxLenght) {
                return name;
            }
            return name.Substring(0, maxLenght) + "...";
        }

        public virtual string GetToolTipText() {
            return string.Empty;
        }

        public List<string> GetViewPropertyTables() {
            return new List<string>();
        }

        /// <summary>
        /// Throws ArgumentException if a property with the same Name is already present, and throws
        /// when property is null.
        /// </summary>
        public void AddProperty(IProperty property) {
            properties.Add(property.Name, property);
        }

        /// <summary>
        /// Locks the dictionary for the lookup. A missing name is logged as a warning and yields
        /// null, which every caller in this class checks before use.
        /// </summary>
        public IProperty GetProperty(string propertyName) {
            lock (properties) {
                if (properties.ContainsKey(propertyName)) {
                    return properties[propertyName];
                }
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "GetProperty: Property {0} not found.", propertyName);
                return null;
            }
        }

        /// <summary>
        /// Unlike the single-argument overload, these overloads and the value getter and setter
        /// below ignore their arguments and return null or false without touching result.
        /// </summary>
        public IProperty GetProperty(string propertyName, ref MethodResult result) {
            return null;
        }

        public IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result) {
            return null;
        }

        public NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection) {
            return null;
        }

        public bool SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result) {
            return false;
        }

        /// <summary>
        /// Copies the dictionary values into a new list on each read, so adding to or removing from
        /// the returned list does not change the element's properties.
        /// </summary>
        public List<IProperty> Properties {
            get {
                List<IProperty> ret = new List<IProperty>();
                foreach (IProperty prop in properties.Values) {
                    ret.Add(prop);
                }
                return ret;
            }
        }

        public List<string> GetPropertyNames() {
            return new List<string>();
        }

        public void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier) {
        }

        public void Dispose() {
        }

        /// <summary>
        /// Each Gui* class adds exactly one behaviour when LoadPropertyBehaviours runs. Here the
        /// value type is eenum because the poll state is an integer shown as text.
        /// </summary>
        public class GuiPollState : PropertyImplementationGUI<int> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label, EGuiType.GuiTypeNone, false, true, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        public class GuiActiveDcnIpAddress : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label, EGuiType.GuiTypeNone, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        public class GuiActiveDcnGateway : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label, EGuiType.GuiTypeNone, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        public class GuiBackupEntryPointName : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label, EGuiType.GuiTypeNone, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        public class GuiConfiguredGateway : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label, EGuiType.GuiTypeNone, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        /// <summary>
        /// Matches the other label behaviours except that the second and third boolean flags are
        /// false; GuiRedundantIpAddress does the same.
        /// </summary>
        public class GuiRedundantGateway : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                //Disable
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label, EGuiType.GuiTypeNone, false, false, false, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        /// <summary>
        /// Marked as Information with an empty default, unlike the configured values, which are
        /// DatabaseProperty.
        /// </summary>
        public class ActiveDcnIpAddress : IPropertyImplementationCommon<string> {
            public override PropertyType GetPropertyType() {
                return PropertyType.Information;
            }

            public override string GetDefaultValue() {
                return "";
            }
        }

        public class EpName : IPropertyImplementationCommon<string> {
            public override PropertyType GetPropertyType() {
                return PropertyType.DatabaseProperty;
            }

            public override string GetDefaultValue() {
                return "";
            }
        }

        public class GuiEpName : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label,
                    EGuiType.GuiTypeNone, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        /// <summary>
        /// Only the property type is overridden here; unlike its neighbours, it has no
        /// GetDefaultValue override.
        /// </summary>
        public class EpSubRange : IPropertyImplementationCommon<string> {
            public override PropertyType GetPropertyType() {
                return PropertyType.DatabaseProperty;
            }
        }

        public class GuiEpSubRange : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label, EGuiType.GuiTypeNone, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        public class GuiRedundantIpAddress : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                //Disable
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label,
                    EGuiType.GuiTypeNone, false, false, false, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        public class ConfiguredIpAddress : IPropertyImplementationCommon<string> {
            public override PropertyType GetPropertyType() {
                return PropertyType.DatabaseProperty;
            }

            public override string GetDefaultValue() {
                return "";
            }
        }

        public class GuiConfiguredIpAddress : PropertyImplementationGUI<string> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.Label,
                    EGuiType.GuiTypeNone, false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType);
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }

        /// <summary>
        /// An integer property whose values are the two phases, with 0 (DiscoveringPhase) as the
        /// default.
        /// </summary>
        public class EpPhase : IPropertyImplementationCommon<int> {
            public enum Values {
                DiscoveringPhase,
                OperationalPhase
            }

            /// <summary>
            /// Built once when the type is first used, so the labels are translated at that moment
            /// and are not refreshed if the translation changes later.
            /// </summary>
            private static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
            {
                {(int) Values.DiscoveringPhase, GuiTranslation.Translate("DiscoveringPhase", ModuleType.MainApp)},
                {(int) Values.OperationalPhase, GuiTranslation.Translate("OperationalPhase", ModuleType.MainApp)}
            };

            public override PropertyType GetPropertyType() {
                return PropertyType.DatabaseProperty;
            }

            public override int GetDefaultValue() {
                return 0;
            }

            /// <summary>
            /// Returns the shared static dictionary itself, so a caller that changes it changes the
            /// labels for every EpPhase.
            /// </summary>
            public override Dictionary<int, string> GetEnums() {
                return EnumToString;
            }
        }

        /// <summary>
        /// Uses a ComboBox with the eenum type, which pairs with the value-to-label map that
        /// EpPhase.GetEnums returns.
        /// </summary>
        public class GuiEpPhase : PropertyImplementationGUI<int> {
            public override void LoadPropertyBehaviours() {
                GuiPropertyBehaviour propertyBehaviour = new GuiPropertyBehaviour(EGuiType.ComboBox,
                    EGuiType.GuiTypeNone, false, false, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType) ;
                PropertyBehaviours.Add(propertyBehaviour);
            }
        }
    }
}
