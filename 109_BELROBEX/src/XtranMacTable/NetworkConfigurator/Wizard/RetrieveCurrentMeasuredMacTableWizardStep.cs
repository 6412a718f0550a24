/*
 * Reads the MAC entries currently measured on one node into a DataTable and stores it in the
 * wizard data. Unlike the limit steps, it derives directly from WizardStepHandler and looks up the
 * node itself, as a node type that can fill a MAC table.
 */
using System.Data;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class RetrieveCurrentMeasuredMacTableWizardStep : WizardStepHandler<IXtranMacTableWizardDataHandler, BELROBEX.NetworkConfigurator.Service.ServiceNC>
    {
        public RetrieveCurrentMeasuredMacTableWizardStep(INetworkConfigurator nc) : base(nc) { }

        /// <summary>
        /// Column names of the table this step builds; code reading CurrentMeasuredMacTable can use
        /// these constants to address the columns.
        /// </summary>
        public const string ColnameService = "Service";
        public const string ColnameMacAddress = "MacAddress";
        public const string ColnameSourceAddress = "SourceAddress";
        public const string ColnameSourceNode = "SourceNode";

        private IMacTableEnabledNode Node { get; set; }

        /// <summary>
        /// Builds a fresh table with four columns in a fixed order: the service address, the MAC as
        /// text, then the source and source node addresses.
        /// </summary>
        private DataTable GetEmptyDataTable()
        {
            var table = new DataTable("Measured MAC Table");
            table.AddColumn(ColnameService, typeof(Address));
            table.AddColumn(ColnameMacAddress, typeof(string));
            table.AddColumn(ColnameSourceAddress, typeof(Address));
            table.AddColumn(ColnameSourceNode, typeof(Address));

            return table;
        }

        public override void HandleThisStep(IXtranMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            Node = FindElement<IMacTableEnabledNode>(wizardDataHandler.NodeAddress);
            // When the node is missing or not of the required type, an error is added and the
            // wizard data keeps its previous table.
            if (Node == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.NodeAddress));
                return;
            }
            var currentTable = GetEmptyDataTable();
            // The table is stored even if filling adds errors to result, so it may be partly
            // filled or empty.
            Node.FillCurrentMacTable(currentTable, ref result);
            wizardDataHandler.CurrentMeasuredMacTable = currentTable;
        }
    }
}
