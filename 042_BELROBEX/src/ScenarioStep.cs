/*
 * Defines an abstract scenario step that carries a target address, an ignore-result flag and an
 * optional dependent step, plus one concrete step that sets a property value. A step is executed
 * by calling Run with an element manager and a cookie; the step hands its work to the manager and
 * passes the outcome back through the out MethodResult. The KnownType and ProtoInclude attributes
 * let the data-contract serializer and protobuf-net rebuild the right subclass from a stream.
 * Equality and hashing start from the address, and the concrete step adds its own fields.
 */
namespace BELROBEX
{
    using System.Runtime.Serialization;
    using ProtoBuf;

    using BELROBEX.Common;

    /// <summary>
    /// Base-class for the commands we use to setup a configuration.
    /// Every subclass to this one is named like it's supposed to do.
    /// </summary>
    [KnownType(typeof(SetPropertyStep))]
    [KnownType(typeof(SetTablePropertyStep))]
    [KnownType(typeof(CreateRowStep))]
    [KnownType(typeof(DeleteRowStep))]
    [KnownType(typeof(CommentStep))]
    [KnownType(typeof(PreLoadElementStep))]
    [KnownType(typeof(LoadElementStep))]
    [KnownType(typeof(CommitElementStep))]
    [KnownType(typeof(SaveSNMPAgentStep))]
    [KnownType(typeof(SaveConfigurationStep))]
    [KnownType(typeof(WaitStep))]
    [KnownType(typeof(ReadAndBufferPropertyStep))]
    [KnownType(typeof(SetPropertyWithBufferedValueStep))]
    [KnownType(typeof(SetCustomPropertyWithBufferedValueStep))]
    [KnownType(typeof(ClearValueCacheStep))]
    [KnownType(typeof(ScenarioSynchronisationStep))]
    [KnownType(typeof(CreateRowAndCheckCreationAfterFailStep))]
    [KnownType(typeof(DeleteRowAndCheckDeletionAfterFailStep))]
    [KnownType(typeof(PostLoadElementStep))]
    [DataContract]
    [ProtoContract]
    [ProtoInclude(100, typeof(SetPropertyStep))]
    [ProtoInclude(200, typeof(SetTablePropertyStep))]
    [ProtoInclude(300, typeof(CreateRowStep))]
    [ProtoInclude(400, typeof(DeleteRowStep))]
    [ProtoInclude(500, typeof(CommentStep))]
    [ProtoInclude(600, typeof(PreLoadElementStep))]
    [ProtoInclude(700, typeof(LoadElementStep))]
    [ProtoInclude(800, typeof(CommitElementStep))]
    [ProtoInclude(900, typeof(SaveSNMPAgentStep))]
    [ProtoInclude(1000, typeof(WaitStep))]
    [ProtoInclude(1100, typeof(ReadAndBufferPropertyStep))]
    [ProtoInclude(1200, typeof(SetPropertyWithBufferedValueStep))]
    [ProtoInclude(1300, typeof(SetCustomPropertyWithBufferedValueStep))]
    [ProtoInclude(1400, typeof(ClearValueCacheStep))]
    [ProtoInclude(1500, typeof(ScenarioSynchronisationStep))]
    [ProtoInclude(1600, typeof(CreateRowAndCheckCreationAfterFailStep))]
    [ProtoInclude(1700, typeof(DeleteRowAndCheckDeletionAfterFailStep))]
    [ProtoInclude(1800, typeof(SaveConfigurationStep))]
    [ProtoInclude(1900, typeof(PostLoadElementStep))]
    public abstract class ScenarioStep
    {
        // address
        private Address address;

        // Has no DataMember or ProtoMember attribute, so it is not serialized and is null on a
        // deserialized step.
        private ScenarioStep dependentStep;
        private bool ignoreResult;

        protected ScenarioStep(Address address)
        {
            this.address = address;
        }

        // Leaves the address null until the Address property is set, for instance during
        // deserialization.
        protected ScenarioStep()
        {
        }

        // Tags 1 and 2 belong to the base type's message, so the ProtoInclude tags 100 to 1900 on
        // the class must stay clear of them.
        [DataMember]
        [ProtoMember(1)]
        public bool IgnoreResult
        {
            get
            {
                return ignoreResult;
            }

            set
            {
                ignoreResult = value;
            }
        }

        /// <summary>
        /// The address of the controller/element.
        /// </summary>
        [DataMember]
        [ProtoMember(2)]
        public Address Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }

        /// <summary>
        /// Store dependent step in case one step may or may not get executed
        /// depending on the execution result of another one.
        /// </summary>
        public ScenarioStep DependentStep
        {
            get
            {
                return dependentStep;
            }

            set
            {
                dependentStep = value;
            }
        }

        // Relies on a non-null Address, and stays consistent with Equals because both use only the
        // address.
        public override int GetHashCode()
        {
            return Address.GetHashCode();
        }

        // Any subclass passes the cast, so at this level two steps of different kinds with equal
        // addresses compare equal; subclasses add their own fields on top.
        public override bool Equals(object obj)
        {
            ScenarioStep other = obj as ScenarioStep;
            if (other == null)
                return false;
            return Address.Equals(other.Address);
        }

        #region Runnable code

        /// <summary>
        /// Child classes must override this function to run the action.
        /// </summary>
        public abstract void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result);

        #endregion
    }

    /// <summary>
    /// Steps that are specialized on one specific "property" are of this class.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class SetPropertyStep : ScenarioStep
    {
        /// <summary>
        /// These private fields are serialized directly; their tags 1 and 2 live in this type's own
        /// sub-message under include tag 100, apart from the base's tags.
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        private PropertyData data;
        [DataMember]
        [ProtoMember(2)]
        private SetTo setTo;

        public SetPropertyStep(Address address, PropertyData data, SetTo setTo)
            : base(address)
        {
            this.data = data;
            this.setTo = setTo;
        }

        /// <summary>
        /// Leaves data and setTo at their defaults until a serializer fills them.
        /// </summary>
        public SetPropertyStep()
        {
        }

        /// <summary>
        /// Needs obj to be a SetPropertyStep or a subclass of it, the same address, and equal data
        /// and setTo; data must be non-null.
        /// </summary>
        public override bool Equals(object obj)
        {
            SetPropertyStep other = obj as SetPropertyStep;
            if (other == null)
                return false;
            return base.Equals(other) &&
                data.Equals(other.data) && setTo.Equals(other.setTo);
        }

        /// <summary>
        /// Sums the three hashes, which wraps on overflow in the default unchecked context; equal
        /// steps have equal parts and so equal sums.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() + data.GetHashCode() + setTo.GetHashCode();
        }

        public PropertyData PropData
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// For example, data printing as "Gain" and address as "1.2" gives "set Gain (1.2)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("set {0} ({1})", data, Address);
        }

        /// <summary>
        /// Passes the stored address, data and setTo with the caller's cookie to SetPropertyValue;
        /// result is whatever the manager writes to its out argument.
        /// </summary>
        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            elementManager.SetPropertyValue(Address, data, setTo, cookie, out result);
        }
    }
}
