/*
 * Keeps the IPv4 addresses of one interface as a single '#'-joined string, so they serialize as
 * one data member. AddIpAddress appends to that string and GetIpAddresses splits it back into a
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.VRRP {
    [DataContract]
    public class InterfaceIpAdressList {
        [DataMember]
        public string IpAddresses { get; set; }

        public InterfaceIpAdressList() {
            this.IpAddresses = "";
        }

        public void AddIpAddress(string ipAddress) {
            if(ipAddress.Contains("/")) {
                ipAddress = ipAddress.Substring(0, ipAddress.IndexOf('/'));
            }
            if(!this.GetIpAddresses().Contains(ipAddress)) {
                // The separator goes only between entries, so the string never starts with '#'.
                if(!string.IsNullOrEmpty(this.IpAddresses)) {
                    this.IpAddresses += "#";
                }
                this.IpAddresses += ipAddress;
            }
            
        }
        public List<string> GetIpAddresses() {
            return this.IpAddresses.Split('#').ToList();
        }
    }
}
