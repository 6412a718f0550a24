/*
 * Holds grid-row state for an MSTP instance element and keeps a bridge priority text in step with
 * its position in MstpComboBoxItems.BridgePriorityList. InitBridgePriorityCombo formats a numeric
 * priority and passes it to the text setter, which raises a change notification and then updates
 * the selected index.
 */
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System;

namespace BELROBEX.Gui.MSTP
{
    public class MstpInstanceRowTag : ElementRowTag
    {
        private int selectedBridgePriorityIndex = 0;
        public int SelectedBridgePriorityIndex
        {
            get { return selectedBridgePriorityIndex; }
            set
            {
                // A value of -1 is ignored, so the last valid index (initially 0) is kept.
                if (value == -1) return;
                selectedBridgePriorityIndex = value;
            }
        }

        private string bridgePriorityString;
        public string BridgePriorityString
        {
            get { return bridgePriorityString; }
            set
            {
                bridgePriorityString = value;
                OnPropertyChanged(nameof(BridgePriorityString));

                // Text that is not in the list still gets stored and notified, but the index keeps
                // its old value.
                if (MstpComboBoxItems.BridgePriorityList.Contains(value))
                {
                    SelectedBridgePriorityIndex = MstpComboBoxItems.BridgePriorityList.IndexOf(value);
                }
            }
        }

        public MstpInstanceRowTag(IElement element, IElement parentElement) : base(element, parentElement, false, false, "", "")
        {
        }

        protected override void OnDispose()
        {
            // Errors from base disposal are logged instead of thrown.
            try
            {
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        public void InitBridgePriorityCombo(int bridgePriority)
        {
            // "N0" uses current-culture group separators, so 4096 becomes "4,096" under en-US, and
            // it only matches if the list entries are formatted the same way.
            if (MstpComboBoxItems.BridgePriorityList.Contains(bridgePriority.ToString("N0")))
            {
                BridgePriorityString = bridgePriority.ToString("N0");
            }
        }
    }
}
