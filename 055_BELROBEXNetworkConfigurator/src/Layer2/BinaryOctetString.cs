using System.Text;

namespace BELROBEX.NetworkConfigurator.Layer2
{
	/// <summary>
	/// A port mask of a given number of bits (a PortList), port 1 first: its text is the binary
	/// string ("0110...") that the SNMP layer sends as a BitString.
	/// </summary>
	public class BinaryOctetString
	{
		private readonly StringBuilder bits;

		public BinaryOctetString(int size)
		{
			bits = new StringBuilder(new string('0', size));
		}

		/// <summary>
		/// Sets or clears the bit of the given port number (1 is the first bit).
		/// </summary>
		public void SetBit(int portNumber, bool value)
		{
			bits[portNumber - 1] = value ? '1' : '0';
		}

		public override string ToString()
		{
			return bits.ToString();
		}
	}
}
