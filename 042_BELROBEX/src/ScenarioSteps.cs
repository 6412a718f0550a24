/*
 * Concrete scenario steps, each aimed at one network element: preload, load, commit, postload,
 * saving the SNMP agent, saving the configuration, waiting, and clearing cached values. Six of the
 * steps pass their Address and the cookie to a single IWCFElementManager call that fills the out
 * result. On failure, each of those six appends its own EMErrorCode together with the address.
 * Every step is marked for both DataContract and protobuf serialization. Every step except
 * WaitStep is equal to another instance of its type that has the same address; WaitStep compares
 * by timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using Newtonsoft.Json;
using BELROBEX.Common;
using ProtoBuf;

namespace BELROBEX
{
    /// <summary>
    /// Has no fields of its own; all it uses is the Address passed to the base constructor. The
    /// empty constructor is the one used when the step is created without an address.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class PreLoadElementStep : ScenarioStep
    {
        public PreLoadElementStep(Address address)
          : base(address)
        {
        }

        public PreLoadElementStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            // The manager assigns result itself. An error entry is added only when that result
            // reports failure, so a successful result is passed back unchanged.
            elementManager.PreLoadNetworkElement(Address, cookie, out result);
            if (result.Success)
                return;

            result.AddErrorCode(new EMMethodResult(EMErrorCode.loadElementFailed, Address));
        }

        public override string ToString()
        {
            return string.Format("PreLoad element step: on element '{0}'", (object)Address.ToString());
        }

        public override bool Equals(object obj)
        {
            // The as cast turns null, or any object that is not a PreLoadElementStep, into null,
            // and the typed overload then returns false.
            return Equals(obj as PreLoadElementStep);
        }

        protected bool Equals(PreLoadElementStep other)
        {
            if (other != null)
                return other.Address.Equals(Address);
            return false;
        }

        public override int GetHashCode()
        {
            // Adding the hash of the type name makes steps of different types on the same address
            // likely to hash differently, while equal steps still hash alike.
            return Address.GetHashCode() + "PreLoadElementStep".GetHashCode();
        }
    }

    [DataContract]
    [ProtoContract]
    public class LoadElementStep : ScenarioStep
    {
        public LoadElementStep(Address address)
          : base(address)
        {
        }

        public LoadElementStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            // This is the same pattern as the preload step, but it calls LoadNetworkElement, and a
            // failure adds loadElementFailed with this address.
            elementManager.LoadNetworkElement(Address, cookie, out result);
            if (result.Success)
                return;
            result.AddErrorCode(new EMMethodResult(EMErrorCode.loadElementFailed, Address));
        }

        public override string ToString()
        {
            return string.Format("Load element step: on element '{0}'", (object)Address.ToString());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LoadElementStep);
        }

        protected bool Equals(LoadElementStep other)
        {
            if (other != null)
                return other.Address.Equals(Address);
            return false;
        }

        public override int GetHashCode()
        {
            return Address.GetHashCode() + "LoadElementStep".GetHashCode();
        }
    }

    [DataContract]
    [ProtoContract]
    public class CommitElementStep : ScenarioStep
    {
        public CommitElementStep(Address address)
          : base(address)
        {
        }

        public CommitElementStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            // On failure, commitElementFailed and the address are appended to whatever the manager
            // already put in result.
            elementManager.CommitNetworkElement(Address, cookie, out result);
            if (result.Success)
                return;
            result.AddErrorCode(new EMMethodResult(EMErrorCode.commitElementFailed, Address));
        }

        public override string ToString()
        {
            return string.Format("Commit element step: on element '{0}'", (object)Address.ToString());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CommitElementStep);
        }

        protected bool Equals(CommitElementStep other)
        {
            if (other != null)
                return other.Address.Equals(Address);
            return false;
        }

        public override int GetHashCode()
        {
            return Address.GetHashCode() + "CommitElementStep".GetHashCode();
        }
    }

    [DataContract]
    [ProtoContract]
    public class PostLoadElementStep : ScenarioStep
    {
        public PostLoadElementStep(Address address)
          : base(address)
        {
        }

        public PostLoadElementStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            elementManager.PostLoadNetworkElement(Address, cookie, out result);
            if (result.Success)
                return;
            // This uses loadElementFailed, the same code as the preload and load steps, so the
            // code and address alone do not show which of those three phases failed.
            result.AddErrorCode(new EMMethodResult(EMErrorCode.loadElementFailed, Address));
        }

        public override string ToString()
        {
            return string.Format("PostLoad element step: on element '{0}'", (object)Address.ToString());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PostLoadElementStep);
        }

        protected bool Equals(PostLoadElementStep other)
        {
            if (other != null)
                return other.Address.Equals(Address);
            return false;
        }

        public override int GetHashCode()
        {
            return Address.GetHashCode() + "PostLoadElementStep".GetHashCode();
        }
    }

    [DataContract]
    [ProtoContract]
    public class SaveSNMPAgentStep : ScenarioStep
    {
        public SaveSNMPAgentStep(Address address)
          : base(address)
        {
        }

        public SaveSNMPAgentStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            elementManager.SaveSNMPAgent(Address, cookie, out result);
            if (result.Success)
                return;
            // On failure, saveSnmpAgentFailed is appended. Note that this step's ToString text
            // says "Persist configuration", not "Save SNMP agent".
            result.AddErrorCode(new EMMethodResult(EMErrorCode.saveSnmpAgentFailed, Address));
        }

        public override string ToString()
        {
            // Address is passed to string.Format as an object, so its ToString is called during
            // formatting rather than before it, as in the load steps.
            return string.Format("Persist configuration step: on element '{0}'", (object)(Address));
        }

        public override bool Equals(object other)
        {
            return Equals(other as SaveSNMPAgentStep);
        }

        protected bool Equals(SaveSNMPAgentStep other)
        {
            if (other != null)
                return other.Address.Equals(Address);
            return false;
        }

        public override int GetHashCode()
        {
            return Address.GetHashCode() + "SaveSNMPAgentStep".GetHashCode();
        }
    }


    [DataContract]
    [ProtoContract]
    public class SaveConfigurationStep : ScenarioStep
    {
        public SaveConfigurationStep(Address address)
          : base(address)
        {
        }

        public SaveConfigurationStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            elementManager.SaveConfiguration(Address, cookie, out result);
            if (result.Success)
                return;
            // On failure, saveConfigurationFailed is added along with the address the
            // configuration was saved for.
            result.AddErrorCode(new EMMethodResult(EMErrorCode.saveConfigurationFailed, Address));
        }

        public override string ToString()
        {
            return string.Format("Save configuration step: on element '{0}'", (object)(Address));
        }

        public override bool Equals(object other)
        {
            return Equals(other as SaveConfigurationStep);
        }

        protected bool Equals(SaveConfigurationStep other)
        {
            if (other != null)
                return other.Address.Equals(Address);
            return false;
        }

        public override int GetHashCode()
        {
            return Address.GetHashCode() + "SaveConfigurationStep".GetHashCode();
        }
    }

    [DataContract]
    [ProtoContract]
    public class WaitStep : ScenarioStep
    {
        /// <summary>
        /// Length of the pause in milliseconds, serialized as protobuf field 1. Because it is
        /// readonly, the constructor is the only place in this code that assigns it.
        /// </summary>
        [DataMember][ProtoMember(1)]
        private readonly int timeout;

        public WaitStep(Address address, int timeout)
          : base(address)
        {
            this.timeout = timeout;
        }

        public WaitStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            // The result is set to OK before sleeping, and nothing afterwards changes it. The step
            // therefore succeeds unless Thread.Sleep throws, which it does for a negative value
            // other than -1; -1 waits forever.
            result = MethodResult.OK;
            Logging.Write(KnownTracer.Common, TracingLevel.Information, "WaitStep: waiting {0} ms...", (object)this.timeout);
            // This blocks the calling thread for the whole timeout; for example, 1500 holds the
            // thread for about 1.5 s. The element manager and the address are not used.
            Thread.Sleep(this.timeout);
            Logging.Write(KnownTracer.Common, TracingLevel.Information, "WaitStep: Finished!");
        }

        public override string ToString()
        {
            // The text shows only the duration, because a wait is not tied to any element.
            return string.Format("Wait '{0}' ms", (object)this.timeout);
        }
        public override bool Equals(object other)
        {
            return this.Equals(other as WaitStep);
        }

        protected bool Equals(WaitStep other)
        {
            // Only the timeout is compared, so waits of equal length on different addresses are
            // equal. This matches GetHashCode, which also ignores Address.
            if (other != null)
                return other.timeout.Equals(this.timeout);
            return false;
        }

        public override int GetHashCode()
        {
            return this.timeout.GetHashCode() + "WaitStep".GetHashCode();
        }
    }

    /// <summary>
    /// Removes this element's entry from Scenario.ValueBuffer, so values cached for it by earlier
    /// steps are no longer available.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class ClearValueCacheStep : ScenarioStep
    {
        public ClearValueCacheStep(Address address)
          : base(address)
        {
        }

        public ClearValueCacheStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            // Starts as OK. Only an exception in the lookup, clearing or removal below turns it
            // into a failure.
            result = MethodResult.OK;

            try
            {
                // An address with no cached entry is not an error; the step simply leaves the
                // result as OK.
                if(Scenario.ValueBuffer.ContainsKey(Address))
                {
                    // The cached value is emptied before its key is removed, so any other code
                    // still holding that value also sees it empty.
                    Scenario.ValueBuffer[Address].Clear();
                    Scenario.ValueBuffer.Remove(Address);
                }
            }
            catch
            {
                // Every exception type is caught and reported as clearValueCacheFailed with the
                // address; the exception itself is discarded.
                result.AddErrorCode(new EMMethodResult(EMErrorCode.clearValueCacheFailed, Address));
            }
        }

        public override string ToString()
        {
            return string.Format("Clear cached values on element '{0}'", (object)Address);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ClearValueCacheStep);
        }

        protected bool Equals(ClearValueCacheStep other)
        {
            if(other != null)
                return other.Address.Equals(Address);

            return false;
        }

        public override int GetHashCode()
        {
            // The hash uses "ClearValueCache" rather than the full class name. That is fine
            // because the hash only has to stay consistent with Equals, which compares Address.
            return Address.GetHashCode() + "ClearValueCache".GetHashCode();
        }
    }
}
