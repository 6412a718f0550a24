/*
 * Three binding codes, 0 to 2, exchanged with COM as plain integers.
 */
namespace Interop.zendeLio {
    public enum BindTypes {
        
        bindControl = 0,
        
        bindData = 1,
        
        bindBoth = 2,
    }
}
