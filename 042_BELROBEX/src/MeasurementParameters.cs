/*
 * Data contracts for measurement parameters, each carrying a type and status summary; derived
 * parameter classes are found at runtime so the serializer can handle them polymorphically.
 */
namespace BELROBEX
{
    using Common.Util;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class MeasurementSummary
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public MeasurementStatus Status { get; set; }
    }

    [DataContract]
    [KnownType("GetKnownTypes")]
    public class MeasurementParameters
    {
        public MeasurementParameters()
        {
            Summary = new MeasurementSummary();
        }

        [DataMember]
        public MeasurementSummary Summary { get; set; }

        /// <summary>
        /// Referenced by name from the KnownType attribute, so renaming it breaks serialization.
        /// </summary>
        public static Type[] GetKnownTypes()
        {
            return AssemblyScanner.GetAllDerivedTypesFrom(typeof(MeasurementParameters), true);
        }
    }
}
