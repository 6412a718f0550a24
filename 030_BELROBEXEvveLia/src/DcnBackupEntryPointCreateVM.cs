/*
 * Collects a name, an IP picked from a caller-supplied list and, when routed, a gateway, raising a
 * change notification from each setter. ControlValid is not stored: every read recomputes it
 * through IsValid, so the owning dialog always sees the current field values. Switching IsRouted
 * wipes the chosen IP and gateway. The static address check can also be called on its own with any
 * MethodResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class DcnBackupEntryPointCreateVM : BaseControl
    {
        string dcnName;
        string selectedIp;
        string[] possibleIps;
        bool isRouted;
        string gateway;

        public string DcnName
        {
            get { return dcnName; }
            set { dcnName = value; OnPropertyChanged("DcnName"); }
        }

        public string SelectedIp
        {
            get { return selectedIp; }
            set
            {
                // Only a real change raises SelectedIp, so resetting an already empty value from
                // IsRouted or the constructor stays quiet.
                if (!string.Equals(selectedIp, value))
                {
                    selectedIp = value; OnPropertyChanged("SelectedIp");
                }
            }
        }

        public string[] PossibleIps
        {
            get { return possibleIps; }
            set { possibleIps = value; OnPropertyChanged("PossibleIps"); }
        }

        public bool IsRouted
        {
            get { return isRouted; }
            set
            {
                isRouted = value;
                OnPropertyChanged("IsRouted");

                // These resets run on every assignment, even when IsRouted keeps its old value, so
                // the user has to pick the IP and gateway again after any toggle.
                SelectedIp = string.Empty;
                Gateway = string.Empty;
            }
        }

        public string Gateway
        {
            get { return gateway; }
            set { gateway = value; OnPropertyChanged("Gateway"); }
        }

        public DcnBackupEntryPointCreateVM(List<String> possibleIpAddresses)
        {
            this.dcnName = string.Empty;
            this.selectedIp = string.Empty;
            // ToArray copies the list, so later changes to the caller's list don't reach
            // PossibleIps; a null list throws here.
            this.PossibleIps = possibleIpAddresses.ToArray();
            this.SelectedIp = string.Empty;
            this.Gateway = string.Empty;
        }

        public static void CheckIpAddressAndSubnetMask(string ipAddress, ref MethodResult result)
        {
            IPAddressHelper address = null;
            if ((ipAddress != ".../") && (ipAddress != ""))
            {
                address = IPAddressHelper.FromStringNoSuffix(ipAddress, ref result);
                if ((address != null) && address.IP.ToString().Equals(IPAddress.Any.ToString()))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalIPAddress, ipAddress));
                }
            }
        }

        public override bool ControlValid
        {
            get { return IsValid(); }
            // Assignments are ignored; validity is always derived from IsValid.
            set { 
            }
        }

        public bool IsValid()
        {
            if (string.IsNullOrEmpty(DcnName))
                return false;

            if (string.IsNullOrEmpty(SelectedIp))
                return false;

            if (IsRouted && string.IsNullOrEmpty(Gateway))
                return false;

            MethodResult result= MethodResult.OK;
            CheckIpAddressAndSubnetMask(SelectedIp, ref result);
            if (!result.Success)
                return false;

            return true;
        }
    }
}
