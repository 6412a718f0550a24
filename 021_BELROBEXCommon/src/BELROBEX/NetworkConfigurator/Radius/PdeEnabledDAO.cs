/*
 * Fills in defaults when constructed: every public property carrying a PdeProperty attribute gets
 * the value returned by GetDefaultValue on a new instance of the type held in the attribute's
 * Name.
 */
using System;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Radius
{
	public class PdeEnabledDAO
	{
		#region Constructor

		public PdeEnabledDAO()
		{
		    SetDefaults();
		}

		#endregion

		#region Auxiliary Methods

		/// <summary>
		/// GetType() gives the runtime subclass, so its properties are scanned. Subclass
		/// constructor bodies run after this and can overwrite these defaults.
		/// </summary>
		protected void SetDefaults()
		{
			PropertyInfo[] properties = GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				var attributes = property.GetCustomAttributes(true).Where(a => a is PdeProperty);
				if (attributes.Any())
				{
					PdeProperty attr = attributes.First() as PdeProperty;
					if (attr != null && attr.Name != null)
					{
						// The named type needs a parameterless constructor. If it has no public
						// GetDefaultValue, method is null and Invoke throws.
						object dao = Activator.CreateInstance(attr.Name);
						MethodInfo method = attr.Name.GetMethod("GetDefaultValue");
						property.SetValue(this, method.Invoke(dao, null), null);
					}

				}
			}
		}

		#endregion
	}
}
