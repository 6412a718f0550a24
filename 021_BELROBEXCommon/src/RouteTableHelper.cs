using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace BELROBEX.Common
{
	/// <summary>
	/// Adds and deletes network routes by running the route command, and remembers cached routes so
	/// that disposal deletes them again.
	/// </summary>
	public class RouteTableHelper : IRouteTableHelper
	{
		/// <summary>
		/// Each entry has the form "ip mask netmask", the same text that follows "delete" in the
		/// command, and AddRoute's Contains check keeps entries unique.
		/// </summary>
		private List<string> routes = new List<string>();

		public bool IsDisposed { get; protected set; }

		~RouteTableHelper()
		{
			Dispose(false);
		}

		/// <summary>
		/// Both Dispose and the finalizer run the route deletes, and IsDisposed makes any later
		/// call do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				foreach (var item in routes)
				{
					ExecuteRouteCommand(string.Format("delete {0}", item), "delete route", TracingLevel.Information);
				}
				IsDisposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void AddRoute(string ipAddress, string netmask, string gateway, bool cache = true)
		{
			if (!IsSafeArgument(ipAddress) || !IsSafeArgument(netmask) || !IsSafeArgument(gateway))
			{
				Logging.Write(KnownTracer.Common, TracingLevel.Error, "Invalid route parameters, route not added");
				return;
			}
			var network = string.Format("{0} mask {1}", ipAddress, netmask);
			// With cache false, the route is still added to the system but is not deleted on
			// disposal.
			if (cache && !routes.Contains(network))
			{
				routes.Add(network);
			}
			ExecuteRouteCommand(string.Format("delete {0}", network), "delete route", TracingLevel.Information);
			ExecuteRouteCommand(string.Format("add {0} {1} -p", network, gateway), "add route", TracingLevel.Error);
		}

		public void DeleteRoute(string ipAddress, string netmask)
		{
			if (!IsSafeArgument(ipAddress) || !IsSafeArgument(netmask))
			{
				Logging.Write(KnownTracer.Common, TracingLevel.Error, "Invalid route parameters, route not deleted");
				return;
			}
			var network = string.Format("{0} mask {1}", ipAddress, netmask);
			// The system delete runs even when the route was never cached.
			if (routes.Contains(network))
			{
				routes.Remove(network);
			}
			ExecuteRouteCommand(string.Format("delete {0}", network), "delete route", TracingLevel.Information);
		}

		private static bool IsSafeArgument(string value)
		{
			// The checks reject null or empty values, leading "-" or "/", whitespace, double
			// quotes and control characters, so each value stays one argument of the command line.
			if (string.IsNullOrEmpty(value) || value.StartsWith("-") || value.StartsWith("/"))
			{
				return false;
			}
			foreach (var ch in value)
			{
				if (char.IsWhiteSpace(ch) || ch == '"' || char.IsControl(ch))
				{
					return false;
				}
			}
			return true;
		}

		private void ExecuteRouteCommand(string arguments, string actionDescription, TracingLevel tracingLevel)
		{
			using (var process = new Process())
			{
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.FileName = "route";
				process.StartInfo.Arguments = arguments;
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.RedirectStandardError = true;
				process.StartInfo.StandardOutputEncoding = Encoding.ASCII;
				process.StartInfo.StandardErrorEncoding = Encoding.ASCII;
				Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Start process : route {0}", arguments);
				process.Start();
				// Standard error is read and logged only when route exits within 10 seconds.
				if (process.WaitForExit(10 * 1000))
				{
					using (var sr = process.StandardError)
					{
						var err = sr.ReadToEnd();
						if (!string.IsNullOrWhiteSpace(err))
						{
							Logging.Write(KnownTracer.Common, tracingLevel,
								"{0} while executing '{1}': {2}", tracingLevel, actionDescription, err.Trim());
						}
					}
				}
			}
		}
	}
}
