/*
 * Row tag for the service wizard's selection grid that carries two choices per row, ETree and
 * MasterSlave, each as an index, an indication text and an enabled flag. Changing an index runs
 * the command passed in for that choice with this row; the texts and enabled flags only raise
 * change notices. Rows built from a string id get no commands, so an index change on them only
 * stores the value.
 */
using BELROBEX.GuiRD;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    public class ServiceWizardSelectionRowTag : ElementRowTag
    {
        private string eTreeIndication;

        /// <summary>
        /// Both indexes start at 1, so setting 1 on a new row counts as no change and runs no
        /// command.
        /// </summary>
        private int eTreeIndex = 1;

        private readonly ICommand eTreeCommand;

        private bool eTreeEnabled;

        private string masterSlaveIndication;

        private int masterSlaveIndex = 1;

        private readonly ICommand masterSlaveCommand;

        private bool masterSlaveEnabled;

        public string ETreeIndication
        {
            get {return eTreeIndication;}
            set
            {
                eTreeIndication = value;
                OnPropertyChanged("ETreeIndication");
            }
        }

        public int ETreeIndex
        {
            get
            {
                return eTreeIndex;
            }
            set
            {
                // Equal values are ignored; a change raises no property notice and only runs the
                // command with this row.
                if (eTreeIndex == value)
                {
                    return;
                }
                eTreeIndex = value;
                if (eTreeCommand != null)
                {
                    eTreeCommand.Execute(this);
                }
            }
        }

        public bool ETreeEnabled
        {
            get
            {return eTreeEnabled;}
            set
            {
                if (eTreeEnabled == value)
                {
                    return;
                }
                eTreeEnabled = value;
                OnPropertyChanged("ETreeEnabled");
            }
        }

        public string MasterSlaveIndication
        {
            get
            {return masterSlaveIndication;}
            set
            {
                masterSlaveIndication = value;
                OnPropertyChanged("MasterSlaveIndication");
            }
        }

        public int MasterSlaveIndex
        {
            get
            {
                return masterSlaveIndex;
            }
            set
            {
                // Same rule as ETreeIndex: equal values are ignored, and a change only runs
                // masterSlaveCommand.
                if (masterSlaveIndex == value)
                {
                    return;
                }
                masterSlaveIndex = value;
                if (masterSlaveCommand != null)
                {
                    masterSlaveCommand.Execute(this);
                }
            }
        }

        public bool MasterSlaveEnabled
        {
            get
            {return masterSlaveEnabled;}
            set
            {
                if (masterSlaveEnabled == value)
                {
                    return;
                }
                masterSlaveEnabled = value;
                OnPropertyChanged("MasterSlaveEnabled");
            }
        }

        public ServiceWizardSelectionRowTag(IElement itsElement, ICommand masterSlaveUpdateCommand, ICommand eTreeUpdateCommand, IElement parent = null)
            : base(itsElement, parent)
        {
            masterSlaveCommand = masterSlaveUpdateCommand;
            eTreeCommand = eTreeUpdateCommand;
        }
        /// <summary>
        /// For rows identified by a string; both commands stay null.
        /// </summary>
        public ServiceWizardSelectionRowTag(string ts, IElement parent)
            : base(ts, parent)
        {
        }
    }
}
