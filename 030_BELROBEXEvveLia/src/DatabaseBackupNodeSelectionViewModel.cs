/*
 * Builds a list of nodes for a database backup selection from the nodes that the model reports
 * through GetCsmsWithValidMemoryCard. The constructor must create both collections before filling
 * them, because the fill step clears them first. Each reported address that resolves to a
 * MeasuredCard becomes one row. The control counts as valid once any row is checked.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using BELROBEX.CommonDatabase;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;
using System.Windows.Input;
using System.Collections.ObjectModel;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    public class DatabaseBackupNodeSelectionViewModel : BaseControl
    {
        public ObservableCollection<NodeDatabaseBackupRowTag> CsmElements { get; set; }
        public ObservableCollection<NodeDatabaseBackupRowTag> CsmElementsSelection { get; set; }

        public DatabaseBackupNodeSelectionViewModel()
        {
            InitTables();
            FillCsmDatabases();
        }

        /// <summary>
        /// Does nothing when there is no model, which leaves both collections empty and
        /// ControlValid false. A null result dictionary also leaves them empty.
        /// </summary>
        private void FillCsmDatabases()
        {
            MethodResult methodResult = MethodResult.OK;

            if (!Statics.ItsIModelIsNull)
            {
                CsmElements.Clear();
                CsmElementsSelection.Clear();

                Dictionary<BELROBEX.Common.Address, bool> elemsResults = Statics.ItsIModel.IWCF_IM.GetCsmsWithValidMemoryCard(out methodResult);
                if (elemsResults == null)
                    return;

                foreach (KeyValuePair<BELROBEX.Common.Address, bool> elem in elemsResults)
                {
                    // Addresses that do not resolve to a MeasuredCard are skipped, so there can be
                    // fewer rows than reported entries.
                    MeasuredCard dev = Statics.ItsIModel.ModelGetMeasuredElement<MeasuredCard>(elem.Key);

                    if (dev != null)
                    {
                        // The last argument carries the boolean that was reported for this
                        // address.
                        NodeDatabaseBackupRowTag newRow = new NodeDatabaseBackupRowTag(dev, null, false, elem.Value);
                        CsmElements.Add(newRow);
                    }
                }
            }
        }

        private void InitTables()
        {
            CsmElements = new ObservableCollection<NodeDatabaseBackupRowTag>();
            CsmElementsSelection = new ObservableCollection<NodeDatabaseBackupRowTag>();
        }


        /// <summary>
        /// Scans the rows and stops at the first checked one; an empty list is invalid.
        /// </summary>
        public override bool ControlValid
        {
            get
            {
                foreach (var csm in CsmElements)
                {
                    if (csm.NodeChecked)
                        return true;
                }
                return false;
            }
        }
    }
}
