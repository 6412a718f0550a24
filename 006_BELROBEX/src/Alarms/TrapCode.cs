using System.Runtime.Serialization;

namespace BELROBEX.Alarms
{
    /// <summary>
    /// Represents an alarm code defined in MIB name "ibTrapMessage"
    /// </summary>
    [DataContract]
    public class TrapCode : IAlarmCode
    {
        /// <summary>
        /// DataContractSerializer writes this private readonly field directly on deserialization,
        /// so the constructor does not run and no validation added there would apply.
        /// </summary>
        [DataMember]
        private readonly int code;

        /// <summary>
        /// Initialises a new instance of the <see cref="TrapCode"/> class. 
        /// </summary>
        public TrapCode(int code)
        {
            this.code = code;
        }

        /// <summary>
        /// Gets the alarm code.
        /// </summary>
        /// <value>The code.</value>
        public int Code
        {
            get { return this.code; }
        }

        /// <summary>
        /// Gets the module identifier.
        /// </summary>
        /// <value>The module identifier.</value>
        public int ModuleId
        {
            // Always 0 for every trap code.
            get { return 0; }
        }

        /// <summary>
        /// Gets the textual representation.
        /// </summary>
        /// <value>The textual representation.</value>
        public string TextualRepresentation
        {
            get { return code.ToString(); }
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance;
        /// otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Any IAlarmCode with the same Code counts as equal, whatever its concrete type or
            // ModuleId. A null or non-IAlarmCode argument gives false.
            var alarmCode = obj as IAlarmCode;
            bool result = false;
            if (alarmCode != null)
                result = Code == alarmCode.Code;
            return result;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Hashes only the code, keeping it consistent with Equals, which also compares only
            // Code.
            return code.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            return TextualRepresentation;
        }

        /// <summary>
        /// Converts to the OMS code.
        /// </summary>
        /// <returns>The code.</returns>
        public int ToOmsCode()
        {
            // The OMS code is the trap code unchanged, e.g. 42 gives 42.
            return code;
        }
    }
}
