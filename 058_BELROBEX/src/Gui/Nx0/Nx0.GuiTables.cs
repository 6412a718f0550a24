// The GUI tables of the Nx0 switches (058), written from their callers: each holds the rows of the element
// manager's table of the same name, with the GUI property classes of its columns that the sources have.
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// The ports' VLAN settings of the switch.
    /// </summary>
    public class FsDot1qPortVlanTable : BELROBEX.GUIModel.PropertyTable
    {
        public FsDot1qPortVlanTable(IModelElement element)
            : base(element, typeof(ElementManager.Nx0.FsDot1qPortVlanTable).Name)
        {
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The interfaces' names of the switch.
    /// </summary>
    public class IfXTable : BELROBEX.GUIModel.PropertyTable
    {
        public IfXTable(IModelElement element)
            : base(element, typeof(ElementManager.Nx0.IfXTable).Name)
        {
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The interfaces' addresses of the switch.
    /// </summary>
    public class IfIpTable : BELROBEX.GUIModel.PropertyTable
    {
        public IfIpTable(IModelElement element)
            : base(element, typeof(ElementManager.Nx0.IfIpTable).Name)
        {
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new GuiIfIpAddrTableProp(TableName, rowIndex, ParentElement));
            return row;
        }
    }

    /// <summary>
    /// The switch in each MST instance.
    /// </summary>
    public class FsMstMstiBridgeTable : BELROBEX.GUIModel.PropertyTable
    {
        public FsMstMstiBridgeTable(IModelElement element)
            : base(element, typeof(ElementManager.Nx0.FsMstMstiBridgeTable).Name)
        {
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The ports in each MST instance.
    /// </summary>
    public class FsMstMstiPortTable : BELROBEX.GUIModel.PropertyTable
    {
        public FsMstMstiPortTable(IModelElement element)
            : base(element, typeof(ElementManager.Nx0.FsMstMstiPortTable).Name)
        {
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            return new PropertyTableRow();
        }
    }

    /// <summary>
    /// The virtual routers of the switch.
    /// </summary>
    public class VrrpOperTable : BELROBEX.GUIModel.PropertyTable
    {
        public VrrpOperTable(IModelElement element)
            : base(element, typeof(ElementManager.Nx0.VrrpOperTable).Name)
        {
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new GuiVrrpOperVIDTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpOperPrimaryIpAddrTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpOperVirtualMacAddrTableProp(TableName, rowIndex, ParentElement));
            return row;
        }
    }

    /// <summary>
    /// The virtual routers' counters.
    /// </summary>
    public class VrrpRouterStatsTable : BELROBEX.GUIModel.PropertyTable
    {
        public VrrpRouterStatsTable(IModelElement element)
            : base(element, typeof(ElementManager.Nx0.VrrpRouterStatsTable).Name)
        {
        }

        public override PropertyTableRow CreateRowInModel(string rowIndex)
        {
            var row = new PropertyTableRow();
            row.AddProperty(new GuiVrrpStatsAdvertiseRcvdTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsAdvertiseIntervalErrorsTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsAuthFailuresTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsIpTtlErrorsTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsPriorityZeroPktsRcvdTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsPriorityZeroPktsSentTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsInvalidTypePktsRcvdTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsAddressListErrorsTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsInvalidAuthTypeTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsAuthTypeMismatchTableProp(TableName, rowIndex, ParentElement));
            row.AddProperty(new GuiVrrpStatsPacketLengthErrorsTableProp(TableName, rowIndex, ParentElement));
            return row;
        }
    }
}
