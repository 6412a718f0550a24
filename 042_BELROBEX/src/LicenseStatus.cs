using System.Runtime.Serialization;

namespace BELROBEX
{
    [DataContract]
    public class LicenseStatus
    {
    }
}
