/*
 * Holds one user log entry's time, user name, message and element address for display.
 */
using System;
using GalaSoft.MvvmLight;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class UserLogEventModel
    {
        public DateTime Timestamp { get; set; }
        public string User { get; set; }
        public string Message { get; set; }
        public Address ElementAddress { get; set; }

        /// <summary>
        /// Empty string when no address is set, otherwise the address without its node name.
        /// </summary>
        public string ElementAddressToStringWithoutNodeName
        {
            get { return ElementAddress != null ? ElementAddress.ToStringWithoutNodeName() : string.Empty; }
        }
    }
}
