/*
 * A scenario step that does nothing when run but carries a text note, which it prints with a "// "
 * prefix. Its equality and hash come from the address alone.
 */
using System;
using System.Runtime.Serialization;
using BELROBEX.Common;
using ProtoBuf;

namespace BELROBEX
{
    [DataContract]
    [ProtoContract]
    public class CommentStep : ScenarioStep
    {
        /// <summary>
        /// The only state this class adds. It is serialized as a data member and as protobuf field
        /// 1, and it stays null when the parameterless constructor is used.
        /// </summary>
        [DataMember][ProtoMember(1)]
        private string comment;

        public CommentStep(Address address, string comment)
          : base(address)
        {
            this.comment = comment;
        }

        public CommentStep(Address address, string format, params object[] parameters)
          : base(address)
        {
            // The text is formatted at construction, so ("{0} of {1}", 2, 5) stores "2 of 5". A
            // malformed format string throws here, not when the step runs.
            this.comment = string.Format(format, parameters);
        }

        public CommentStep()
        {
        }

        public override void Run(IWCFElementManager elementManager, Cookie cookie, out MethodResult result)
        {
            // There is no element-manager call to make, so running this step always reports OK.
            result = MethodResult.OK;
        }

        public override string ToString()
        {
            return "// " + this.comment;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as CommentStep);
        }

        protected bool Equals(CommentStep other)
        {
            // The text is not compared, so two comment steps on the same address are equal even
            // when their notes differ.
            if (other != null)
                return other.Address.Equals(this.Address);
            return false;
        }

        public override int GetHashCode()
        {
            return this.Address.GetHashCode() + "CommentStep".GetHashCode();
        }
    }
}
