/*
 * Three event-argument classes, each carrying one selection: a protocol category, a protocol type
 * or a protocol. Each value is set in the constructor and is only read afterwards.
 */
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public class ProtocolCategorySelectedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Nullable, so handlers must cope with no category being passed.
        /// </summary>
        public ProtocolCategory? SelectedProtocolCategory { get; private set; }
        public ProtocolCategorySelectedEventArgs(ProtocolCategory? selectedProtocolCategory)
        {
            SelectedProtocolCategory = selectedProtocolCategory;
        }
    }

    public class ProtocolTypeSelectedEventArgs : System.EventArgs
    {
        public ProtocolType SelectedProtocolType { get; private set; }
        public ProtocolTypeSelectedEventArgs(ProtocolType selectedProtocolType)
        {
            SelectedProtocolType = selectedProtocolType;
        }
    }

    public class ProtocolSelectedEventArgs : System.EventArgs
    {
        public Protocol SelectedProtocol { get; private set; }
        public ProtocolSelectedEventArgs(Protocol selectedProtocol)
        {
            SelectedProtocol = selectedProtocol;
        }
    }
}
