/*
 * Directory format codes start at 1, so default(DirFormats), zero, names no member.
 */
namespace Interop.zendeLio {
    public enum DirFormats {
        
        fmtUNIX = 1,
        
        fmtWindows = 2,
    }
}
