using System.Collections.Generic;

namespace BELROBEX.Common
{
	/// <summary>
	/// Equality comparer for IAddressedElement that uses the element address.
	/// </summary>
	public class AddressedElementEqualityComparer<T> : EqualityComparer<T> where T : IAddressedElement
	{
		/// <summary>
		/// Determines whether the specified objects are equal.
		/// </summary>
		/// <param name="x">The first object to compare</param>
		/// <param name="y">The second object to compare</param>
		/// <returns>
		/// true if the specified objects are equal, otherwise false
		/// </returns>
		public override bool Equals(T x, T y)
		{
			return x.GetElementAddress().Equals(y.GetElementAddress());
		}

		/// <summary>
		/// The hash code.
		/// </summary>
		/// <param name="obj">Object to get hash code from.</param>
		/// <returns>The hash code.</returns>
		public override int GetHashCode(T obj)
		{
			if (obj != null)
				return obj.GetElementAddress().GetHashCode();
			else 
				return base.GetHashCode();
		}
	}
}
