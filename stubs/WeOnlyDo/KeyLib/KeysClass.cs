// Stand-in for the WeOnlyDo SSH key COM coclass (Interop.WODSSHKeyLib.KeysClass): an RSA key read
// from its XML form.
namespace Interop.WODSSHKeyLib
{
    using System.Security.Cryptography;

    public class KeysClass
    {
        private RSA key;

        public void FromXmlString(string xml)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(xml);
            key = rsa;
        }
    }
}
