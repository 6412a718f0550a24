/*
 * Encryption codes run 0 to 7, then 10 to 14, so casting 8 or 9 gives an unnamed value, and
 * renumbering changes what COM receives.
 */
namespace Interop.zendeLio {
    public enum EncryptionsEnum {
        
        encAny = 0,
        
        encDES = 1,
        
        enc3DES = 2,
        
        encAES = 3,
        
        encBLOWFISH = 4,
        
        encAES128 = 5,
        
        encAES192 = 6,
        
        encAES256 = 7,
        
        encDH = 10,
        
        encADH = 11,
        
        encRC2 = 12,
        
        encRC4 = 13,
        
        encIDEA = 14,
    }
}
