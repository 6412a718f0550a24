using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace BELROBEX.Alarms
{
    /// <summary>
    /// Represents an alarm code. The code holds information about the defining libary and 
    /// the alarm code.
    /// </summary>
    /// <remarks>
    /// Alarms codes consists of two main parts:
    /// $LIBRARY_ID$ALARM_CODE
    /// </remarks>
    [DataContract]
    public class AlarmCode : IAlarmCode
    {
        [DataMember]
        private readonly int moduleId;

        [DataMember]
        private readonly int code;

        [DataMember]
        private readonly int domain;

        [DataMember]
        private readonly int severity;

        [DataMember]
        private readonly int notUsed;

        [DataMember]
        private readonly bool omsCode;

        /// <summary>
        /// Creates an AlarmCode object from an encoded alarm code.
        /// </summary>
        /// <param name="omsCode">Encoded alarm code.</param>
        public AlarmCode(int omsCode)
        {
            // Layout from bit 0 upward: code 9 bits, unused 2, domain 3, module Id 14, severity 4,
            // 32 bits in all.
            BitVector32 bitVector = new BitVector32(omsCode);
            BitVector32.Section codeSection = BitVector32.CreateSection(511);
            BitVector32.Section notUsedSection = BitVector32.CreateSection(3, codeSection);
            BitVector32.Section domainSection = BitVector32.CreateSection(7, notUsedSection);
            BitVector32.Section moduleIdSection = BitVector32.CreateSection(16383, domainSection);
            BitVector32.Section severitySection = BitVector32.CreateSection(15, moduleIdSection);
            this.moduleId = bitVector[moduleIdSection];
            this.code = bitVector[codeSection];
            this.domain = bitVector[domainSection];
            this.severity = bitVector[severitySection];
            this.notUsed = bitVector[notUsedSection];
            // Marks the code as built from the encoded form, so its text is shown as the encoded
            // integer.
            this.omsCode = true;
        }

        /// <summary>
        /// Creates an AlarmCode object with the specified library Id and alarm code.
        /// </summary>
        public AlarmCode(int moduleId, int code)
        {
            this.moduleId = moduleId;
            this.code = code;
            this.domain = 0;
            this.severity = 0;
            this.notUsed = 0;
            // Codes made this way are shown as "moduleId.code"; for example module 2, code 5 gives
            // "2.5".
            this.omsCode = false;
        }

        /// <summary>
        /// Returns the library Id of the alarm code.
        /// </summary>
        public int ModuleId
        {
            get { return this.moduleId; }
        }

        /// <summary>
        /// Returns the alarm code.
        /// </summary>
        public int Code
        {
            get { return this.code; }
        }

        /// <summary>
        /// Returns the humanly understandable representation of the alarm code.
        /// </summary>
        public string TextualRepresentation
        {
            get
            {
                if (this.omsCode)
                {
                    return this.ToOmsCode().ToString();
                }
                else
                {
                    // Example: moduleId 2 and code 17 give "2.17".
                    return this.moduleId + "." + this.code;
                }
            }
        }

        /// <summary>
        /// Returns the alarm encoded as a single integer alarm code.
        /// </summary>
        /// <returns>The encoded alarm code.</returns>
        public int ToOmsCode()
        {
            // bits [0 - 8] represents alarm code
            // bits [9 - A] NOT in use
            // bits [B - D] reserved for domain id, where domain id represents how an alarm has to be cleared
            // bits [E - 1B] reserved for module id
            // bits [1C - 1F] reserved for alarm severity

            BitVector32 bitVector = new BitVector32(0);
            BitVector32.Section codeSection = BitVector32.CreateSection(511);
            BitVector32.Section notUsedSection = BitVector32.CreateSection(3, codeSection);
            BitVector32.Section domainSection = BitVector32.CreateSection(7, notUsedSection);
            BitVector32.Section moduleIdSection = BitVector32.CreateSection(16383, domainSection);
            BitVector32.Section severitySection = BitVector32.CreateSection(15, moduleIdSection);
            // A value wider than its section is not checked here, so out-of-range fields do not
            // survive the round trip.
            bitVector[codeSection] = this.code;
            bitVector[notUsedSection] = this.notUsed; 
            bitVector[domainSection] = this.domain;
            bitVector[moduleIdSection] = this.moduleId;
            bitVector[severitySection] = this.severity;
            // Data is an int, so a severity of 8 or more sets the top bit and makes the result
            // negative.
            return bitVector.Data;
        }

        /// <summary>
        /// Check if this AlarmCode is the same as another alarm code.
        /// </summary>
        /// <param name="obj">Alarm code to compare this alarm code with</param>
        /// <returns>true if equal</returns>
        public override bool Equals(object obj)
        {
            AlarmCode alarmCode = obj as AlarmCode;
            bool equals = false;
            if (alarmCode != null)
            {
                // Two codes with the same module and code but made by different constructors are
                // not equal, because omsCode differs.
                equals = (this.code == alarmCode.code &&
                    this.moduleId == alarmCode.moduleId &&
                    this.domain == alarmCode.domain &&
                    this.severity == alarmCode.severity &&
                    this.notUsed == alarmCode.notUsed &&
                    this.omsCode == alarmCode.omsCode);
            }
            return equals;
        }

        /// <summary>
        /// Returns the hash code of this alarm code.
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // Only code, moduleId and omsCode are hashed. This still matches Equals, since equal
            // codes always give equal hashes.
            return this.code.GetHashCode() +
                this.moduleId.GetHashCode() +
                this.omsCode.GetHashCode();
        }

        /// <summary>
        /// Returns the humanly understandable representation of the alarm code.
        /// </summary>
        /// <returns>This alarm codes textual representation</returns>
        public override string ToString()
        {
            return this.TextualRepresentation;
        }
    }
}
