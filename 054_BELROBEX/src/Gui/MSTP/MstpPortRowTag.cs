/*
 * Row view model for one MSTP port in a grid, forwarding every edit to an attached
 * MstpPortProperties. Each setter ignores the change when its CanModify flag is false or no
 * properties are attached; PortFast and BPDU transmit/receive are additionally locked when the
 * port is covered by another ring protection protocol. Combo-box columns come as a string and an
 * index property: setting the string looks it up in the MstpComboBoxItems lists and sets the
 * index, which writes the matching value into the properties. The constructor briefly forces
 * editing on so it can seed those strings from the stored values.
 */
using System;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    public class MstpPortRowTag : ElementRowTag
    {
        #region lastFewids
        public MstpPortProperties MstpProperties { get; set; }

        #region LinkType
        /// <summary>
        /// Holds an index into the MstpComboBoxItems link-type lists, not the enum value itself.
        /// </summary>
        private int linkTypeSelection;
        public bool CanModifyLinkType => AllowEditing;
        public int LinkTypeSelection
        {
            get { return linkTypeSelection; }
            set
            {
                // An index of -1, a combo box with no selection, is ignored so the previous
                // selection and stored link type stay.
                if (value == -1 || !CanModifyLinkType)
                {
                    return;
                }
                if (MstpProperties == null)
                {
                    return;
                }
                linkTypeSelection = value;
                // The index must lie inside the lists filled by SetLinkTypes; e.g. index 1 writes
                // the enum value stored at EnumLinkTypeValues[1].
                MstpProperties.LinkType = (MstpLinkType)MstpComboBoxItems.EnumLinkTypeValues[linkTypeSelection];
            }
        }
        private string linkTypeString;
        public string LinkTypeString
        {
            get { return linkTypeString; }
            set
            {
                if (!CanModifyLinkType)
                {
                    return;
                }
                // The text is stored and announced even when it matches no caption; only a
                // matching caption changes the selection and the stored link type.
                linkTypeString = value;
                OnPropertyChanged("LinkTypeString");
                if (MstpComboBoxItems.LinkTypeItems.Contains(value))
                {
                    // IndexOf picks the first match, so duplicate captions would all map to the
                    // first one's enum value.
                    LinkTypeSelection = MstpComboBoxItems.LinkTypeItems.IndexOf(value);
                }
            }
        }
        #endregion
        #region Priority
        public bool CanModifyPriority => AllowEditing;
        private int selectedPriorityIndex;
        public int SelectedPriorityIndex
        {
            get { return selectedPriorityIndex; }
            set
            {
                if (value == -1 || !CanModifyPriority)
                {
                    return;
                }
                if (MstpProperties == null)
                {
                    return;
                }
                selectedPriorityIndex = value;
                // The index is turned back into a number through the text list, e.g. index 3 gives
                // "48" and PortPriority 48.
                MstpProperties.PortPriority =
                    Convert.ToInt32(MstpComboBoxItems.PriorityList[selectedPriorityIndex]);
            }
        }
        private string priorityString;
        public string PriorityString
        {
            get { return priorityString; }
            set
            {
                if (!CanModifyPriority)
                {
                    return;
                }
                priorityString = value;
                OnPropertyChanged("PriorityString");
                // Only exact text from PriorityList, such as "48", updates the index; other text
                // is displayed but not stored.
                if (MstpComboBoxItems.PriorityList.Contains(value))
                {
                    SelectedPriorityIndex = MstpComboBoxItems.PriorityList.IndexOf(value);
                }
            }
        }
        #endregion
        #region HelloTime

        public bool CanModifyHelloTime => AllowEditing;
        public int HelloTime
        {
            // The stored value is 100 times the displayed one; integer division truncates, so a
            // stored 250 shows as 2, and no properties shows 0.
            get { return MstpProperties?.HelloTime/100 ?? 0; }
            set
            {
                if (!CanModifyHelloTime)
                {
                    return;
                }
                if (MstpProperties == null)
                {
                    return;
                }
                // Scales back up, e.g. 2 entered stores 200, the same factor the getter divides
                // by.
                MstpProperties.HelloTime = value*100;
                OnPropertyChanged("HelloTime");
            }
        }
        #endregion
        #region PathCost

        public bool CanModifyPathCost => AllowEditing;
        public int PathCost
        {
            get { return MstpProperties?.PathCost ?? 0; }
            set
            {
                if (!CanModifyPathCost)
                {
                    return;
                }
                if (MstpProperties == null) return;
                MstpProperties.PathCost = value;
                OnPropertyChanged("PathCost");
            }
        }
        #endregion
        #region PortFast

        /// <summary>
        /// Locked both when editing is off and when another ring protection protocol already covers
        /// the port.
        /// </summary>
        public bool CanModifyPortFast => AllowEditing && !CoveredByOtherRingProtectionProtocol;

        public bool PortFast
        {
            get { return MstpProperties?.PortFast ?? false; }
            set
            {
                if (!CanModifyPortFast)
                {
                    return;
                }
                if (MstpProperties == null)
                {
                    return;
                }
                MstpProperties.PortFast = value;
                OnPropertyChanged("PortFast");
            }
        }
        #endregion
        #region Root Guard

        public bool CanModifyRootGuard => AllowEditing;

        public bool RootGuard
        {
            get { return MstpProperties?.RootGuard ?? false; }
            set
            {
                if (!CanModifyRootGuard)
                {
                    return;
                }
                if (MstpProperties == null) return;
                MstpProperties.RootGuard = value;
                OnPropertyChanged("RootGuard");
            }
        }
        #endregion
        #region BPDU Guard

        public bool CanModifyBpduGuard => AllowEditing;

        public bool BpduGuard
        {
            get { return MstpProperties?.BpduGuard ?? false; }
            set
            {
                if (!CanModifyBpduGuard)
                {
                    return;
                }
                if (MstpProperties == null) return;
                MstpProperties.BpduGuard = value;
                OnPropertyChanged("BpduGuard");
            }
        }
        #endregion
        #region BPDU Transmit

        public bool CanModifyBpduTransmit => AllowEditing && !CoveredByOtherRingProtectionProtocol;

        public bool BpduTransmit
        {
            get { return MstpProperties?.BpduTransmit ?? false; }
            set
            {
                if (!CanModifyBpduTransmit)
                {
                    return;
                }
                if (MstpProperties == null) return;
                MstpProperties.BpduTransmit = value;
                OnPropertyChanged("BpduTransmit");
            }
        }
        #endregion
        #region BPDU Receive

        public bool CanModifyBpduReceive => AllowEditing && !CoveredByOtherRingProtectionProtocol;

        public bool BpduReceive
        {
            get { return MstpProperties?.BpduReceive ?? false; }
            set
            {
                if (!CanModifyBpduReceive)
                {
                    return;
                }
                if (MstpProperties == null) return;
                MstpProperties.BpduReceive = value;
                OnPropertyChanged("BpduReceive");
            }
        }

        #endregion
        #region Editing/already running in other ring protection protocol
        /// <summary>
        /// With no properties editing counts as allowed, but every setter still returns early on a
        /// null MstpProperties.
        /// </summary>
        public bool AllowEditing => MstpProperties?.AllowEditing ?? true;

        /// <summary>
        /// Defaults to true without properties, which makes the PortFast and BPDU transmit/receive
        /// flags false.
        /// </summary>
        public bool CoveredByOtherRingProtectionProtocol => MstpProperties?.CoveredByOtherRingProtectionProtocol ?? true;

        #endregion
        #endregion
        #region constructor/destructor/dispose

        public override bool CellEnabled => AllowEditing;

        /// <summary>
        /// The base row is built with both flags false and empty strings; properties are optional.
        /// </summary>
        public MstpPortRowTag(IElement element, IElement parent, MstpPortProperties properties = null) : base(element,
            parent, false,
            false, "", "")
        {
            // Without properties the selections stay at 0 and the strings stay null.
            if (properties == null)
            {
                return;
            }
            MstpProperties = properties;
            // AllowEditing is saved and forced on because the string setters below refuse changes
            // when editing is off; it is restored at the end.
            var temp = MstpProperties.AllowEditing;
            MstpProperties.AllowEditing = true;
            // Sets the field directly so the stored link type is not written back; SetLinkTypes
            // must already contain this value, or IndexOf gives -1 and the next line's lookup
            // throws.
            linkTypeSelection = MstpComboBoxItems.EnumLinkTypeValues.IndexOf((int)properties.LinkType);
            // Going through the setter raises the change notification and rewrites the same link
            // type into the properties.
            LinkTypeString = MstpComboBoxItems.LinkTypeItems[linkTypeSelection];
            // A priority missing from PriorityList leaves PriorityString null and the index at 0,
            // so an off-list value is not displayed.
            if (MstpComboBoxItems.PriorityList.Contains(MstpProperties.PortPriority.ToString()))
            {
                PriorityString = MstpProperties.PortPriority.ToString();
            }
            MstpProperties.AllowEditing = temp;
        }

        protected override void OnDispose()
        {
            try
            {
                // Exceptions from the base dispose are logged with the row's type name and
                // swallowed, so disposal never throws from here.
                base.OnDispose();
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                    "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }
        #endregion
    }
}
