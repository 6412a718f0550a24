/*
 * Backs a grid row for a node in a database backup selection, with a check state and a flag for
 * whether that check can be changed. Both values raise change notifications, and the row's display
 * name is the node's element address as text.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class NodeDatabaseBackupRowTag : ElementRowTag
    {
        private bool nodeChecked;
        private bool nodeCheckEnabled;

        public bool NodeCheckEnabled
        {
            get { return nodeCheckEnabled; }
            set
            {
                nodeCheckEnabled = value;
                OnPropertyChanged("NodeCheckEnabled");
            }
        }

        public bool NodeChecked
        {
            get { return nodeChecked; }
            set
            {
                nodeChecked = value;
                OnPropertyChanged("NodeChecked");
            }
        }

        public NodeDatabaseBackupRowTag(IElement element)
        : base(element, null, false, false, "", "")
        {
        }

        public NodeDatabaseBackupRowTag(IElement element, IElement parent, bool nodeChecked, bool nodeCheckEnabled)
        : base(element, parent, false, false, "", "")
        {
            NodeChecked = nodeChecked;
            NodeCheckEnabled = nodeCheckEnabled;
        }

        protected override void OnDispose()
        {
            
        }

        public override void UpdateElementDisplayName()
        {
            // Uses the address's string form for every address type, unlike the port rows that
            // switch to card-port names.
            ElementDisplayName = string.Format("{0}", ItsElement.ElementAddress);
        }
    }
}
