// Stand-in for OMSLicenseToolLib.EncryptionToolLib, the licence codec: the licence types, demo types, brands
// and licence kinds, the table of known licences (LicenseTypeHandler), the brands' keys, key checks and the
// licence file decoder, as 060's OMSLicenseCreationLib and 046's LicenseFile use them. The vendor's keys,
// brands and licence table are not in the sources, so the tables are empty: no serial key is valid, no key
// can be encrypted, and DecodeLicenseFile decodes no file (the licence manager then runs unlicensed).
using System;
using System.Collections.Generic;
using System.Linq;

namespace OMSLicenseToolLib
{
    public class EncryptionToolLib
    {
        /// <summary>
        /// The licence types its callers name. The numbers of the named members are this stand-in's own (the
        /// vendor's are not in the sources); callers also cast numbers 17 to 48 that no licence file here holds.
        /// </summary>
        public enum LicenseType
        {
            BSC, MSC, GGSN, RNC, MGW, HLR, HSS, SGSN_DGW, ME10, EPG, MME, Shared, OMS, FTBSC, FTMSC, FTSMSC, FTUCN
        }

        public enum DemoType
        {
            None,
            FeatureLimited,
            Full
        }

        /// <summary>The brands keys are made for; none is known here.</summary>
        public enum LicenseBrand
        {
        }

        public enum LicenseKind
        {
            VolumeLicense,
            VoucherLicense
        }

        public static readonly List<LicenseTypeHandler> KNOWN_LICENSES = new List<LicenseTypeHandler>();

        /// <summary>Licence type names by type number, as the Licenses element of a licence file lists them.</summary>
        public static readonly List<string> LicenseTypeList = new List<string>();

        public static readonly Dictionary<LicenseBrand, string> KNOWN_BRANDS = new Dictionary<LicenseBrand, string>();
        public static readonly Dictionary<LicenseBrand, string> ENCRYPTKEYS = new Dictionary<LicenseBrand, string>();
        public static readonly Dictionary<LicenseBrand, string> ENCRYPTIVKEYS = new Dictionary<LicenseBrand, string>();

        public static LicenseTypeHandler GetHandlerForLicenseType(LicenseType type)
        {
            return KNOWN_LICENSES.FirstOrDefault(h => h.LicenseType == type);
        }

        public static LicenseKind LicenseTypeKind(LicenseType type)
        {
            LicenseTypeHandler handler = GetHandlerForLicenseType(type);
            if (handler == null)
            {
                throw new ArgumentException("Unknown licence type " + type + ".", "type");
            }
            return handler.LicenseKind;
        }

        /// <summary>Derives a key or IV of the given size from a brand's key text; no brand key is known here.</summary>
        public static byte[] GetIVorKey(string keyText, int sizeInBits)
        {
            throw new NotSupportedException("The licence keys are not in the sources.");
        }

        /// <summary>Whether the serial key is one of this licence type; no key verifies without the vendor's keys.</summary>
        public static bool IsValidKey(LicenseType type, string serialKey)
        {
            return false;
        }

        /// <summary>Reads the licence type number of a serial key: 0 on success, else an error code (1: not a valid key).</summary>
        public static int ReadSerialKeyType(string serialKey, ref int licenseType)
        {
            return 1;
        }

        /// <summary>
        /// Decodes a licence file: its CD key, release type, demo type, expiry time and licence counts by
        /// licence prefix. False when the file is missing or does not decode; without the vendor's keys no file does.
        /// </summary>
        public static bool DecodeLicenseFile(string filePath, ref string cdKey, ref string releaseType, ref DemoType demo, ref string expiryTime, ref Dictionary<string, string> licenses)
        {
            return false;
        }
    }

    /// <summary>One known licence: its type, kind, the prefix that names it in licence files and its serial key prefix.</summary>
    public class LicenseTypeHandler
    {
        public EncryptionToolLib.LicenseType LicenseType { get; set; }

        public EncryptionToolLib.LicenseKind LicenseKind { get; set; }

        public string Prefix { get; set; }

        public string CodePrefix { get; set; }
    }
}
