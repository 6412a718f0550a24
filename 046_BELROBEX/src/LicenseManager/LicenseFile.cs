/*
 * Reads a licence file in the background and gives out the licence counts, CD key, demo type and
 * expiry it holds. The path constructor starts DecodeLicenseFile on a task. Every public reader
 * waits on licenseDeserialised, which the decode sets in its finally block, so readers block until
 * decoding ends, whether or not it succeeded. The parameterless constructor sets the event at once
 * and decodes nothing. File entries are keyed by prefix strings from the encryption library; each
 * prefix is mapped to a local LicenseType and a multiplier, and the counts are summed per type.
 */
using BELROBEX.Common;
using OMSLicenseToolLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BELROBEX.LicenseManager
{
    public class LicenseFile
    {
        /// <summary>
        /// A demo type missing from this map makes the lookup in DecodeLicenseFile throw, which
        /// clears all counts.
        /// </summary>
        private static Dictionary<EncryptionToolLib.DemoType, DemoType> demoTypeDict = new Dictionary<EncryptionToolLib.DemoType, DemoType>
        {
            {EncryptionToolLib.DemoType.None, DemoType.None},
            {EncryptionToolLib.DemoType.FeatureLimited, DemoType.FeatureLimited},
            {EncryptionToolLib.DemoType.Full, DemoType.Full},
        };

        /// <summary>
        /// Only library types listed here get a prefix in ParseLicenseType, so file entries of any
        /// other type are ignored. Several library types can share one local type, and their counts
        /// add up.
        /// </summary>
        private static Dictionary<EncryptionToolLib.LicenseType, LicenseType> dict = new Dictionary<EncryptionToolLib.LicenseType, LicenseType>
        {
            // The telecom licence types (BSC to FTMSC) have no LicenseType here: they count under None, which nothing asks for.
            { OMSLicenseToolLib.EncryptionToolLib.LicenseType.BSC, LicenseType.None },
            {OMSLicenseToolLib.EncryptionToolLib.LicenseType.MSC, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.GGSN, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.RNC, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.MGW, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.HLR, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.HSS, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.SGSN_DGW, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.ME10, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.EPG, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.MME, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.Shared, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.OMS, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.FTBSC, LicenseType.None }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.FTMSC, LicenseType.None }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)33, (LicenseType)29 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)18, (LicenseType)30 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)17, (LicenseType)31 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)19, (LicenseType)32 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)20, (LicenseType)33 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)21, (LicenseType)34 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)34, (LicenseType)35 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)28, (LicenseType)12 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)29, (LicenseType)13 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)41, (LicenseType)15 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)31, (LicenseType)21 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)32, (LicenseType)22 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)36, (LicenseType)23 }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.FTSMSC, (LicenseType)23 }
            , {OMSLicenseToolLib.EncryptionToolLib.LicenseType.FTUCN, (LicenseType)23 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)35, (LicenseType)24 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)42, (LicenseType)16 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)39, (LicenseType)25 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)40, (LicenseType)26 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)43, (LicenseType)27 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)44, (LicenseType)28 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)46, (LicenseType)36 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)47, (LicenseType)37 }
            , {(OMSLicenseToolLib.EncryptionToolLib.LicenseType)48, (LicenseType)38 }
        };

        /// <summary>
        /// One entry of these types counts as this many licences; types not listed count 1.
        /// Example: an FTUCN entry with value 2 adds 2 × 1000 = 2000.
        /// </summary>
        private static readonly Dictionary<EncryptionToolLib.LicenseType, int> dictVolumeLicenses = new Dictionary<EncryptionToolLib.LicenseType, int>
        {
            {OMSLicenseToolLib.EncryptionToolLib.LicenseType.FTSMSC, 16},
            {OMSLicenseToolLib.EncryptionToolLib.LicenseType.FTUCN, 1000}
        };

        /// <summary>
        /// Prefix to (local type, multiplier), built on the first ParseLicenseType call.
        /// </summary>
        private Dictionary<string, System.Tuple<LicenseType, int>> licenseTypeDict;
        private string cdKey;
        private Dictionary<LicenseType, int> availableLicenses;
        private DemoType demo;
        private DateTime expiry;
        private readonly ManualResetEventSlim licenseDeserialised = new ManualResetEventSlim();
        /// <summary>
        /// True only once the library decode has reported success.
        /// </summary>
        private bool licenseFileFound;

        public LicenseFile()
        {
            availableLicenses = new Dictionary<LicenseType, int>();
            licenseDeserialised.Set();
        }

        /// <summary>
        /// Decoding can run while the path properties are still being set; decoded data must be
        /// read through the accessors that wait.
        /// </summary>
        public LicenseFile(string filePath)
        {
            availableLicenses = new Dictionary<LicenseType, int>();
            Task.Factory.StartNew(() => DecodeLicenseFile(filePath));
            LicenseFilePath = Path.GetDirectoryName(filePath);
            LicenseFileName = Path.GetFileName(filePath);
        }

        public string LicenseFilePath { get; set; }

        public string LicenseFileName { get; set; }

        /// <summary>
        /// The library fills cdKey directly and the other values through locals. When the library
        /// returns false, nothing is recorded, availableLicenses stays empty and licenseFileFound
        /// stays false.
        /// </summary>
        private void DecodeLicenseFile(string filePath)
        {
            try
            {
                Dictionary<string, string> decryptedLicenses = new Dictionary<string, string>();
                string releaseType = "";
                OMSLicenseToolLib.EncryptionToolLib.DemoType demo = EncryptionToolLib.DemoType.None;
                string expiryTime = "";
                if (EncryptionToolLib.DecodeLicenseFile(filePath, ref cdKey, ref releaseType, ref demo, ref expiryTime, ref decryptedLicenses))
                {
                    licenseFileFound = true;
                    this.demo = demoTypeDict[demo];
                    var fmt = new System.Globalization.DateTimeFormatInfo();
                    fmt.FullDateTimePattern = "u";
                    this.expiry = DateTime.Parse(expiryTime, fmt);
                    Logging.Write(KnownTracer.LicenseManager, TracingLevel.Information, string.Format("License demo type '{0}'; expiry '{1}'.", this.demo, this.expiry));
                    foreach (var license in decryptedLicenses)
                    {
                        int numLicenses;
                        // Entries with an unknown prefix come back null and are skipped.
                        var parsedValue = ParseLicenseType(license.Key, out numLicenses);
                        if (parsedValue != null)
                        {
                            Logging.Write(KnownTracer.LicenseManager, TracingLevel.Debug, "License {0} found in {1}", license.ToString(), Directory.GetCurrentDirectory() + filePath);
                            if (availableLicenses.ContainsKey(parsedValue.Value))
                            {
                                // Each entry's value is parsed as an integer and multiplied by the
                                // prefix's multiplier. A value that isn't numeric throws into the
                                // catch below.
                                availableLicenses[parsedValue.Value] += System.Convert.ToInt32(license.Value) * numLicenses;
                            }
                            else
                            {
                                availableLicenses.Add(parsedValue.Value, System.Convert.ToInt32(license.Value) * numLicenses);
                            }
                        }
                    }
                    // After a successful decode, every LicenseType has an entry, with 0 for types
                    // the file lacks.
                    foreach (LicenseType licenseType in Enum.GetValues(typeof(LicenseType)).Cast<LicenseType>())
                    {
                        if (!(availableLicenses.ContainsKey(licenseType)))
                        {
                            availableLicenses[licenseType] = 0;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.Write(KnownTracer.LicenseManager, TracingLevel.Error, "DecodeLicenseFile failed with exception {0}", ex.ToString());
                // Any failure, such as a bad count or date, drops every count decoded so far.
                // licenseFileFound and demo may already have been set by then.
                availableLicenses.Clear();
            }
            finally
            {
                // Always releases the waiting readers, even after a failure.
                licenseDeserialised.Set();
            }
        }

        /// <summary>
        /// Looks up the key as a prefix. A key that isn't a prefix but looks like a node licence is
        /// converted to an older key and looked up again. A node licence here means one starting
        /// with x or X and longer than two characters. Returns null with numLicenses 0 when nothing
        /// matches.
        /// </summary>
        internal LicenseType? ParseLicenseType(string licType, out int numLicenses)
        {
            LicenseType? ret = null;
            numLicenses = 0;
            // Keeps only the library's known licences whose type has an entry in dict.
            if (licenseTypeDict == null)
            {
                licenseTypeDict = new Dictionary<string, Tuple<LicenseType, int>>();
                foreach (OMSLicenseToolLib.LicenseTypeHandler v in EncryptionToolLib.KNOWN_LICENSES)
                {
                    if (dict.ContainsKey(v.LicenseType))
                    {
                        int num = dictVolumeLicenses.ContainsKey(v.LicenseType) ? dictVolumeLicenses[v.LicenseType] : 1;
                        licenseTypeDict.Add(v.Prefix, new Tuple<LicenseType, int>(dict[v.LicenseType], num));
                    }
                }
            }

            if (licenseTypeDict.ContainsKey(licType))
            {
                ret = licenseTypeDict[licType].Item1;
                numLicenses = licenseTypeDict[licType].Item2;
            }
            else if (LicenseTypeIsNodeLicense(licType))
            {
                licType = ConvertNodeLicenseTypeToOlderLicenseType(licType);
                if (string.IsNullOrEmpty(licType))
                {
                    return null;
                }

                // Recursion ends because each step lowers the number by 10 until a prefix matches
                // or the conversion returns empty.
                return ParseLicenseType(licType, out numLicenses);
            }

            return ret;
        }

        private bool LicenseTypeIsNodeLicense(string licType)
        {
            return licType.ToLower().StartsWith("x") && (licType.Length > 2);
        }

        /// <summary>
        /// Keeps the first character as it is and subtracts 10 from the number after it. Results
        /// below 10 give an empty string. Example: x35 becomes x25, then x15, then empty, since 5
        /// &lt; 10. A tail that isn't a number makes int.Parse throw.
        /// </summary>
        private string ConvertNodeLicenseTypeToOlderLicenseType(string licType)
        {
            if (!LicenseTypeIsNodeLicense(licType))
            {
                return string.Empty;
            }
            string x = licType.Substring(0, 1);
            int version = int.Parse(licType.Substring(1, licType.Length - 1)) - 10;
            if (version < 10)
            {
                return string.Empty;
            }

            return x + version;
        }

        public string CDKey
        {
            get
            {
                licenseDeserialised.Wait();
                return cdKey;
            }
        }

        /// <summary>
        /// A Full demo turns any count into int.MaxValue; a type missing from the counts gives 0.
        /// </summary>
        public int GetNumAvailableLicenses(LicenseType licenseType)
        {
            licenseDeserialised.Wait();
            int numAvailableLicenses = 0;
            if (availableLicenses.ContainsKey(licenseType))
            {
                numAvailableLicenses = availableLicenses[licenseType];
            }

            if (this.demo == DemoType.Full)
            {
                numAvailableLicenses = int.MaxValue;
            }

            return numAvailableLicenses;
        }

        /// <summary>
        /// Only demo licences expire; expiry is compared with local time.
        /// </summary>
        public bool DemoExpired
        {
            get
            {
                licenseDeserialised.Wait();
                bool expired = false;
                if (this.demo != DemoType.None)
                {
                    expired = this.expiry < DateTime.Now;
                }

                return expired;
            }
        }

        public DemoType DemoType
        {
            get
            {
                licenseDeserialised.Wait();
                return this.demo;
            }
        }

        public DateTime ExpiryTime
        {
            get
            {
                licenseDeserialised.Wait();
                return this.expiry;
            }
        }

        public Dictionary<LicenseType, int> AvailableLicenses
        {
            get
            {
                licenseDeserialised.Wait();
                // Returns a copy, so callers cannot change the internal counts.
                return new Dictionary<LicenseType, int>(availableLicenses);
            }
        }

        public bool LicenseFileFound
        {
            get
            {
                licenseDeserialised.Wait();
                return this.licenseFileFound;
            }
        }
    }
}
