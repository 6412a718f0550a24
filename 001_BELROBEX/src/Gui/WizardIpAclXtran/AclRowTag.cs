/*
 * One row of the tree on the IP ACL switch-port page. A port row carries an address and an enable
 * checkbox, and a rule row carries source and destination addresses, priority and filter text.
 * Node rows carry only a name. The name and parent Id passed to the base class link each row to
 * the row above it. Each setter raises a change notification only when the value differs, and
 * InvalidIpAddress records validation results for the source or destination field.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    public class AclRowTag : StringRowTag
    {
        bool portChecked;
        string ipAclSource;
        string ipAclDest;
        int priority;
        string allow;

        public string IpAclSource
        {
            get { return ipAclSource; }
            set
            {
                // The value is stored only when the field is already non-null and differs. The
                // full constructor sets the field to an empty string, but a row built with the
                // name-only constructor keeps null and ignores every assignment. IpAclDest and
                // Allow follow the same rule.
                if (ipAclSource != null && !ipAclSource.Equals(value))
                {
                    ipAclSource = value;
                    OnPropertyChanged("IpAclSource");
                }
            }
        }

        public string IpAclDest
        {
            get { return ipAclDest; }
            set
            {
                if (ipAclDest != null && !ipAclDest.Equals(value))
                {
                    ipAclDest = value;
                    OnPropertyChanged("IpAclDest");
                }
            }
        }

        public string Allow
        {
            get { return allow; }
            set
            {
                if (allow != null && !allow.Equals(value))
                {
                    allow = value;
                    OnPropertyChanged("Allow");
                }
            }
        }

        public int Priority
        {
            get { return priority; }
            set
            {
                if (!priority.Equals(value))
                {
                    priority = value;
                    OnPropertyChanged("Priority");
                }
            }
        }

        public bool PortChecked
        {
            get { return portChecked; }
            set
            {
                if (!portChecked.Equals(value))
                {
                    portChecked = value;
                    OnPropertyChanged("PortChecked");
                }
            }
        }

        public bool IsPort { get; set; }

        public bool IsRule { get; set; }

        public bool PortCanBeChecked { get; set; }

        public ICommand ValidateCommand { get; set; }

        public bool SourceValid { get; set; }

        public bool DestValid { get; set; }
        
        public Address PortAddress { get; set; }

        public AclRowTag(string name) : base(name) { }

        /// <summary>
        /// Null or empty source and destination become empty strings, so the setters accept later
        /// values. PortChecked is set through its property, so a notification is raised only when
        /// it is true.
        /// </summary>
        public AclRowTag(string name, string parent, bool portChecked, string ipAclSource = null, string ipAclDest = null)
            : base(name, parent)
        {
            PortAddress = new Address();
            PortChecked = portChecked;
            allow = "";
            this.ipAclSource = "";
            if (!string.IsNullOrEmpty(ipAclSource))
            {
                this.ipAclSource = ipAclSource;
            }
            this.ipAclDest = "";
            if (!string.IsNullOrEmpty(ipAclDest))
            {
                this.ipAclDest = ipAclDest;
            }
        }

        string sourceError;

        string destError;

        /// <summary>
        /// Stores the validity flag and message for the chosen field. It then raises a change for
        /// IpAclSource or IpAclDest so that bindings on that field refresh, even though the address
        /// itself has not changed.
        /// </summary>
        public void InvalidIpAddress(bool isSource, bool isValid, string error)
        {
            if (isSource)
            {
                SourceValid = isValid;
                sourceError = error;
                OnPropertyChanged("IpAclSource");
            }
            else
            {
                DestValid = isValid;
                destError = error;
                OnPropertyChanged("IpAclDest");
            }
        }
    }
}
