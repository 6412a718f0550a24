/*
 * Exposes script commands that configure IGMP snooping, port mirroring and MSTP on network nodes
 * through wizard data handlers. Each command calls Context.StartScript and continues only when
 * that succeeded and the session is authenticated. It then either edits a data handler directly or
 * sends Context.WizardData with Context.Cookie to NetworkConfigurator.TakeWizardStep and loads the
 * returned data back into the handler. Finally it passes the outcome to Report. String overloads
 * parse their text arguments and catch exceptions, reporting only the message through
 * Context.ReportError. The mirroring Add and Remove commands use the existing handler and its
 * ActiveSession instead of creating one, so they act on state left by an earlier mirroring
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.Wizard;

namespace TXCare_Script
{
	public static partial class PythonTXCare
	{
		#region IGMPSnooping

		/// <summary>
		/// Delegates to the snooping handler only after the script start and authentication checks
		/// pass. It then copies the handler's WizardData into Context.WizardData so later commands
		/// see the change. If either check fails, nothing is reported and result keeps what
		/// StartScript returned.
		/// </summary>
		public static void SetIGMPSnoopingReportProcessConfigLevel(Address address, IGMPSnoopingReportProcessConfigLevel value, ref MethodResult result)
		{
			Context.StartScript(out result);
			if (result.Success && Context.IsAuthenticated)
			{
				IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
				dataHandler.SetIGMPSnoopingReportProcessConfigLevel(address, value, ref result);
				Context.WizardData = dataHandler.WizardData;
				Report("SetIGMPSnoopingReportProcessConfigLevel", new[] { address.ToString(), value.ToString() }, result);
			}
		}

		/// <summary>
		/// Enum.Parse matches member names case-sensitively and also accepts numeric strings, even
		/// ones that name no member. An unknown name throws ArgumentException, which the catch
		/// reports. The local result is dropped, so the outcome is visible only through the Report
		/// call in the typed overload.
		/// </summary>
		public static void SetIGMPSnoopingReportForward(string address, string value)
		{
			try
			{
				MethodResult result = new MethodResult();
				SetIGMPSnoopingReportForward(GetAddress(address), (IGMPSnoopingReportFwdOnAllPorts)Enum.Parse(typeof(IGMPSnoopingReportFwdOnAllPorts), value),
											 ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Same flow as the config-level setter: the handler applies the value, and its WizardData
		/// is written back to Context.WizardData before reporting.
		/// </summary>
		public static void SetIGMPSnoopingReportForward(Address address, IGMPSnoopingReportFwdOnAllPorts value, ref MethodResult result)
		{
			Context.StartScript(out result);
			if (result.Success && Context.IsAuthenticated)
			{
				IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
				dataHandler.SetIGMPSnoopingReportFwdOnAllPorts(address, value, ref result);
				Context.WizardData = dataHandler.WizardData;
				Report("SetIGMPSnoopingReportForward", new[] { address.ToString(), value.ToString() }, result);
			}
		}

		/// <summary>
		/// Runs the whole start, check, apply and report flow inline with no typed overload. It
		/// reports the raw argument strings instead of the parsed values.
		/// </summary>
		public static void SetIGMPSnoopingQueryForward(string address, string value)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
					dataHandler.SetIGMPSnoopingQueryFwdOnAllPorts(GetAddress(address), (IGMPSnoopingQueryFwdOnAllPorts)Enum.Parse(typeof(IGMPSnoopingQueryFwdOnAllPorts), value), ref result);
					Context.WizardData = dataHandler.WizardData;
					Report("SetIGMPSnoopingQueryForward", new[] { address, value }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Parses the leave mode by name with Enum.Parse; any parse or address error ends up in
		/// Context.ReportError.
		/// </summary>
		public static void SetPortLeaveMode(string address, string value)
		{
			try
			{
				MethodResult result = new MethodResult();
				SetPortLeaveMode(GetAddress(address), (IGMPSnoopingLeaveMode)Enum.Parse(typeof(IGMPSnoopingLeaveMode), value),
								 ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Has its own try/catch, so a direct caller with a typed address also gets exceptions
		/// reported rather than thrown. Unlike the report-forward setters, it does not copy handler
		/// data back into Context.WizardData.
		/// </summary>
		public static void SetPortLeaveMode(Address address, IGMPSnoopingLeaveMode value, ref MethodResult result)
		{
			try
			{
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
					dataHandler.SetPortLeaveMode(address, value, ref result);
					Report("IGMPSnoopingLeaveMode", new[] { address.ToString(), value.ToString() }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// bool.Parse accepts "true" or "false" in any letter case, with surrounding white space
		/// allowed. Text such as "1" or "yes" throws FormatException, which is caught and reported.
		/// </summary>
		public static void SetPortStaticRouter(string address, string value)
		{
			try
			{
				MethodResult result = new MethodResult();
				SetPortStaticRouter(GetAddress(address), bool.Parse(value), ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Wrapped in try/catch like SetPortLeaveMode, so handler exceptions are reported here as
		/// well.
		/// </summary>
		public static void SetPortStaticRouter(Address address, bool value, ref MethodResult result)
		{
			try
			{
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
					dataHandler.SetPortStaticRouterPort(address, value, ref result);
					Report("SetPortStaticRouter", new[] { address.ToString(), value.ToString() }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Parses the flag with bool.Parse before calling the typed overload below.
		/// </summary>
		public static void SetPortRouterPortLearningDisabled(string address, string value)
		{
			try
			{
				MethodResult result = new MethodResult();
				SetPortRouterPortLearningDisabled(GetAddress(address), bool.Parse(value), ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// This typed overload has no try/catch; exceptions propagate to the caller, and only the
		/// string wrapper reports them.
		/// </summary>
		public static void SetPortRouterPortLearningDisabled(Address address, bool value, ref MethodResult result)
		{
			Context.StartScript(out result);
			if (result.Success && Context.IsAuthenticated)
			{
				IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
				dataHandler.SetPortRouterPortLearningDisabled(address, value, ref result);
				Report("SetPortRouterPortLearningDisabled", new[] { address.ToString(), value.ToString() }, result);
			}
		}

		/// <summary>
		/// Parses the flag with bool.Parse; a parse failure never reaches the handler.
		/// </summary>
		public static void SetPortBlockMulticast(string address, string value)
		{
			try
			{
				MethodResult result = new MethodResult();
				SetPortBlockMulticast(GetAddress(address), bool.Parse(value), ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// No try/catch here either; it relies on the string wrapper for error reporting.
		/// </summary>
		public static void SetPortBlockMulticast(Address address, bool value, ref MethodResult result)
		{
			Context.StartScript(out result);
			if (result.Success && Context.IsAuthenticated)
			{
				IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
				dataHandler.SetPortBlockMulticast(address, value, ref result);
				Report("SetPortBlockMulticast", new[] { address.ToString(), value.ToString() }, result);
			}
		}

		/// <summary>
		/// Stores the parsed value on the handler before it is validated, so a rejected value still
		/// remains set. The check only adds an error code to result and reports it.
		/// </summary>
		public static void SetMaximumResponseTime(string value)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
					dataHandler.MaxResponseTime = int.Parse(value);
					// Integer division truncates. With QueryInterval 12, a value of 125 gives 12
					// and is accepted, while 130 gives 13 and adds the error code.
					if (dataHandler.MaxResponseTime / 10 > dataHandler.QueryInterval)
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.MaxResponseTimeMustBeLessThanQueryInterval, dataHandler.MaxResponseTime, dataHandler.QueryInterval));
					}
					Report("SetMaximumResponseTime", new[] { value }, result);
				}
			}
			catch(Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Applies the value only when the current wizard data belongs to the IGMP wizard, using
		/// IgmpDataHandler rather than the snooping handler. For any other wizard type the value is
		/// silently ignored, but Report is still called with the unchanged result.
		/// </summary>
		internal static void SetQueryInterval (int value, ref MethodResult result)
		{
			Context.StartScript(out result);
			if (result.Success && Context.IsAuthenticated)
			{
				if (Context.WizardData.WizardType == IGMPWizard.WizardType)
				{
					IgmpDataHandler dataHandler = GetDataHandlerOfType<IgmpDataHandler>();
					dataHandler.QueryInterval = value;
				}
				Report("SetQueryInterval", new[] { value.ToString() }, result);
			}
		}

		/// <summary>
		/// The OK start value is replaced, because StartScript assigns result through its out
		/// parameter.
		/// </summary>
		public static void SetQueryInterval(string value)
		{
			try
			{
				MethodResult result = MethodResult.OK;
				SetQueryInterval(int.Parse(value), ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Parses the name as an IGMPSnoopingOperationalVersion member and stores the member's
		/// underlying integer on the handler.
		/// </summary>
		public static void SetOperationalVersion(string value)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					IgmpSnoopingWizardDataHandler dataHandler = GetDataHandlerOfType<IgmpSnoopingWizardDataHandler>();
					dataHandler.OperationalVersion = (int)Enum.Parse(typeof(IGMPSnoopingOperationalVersion), value);
					Report("SetOperationalVersion", new[] { value.ToString() }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Writes the general snooping settings, then one block per entry of the card dictionary
		/// and the port dictionary. Labels are indented so that each card's and port's properties
		/// appear under its address.
		/// </summary>
		private static void ReportIGMPSnooping(IgmpSnoopingWizardDataHandler wizardData)
		{
			wizardData.CreatedProtocol.ToString().WriteLineToConsole("IGMPSnoopingAddress");
			wizardData.MaxResponseTime.ToString().WriteLineToConsole("MaxResponseTime");
			wizardData.OperationalVersion.ToString().WriteLineToConsole("OperationalVersion");
			wizardData.QueryInterval.ToString().WriteLineToConsole("QueryInterval");

			Console.WriteLine("Nodes:");
			foreach (KeyValuePair<Address, IGMPSnoopingCardProperty> item in wizardData.IGMPSnoopingCards)
			{
				item.Value.Address.ToString().WriteLineToConsole("    Address");
				item.Value.IGMPSnoopingMode.ToString().WriteLineToConsole("         Mode");
				item.Value.IGMPSnoopingQueryFwdOnAllPorts.ToString().WriteLineToConsole("         QueryFwdOnAllPorts");
				item.Value.IGMPSnoopingReportFwdOnAllPorts.ToString().WriteLineToConsole("         ReportFwdOnAllPorts");
				item.Value.IGMPSnoopingReportProcessConfigLevel.ToString().WriteLineToConsole("        ReportProcessConfigLevel");
			}

			Console.WriteLine("Ports:");
			foreach (KeyValuePair<Address, IGMPSnoopingPortProperty> item in wizardData.IGMPSnoopingPorts)
			{
				item.Value.Address.ToString().WriteLineToConsole("    Address");
				item.Value.IGMPLeaveMode.ToString().WriteLineToConsole("        LeaveMode");
				item.Value.BlockMulticast.ToString().WriteLineToConsole("        BlockMulticast");
				item.Value.StaticRouterPort.ToString().WriteLineToConsole("        StaticRouterPort");
			}

			Console.WriteLine();
		}

		/// <summary>
		/// Builds a fresh snooping handler and sets the retrieve step and target protocol address
		/// on it before TakeWizardStep is called. The returned data replaces Context.WizardData and
		/// is loaded into the handler. The handler's contents are printed after Report whatever the
		/// step's result was.
		/// </summary>
		public static void PrintIGMPSnooping(string address)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					IgmpSnoopingWizardDataHandler dataHandler = CreateDataHandlerOfType<IgmpSnoopingWizardDataHandler>("IgmpSnoopingWizard");
					dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.RetreiveIGMPSnooping;
					dataHandler.CreatedProtocol = GetAddress(address);
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					Report("PrintIGMPSnooping", new[] { address }, result);
					ReportIGMPSnooping(dataHandler);
				}
			}
			catch (Exception e) 
			{
				Context.ReportError(e.Message);
			}
		}
		#endregion IGMPSnooping

		#region MirrorSession
		/// <summary>
		/// Makes two wizard round trips for the node that owns the destination port. The first
		/// retrieves the current configuration and the second applies it. The step is then reset to
		/// retrieve on the handler. Each TakeWizardStep overwrites result, so only the apply step's
		/// outcome is reported.
		/// </summary>
		public static void CreatePortMirroring(string destinationPortAddress)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					// SelectedNode is derived from the destination port, so the port address must
					// resolve to a port that carries a NodeAddress.
					PortMirroringDataHandler dataHandler = CreateDataHandlerOfType<PortMirroringDataHandler>(PortMirroringWizard.WizardType);
					dataHandler.SelectedDestinationPort = GetPortAddress(destinationPortAddress);
					dataHandler.SelectedNode = dataHandler.SelectedDestinationPort.NodeAddress;
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.applyConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
					Report("CreatePortMirroring", new[] { destinationPortAddress }, result);
				}
			}
			catch(Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Creates a new handler of the port mirroring wizard type on each call instead of reusing
		/// the current one.
		/// </summary>
		static private PortMirroringDataHandler GetPortMirroringDataHandler()
		{
			return CreateDataHandlerOfType<PortMirroringDataHandler>(PortMirroringWizard.WizardType);
		}

		/// <summary>
		/// Runs the same retrieve-then-apply sequence as CreatePortMirroring for the given port.
		/// Only the last step's result is reported.
		/// </summary>
		public static void ModifyPortMirroring(string portAddress)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = CreateDataHandlerOfType<PortMirroringDataHandler>(PortMirroringWizard.WizardType);
					dataHandler.SelectedDestinationPort = GetPortAddress(portAddress);
					dataHandler.SelectedNode = dataHandler.SelectedDestinationPort.NodeAddress;
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.applyConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
					Report("ModifyPortMirroring", new[] { portAddress }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Prints one mirroring session as its destination port plus its ingress and egress port
		/// lists. A null session prints nothing. A missing destination prints an empty label, and
		/// null port lists are treated as empty.
		/// </summary>
		private static void ReportPortMirroring(PortMirroringDataHandler wizardData, SessionObject mirrorSession)
		{
			if (mirrorSession != null)
			{
				// Destination port
				if (wizardData.GetSelectedDestinationPort(mirrorSession) != null)
					wizardData.GetSelectedDestinationPort(mirrorSession).ToString().WriteLineToConsole("DestinationPort");
				else
					Console.WriteLine("DestinationPort:");

				// Ingress ports
				Console.WriteLine("Ingress ports:");
				IEnumerable<Address> ports = wizardData.GetIngressPorts(mirrorSession); ;
				foreach (var port in ports ?? Enumerable.Empty<Address>())
					Console.WriteLine($"    {port}");

				// Egress ports
				Console.WriteLine("Egress ports:");
				ports = wizardData.GetEgressPorts(mirrorSession);
				foreach (var port in ports ?? Enumerable.Empty<Address>())
					Console.WriteLine($"    {port}");

				Console.WriteLine();
			}
		}

		/// <summary>
		/// Selects by node address, not port address, and makes a single retrieve step. Report is
		/// called first, then every retrieved session is printed.
		/// </summary>
		public static void PrintPortMirroring(string address)
		{
			try
			{
				MethodResult result;

				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetPortMirroringDataHandler();
					dataHandler.SelectedNode = GetNodeAddress(address);
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					Report("PrintPortMirroring", new[] { address }, result);
					foreach(var mirrorSession in dataHandler.RetrievedSessionElements)
						ReportPortMirroring(dataHandler, mirrorSession);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Makes three round trips: retrieve, apply, then retrieve again after RemoveSession has
		/// dropped the handler's ActiveSession. result is overwritten by each step, so Report shows
		/// only the final retrieve's outcome.
		/// </summary>
		public static void DeletePortMirroring(string portAddress)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetPortMirroringDataHandler();
					dataHandler.SelectedDestinationPort = GetPortAddress(portAddress);
					dataHandler.SelectedNode = dataHandler.SelectedDestinationPort.NodeAddress;
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.applyConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					dataHandler.RemoveSession(dataHandler.ActiveSession);
					dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
					Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					Report("DeletePortMirroring", new[] { portAddress }, result);
				}
			}
			catch(Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Takes the current mirroring handler and resolves the port with GetPortAddress. mode is
		/// converted by GetEnum, which is given ingress as its fallback value. Each handled case
		/// adds the port to ActiveSession in the matching role and reports the role it used.
		/// </summary>
		public static void AddSourcePort(string port, string mode)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetDataHandlerOfType<PortMirroringDataHandler>();
					MirroringSourcePortConfig sourcePortConfigEnum;
					Enum.TryParse(mode, true, out sourcePortConfigEnum);
					var sourcePortConfig = GetEnum(mode, MirroringSourcePortConfig.ingress);
					switch (sourcePortConfig)
					{
						case MirroringSourcePortConfig.ingress:
							dataHandler.AddIngressPort(GetPortAddress(port), dataHandler.ActiveSession, ref result);
							Report("AddSourcePort", new[] { port, MirroringSourcePortConfig.ingress.ToString() }, result);
							break;
						case MirroringSourcePortConfig.egress:
							dataHandler.AddEgressPort(GetPortAddress(port), dataHandler.ActiveSession, ref result);
							Report("AddSourcePort", new[] { port, MirroringSourcePortConfig.egress.ToString() }, result);
							break;
						case MirroringSourcePortConfig.available:
							dataHandler.AddAvailableSourcePort(GetPortAddress(port), dataHandler.ActiveSession, ref result);
							Report("AddSourcePort", new[] { port, MirroringSourcePortConfig.available.ToString() }, result);
							break;
					}
				}
			}
			catch(Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Adds the port as ingress to the current handler's ActiveSession. The port is resolved
		/// with GetAddress rather than GetPortAddress.
		/// </summary>
		public static void AddIngressPort(string port)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetDataHandlerOfType<PortMirroringDataHandler>();
					dataHandler.AddIngressPort(GetAddress(port), dataHandler.ActiveSession, ref result);
					Report("AddIngressPort", new[] { port }, result);
				}
			}
			catch(Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Counterpart of AddIngressPort for the egress role, on the same ActiveSession.
		/// </summary>
		public static void AddEgressPort(string port)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetDataHandlerOfType<PortMirroringDataHandler>();
					dataHandler.AddEgressPort(GetAddress(port), dataHandler.ActiveSession, ref result);
					Report("AddEgressPort", new[] { port }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Removes the port from ActiveSession through the handler's generic source removal,
		/// without naming a direction.
		/// </summary>
		public static void RemoveSourcePort(string port)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetDataHandlerOfType<PortMirroringDataHandler>();
					dataHandler.RemoveSourcePort(GetAddress(port), dataHandler.ActiveSession, ref result);
					Report("RemoveSourcePort", new[] { port }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Removes the port only from the ingress role of ActiveSession.
		/// </summary>
		public static void RemoveIngressPort(string port)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetDataHandlerOfType<PortMirroringDataHandler>();
					dataHandler.RemoveIngressPort(GetAddress(port), dataHandler.ActiveSession, ref result);
					Report("RemoveIngressPort", new[] { port }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Removes the port only from the egress role of ActiveSession.
		/// </summary>
		public static void RemoveEgressPort(string port)
		{
			try
			{
				MethodResult result;
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					PortMirroringDataHandler dataHandler = GetDataHandlerOfType<PortMirroringDataHandler>();
					dataHandler.RemoveEgressPort(GetAddress(port), dataHandler.ActiveSession, ref result); ;
					Report("RemoveEgressPort", new[] { port }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Makes no StartScript or authentication check and has no try/catch. It creates a handler,
		/// makes one retrieve step for nodeAddress, and hands result back through out. The handler
		/// is returned even if the step failed.
		/// </summary>
		public static IPortMirroringDataHandler RetrievePortMirroringDataHandler(Address nodeAddress, out MethodResult result)
		{
			PortMirroringDataHandler dataHandler = CreateDataHandlerOfType<PortMirroringDataHandler>(PortMirroringWizard.WizardType);
			dataHandler.SelectedNode = nodeAddress;
			dataHandler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;
			Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
			dataHandler.LoadWizardData(Context.WizardData);
			return dataHandler;
		}

		#endregion MirrorSession

		#region Mstp

		/// <summary>
		/// Starts from MethodResult.OK, which StartScript in the typed overload replaces.
		/// </summary>
		public static void DeleteMstpInstance(string address)
		{
			try
			{
				MethodResult result = MethodResult.OK;
				DeleteMstpInstance(GetAddress(address), ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Deletes the protocol at the address with one direct configurator call instead of a
		/// wizard step.
		/// </summary>
		public static void DeleteMstpInstance(Address address, ref MethodResult result)
		{
			try
			{
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					NetworkConfigurator.DeleteProtocol(address, Context.Cookie, out result);
					Report("DeleteMstpInstance", new[] { address.ToString() }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Parses nothing; it forwards the name to the typed overload and reports any exception.
		/// </summary>
		public static void CreateMstpInstance(string name)
		{
			try
			{
				MethodResult result = MethodResult.OK;
				CreateMstpInstance(name, ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Prepares the create step entirely on the client with no configurator round trip. It
		/// fixes InstanceId at 0 and CIST at true, then stores the handler's WizardData in Context
		/// for a later step to send.
		/// </summary>
		public static void CreateMstpInstance(string name, ref MethodResult result)
		{
			try
			{
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					MstpDataHandler dataHandler = CreateDataHandlerOfType<MstpDataHandler>("MstpWizard");
					dataHandler.WizardStep = MstpDataHandler.WizardSteps.CreateMstpInstance;
					dataHandler.Name = name;
					dataHandler.InstanceId = 0;
					dataHandler.CIST = true;
					Context.WizardData = dataHandler.WizardData;
					Report("CreateMstpInstance", new[] { name }, result);
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		public static void ModifyMstpInstance(string protocolAddress)
		{
			try
			{
				MethodResult result = MethodResult.OK;
				ModifyMstpInstance(NetworkConfigurator, GetAddress(protocolAddress), ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Uses the configurator passed in rather than the NetworkConfigurator property. It
		/// retrieves the instance at protocolAddress and loads the result. Only on success does it
		/// switch the handler to the modify step and report; a failed retrieve is not reported
		/// here.
		/// </summary>
		public static void ModifyMstpInstance(IWCFNetworkConfigurator networkConfigurator, Address protocolAddress, ref MethodResult result)
		{
			try
			{
				Context.StartScript(out result);
				if (result.Success && Context.IsAuthenticated)
				{
					MstpDataHandler dataHandler = CreateDataHandlerOfType<MstpDataHandler>("MstpWizard");
					dataHandler.WizardStep = MstpDataHandler.WizardSteps.RetrieveMstpInstance;
					dataHandler.CreatedProtocol = protocolAddress;
					Context.WizardData = networkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					dataHandler.LoadWizardData(Context.WizardData);
					if (result.Success)
					{
						dataHandler.WizardStep = MstpDataHandler.WizardSteps.ModifyMstpInstance;
						dataHandler.CreatedProtocol = protocolAddress;
                        Report("ModifyMstpInstance", new[] { protocolAddress.ToString() }, result);
					}
				}
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}

		/// <summary>
		/// Passes the NetworkConfigurator property and an OK start result to the typed overload,
		/// reporting any exception by message.
		/// </summary>
		public static void ModifyMstpRegion(string region)
		{
			try
			{
				MethodResult result = MethodResult.OK;
				ModifyMstpRegion(NetworkConfigurator, region, ref result);
			}
			catch (Exception e)
			{
				Context.ReportError(e.Message);
			}
		}
		#endregion Mstp
	}
}
