using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The database backups found on a node and its CSM cards.
    /// </summary>
    public class DatabaseListFromNodeEventArgs : EventArgs
    {
        public DatabaseListFromNodeEventArgs(MeasuredNode measuredNode, List<MeasuredCard> measuredCsms, List<BackupDatabaseinfo> databaseList, MethodResult result)
        {
            MeasuredNode = measuredNode;
            MeasuredCsms = measuredCsms;
            DatabaseList = databaseList;
            Result = result;
        }

        public MeasuredNode MeasuredNode { get; private set; }
        public List<MeasuredCard> MeasuredCsms { get; private set; }
        public List<BackupDatabaseinfo> DatabaseList { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
