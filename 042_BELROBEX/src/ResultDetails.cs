/*
 * Data contracts for result details, with a summary of type, start time and stop time; subclasses
 * of ResultDetails are found by scanning assemblies so the serializer accepts them as known types.
 */
namespace BELROBEX
{
    using Common.Util;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class ResultSummary
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public DateTime Started { get; set; }

        [DataMember]
        public DateTime Stopped { get; set; }
    }

    [DataContract]
    [KnownType("GetKnownTypes")]
    public class ResultDetails
    {
        public ResultDetails()
        {
            // DataContractSerializer skips constructors, so a deserialized instance gets Summary
            // only from the serialized data.
            Summary = new ResultSummary();
        }

        [DataMember]
        public ResultSummary Summary { get; set; }

        public static Type[] GetKnownTypes()
        {
            return AssemblyScanner.GetAllDerivedTypesFrom(typeof(ResultDetails), true);
        }
    }
}
