/*
 * Holds SNMP credentials: a community string for v2, or a v3 user with authentication and privacy
 * passwords and protocols, plus an optional context name. The user name and both passwords pass
 * through Encryption.GetDecryptedPassword in every constructor and setter, so the getters return
 * the processed form. The community string and context name are stored as given. The protocols are
 * MD5 and AES128 unless set otherwise. SNMPManager reads these properties in SetSecurityParameters
 * and Addv3TrapUser.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.SNMP
{
    /// <summary> Parameters needed for fetching SNMP objects </summary>
    public class SNMPSecurityParameters
    {
        private string snmpCommunity;
        private string snmpAuthPassword;
        private string snmpPrivPassword;
        private AuthenticationProtocol snmpAuthProt = AuthenticationProtocol.Md5;
        private PrivacyProtocol snmpPrivProt = PrivacyProtocol.Aes128;
        private bool useSNMPv2;
        private string snmpUser;

        /// <summary>
        /// With this constructor every string field stays null and the protocols keep their
        /// defaults.
        /// </summary>
        public SNMPSecurityParameters()
        {
        }

        /// <summary>Constructor. SnmpAuthProt must always be set to MD5, SnmpPrivProt to AES </summary>
        public SNMPSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword)
        {
            this.useSNMPv2 = useSNMPv2;
            this.snmpCommunity = snmpCommunity;
            this.snmpUser = Encryption.GetDecryptedPassword(snmpUser);
            this.snmpAuthPassword = Encryption.GetDecryptedPassword(snmpAuthPassword);
            //snmpAuthProt should not be a misinterpret through the clientlayer. it must be always MD5
            this.snmpPrivPassword = Encryption.GetDecryptedPassword(snmpPrivPassword);
            //snmpPrivProt should not be a misinterpret through the clientlayer. it must be always AES
        }

        public SNMPSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, AuthenticationProtocol snmpAuthProt, string snmpPrivPassword, PrivacyProtocol snmpPrivProt)
        {
            this.useSNMPv2 = useSNMPv2;
            this.snmpCommunity = snmpCommunity;
            this.snmpUser = Encryption.GetDecryptedPassword(snmpUser);
            this.snmpAuthPassword = Encryption.GetDecryptedPassword(snmpAuthPassword);
            this.snmpAuthProt = snmpAuthProt;
            this.snmpPrivPassword = Encryption.GetDecryptedPassword(snmpPrivPassword);
            this.snmpPrivProt = snmpPrivProt;
        }

        /// <summary>
        /// Builds a v3-only set: useSNMPv2 is false and the community is empty. With useDES true it
        /// takes the DES user, SHA authentication and DES privacy; with false it takes the other
        /// user, MD5 and AES128.
        /// </summary>
        public SNMPSecurityParameters(bool useDES, string snmpAuthPassword, string snmpPrivPassword)
        {
            useSNMPv2 = false;
            snmpCommunity = "";
            snmpUser = useDES ? Encryption.GetDecryptedPassword(DEFINES.SNMP_DES_USER_BUNKERHILL) : Encryption.GetDecryptedPassword(DEFINES.SNMP_USER_BUNKERHILL);
            this.snmpAuthPassword = Encryption.GetDecryptedPassword(snmpAuthPassword);
            snmpAuthProt = useDES ? AuthenticationProtocol.Sha : AuthenticationProtocol.Md5;
            this.snmpPrivPassword = Encryption.GetDecryptedPassword(snmpPrivPassword);
            snmpPrivProt = useDES ? PrivacyProtocol.Des : PrivacyProtocol.Aes128;
        }

        #region Properties

        public bool UseSNMPv2
        {
            set { useSNMPv2 = value; }
            get { return useSNMPv2; }
        }

        public string SNMPCommunity
        {
            set { snmpCommunity = value; }
            get { return snmpCommunity; }
        }

        public string SNMPUser
        {
            // The setter runs the value through GetDecryptedPassword, so a value read from the
            // getter and assigned back is processed a second time. The same holds for both
            // password setters.
            set { snmpUser = Encryption.GetDecryptedPassword(value); }
            get { return snmpUser; }
        }

        public string SNMPAuthPassword
        {
            set { snmpAuthPassword = Encryption.GetDecryptedPassword(value); }
            get { return snmpAuthPassword; }
        }

        public AuthenticationProtocol SNMPAuthProt
        {
            get { return snmpAuthProt; }
            set { snmpAuthProt = value; }
        }

        public string SNMPPrivPassword
        {
            set { snmpPrivPassword = Encryption.GetDecryptedPassword(value); }
            get { return snmpPrivPassword; }
        }

        public PrivacyProtocol SNMPPrivProt
        {
            get { return snmpPrivProt; }
            set { snmpPrivProt = value; }
        }

        public string ContextName { get; set; }

        #endregion Properties

        /// <summary>
        /// Only UseSNMPv2 is included, so no credentials appear in this text.
        /// </summary>
        public override string ToString()
        {
            return "UseSNMPv2=" + UseSNMPv2;
        }

        public override bool Equals(Object obj)
        {
            // The static string.Equals calls compare ordinally and are case-sensitive.
            var b = obj as SNMPSecurityParameters;

            // Protocols and ContextName are not compared. Null string fields compare as equal only
            // to null.
            if (b != null &&
                UseSNMPv2.Equals(b.UseSNMPv2) &&
                string.Equals(SNMPCommunity, b.SNMPCommunity) &&
                string.Equals(SNMPUser, b.SNMPUser) &&
                string.Equals(SNMPAuthPassword, b.SNMPAuthPassword) &&
                string.Equals(SNMPPrivPassword, b.SNMPPrivPassword))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The hash depends only on UseSNMPv2, so every v2 instance shares one hash and every
            // v3 instance shares another. This stays consistent with Equals because equal objects
            // always have the same UseSNMPv2.
            return ToString().GetHashCode();
        }

    }
}
