using System;
using System.Linq;
using System.Runtime.Serialization;
using ProtoBuf;
using BELROBEX.GuiRD;

namespace BELROBEX.Common
{
    /// <summary>
    /// Contains the result of a method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class AlarmMethodResult : ErrorCode
    {
        /// <summary>
        /// Parameterless constructor, so that serializers such as protobuf-net can create an
        /// instance before filling its members.
        /// </summary>
        public AlarmMethodResult()
        {
        }

        /// <summary>
        /// Walks every member of AlarmErrorCode and registers a message text for each one under
        /// ErrorDomain.AlarmServer. A new enum member is picked up here automatically and needs no
        /// change to this method.
        /// </summary>
        private static void InitAlarmTexts()
        {
            // Enum.GetValues returns the members sorted by their numeric value, not by their order
            // in the source, so the registration order follows the codes.
            foreach (AlarmErrorCode ecode in Enum.GetValues(typeof(AlarmErrorCode)))
            {
                // The translation key is the enum type name followed directly by the member name,
                // with no separator, for example "AlarmErrorCode" + "duplicateAlarmId" gives
                // "AlarmErrorCodeduplicateAlarmId". Renaming an enum member or the enum type
                // therefore changes the key, and that code loses its translation.
                string s = GuiTranslation.TranslateOrNull(typeof(AlarmErrorCode).Name + Enum.GetName(typeof(AlarmErrorCode), ecode), ModuleType.Common);
                // When no translation exists, the bare member name becomes the message text, so
                // every enum value always gets some registered text.
                if (s == null)
                    s = Enum.GetName(typeof(AlarmErrorCode), ecode);
                // The text is registered under the pair of domain and numeric code. The same
                // number can appear in several enums without clashing, because each class
                // registers under its own ErrorDomain.
                AddErrorCode(ErrorDomain.AlarmServer, (int)ecode, s);
            }
        }


        /// <summary>
        /// Passes an empty parameter array, so the base class always receives a non-null array for
        /// codes whose messages take no parameters.
        /// </summary>
        public AlarmMethodResult(AlarmErrorCode code)
            : this(code, new object[] { })
        { }

        /// <summary>
        /// The enum value is cast to int and stored together with the domain. The enum type is not
        /// kept, so the domain is the only thing that tells apart equal numbers from different
        /// enums.
        /// </summary>
        public AlarmMethodResult(AlarmErrorCode code, params object[] parameters)
            : base(ErrorDomain.AlarmServer, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a Backup&Daemon call (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class BDMethodResult : ErrorCode
    {
        public BDMethodResult()
        {
        }

        /// <summary>
        /// Same registration scheme as the alarm texts, but for BDErrorCode under
        /// ErrorDomain.BkpDemon. The translation key has the form "BDErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (BDErrorCode ecode in Enum.GetValues(typeof(BDErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(BDErrorCode).Name + Enum.GetName(typeof(BDErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(BDErrorCode), ecode);
                AddErrorCode(ErrorDomain.BkpDemon, (int)ecode, s);
            }
        }


        public BDMethodResult(BDErrorCode code)
            : this(code, new object[] { })
        { }

        /// <summary>
        /// BDErrorCode values start at 1, and every later member is numbered implicitly. Adding a
        /// member anywhere except the end renumbers every code after it.
        /// </summary>
        public BDMethodResult(BDErrorCode code, params object[] parameters)
            : base(ErrorDomain.BkpDemon, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a Resistence Service method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class RSMethodResult : ErrorCode
    {
        public RSMethodResult()
        {
        }

        /// <summary>
        /// Registers the RSErrorCode texts under ErrorDomain.ResistenceService, using the key
        /// "RSErrorCode" + member name and falling back to the member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (RSErrorCode ecode in Enum.GetValues(typeof(RSErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(RSErrorCode).Name + Enum.GetName(typeof(RSErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(RSErrorCode), ecode);
                AddErrorCode(ErrorDomain.ResistenceService, (int)ecode, s);
            }
        }


        public RSMethodResult(RSErrorCode code)
            : this(code, new object[] { })
        { }

        public RSMethodResult(RSErrorCode code, params object[] parameters)
            : base(ErrorDomain.ResistenceService, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class SNMethodResult : ErrorCode
    {
        public SNMethodResult()
        {
        }

        /// <summary>
        /// Registers the SNErrorCode texts under ErrorDomain.StartNode, using the key "SNErrorCode"
        /// + member name and falling back to the member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (SNErrorCode ecode in Enum.GetValues(typeof(SNErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(SNErrorCode).Name + Enum.GetName(typeof(SNErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(SNErrorCode), ecode);
                AddErrorCode(ErrorDomain.StartNode, (int)ecode, s);
            }
        }


        public SNMethodResult(SNErrorCode code)
            : this(code, new object[] { })
        { }

        public SNMethodResult(SNErrorCode code, params object[] parameters)
            : base(ErrorDomain.StartNode, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a CardInterface call (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class CIMethodResult : ErrorCode
    {
        public CIMethodResult()
        {
        }

        /// <summary>
        /// Registers the CIErrorCode texts under ErrorDomain.OctopusCardInterface. CIErrorCode has
        /// only two values, 1 and 2.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (CIErrorCode ecode in Enum.GetValues(typeof(CIErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(CIErrorCode).Name + Enum.GetName(typeof(CIErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(CIErrorCode), ecode);
                AddErrorCode(ErrorDomain.OctopusCardInterface, (int)ecode, s);
            }
        }


        public CIMethodResult(CIErrorCode code)
            : this(code, new object[] { })
        { }

        public CIMethodResult(CIErrorCode code, params object[] parameters)
            : base(ErrorDomain.OctopusCardInterface, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a database call (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class DBMethodResult : ErrorCode
    {
        public DBMethodResult()
        {
        }

        /// <summary>
        /// Registers the DBErrorCode texts under ErrorDomain.Database. DBErrorCode starts at
        /// propertyNotFound = 1, not at an unknownException member.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (DBErrorCode ecode in Enum.GetValues(typeof(DBErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(DBErrorCode).Name + Enum.GetName(typeof(DBErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(DBErrorCode), ecode);
                AddErrorCode(ErrorDomain.Database, (int)ecode, s);
            }
        }


        public DBMethodResult(DBErrorCode code)
            : this(code, new object[] { })
        { }

        public DBMethodResult(DBErrorCode code, params object[] parameters)
            : base(ErrorDomain.Database, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a Database Service client call (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class DBSMethodResult : ErrorCode
    {
        public DBSMethodResult()
        {
        }

        /// <summary>
        /// Registers the DBSErrorCode texts under ErrorDomain.DatabaseServiceClient, a different
        /// domain from DBMethodResult. Codes such as databaseDeleteFailed therefore carry different
        /// numbers in the two enums.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (DBSErrorCode ecode in Enum.GetValues(typeof(DBSErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(DBSErrorCode).Name + Enum.GetName(typeof(DBSErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(DBSErrorCode), ecode);
                AddErrorCode(ErrorDomain.DatabaseServiceClient, (int)ecode, s);
            }
        }


        public DBSMethodResult(DBSErrorCode code)
            : this(code, new object[] { })
        { }

        public DBSMethodResult(DBSErrorCode code, params object[] parameters)
            : base(ErrorDomain.DatabaseServiceClient, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a Element Manager call (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class EMMethodResult : ErrorCode
    {
        public EMMethodResult()
        {
        }

        /// <summary>
        /// Registers the EMErrorCode texts under ErrorDomain.ElementManager. Members without a doc
        /// comment are registered as well, because the loop covers every enum value.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (EMErrorCode ecode in Enum.GetValues(typeof(EMErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(EMErrorCode).Name + Enum.GetName(typeof(EMErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(EMErrorCode), ecode);
                AddErrorCode(ErrorDomain.ElementManager, (int)ecode, s);
            }
        }


        public EMMethodResult(EMErrorCode code)
            : this(code, new object[] { })
        { }

        public EMMethodResult(EMErrorCode code, params object[] parameters)
            : base(ErrorDomain.ElementManager, (int)code, parameters)
        { }

        /// <summary>
        /// Determines if the code is terminal or warning
        /// </summary>
        public override bool IsWarning
        {
            // True only for the four listed codes. Every other element manager code, including
            // unknownException, is reported as terminal.
            get
            {
                // SimpleCode is compared with the numeric values of EMErrorCode, which are
                // implicit and counted from unknownException = 1: propertyNotLoaded is 33,
                // propertyNotSaved 34, saveSnmpAgentFailed 48 and notAllowedToBringFrontportDown
                // 53. Inserting, removing or reordering any EMErrorCode member above these shifts
                // their values, and this list then marks the wrong codes as warnings.
                return
                    (SimpleCode == 33) ||  // LoadPropertyWarningCode.PropertyNotLoaded
                    (SimpleCode == 34) ||  // SavePropertyWarnigCode.PropertyNotSaved
                    (SimpleCode == 53) ||  // Bring down frontPort is Forbidden
                    (SimpleCode == 48);    // SaveSnmpAgent failed
            }
        }
    }

    /// <summary>
    /// Contains the result of a FTP method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class FTPMethodResult : ErrorCode
    {
        public FTPMethodResult()
        {
        }

        /// <summary>
        /// Registers the FTPErrorCode texts under ErrorDomain.FtpServer, using the key
        /// "FTPErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (FTPErrorCode ecode in Enum.GetValues(typeof(FTPErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(FTPErrorCode).Name + Enum.GetName(typeof(FTPErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(FTPErrorCode), ecode);
                AddErrorCode(ErrorDomain.FtpServer, (int)ecode, s);
            }
        }


        public FTPMethodResult(FTPErrorCode code)
            : this(code, new object[] { })
        { }

        public FTPMethodResult(FTPErrorCode code, params object[] parameters)
            : base(ErrorDomain.FtpServer, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a GUI method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class GuiMethodResult : ErrorCode
    {
        /// <summary>
        /// Registers the GuiErrorCode texts under ErrorDomain.GraphicalUserInterface. GuiErrorCode
        /// starts at propertyNotFound = 1.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (GuiErrorCode ecode in Enum.GetValues(typeof(GuiErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(GuiErrorCode).Name + Enum.GetName(typeof(GuiErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(GuiErrorCode), ecode);
                AddErrorCode(ErrorDomain.GraphicalUserInterface, (int)ecode, s);
            }
        }


        public GuiMethodResult(GuiErrorCode code)
            : this(code, new object[] { })
        { }

        public GuiMethodResult(GuiErrorCode code, params object[] parameters)
            : base(ErrorDomain.GraphicalUserInterface, (int)code, parameters)
        { }
    }


    /// <summary>
    /// Contains the result of an Inventory Management method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class IMMethodResult : ErrorCode
    {
        public IMMethodResult()
        {
        }

        /// <summary>
        /// Registers the IMErrorCode texts under ErrorDomain.InventoryManagement, using the key
        /// "IMErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (IMErrorCode ecode in Enum.GetValues(typeof(IMErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(IMErrorCode).Name + Enum.GetName(typeof(IMErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(IMErrorCode), ecode);
                AddErrorCode(ErrorDomain.InventoryManagement, (int)ecode, s);
            }
        }


        public IMMethodResult(IMErrorCode code)
            : this(code, new object[] { })
        { }

        public IMMethodResult(IMErrorCode code, params object[] parameters)
            : base(ErrorDomain.InventoryManagement, (int)code, parameters)
        { }

        /// <summary>
        /// Determines if the code is terminal or warning
        /// </summary>
        public override bool IsWarning
        {
            // True only for the three listed values. Every other inventory management code is
            // terminal.
            get
            {
                // These are raw numeric values of IMErrorCode, not member names. They only stay
                // correct while the order and count of the IMErrorCode members in front of them
                // stay unchanged.
                return
                    (SimpleCode == 3) ||
                    (SimpleCode == 66) ||
                    (SimpleCode == 67);
            }
        }
    }

    /// <summary>
    /// Contains the result of a LOG method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class LOGMethodResult : ErrorCode
    {
        public LOGMethodResult()
        {
        }

        /// <summary>
        /// Registers the LOGErrorCode texts under ErrorDomain.Logging, using the key "LOGErrorCode"
        /// + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (LOGErrorCode ecode in Enum.GetValues(typeof(LOGErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(LOGErrorCode).Name + Enum.GetName(typeof(LOGErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(LOGErrorCode), ecode);
                AddErrorCode(ErrorDomain.Logging, (int)ecode, s);
            }
        }


        public LOGMethodResult(LOGErrorCode code)
            : this(code, new object[] { })
        { }

        public LOGMethodResult(LOGErrorCode code, params object[] parameters)
            : base(ErrorDomain.Logging, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a Network Configuration method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class NCMethodResult : ErrorCode
    {
        public NCMethodResult()
        {
        }

        /// <summary>
        /// Registers the NCErrorCode texts under ErrorDomain.NetworkConfiguration, using the key
        /// "NCErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (NCErrorCode ecode in Enum.GetValues(typeof(NCErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(NCErrorCode).Name + Enum.GetName(typeof(NCErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(NCErrorCode), ecode);
                AddErrorCode(ErrorDomain.NetworkConfiguration, (int)ecode, s);
            }
        }


        public NCMethodResult(NCErrorCode code)
            : this(code, new object[] { })
        { }

        public NCMethodResult(NCErrorCode code, params object[] parameters)
            : base(ErrorDomain.NetworkConfiguration, (int)code, parameters)
        { }

        /// <summary>
        /// Determines if the code is terminal or warning
        /// </summary>
        public override bool IsWarning
        {
            get
            {
                // Every number here is the numeric value of an NCErrorCode member, listed in no
                // particular order. A new NCErrorCode member placed in front of any of them
                // renumbers it silently, so check this list whenever that enum changes.
                return
                    (SimpleCode == 96) ||
                    (SimpleCode == 239) ||
                    (SimpleCode == 102) ||
                    (SimpleCode == 422) ||
                    (SimpleCode == 423) ||
                    (SimpleCode == 461) ||
                    (SimpleCode == 462) ||
                    (SimpleCode == 445) ||
                    (SimpleCode == 675) ||
                    (SimpleCode == 465) ||
                    (SimpleCode == 466) ||
                    (SimpleCode == 579) ||
                    (SimpleCode == 647);
            }

        }
    }

    /// <summary>
    /// Contains the result of a Node Manager call (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class NMMethodResult : ErrorCode
    {
        public NMMethodResult()
        {
        }

        /// <summary>
        /// Registers the NMErrorCode texts under ErrorDomain.NodeManager, using the key
        /// "NMErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (NMErrorCode ecode in Enum.GetValues(typeof(NMErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(NMErrorCode).Name + Enum.GetName(typeof(NMErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(NMErrorCode), ecode);
                AddErrorCode(ErrorDomain.NodeManager, (int)ecode, s);
            }
        }


        public NMMethodResult(NMErrorCode code)
            : this(code, new object[] { })
        { }

        public NMMethodResult(NMErrorCode code, params object[] parameters)
            : base(ErrorDomain.NodeManager, (int)code, parameters)
        { }

        /// <summary>
        /// Determines if the code is terminal or warning
        /// </summary>
        public override bool IsWarning
        {
            get
            {
                // Only the NMErrorCode with numeric value 24 counts as a warning. Every other node
                // manager code is treated as terminal.
                return
                    (SimpleCode == 24);
            }
        }
    }

    /// <summary>
    /// Contains the result of an Octopus Proxy method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class OPMethodResult : ErrorCode
    {
        public OPMethodResult()
        {
        }

        /// <summary>
        /// Registers the OPErrorCode texts under ErrorDomain.OctopusProxy, using the key
        /// "OPErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (OPErrorCode ecode in Enum.GetValues(typeof(OPErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(OPErrorCode).Name + Enum.GetName(typeof(OPErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(OPErrorCode), ecode);
                AddErrorCode(ErrorDomain.OctopusProxy, (int)ecode, s);
            }
        }


        public OPMethodResult(OPErrorCode code)
            : this(code, new object[] { })
        { }

        public OPMethodResult(OPErrorCode code, params object[] parameters)
            : base(ErrorDomain.OctopusProxy, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a Scheduler method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class SCHMethodResult : ErrorCode
    {
        public SCHMethodResult()
        {
        }

        /// <summary>
        /// Registers the SCHErrorCode texts under ErrorDomain.Scheduler, using the key
        /// "SCHErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (SCHErrorCode ecode in Enum.GetValues(typeof(SCHErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(SCHErrorCode).Name + Enum.GetName(typeof(SCHErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(SCHErrorCode), ecode);
                AddErrorCode(ErrorDomain.Scheduler, (int)ecode, s);
            }
        }


        public SCHMethodResult(SCHErrorCode code)
            : this(code, new object[] { })
        { }

        public SCHMethodResult(SCHErrorCode code, params object[] parameters)
            : base(ErrorDomain.Scheduler, (int)code, parameters)
        { }

        /// <summary>
        /// Determines if the code is terminal or warning
        /// </summary>
        public override bool IsWarning
        {
            // Every scheduler code is terminal, whatever its value.
            get
            {
                // Scheduler operation is not warning 
                return false;
            }
        }
    }

    /// <summary>
    /// Contains the result of a ScriptMethodResult method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class ScriptMethodResult : ErrorCode
    {
        /// <summary>
        /// Registers the ScriptErrorCode texts under ErrorDomain.ScriptInterpreter, using the key
        /// "ScriptErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (ScriptErrorCode ecode in Enum.GetValues(typeof(ScriptErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(ScriptErrorCode).Name + Enum.GetName(typeof(ScriptErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(ScriptErrorCode), ecode);
                AddErrorCode(ErrorDomain.ScriptInterpreter, (int)ecode, s);
            }
        }


        public ScriptMethodResult(ScriptErrorCode code)
            : this(code, new object[] { })
        { }

        public ScriptMethodResult(ScriptErrorCode code, params object[] parameters)
            : base(ErrorDomain.ScriptInterpreter, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a OctopusSnmpManager method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class SNMPMethodResult : ErrorCode
    {
        public SNMPMethodResult()
        {
        }

        /// <summary>
        /// Registers the SNMPErrorCode texts under ErrorDomain.SnmpServer, using the key
        /// "SNMPErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (SNMPErrorCode ecode in Enum.GetValues(typeof(SNMPErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(SNMPErrorCode).Name + Enum.GetName(typeof(SNMPErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(SNMPErrorCode), ecode);
                AddErrorCode(ErrorDomain.SnmpServer, (int)ecode, s);
            }
        }


        public SNMPMethodResult(SNMPErrorCode code)
            : this(code, new object[] { })
        { }

        public SNMPMethodResult(SNMPErrorCode code, params object[] parameters)
            : base(ErrorDomain.SnmpServer, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a UMA method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class UMAMethodResult : ErrorCode
    {
        public UMAMethodResult()
        {
        }

        /// <summary>
        /// Registers the UMAErrorCode texts under ErrorDomain.UserManagementAuthentification, using
        /// the key "UMAErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (UMAErrorCode ecode in Enum.GetValues(typeof(UMAErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(UMAErrorCode).Name + Enum.GetName(typeof(UMAErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(UMAErrorCode), ecode);
                AddErrorCode(ErrorDomain.UserManagementAuthentification, (int)ecode, s);
            }
        }


        public UMAMethodResult(UMAErrorCode code)
            : this(code, new object[] { })
        { }

        public UMAMethodResult(UMAErrorCode code, params object[] parameters)
            : base(ErrorDomain.UserManagementAuthentification, (int)code, parameters)
        { }
    }

    /// <summary>
    /// Contains the result of a Version Repository method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class VRMethodResult : ErrorCode
    {
        public VRMethodResult()
        {
        }

        /// <summary>
        /// Registers the VRErrorCode texts under ErrorDomain.VersionRepository, using the key
        /// "VRErrorCode" + member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (VRErrorCode ecode in Enum.GetValues(typeof(VRErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(VRErrorCode).Name + Enum.GetName(typeof(VRErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(VRErrorCode), ecode);
                AddErrorCode(ErrorDomain.VersionRepository, (int)ecode, s);
            }
        }


        public VRMethodResult(VRErrorCode code)
            : this(code, new object[] { })
        { }

        public VRMethodResult(VRErrorCode code, params object[] parameters)
            : base(ErrorDomain.VersionRepository, (int)code, parameters)
        { }

        /// <summary>
        /// Determines if the code is terminal or warning
        /// </summary>
        public override bool IsWarning
        {
            // Every version repository code is terminal, whatever its value.
            get { return false; }
        }
    }

    /// <summary>
    /// Contains the result of a WCF method (and the result code)
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class WCFMethodResult : ErrorCode
    {
        public WCFMethodResult()
        {
        }

        /// <summary>
        /// Registers the WCFErrorCode texts under ErrorDomain.Wcf, using the key "WCFErrorCode" +
        /// member name.
        /// </summary>
        private static void InitAlarmTexts()
        {
            foreach (WCFErrorCode ecode in Enum.GetValues(typeof(WCFErrorCode)))
            {
                string s = GuiTranslation.TranslateOrNull(typeof(WCFErrorCode).Name + Enum.GetName(typeof(WCFErrorCode), ecode), ModuleType.Common);
                if (s == null)
                    s = Enum.GetName(typeof(WCFErrorCode), ecode);
                AddErrorCode(ErrorDomain.Wcf, (int)ecode, s);
            }
        }


        public WCFMethodResult(WCFErrorCode code)
            : this(code, new object[] { })
        { }

        public WCFMethodResult(WCFErrorCode code, params object[] parameters)
            : base(ErrorDomain.Wcf, (int)code, parameters)
        { }
    }

    #region Error code enums
    /// <summary>
    /// Error codes for Alarm Servers
    /// </summary>
    public enum AlarmErrorCode
    {
        /// <summary>
        /// Unexpected exception
        /// Parameter description:
        /// 1: Exception message 
        /// </summary>
        unknownException = 1,

        /// <summary>
        /// Duplicate alarmId
        /// Parameter description:
        /// 1: Alarm id
        /// </summary>
        duplicateAlarmId,

        /// <summary>
        /// Alarm not found
        /// Parameter description:
        /// 1: Alarm id
        /// </summary>
        alarmNotFound,

        /// <summary>
        /// Alarm can only be updated by its owner
        /// Parameter description:
        /// 1: Alarm id
        /// </summary>
        alarmCanOnlyBeUpdateByOwner,

        /// <summary>
        /// Client not registered at alarm server
        /// Parameter descritpion:
        /// 1: Client Id
        /// </summary>
        clientNotRegistered,

        /// <summary>
        /// Client already registered at alarm server
        /// Parameter descritpion:
        /// 1: Client Id
        /// </summary>
        clientAlreadyRegistered,

        /// <summary>
        /// The specified additional alarm property cannot be added/modified/deleted
        /// Parameter descritpion:
        /// 1: Additional alarm property name
        /// </summary>
        illegalModification,

        /// <summary>
        /// Alarm server not fully started 
        /// </summary>
        alarmServerNotFullyStarted,
    }

    /// <summary>
    /// Error codes for Backup&Demon Servers
    /// </summary>
    public enum BDErrorCode
    {
        /// <summary>
        /// Unexpected exception
        /// Parameter description:
        /// 1: Exception message 
        /// </summary>
        unknownException = 1,

        /// <summary>
        /// Backup&Demon Daemon not congigured as master server in redundant boot
        /// </summary>
        daemonNotConfiguredAsMaster,

        /// <summary>
        /// Redundant boot daemon not reachable
        /// </summary>
        redundantBootDaemonNotReachable,

        /// <summary>
        /// Redundancy is already running. Cannot start it a second time.
        /// </summary>
        redundancyAlreadyRunning,

        /// <summary>
        /// Redundancy is not running. Impossible to stop non running redundancy.
        /// </summary>
        redundancyNotRunning,

        /// <summary>
        /// Redundancy is running. No changes on Redundancy allowed while redundancy is running.
        /// </summary>
        redundancyRunning,

        /// <summary>
        /// Redundant Boot Daemon already configured
        /// </summary>
        redundantBootDaemonAlreadyConfigured,

        /// <summary>
        /// Redundant Boot Daemon not configured
        /// </summary>
        redundantBootDaemonNotConfigured,

        /// <summary>
        /// IP-Address is not unique in database
        /// </summary>
        ipAddressNotUnique,

        /// <summary>
        /// Not all servers are stopped
        /// </summary>
        serversRunning,

        /// <summary>
        /// Redundancy is down but all servers are up and running.
        /// Check the logging file for more information.
        /// </summary>
        redundancyNotStable,

        /// <summary>
        /// Impossible to change Redundancy when redundancy is running.
        /// </summary>
        changeDBRedundancyRunning,

        /// <summary>
        /// Impossible to change Servers when servers are running.
        /// </summary>
        changeDBServersRunning,

        /// <summary>
        /// Stopping redundancy failed.
        /// </summary>
        stopRedundancyFailed,

        /// <summary>
        /// Select active server for redundancy failed.
        /// </summary>
        selectingActiveServer,

        /// <summary>
        /// Incorrect database version for this Redundant Boot Daemon.
        /// </summary>
        dbIncorrectDatabaseVersion,

        /// <summary>
        /// Unknown DaemonID
        /// </summary>
        unknownDaemonId,

        /// <summary>
        /// Some possibilities for this error are:
        /// - Serial connection problem
        /// - Wrong Md5Sums
        /// - The device does not have a power supply
        /// - Generic device that represents a BELROBEX 100, BELROBEX700 card
        /// </summary>
        loadingGenericDevicesFailed,

        /// <summary>
        /// Saving Generic devices failed
        /// </summary>
        savingGenericDevicesFailed,

        /// <summary>
        /// Generic device names have to be unique.
        /// </summary>
        duplicateGenericDeviceNames,

        /// <summary>
        /// It is not possible to generate GenericDevices with more than 10 ports
        /// </summary>
        tooManyPortsOnGenericDevice,

        /// <summary>
        /// The Descriptionname entered for the GeneticDevice is to long,
        /// </summary>
        descriptionNameTooLong,

        /// <summary>
        /// You cannot name a Port "slot"
        /// </summary>
        reservedName,

        /// <summary>
        /// Two ports with the same name detected, please rename one port,
        /// </summary>
        duplicatePortNames,

        /// <summary>
        /// Generating Generic devices failed
        /// </summary>
        generatingGenericDevicesFailed,

        /// <summary>
        /// Saving generated Generic device files failed
        /// </summary>
        savingGeneratedGenericDeviceFilesFailed,

        /// <summary>
        /// Copying generated Generic device files failed
        /// </summary>
        copyingGeneratedGenericDeviceFilesFailed,

        /// <summary>
        /// Loading Generic device images failed
        /// </summary>
        loadingGenericDeviceImagesFailed,

        /// <summary>
        /// Saving Generic device image failed
        /// </summary>
        savingGenericDeviceImageFailed,

        /// <summary>
        /// Deleting Generic device image failed
        /// </summary>
        deletingGenericDeviceImageFailed,

        /// <summary>
        /// Invalid Component Type
        /// </summary>
        invalidComponentType,

        /// <summary>
        /// The servers are not in a state that allows the requested redundancy operation.
        /// </summary>
        NotCorrectStatus
    }

    /// <summary>
    /// Error codes for Card Interface
    /// </summary>
    public enum CIErrorCode
    {
        /// <summary>
        /// Unexpected exception
        /// Parameter description:
        /// 1: Exception message 
        /// </summary>
        unknownException = 1,

        /// <summary>
        /// Cari P not fully started
        /// </summary>
        caripNotFullyStarted
    }

    /// <summary>
    /// Error codes for databases
    /// </summary>
    public enum DBErrorCode
    {
        /// <summary>
        /// The requested property was not found
        /// </summary>
        propertyNotFound = 1,

        /// <summary>
        /// The connection string is not valid
        /// </summary>
        invalidConnectionString,

        /// <summary>
        /// LAP not found
        /// </summary>
        lapNotFound,

        /// <summary>
        /// An unknown exception occured.
        /// </summary>
        generalExceptionInMethod,

        /// <summary>
        /// A database with that name already existsd
        /// </summary>
        databaseAlreadyExists,

        /// <summary>
        /// A transaction context with that name already exist
        /// </summary>
        transactionContextNotFound,

        /// <summary>
        /// A component with that name already exists
        /// </summary>
        componentAlreadyExists,

        /// <summary>
        /// The component does not exists
        /// </summary>
        componentNotFound,

        /// <summary>
        /// The selected componet type was not found
        /// </summary>
        componentTypeNotFound,

        /// <summary>
        /// The specified transaction context does not exists
        /// </summary>
        nonExistingTransactionContextId,

        /// <summary>
        /// The Node type does not exists
        /// </summary>
        nodeTypeNotFound,

        /// <summary>
        /// The nde does not exists
        /// </summary>
        nodeNotFound,

        /// <summary>
        /// The port name does not exists
        /// </summary>
        portNotFound,

        /// <summary>
        /// A node with the selected ID betweeen the selected dates already exists
        /// </summary>
        nodeAlreadyExists,

        /// <summary>
        /// The selected port type does not exists
        /// </summary>
        portTypeNotFound,

        /// <summary>
        /// A port with the selected port name already exists for the given node
        /// </summary>
        portAlreadyExists,

        /// <summary>
        /// The error handler was not loaded correctly
        /// </summary>
        InvalidPropertyHandler,

        /// <summary>
        /// Could not find the requested L2 Service.
        /// </summary>
        L2ServiceNotFound,

        /// <summary>
        /// Could not find the requested VLAN.
        /// </summary>
        VlanNotFound,

        /// <summary>
        /// Could not add Address Range/Port/Protocol since it already exists.
        /// </summary>
        protocolAlreadyExists,

        /// <summary>
        /// Cannot delete the last administartor accouund
        /// </summary>
        CannotRemoveLastAdministrator,

        /// <summary>
        /// Cannot Delete User who is Connected to the System
        /// </summary>
        CannotRemoveYourself,

        /// <summary>
        /// A userView with that name already exists
        /// </summary>
        viewAlreadyExists,

        /// <summary>
        /// Cannot find the user 
        /// </summary>
        userNotFound,

        /// <summary>
        /// Problems searering the database
        /// </summary>
        databaseDeleteFailed,

        /// <summary>
        /// The originial password is not corrrect
        /// </summary>
        oldPasswordNotCorrect,
        /// <summary>
        /// Problems restoring  the database
        /// </summary>
        DatabaseRestoreFailed,

        /// <summary>
        /// Could Not Find the requested Gui view
        /// </summary>
        GuiViewNotFound,

        /// <summary>
        /// The Property handler loaded does not exist in the database for the selected context
        /// </summary>
        PropertyHandlerNotImplemented,

        /// <summary>
        /// The Load Context Does not Exist for the current context
        /// </summary>
        InvalidContext,

        /// <summary>
        /// Cannot Connect to the Database Server at the set IP Address on the Master /Slave systems
        /// </summary>
        InvalidDatabaseServer,

        /// <summary>
        /// Cannot Connect to the Database at the set IP Address onthe Master /Slave systems
        /// </summary>
        InvalidDatabase,

        /// <summary>
        /// Cannot Connect to the Database Using the configured User Login on the Master /Slave systems
        /// </summary>
        InvalidLogin,

        /// <summary>
        /// Cannot Read/write to the selected Path on the Master /Slave systems
        /// </summary>
        PathNotFoundOnRedundantSystem,

        /// <summary>
        /// The redundant boot daemon user Master ip address is not configured on the Database
        /// </summary>
        InvalidMasterIpAddress,

        /// <summary>
        /// The redundant boot daemon user Slave ip address is not configured on the Database
        /// </summary>
        InvalidSlaveIpAddress,

        /// <summary>
        /// The requested entry was not found in the database
        /// </summary>
        DBNotFound
    }

    /// <summary>
    /// Error codes for database services
    /// </summary>
    public enum DBSErrorCode
    {
        /// <summary>
        /// Unexpected exception
        /// Parameter description:
        /// 1: Exception message 
        /// </summary>
        unknownException = 1,

        /// <summary>
        /// Database service not reachable
        /// </summary>
        generalExceptionInMethod,

        /// <summary>
        /// Can not Get BackupInfo FileS From Present Database
        /// </summary>
        getBackupInfoFilesFails,


        /// <summary>
        /// Connection to the Ftp server Failed
        /// </summary>
        ftpClientConnectFailed,

        /// <summary>
        /// DisConnection to the Ftp server Failed
        /// </summary>
        ftpClientDisConnectFailed,

        /// <summary>
        /// BackUp To Dataservice Server Failed
        /// </summary>
        ftpBackupToNodeFails,

        /// <summary>
        /// Download File Failed
        /// </summary>
        downloadFileFails,

        /// <summary>
        /// Database Restore  Failed
        /// </summary>
        databaseRestoreFailed,

        /// <summary>
        /// Database Delete Failed
        /// </summary>
        databaseDeleteFailed,

        /// <summary>
        /// Database Backup Failed
        /// </summary>
        databaseBackupFailed,

        /// <summary>
        /// Backup file Delete Failed
        /// </summary>
        backupFileDeleteFails,

        /// <summary>
        /// Database BackUp Directory Does Not Exist
        /// </summary>
        databaseBackupDirectoryNotFound,

        /// <summary>
        /// Database BackUp File Does Not Exist
        /// </summary>
        databaseBackupFileNotFound,

        /// <summary>
        /// Cant find the MySql ServerOr the Selected Database
        /// </summary>
        mysqlServerNotReachable,

        /// <summary>
        /// Authentication Of the service Failed
        /// </summary>
        authenticationFailed,
        /// <summary>
        /// On Update Was done earlier
        /// </summary>
        putBackupDatabaseOnNodesExecuting
    }

    /// <summary>
    /// The error codes of the element manager enum
    /// </summary>
    public enum EMErrorCode
    {
        /// <summary>
        /// Unexpected exception
        /// Parameter description:
        /// 1: Exception message 
        /// </summary>
        unknownException = 1,

        /// <summary>
        /// Some property values are not valid
        /// </summary>
        somePropertyValuesNotValid,

        /// <summary>
        /// The given IP address is not valid for the element manager
        /// </summary>
        illegalAddress,

        /// <summary>
        /// The node id cannot be set
        /// </summary>
        nodeIdIsNotSettable,

        /// <summary>
        /// The nodetype of a node on a freeslot cannot be set
        /// </summary>
        nodeTypeIsNotSettable,

        /// <summary>
        /// Unknown table address
        /// </summary>
        tableNotFound,

        /// <summary>
        /// Unserializable or non parseable property
        /// </summary>
        propertyNotUnserializable,

        /// <summary>
        /// the portnumber is out of range or not in the valid format
        /// </summary>
        illegalPortNumber,

        /// <summary>
        /// There are no more loopback interfaces (port 127) available.
        /// </summary>
        noLoopbackIdsAvailable,

        /// <summary>
        /// The interfaceId of a private y.12 port is invalid
        /// </summary>
        invalidInterface,

        /// <summary>
        /// Update of element is not implemented
        /// </summary>
        invalidElement,

        /// <summary>
        /// Row was not found in the table
        /// </summary>
        rowNotFound,

        /// <summary>
        /// The porttype of physical ports cannot be set
        /// </summary>
        portTypeIsNotSettable,

        /// <summary>
        /// The portnumber of non preconfigured ports cannot be set
        /// </summary>
        portNumberIsNotSettable,

        /// <summary>
        /// The port name property is not settable
        /// </summary>
        portNameIsNotSettable,

        /// <summary>
        /// Deserialization failed
        /// </summary>
        deserializeFailed,

        /// <summary>
        /// The element is not available through PingCheck
        /// </summary>
        networkElementIsOffline,

        /// <summary>
        /// To write to the SNMP Agent you need expert or admin rights
        /// </summary>
        insufficientRights,

        /// <summary>
        /// Could not connect to the UmServer
        /// </summary>
        umServerNotAvailable,

        /// <summary>
        /// The add node method failed
        /// </summary>
        addNodeFailed,

        /// <summary>
        /// The add row method failed
        /// </summary>
        addRowFailed,

        /// <summary>
        /// The remove row method failed
        /// </summary>
        removeRowFailed,

        /// <summary>
        /// The node is not reachable
        /// </summary>
        networkElementIsNotReachable,

        /// <summary>
        /// Measured rows could not be obtained since there is no process incorporating this node running
        /// </summary>
        unableToGetMeasuredRows,

        /// <summary>
        /// The Node needs a Zero Commit to reseat Internal state.
        /// </summary>
        nodeRollbackRequired,

        /// <summary>
        /// No ZeroCommit occoured since 2 restarts. The node need to be reset.
        /// </summary>
        noNodeRollbackRequired,

        /// <summary>
        /// The node was brought up but the recoveringprocess is still running
        /// </summary>
        nodeIsBeingRecovered,

        /// <summary>
        /// The row index is invalid
        /// </summary>
        invalidRowIndex,

        /// <summary>
        /// The ElementManager Server is not fully started
        /// </summary>
        elementManagerNotFullyStarted,

        /// <summary>
        /// The telnet burst though the card could not be configured
        /// </summary>
        burstLimitNotConfigured,

        /// <summary>
        /// Snmp manager thread-locks
        /// </summary>
        snmpManagerLockTimeout,

        /// <summary>
        /// Caution: This node does not support any of the POE MIBs.
        /// </summary>
        nodeDoesNotSupportPoE,

        /// <summary>
        /// The property could not be loaded
        /// </summary>
        propertyNotLoaded,

        /// <summary>
        /// The property could not be saved
        /// </summary>
        propertyNotSaved,

        /// <summary>
        /// Some ports are not settable to no value
        /// </summary>
        propertyNotSettableToNoValue,

        /// <summary>
        /// PortProperty set not applied since the port name is not valid
        /// </summary>
        invalidPortsParameter,

        /// <summary>
        /// LoadElement method failed
        /// </summary>
        loadElementFailed,

        /// <summary>
        /// CommitElement method failed
        /// </summary>
        commitElementFailed,

        /// <summary>
        /// The requested HalfDuplex Flow Control is not possible
        /// </summary>
        cannotSetFlowControlWhenHalfDuplex,

        /// <summary>
        /// The requested Value is not possible because autonegotiation is enabled.
        /// </summary>
        cannotSetPropertyWhenAutonegotiate,

        /// <summary>
        /// RunScenario method failed
        /// </summary>
        runScenarioFailed,

        /// <summary>
        /// The PoE Power budget is exceed.
        /// </summary>
        poePowerBudgetExceeded,

        /// <summary>
        /// The PoE Power check faield.
        /// </summary>
        poePowerBudgetCheckFailed,

        /// <summary>
        /// An attempt was made to set the same dependent property twice
        /// </summary>
        illegalSetOnDependentProperty,

        /// <summary>
        /// A start-up-only property cannot be changed once loaded
        /// </summary>
        propertyNotSettable,

        /// <summary>
        /// The transaction-lock timeout was exceeded 
        /// </summary>
        transactionLockTimeout,

        /// <summary>
        /// The property is out of range
        /// </summary>
        propertyOutOfRange,

        /// <summary>
        /// Save SNMP agent could not be performed
        /// </summary>
        saveSnmpAgentFailed,

        /// <summary>
        /// Create Restore Point on the selected Device failed.
        /// </summary>
        createRestorePointFailed,

        /// <summary>
        /// The Maximum configurable number of virtual ports on the card is reached, Delete some existing ports to add more ports
        /// </summary>
        cardMaxVirtualPorts,

        /// <summary>
        /// the relayNodeNumber property cannot not be updated because nodenumber of the nodes in the system relay are greater than zero but not continuous.
        /// </summary>
        invalidNodeNumber,

        /// <summary>
        /// The ValueCache could not be cleared.
        /// </summary>
        clearValueCacheFailed,

        /// <summary>
        /// Bring down frontports is not allowed for in-band communication.
        /// </summary>
        notAllowedToBringFrontportDown,

        /// <summary>
        /// Node connects failed due to not enough license.
        /// </summary>
        failNodeConnectDueToLicense,

        /// <summary>
        /// Node needs to be loaded.
        /// </summary>
        nodeNeedsToBeLoaded,

        /// <summary>
        /// Cannot do switch over cause the node is not redundant.
        /// </summary>
        cannotSwitchOverNotRedundantNode,

        /// <summary>
        /// Cannot switch node cause of invalid state
        /// </summary>
        cannotSwitchNodeInvalidState,

        /// <summary>
        /// Invalid IP Address
        /// </summary>
        invalidIPAddress,
        
        /// <summary>
        /// Unable to reach the MELREMEX or switch
        /// </summary>
        unreachableNode,

        /// <summary>
        /// Node Name is too long.
        /// </summary>
        nodeNameTooLong,

        /// <summary>
        /// Expert Property Value is of wrong Type
        /// </summary>
        expertPropertyValueCannotBeSetInvalidDataType,

        /// <summary>
        /// Expert Property name is wrong
        /// </summary>
        expertPropertyNameNotFound,

        /// <summary>
        /// Expert Property Value curRowIndex is not in Range
        /// </summary>
        expertPropertyRowIndexNotInRange,

        /// <summary>
        /// Expert Property Value Slot index is not correct
        /// </summary>
        expertPropertyUnexpectedSlotIndex,

        /// <summary>
        /// Expert Property Value RowIndex is no Integer
        /// </summary>
        expertPropertyRowIndexIsNoInt,

        /// <summary>
        /// Save melremexConfig and commit Failed
        /// </summary>
        saveConfigurationFailed,

        /// <summary>
        /// Card Extension can not be removed while card can not be removed
        /// </summary>
        cannotDeleteCardExtensionPresent,

        /// <summary>
        /// Save MELREMEX Config file Failed After setting Card Extension property.
        /// </summary>
        SaveMelremexConfigFailed,

        /// <summary>
        /// Numeric value 69. It has no description, so its message comes only from the translation
        /// "EMErrorCodenoExtensionChildPresent" or, failing that, from the member name.
        /// </summary>
        noExtensionChildPresent,

        /// <summary>
        /// Card Extension can not be removed before Card
        /// </summary>
        cannotDeleteCardExtension,

        /// <summary>
        /// The alarm to clear is not known (any more); callers count it as cleared
        /// </summary>
        AlarmDoesNotExist
    }

    /// <summary>
    /// Error codes for FTP Server
    /// </summary>
    public enum FTPErrorCode
    {
        /// <summary>
        /// Unexpected exception
        /// Parameter description:
        /// 1: Exception message 
        /// </summary>
        unknownException = 1,

        /// <summary>
        /// FTP Server not fully started
        /// </summary>
        ftpServerNotFullyStarted,

        /// <summary>
        /// The FTP root directory could not be created 
        /// </summary>
        failedToCreateFtpRootDirectory,

        /// <summary>
        /// The FTP-Server could not be started
        /// </summary>
        failedToStartFtpServer,

        /// <summary>
        /// The SFTP-Server could not be started
        /// </summary>
        failedToStartSftpServer,

        /// <summary>
        /// Failed to read security settings from database
        /// </summary>
        failedToReadSettingsFromDatabase,

        /// <summary>
        /// The OS signature is not correct
        /// </summary>
        firmwareIncorrectSignature,

        /// <summary>
        /// Failed to load or check signature
        /// </summary>
        failedToCheckSignature,

        /// <summary>
        /// The OS is not signed (file not found)
        /// </summary>
        firmwareNotSigned
    }

    /// <summary>
    /// Error codes for GUI
    /// </summary>
    public enum GuiErrorCode
    {
        /// <summary>
        /// The property was not found in the GUI
        /// </summary>
        propertyNotFound = 1,
        /// <summary>
        /// An unknown exception occured in the GUI
        /// </summary>
        generalExceptionInMethod,

        /// <summary>
        /// The Skins are not Loaded on the GUI
        /// </summary>
        SkinsNotFound,

        /// <summary>
        /// The Element is Not Found in the Melremex
        /// </summary>
        ElementNotFound,

        /// <summary>
        /// Element Does Not Support Monitoring
        /// </summary>
        elementMonitoringNotSupported,

        /// <summary>
        /// The GUI Thread has Locked
        /// </summary>
        lockTimeout,

        /// <summary>
        /// The Selcetd Row Index is not Valid
        /// </summary>
        invalidRowIndex,

        /// <summary>
        /// Failed to Add Row
        /// </summary>
        addRowFailed,

        /// <summary>
        /// Specified router Id already exists. To set a smaller metric, go to RipEnable page.
        /// </summary>
        OSPFRouterIdAlreadyExists,

        /// <summary>
        /// Backbone is already configured in AS. To Configure Backbone in this router create a separate AS.
        /// </summary>
        OSPFAlreadyBackBoneInAS,

        /// <summary>
        /// The Specified Area is Already Configured in the AS. Recheck Area Numbers in Area and Virtual Link Pages.
        /// </summary>
        OSPFAreaNumberAlreadyUsed,

        /// <summary>
        /// Both simple and MD5 Authentication Types are Set. Choose only one type of Authentication.
        /// </summary>
        OSPFBothAuthenticationSet,

        /// <summary>
        /// Specified Area Number is Incorrect. The Area Number cannot be Reserved One.
        /// </summary>
        OSPFIllegalAreaNumber,

        /// <summary>
        /// The Configured Input is Not VAlid
        /// </summary>
        InvalidInput,

        /// <summary>
        /// Configured Ip Address Pool Contains Valid Address Outside Current Segment
        /// </summary>
        DHCPIpRangeError,

        /// <summary>
        /// DHCP Relay Is Not in the Same Network as DHCP Server
        /// </summary>
        DHCPNotInSameNetworkError,

        /// <summary>
        /// Subnet Mask Does Match with the Configured INterface Subnet Mask
        /// </summary>
        DHCPSubMaskError,

        /// <summary>
        /// The Operation in Not Supported in the Current Version of the Firmware
        /// </summary>
        Notsupported,


        /// <summary>
        /// The Name Cannot be Null.
        /// </summary>
        NameCannotBeEmpty,


        /// <summary>
        /// To many Ports Selected to Become PIM not. Go to GenericParameter Option to add more nodes.
        /// </summary>
        PIMToMannyInterfacesSelected,

        /// <summary>
        /// incorrect Database Version for this Gui
        /// </summary>
        dbIncorrectDatabaseVersion,
        /// <summary>
        /// Cannot Specify the masterIpAddress for remote gui.
        /// </summary>
        noIpAddressConfiguredForRemoteGUI,

        /// <summary>
        /// No GUI model is loaded.
        /// </summary>
        GuiNoModel,

        /// <summary>
        /// The GUI could not be reached through its callback channel.
        /// </summary>
        GuiNotReachable
    }
    #endregion
}
