/*
 * Four action codes, 0 to 3, with Deny as the zero default value.
 */
namespace Interop.zendeLio {
    public enum FtpActions {
        
        Deny = 0,
        
        Allow = 1,
        
        SilentDeny = 2,
        
        SilentAllow = 3,
    }
}
