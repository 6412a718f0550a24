/*
 * Supplies the RSTP counter view: a checkable tree of configured nodes and virtual LANs as the
 * configuration part, and two grids as the monitor part. The first grid is built from the port
 * counter column keys and the second from the other RSTP counter keys. Checking or unchecking a
 * tree item picks a grid from the address type of the item's element, then adds or removes a line
 * tagged with that element. RefreshCounters walks both grids and reads each line's tag as an
 * element address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardStp
{
    public class RstpCounterProperties : ICounterProperties
    {
        /// <summary>
        /// Exposed through ConfigPart; its CheckedChanged event drives which lines the two grids
        /// hold.
        /// </summary>
        ElementTreeViewControlViewModel itsConfigPart;
        DDataGridVM itsMonitorPart1;
        DDataGridVM itsMonitorPart2;

        /// <summary>
        /// Nodes are added to the tree before virtual LANs, and MonitorPart holds the port grid at
        /// index 0 and the second grid at index 1.
        /// </summary>
        public RstpCounterProperties(Address tag, string icon)
        {
            this.TagConfigButton = tag;
            this.IconConfigButton = icon;

            this.itsConfigPart = new ElementTreeViewControlViewModel(false, null);
            itsConfigPart.AddElements(Statics.ItsIModel.GetConfiguredNodes());
            itsConfigPart.AddElements(Statics.ItsIModel.GetVirtualLans());
            itsConfigPart.SetCheckboxVisibility(true);
            itsConfigPart.CheckedChanged += ItsConfigPart_CheckedChanged;

            // Only the dictionary keys reach the grids here; the translated values are not passed.
            itsMonitorPart1 = new DDataGridVM(RSTPPORTCOUNTERS_COL_DEF.Keys.ToList(), true);
            itsMonitorPart2 = new DDataGridVM(RSTPCOUNTERS_COL_DEF.Keys.ToList(), true);

            MonitorPart = new List<BaseControl>();
            MonitorPart.Add(itsMonitorPart1);
            MonitorPart.Add(itsMonitorPart2);


        }

		/// <summary>
		/// Static initializers run before any instance exists, so the constructor can read these
		/// keys; the headers are translated once, when the type is initialised.
		/// </summary>
		public static readonly Dictionary<string, string> RSTPPORTCOUNTERS_COL_DEF = new Dictionary<string, string>
		{
			{ "IfRstpPortCounter1", GuiTranslation.Translate("IfRstpPortCounter1") },
			{ "IfRstpPortCounter2", GuiTranslation.Translate("IfRstpPortCounter2") }
		};

		public static readonly Dictionary<string, string> RSTPCOUNTERS_COL_DEF = new Dictionary<string, string>
		{
			{ "IfRstpCounter1", GuiTranslation.Translate("IfRstpCounter1") },
			{ "IfRstpCounter2", GuiTranslation.Translate("IfRstpCounter2") },
			{ "IfRstpCounter3", GuiTranslation.Translate("IfRstpCounter3") }
		};

        public string ToolTipConfigButton
        {
            get { return GuiTranslation.Translate("TooltipCounterRstp"); }
        }

        public string IconConfigButton
        {
            get;
            private set;
        }

        public Address TagConfigButton
        {
            get;
            private set;
        }

        public BaseControl ConfigPart
        {
            get { return itsConfigPart; }
        }

        public List<BaseControl> MonitorPart
        {
            get;
            private set;
        }

        /// <summary>
        /// False tells callers that clearing counters is not offered for RSTP.
        /// </summary>
        public bool CanClearCounters
        {
            get { return false; }
        }

        public void ClearCounters()
        {
        }
        
        /// <summary>
        /// Each line tag is read as an IElement; a tag of another type gives null and the address
        /// access then throws.
        /// </summary>
        public void RefreshCounters()
        {
            List<Address> tagList = new List<Address>();

            foreach (DataGridLine line in itsMonitorPart1.Lines)
            {
                tagList.Add((line.ItsTag as IElement).ElementAddress);
            }
            foreach (DataGridLine line in itsMonitorPart2.Lines)
            {
                tagList.Add((line.ItsTag as IElement).ElementAddress);
            }
        }

        public void AddElement(IElement parentElement, IElement childElement)
        {

        }

        public List<string> GetCounterDefs()
        {
            return new List<string>();
        }

        public void DeleteElement(IElement parentElement, IElement childElement)
        {
        }

        public void UpdateElement(IElement parentElement, IElement childElement)
        {

        }

        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {

        }

        public void MiniAppClosed()
        {

        }

        /// <summary>
        /// A sender that is not a tree item view model is ignored.
        /// </summary>
        private void ItsConfigPart_CheckedChanged(object sender, EventArgs e)
        {
            ElementTreeViewItemViewModel item = sender as ElementTreeViewItemViewModel;

            if (item == null)
            {
                return;
            }

            // Port addresses go to the first grid and service addresses to the second; any other
            // address type leaves targetControl null and the event is dropped.
            DDataGridVM targetControl = null;
            switch (item.Element.ElementAddress.AddressType)
            {
                case AddressType.PortAddress:
                    targetControl = itsMonitorPart1;
                    break;
                case AddressType.ServiceAddress:
                    targetControl = itsMonitorPart2;
                    break;
            }

            if (targetControl == null)
            {
                return;
            }

            // Only the NotChecked and Checked states act; any other checkbox state leaves the grid
            // unchanged.
            if (item.CheckboxChecked == EnumCheckBox.NotChecked)
            {
                targetControl.RemoveLineWithTag(item.Element);
            }
            else if (item.CheckboxChecked == EnumCheckBox.Checked)
            {
                // A line is added only when the element is a Port, with the tree item's name as
                // row header and the port as tag, so later removal by tag finds it.
                Port port = item.Element as Port;
                if (port != null)
                {
                    List<IPropertyGui> cellProperties = new List<IPropertyGui>();
                    
                    List<BaseXContentControl> cellContent = new List<BaseXContentControl>();
                    foreach (var item2 in cellProperties)
                    {
                        ContentSimpleVM cell = new ContentSimpleVM(item2.GuiBaseContent);
                        cellContent.Add(cell);
                    }
                    targetControl.AddLine(item.ItemName, cellContent, port);
                }
            }
        }
        public void CreateConfigAndMonitorControl(CounterControlMode mode)
        {

        }
    }
}
