/*
 * Holds one end's line settings for an optical low-speed serial service and gives them value
 * equality. Two terminations with the same loopback, short-haul, baud rate, clocking and FM0
 * values compare equal and hash alike.
 */
namespace BELROBEX.NetworkConfigurator.Service
{
    public class OpticalLowSpeedSerialServiceTermination
    {
        public OpticalLowSpeedSerialDefines.OLSLoopbackMode LoopbackMode { get; set; }
        public OpticalLowSpeedSerialDefines.OLSSynchronisation Synchronisation { get; set; }
        public OpticalLowSpeedSerialDefines.OLSFm0Mode Fm0Mode { get; set; }
        public OpticalLowSpeedSerialDefines.OLSClockingAsync ClockingAsync { get; set; }
        public OpticalLowSpeedSerialDefines.OLSClockingSync ClockingSync { get; set; }
        public bool ShortHaulLink { get; set; }
        public int Baudrate { get; set; }

        protected bool Equals(OpticalLowSpeedSerialServiceTermination other)
        {
            return LoopbackMode == other.LoopbackMode && ShortHaulLink == other.ShortHaulLink && Baudrate == other.Baudrate && 
                ClockingAsync == other.ClockingAsync &&ClockingSync == other.ClockingSync && Fm0Mode == other.Fm0Mode;
        }

        /// <summary>
        /// Null returns false and the same instance returns true before any field is read; an
        /// object of another type fails the as cast and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            OpticalLowSpeedSerialServiceTermination other = obj as OpticalLowSpeedSerialServiceTermination;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap instead of throwing; the seed 232 becomes
            // 92104 before the first XOR. The hash follows settable properties, so changing one
            // while the object is in a hash-based collection leaves it under its old hash.
            unchecked
            {
                int hashCode = 232;
                hashCode = (hashCode*397) ^ LoopbackMode.GetHashCode();
                hashCode = (hashCode*397) ^ ShortHaulLink.GetHashCode();
                hashCode = (hashCode*397) ^ ClockingAsync.GetHashCode();
                hashCode = (hashCode*397) ^ ClockingSync.GetHashCode();
                hashCode = (hashCode*397) ^ Fm0Mode.GetHashCode();
                hashCode = (hashCode*397) ^ Baudrate;
                return hashCode;
            }
        }
    }
}
