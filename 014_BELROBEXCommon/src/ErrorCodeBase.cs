using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using BELROBEX.Common.Util;
using ProtoBuf;

namespace BELROBEX.Common
{
    /// <summary>
    /// One error or warning code: the domain that raised it, its number within that domain and the
    /// parameters of its text. Each domain has its own subclass (AlarmMethodResult, NCMethodResult,
    /// ...) whose private static InitAlarmTexts registers the texts of its codes; those run once
    /// through InitializeErrorTexts.
    /// </summary>
    [DataContract]
    [ProtoContract]
    [KnownType(typeof(AlarmMethodResult))]
    [KnownType(typeof(BDMethodResult))]
    [KnownType(typeof(RSMethodResult))]
    [KnownType(typeof(SNMethodResult))]
    [KnownType(typeof(CIMethodResult))]
    [KnownType(typeof(DBMethodResult))]
    [KnownType(typeof(DBSMethodResult))]
    [KnownType(typeof(EMMethodResult))]
    [KnownType(typeof(FTPMethodResult))]
    [KnownType(typeof(GuiMethodResult))]
    [KnownType(typeof(IMMethodResult))]
    [KnownType(typeof(LOGMethodResult))]
    [KnownType(typeof(NCMethodResult))]
    [KnownType(typeof(NMMethodResult))]
    [KnownType(typeof(OPMethodResult))]
    [KnownType(typeof(SCHMethodResult))]
    [KnownType(typeof(ScriptMethodResult))]
    [KnownType(typeof(SNMPMethodResult))]
    [KnownType(typeof(UMAMethodResult))]
    [KnownType(typeof(VRMethodResult))]
    [KnownType(typeof(WCFMethodResult))]
    [KnownType(typeof(CommonMethodResult))]
    [ProtoInclude(100, typeof(AlarmMethodResult))]
    [ProtoInclude(101, typeof(BDMethodResult))]
    [ProtoInclude(102, typeof(RSMethodResult))]
    [ProtoInclude(103, typeof(SNMethodResult))]
    [ProtoInclude(104, typeof(CIMethodResult))]
    [ProtoInclude(105, typeof(DBMethodResult))]
    [ProtoInclude(106, typeof(DBSMethodResult))]
    [ProtoInclude(107, typeof(EMMethodResult))]
    [ProtoInclude(108, typeof(FTPMethodResult))]
    [ProtoInclude(109, typeof(GuiMethodResult))]
    [ProtoInclude(110, typeof(IMMethodResult))]
    [ProtoInclude(111, typeof(LOGMethodResult))]
    [ProtoInclude(112, typeof(NCMethodResult))]
    [ProtoInclude(113, typeof(NMMethodResult))]
    [ProtoInclude(114, typeof(OPMethodResult))]
    [ProtoInclude(115, typeof(SCHMethodResult))]
    [ProtoInclude(116, typeof(ScriptMethodResult))]
    [ProtoInclude(117, typeof(SNMPMethodResult))]
    [ProtoInclude(118, typeof(UMAMethodResult))]
    [ProtoInclude(119, typeof(VRMethodResult))]
    [ProtoInclude(120, typeof(WCFMethodResult))]
    [ProtoInclude(121, typeof(CommonMethodResult))]
    public class ErrorCode
    {
        /// <summary>
        /// The component that raised a code; each has its own numbering of codes.
        /// </summary>
        public enum ErrorDomain
        {
            Common,
            AlarmServer,
            BkpDemon,
            ResistenceService,
            SnmpServer,
            OctopusCardInterface,
            Database,
            DatabaseServiceClient,
            ElementManager,
            FtpServer,
            GraphicalUserInterface,
            InventoryManagement,
            Logging,
            NetworkConfiguration,
            NodeManager,
            OctopusProxy,
            Scheduler,
            ScriptInterpreter,
            StartNode,
            UserManagementAuthentification,
            VersionRepository,
            Wcf,
        }

        /// <summary>
        /// Texts by domain and code, filled by the subclasses' InitAlarmTexts.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<ErrorDomain, int>, string> errorTexts = new ConcurrentDictionary<Tuple<ErrorDomain, int>, string>();
        private static readonly object initializeLock = new object();
        private static bool textsInitialized;

        public ErrorCode()
        {
            Parameters = new List<string>();
        }

        /// <summary>
        /// Parameters are kept as their string form, so that any value can be sent with the code.
        /// </summary>
        public ErrorCode(ErrorDomain domain, int code, params object[] parameters)
        {
            Domain = domain;
            SimpleCode = code;
            Parameters = (parameters ?? new object[0]).Select(p => p == null ? string.Empty : p.ToString()).ToList();
        }

        [DataMember]
        [ProtoMember(1)]
        public ErrorDomain Domain { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public int SimpleCode { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public List<string> Parameters { get; set; }

        /// <summary>
        /// Whether the code only warns; a subclass names the codes of its domain that do.
        /// </summary>
        public virtual bool IsWarning
        {
            get { return false; }
        }

        /// <summary>
        /// A warning does not make a call fail; every other code does.
        /// </summary>
        public bool Success
        {
            get { return IsWarning; }
        }

        /// <summary>
        /// The registered text of the code, its {0}, {1}, ... filled with the parameters. Without
        /// a registered text, the domain and number are given with the parameters.
        /// </summary>
        public string ErrorText
        {
            get
            {
                InitializeErrorTextsIfNeeded();
                object[] parameters = (Parameters ?? new List<string>()).Cast<object>().ToArray();
                string text;
                if (!errorTexts.TryGetValue(Tuple.Create(Domain, SimpleCode), out text))
                {
                    return string.Format("{0} error {1}", Domain, SimpleCode) + (parameters.Length > 0 ? ": " + string.Join(", ", parameters) : string.Empty);
                }
                try
                {
                    return string.Format(text, parameters);
                }
                catch (FormatException)
                {
                    return text + (parameters.Length > 0 ? ": " + string.Join(", ", parameters) : string.Empty);
                }
            }
        }

        /// <summary>
        /// Registers the text of one code; a text already registered for it is replaced.
        /// </summary>
        protected static void AddErrorCode(ErrorDomain domain, int code, string text)
        {
            errorTexts[Tuple.Create(domain, code)] = text;
        }

        /// <summary>
        /// Runs InitAlarmTexts of every ErrorCode subclass of the loaded suite assemblies.
        /// </summary>
        public static void InitializeErrorTexts()
        {
            lock (initializeLock)
            {
                IEnumerable<Assembly> assemblies = new[] { typeof(ErrorCode).Assembly }
                    .Concat(AppDomain.CurrentDomain.GetAssemblies().FilterTxCareAssemblies())
                    .Distinct();
                foreach (Assembly assembly in assemblies)
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type type in types.Where(t => t.IsSubclassOf(typeof(ErrorCode))))
                    {
                        MethodInfo init = type.GetMethod("InitAlarmTexts", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                        if (init != null)
                        {
                            try
                            {
                                init.Invoke(null, null);
                            }
                            catch (Exception ex)
                            {
                                Logging.Write(KnownTracer.Common, TracingLevel.Error, "Error texts of {0} not loaded: {1}", type.Name, ex.ToString());
                            }
                        }
                    }
                }
                textsInitialized = true;
            }
        }

        public static void InitializeErrorTextsIfNeeded()
        {
            if (!textsInitialized)
            {
                InitializeErrorTexts();
            }
        }

        public static Task InitializeErrorTextsAsync()
        {
            return Task.Run(() => InitializeErrorTextsIfNeeded());
        }

        public override bool Equals(object obj)
        {
            ErrorCode other = obj as ErrorCode;
            return other != null
                && other.Domain == Domain
                && other.SimpleCode == SimpleCode
                && (other.Parameters ?? new List<string>()).SequenceEqual(Parameters ?? new List<string>());
        }

        public override int GetHashCode()
        {
            return ((int)Domain * 397) ^ SimpleCode;
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}: {2}", Domain, SimpleCode, ErrorText);
        }
    }
}
