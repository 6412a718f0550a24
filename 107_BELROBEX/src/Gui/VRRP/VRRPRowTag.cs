/*
 * Row model for one VRRP entry in a grid. The interface address, VRF address and remark are held
 * in the row itself. Group, virtual IP, priority, interval, preempt and authentication are read
 * from and written to an attached VRRPDetail. Every setter raises OnPropertyChanged with its own
 * property name, and the setters backed by the detail raise it only when the value changes. Each
 * row gets a new GUID as its base identifier and can also take a parent ID or a detail.
 */
using BELROBEX.Common;
using BELROBEX.EvveLia;
using System;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.Gui.VRRP
{
    public class VRRPRowTag : StringRowTag
    {
        private Address interfaceAddress;
        private Address vrfAddress;
        private string notSelectableRemark;

        /// <summary>
        /// Holds the VRRP settings. Only the constructor that takes a detail sets it; the other two
        /// constructors leave it null.
        /// </summary>
        private VRRPDetail MyVRRPDetail { get; set; }
        /// <summary>
        /// Service address
        /// </summary>
        public Address InterfaceAddress
        {
            get { return interfaceAddress; }
            set
            {
                interfaceAddress = value;
                OnPropertyChanged("InterfaceAddress");
            }
        }

        /// <summary>
        /// VRF address
        /// </summary>
        public Address VRFAddress
        {
            get { return vrfAddress; }
            set
            {
                vrfAddress = value;
                OnPropertyChanged("VRFAddress");
            }
        }

        public string VRFName
        {
            // Reads the name from VRFAddress, so VRFAddress must be set before this is read.
            get { return this.VRFAddress.Name; } 
        }

        public string NotSelectableRemark
        {
            get { return notSelectableRemark; }
            set
            {
                notSelectableRemark = value;
                OnPropertyChanged("NotSelectableRemark");
            }
        }

        public int GroupId
        {
            // Returns 0 when no detail is attached. Every getter backed by the detail below has
            // the same kind of fallback: 0, an empty string or false.
            get { return MyVRRPDetail?.GroupId ?? 0; }
            set
            {
                // Writes straight into the detail, so a detail must be attached. An equal value is
                // skipped with no change event: setting 5 when GroupId is already 5 does nothing.
                if (MyVRRPDetail.GroupId != value)
                {
                    MyVRRPDetail.GroupId = value;
                    OnPropertyChanged("GroupId");
                }
            }
        }

        /// <summary>
        /// VRRP IP
        /// </summary>
        public string IPAddress
        {
            get { return MyVRRPDetail?.IPv4 ?? string.Empty; }
            set
            {
                if (MyVRRPDetail.IPv4 != value)
                {
                    MyVRRPDetail.IPv4 = value;
                    OnPropertyChanged("IPAddress");
                }
            }
        }
        public int Priority
        {
            get { return MyVRRPDetail?.Priority ?? 0; }
            set
            {
                if (MyVRRPDetail.Priority != value)
                {
                    MyVRRPDetail.Priority = value;
                    OnPropertyChanged("Priority");
                }
            }
        }

        /// <summary>
        /// Interval
        /// </summary>
        public int Interval
        {
            get { return MyVRRPDetail?.Interval ?? 0; }
            set
            {
                if (MyVRRPDetail.Interval != value)
                {
                    MyVRRPDetail.Interval = value;
                    OnPropertyChanged("Interval");
                }
            }
        }

        /// <summary>
        /// Preempt
        /// </summary>
        public bool Preempt
        {
            get { return MyVRRPDetail?.Preempt ?? false; }
            set
            {
                if (MyVRRPDetail.Preempt != value)
                {
                    MyVRRPDetail.Preempt = value;
                    OnPropertyChanged("Preempt");
                }
            }
        }

        /// <summary>
        /// Authentication
        /// </summary>
        public string TextAuthentication
        {
            get { return MyVRRPDetail?.TextAuthentication ?? string.Empty; }
            set
            {
                if (MyVRRPDetail.TextAuthentication != value)
                {
                    MyVRRPDetail.TextAuthentication = value;
                    OnPropertyChanged("TextAuthentication");
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The display name for this row tag.</param>
        public VRRPRowTag(string name) : base(Guid.NewGuid().ToString())
        {
            // The GUID passed to the base gives each row its own identifier, even when two rows
            // share a display name.
            this.DisplayName = name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The display name for this row tag.</param>
        /// <param name="parentId">The ID of the parent of this row tag.</param>
        public VRRPRowTag(string name, string parentId) : this(name)
        {
            this.ParentId = parentId;
        }

        /// <summary>
        /// Binds the row to an existing detail, so changes made through the properties backed by
        /// the detail land on that same object.
        /// </summary>
        public VRRPRowTag(string name, VRRPDetail vrrpDetail) : this(name)
        {
            this.MyVRRPDetail = vrrpDetail;
        }
    }
}
