/*
 * Pairs a text grid row with the NodeDatabaseData record it shows, which can be swapped through
 * its setter.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class NodeDatabaseRowTag : StringRowTag
    {
        public NodeDatabaseData NodeDatabaseData { get; set; }

        public NodeDatabaseRowTag(string text, string parentId, NodeDatabaseData nodeDatabaseData)
        : base(text, parentId)
        {
            this.NodeDatabaseData = nodeDatabaseData;
        }

        protected override void OnDispose()
        {
            
        }
    }
}
