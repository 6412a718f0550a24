using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.Service.SerialEthernet.AdvancedModeProperty;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Serial settings and port selection of a serial Ethernet service termination.
    /// </summary>
    public class SerialEthernetServiceTermination
    {
        /// <summary>
        /// Gets or sets the vlan identifier.
        /// </summary>
        /// <value>
        /// The vlan identifier.
        /// </value>
        public int VlanId { get; set; }
        /// <summary>
        /// Gets or sets the serial asynchronous interface.
        /// </summary>
        /// <value>
        /// The serial asynchronous interface.
        /// </value>
        public SerialEthernetDefines.SerialAsyncInterface SerialAsyncInterface { get; set; }
        /// <summary>
        /// Gets or sets the databits for the serial interface.
        /// </summary>
        /// <value>
        /// The serial databits.
        /// </value>
        public int SerialDataBits { get; set; }
        /// <summary>
        /// Gets or sets the stopbits for the serial device.
        /// </summary>
        /// <value>
        /// The serial stopbits.
        /// </value>
        public int SerialStopBits { get; set; }
        /// <summary>
        /// Gets or sets the DCE or DTE mode selection for the serial interace.
        /// </summary>
        /// <value>
        /// The serial DCE/DTE selection.
        /// </value>
        public SerialEthernetDefines.DceDteModes SerialDceDte { get; set; }
        /// <summary>
        /// Gets or sets the Parity setting for the serial interface.
        /// </summary>
        /// <value>
        /// The serial parity.
        /// </value>
        public SerialEthernetDefines.SerialParitySetting SerialParity { get; set; }
        /// <summary>
        /// Gets or sets the baudrate for the serial port.
        /// </summary>
        /// <value>
        /// The serial baudrate.
        /// </value>
        public int SerialBaudrate { get; set; }
        /// <summary>
        /// Gets or sets the serial asynchronous speed offset for the serial port (only for RS422).
        /// </summary>
        /// <value>
        /// The serial asynchronous speed offset.
        /// </value>
        public int SerialAsyncSpeedOffset { get; set; }
        /// <summary>
        /// Gets or sets the collection of selected modes and their ports.
        /// </summary>
        /// <value>
        /// The selected mode per port.
        /// </value>
        public Dictionary<INCPort, bool> SelectedModePerPort { get; set; }
        /// <summary>
        /// Gets or sets the port identifier per collection.
        /// </summary>
        /// <value>
        /// The port id per port.
        /// </value>
        public Dictionary<INCPort, int> PortIdPerPort { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [serial polling] is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [serial polling]; otherwise, <c>false</c>.
        /// </value>
        public bool SerialPolling { get; set; }
        /// <summary>
        /// Gets or sets the advanced mode setting.
        /// </summary>
        /// <value>
        /// The advanced mode.
        /// </value>
        public SerialMode AdvancedMode { get; set; }
        /// <summary>
        /// Gets or sets the advanced mode termination character for the host line termination character mode.
        /// </summary>
        /// <value>
        /// The advanced mode line termination character.
        /// </value>
        public int AdvancedModeLineTerminationCharacter { get; set; }
        /// <summary>
        /// Gets or sets the advanced mode number of bytes for the fixed length termination character mode.
        /// </summary>
        /// <value>
        /// The advanced mode number of bytes.
        /// </value>
        public int AdvancedModeNumberOfBytes { get; set; }
        /// <summary>
        /// Gets or sets the advanced mode timeout for the timeout termination character mode.
        /// </summary>
        /// <value>
        /// The advanced mode timer timeout.
        /// </value>
        public int AdvancedModeTimerTimeout { get; set; }

        /// <summary>
        /// Determines whether the specified <see cref="SerialEthernetServiceTermination" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="SerialEthernetServiceTermination" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="SerialEthernetServiceTermination" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        protected bool Equals(SerialEthernetServiceTermination other)
        {
            // Both dictionaries are compared with object.Equals, which for Dictionary means by
            // reference. Two terminations with the same port entries in different dictionary
            // instances are therefore not equal. GetHashCode uses the dictionaries the same way,
            // so equal objects still get equal hashes. This method throws if other is null; the
            // public Equals filters that case out.
            return VlanId == other.VlanId && SerialAsyncInterface == other.SerialAsyncInterface && SerialDataBits == other.SerialDataBits && SerialStopBits == other.SerialStopBits && SerialDceDte == other.SerialDceDte && SerialParity == other.SerialParity && SerialBaudrate == other.SerialBaudrate && SerialAsyncSpeedOffset == other.SerialAsyncSpeedOffset && object.Equals(SelectedModePerPort, other.SelectedModePerPort) && object.Equals(PortIdPerPort, other.PortIdPerPort) && SerialPolling == other.SerialPolling && AdvancedModeTimerTimeout == other.AdvancedModeTimerTimeout && AdvancedModeNumberOfBytes == other.AdvancedModeNumberOfBytes && AdvancedModeLineTerminationCharacter == other.AdvancedModeLineTerminationCharacter && AdvancedMode == other.AdvancedMode;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            SerialEthernetServiceTermination other = obj as SerialEthernetServiceTermination;
            // The as cast yields null for null and for other types, so both compare unequal.
            // Reference equality is checked first, before the full field comparison.
            return other != null && (this == other || this.Equals(other));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The multiply and XOR steps overflow for large values; unchecked makes them wrap
            // around instead of throwing.
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field. For example, VlanId 10
                // and SerialAsyncInterface hash 2 give 10*397 ^ 2 = 3970 ^ 2 = 3968.
                var hashCode = VlanId;
                hashCode = (hashCode*397) ^ SerialAsyncInterface.GetHashCode();
                hashCode = (hashCode*397) ^ SerialDataBits.GetHashCode();
                hashCode = (hashCode*397) ^ SerialStopBits.GetHashCode();
                hashCode = (hashCode*397) ^ SerialDceDte.GetHashCode();
                hashCode = (hashCode*397) ^ SerialParity.GetHashCode();
                hashCode = (hashCode*397) ^ SerialBaudrate.GetHashCode();
                hashCode = (hashCode*397) ^ SerialAsyncSpeedOffset;
                // A null dictionary contributes 0. A set dictionary contributes its
                // reference-based hash, which matches Equals.
                hashCode = (hashCode*397) ^ (SelectedModePerPort != null ? SelectedModePerPort.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (PortIdPerPort != null ? PortIdPerPort.GetHashCode() : 0);
                // Using 1 and 2 instead of 0 and 1 keeps false from adding nothing, so the flag
                // always changes the hash.
                hashCode = (hashCode*397) ^ (SerialPolling ? 1 : 2);
                hashCode = (hashCode*397) ^ AdvancedMode.GetHashCode();
                hashCode = (hashCode*397) ^ AdvancedModeLineTerminationCharacter.GetHashCode();
                hashCode = (hashCode*397) ^ AdvancedModeNumberOfBytes.GetHashCode();
                // Every field compared in Equals is also mixed in here. A field added to one of
                // the two methods must be added to the other as well.
                hashCode = (hashCode*397) ^ AdvancedModeTimerTimeout.GetHashCode();
                return hashCode;
            }
        }
    }
}
