/*
 * Authentication mode codes 0 to 4; the numbers, not the names, cross COM.
 */
namespace Interop.zendeLio {
    public enum AuthenticationsEnum {
        
        authBoth = 0,
        
        authPassword = 1,
        
        authCertificate = 2,
        
        authNone = 3,

        authAny = 4,
    }
}
