/*
 * Exposes script commands that configure PIM multicast routing and virtual router (VRF) instances
 * through the network configurator's wizard data handlers, plus a few commands shared by several
 * wizards. Most commands come in pairs. A public overload takes the script's strings, converts
 * them, and turns any exception into Context.ReportError. The other overload starts the script
 * step with Context.StartScript, goes on only when that succeeds and the context is authenticated,
 * applies the change to a wizard data handler, and logs the command with Report. The VRF setters,
 * SetIPAddress, SetProtocolName and the VRF branch of RemoveService also require
 * Context.WizardData to belong to the VRF wizard, and otherwise do nothing. PrintPIM,
 * ModifyVirtualRouter and both RetrieveVrf helpers send Context.WizardData through TakeWizardStep
 * with the session cookie and store the returned data back in Context.WizardData.
 */
using System;
using System.ServiceModel;
using System.Linq;
using BELROBEX; 
using BELROBEX.Common;  
using BELROBEX.IocContainer;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator; 
using BELROBEX.NetworkConfigurator.AclIpXtran; 
using BELROBEX.NetworkConfigurator.CutLinkInsertNode; 
using BELROBEX.NetworkConfigurator.GlueLinkWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard; 

// PIM
using BELROBEX.NetworkConfigurator.Wizard;

// IGMP
using BELROBEX.NetworkConfigurator.VRFWizard;

//VRRP
using BELROBEX.NetworkConfigurator.VRRP;

// LAN QoS

// MRP
using BELROBEX.NetworkConfigurator.STP;

namespace TXCare_Script
{
	public static partial class PythonTXCare
	{
		#region PIM Routers

        /// <summary>
        /// Sets the interface as a rendezvous point candidate.
        /// </summary>
        /// <param name="vrfAddress">VRF instance address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="state">True - set interface as a rendezvous point candidate. False - otherwise.</param>
        /// <param name="priority">Rendezvous point priority.</param>
        internal static void SetInterfaceAsRvPointCandidate(Address vrfAddress, Address interfaceAddress, bool state, int priority, out MethodResult result)
        {
            // StartScript assigns result, and its Success gates everything below together with
            // authentication, so an unauthenticated session changes nothing and writes no report.
            Context.StartScript(out result);

            if (result.Success && Context.IsAuthenticated)
            {
                // The handler receives result by ref and may update it, so the outcome logged by
                // Report is the handler's, not only that of StartScript.
                GetDataHandlerOfType<PIMDataHandler>().SetInterfaceAsRvPointCandidate(vrfAddress, interfaceAddress, state, priority, ref result);

                // Report logs the command name with each argument as text, so a call with state
                // true and priority 5 is logged with "True" and "5".
                Report("SetInterfaceAsRvPointCandidate", new string[] { vrfAddress.ToString(), interfaceAddress.ToString(), state.ToString(), priority.ToString() }, result);
            }
        }
        /// <summary>
        /// String entry point for scripts; every text argument is converted here before the typed
        /// overload runs.
        /// </summary>
        public static void SetInterfaceAsRvPointCandidate(string vrfAddress, string interfaceAddress, string state, string priority)
        {
            try
            {
                MethodResult result;
                bool bstate;
                // bool.TryParse ignores case but accepts only true/false words, and its return
                // value is discarded; text such as "yes" or "1" becomes false, which clears the
                // candidate instead of raising an error.
                bool.TryParse(state, out bstate);
                int ipriority;
                // A priority that is not an integer or is out of int range, such as "high" or "",
                // silently becomes 0, unlike the PIM setters below that use int.Parse and report
                // the failure.
                int.TryParse(priority, out ipriority);
                // Any exception from address conversion or from the call itself ends up in the
                // catch below rather than stopping the script.
                SetInterfaceAsRvPointCandidate(Address.FromString(vrfAddress), Address.FromString(interfaceAddress), bstate, ipriority, out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                // Only the exception message is reported, and the script carries on with its next
                // command.
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the interface as a bootstrap candidate.
        /// </summary>
        /// <param name="vrfAddress">VRF instance address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="state">True - set interface as a bootstrap candidate. False - otherwise.</param>
        /// <param name="priority">Bootstrap router priority.</param>
		internal static void SetInterfaceAsBootstrapCandidate(Address vrfAddress, Address interfaceAddress, bool state, int priority, out MethodResult result)
		{
			// Same gate as the rendezvous point variant: a failed StartScript or an
			// unauthenticated context skips the change and the report.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				// The handler may change result through the ref argument before it is logged.
				GetDataHandlerOfType<PIMDataHandler>().SetInterfaceAsBootstrapCandidate(vrfAddress, interfaceAddress, state, priority, ref result);

                // The logged command name is "SetInterfaceAsBootCandidate", which differs from the
                // method name, so searches of the report must use this spelling.
                Report("SetInterfaceAsBootCandidate", new string[] { vrfAddress.ToString(), interfaceAddress.ToString(), state.ToString(), priority.ToString() }, result);
            }
		}
        public static void SetInterfaceAsBootstrapCandidate(string vrfAddress, string interfaceAddress, string state, string priority)
        {
            try
            {
                MethodResult result;
                bool bstate;
                // Unrecognised state text parses to false, so a mistyped value turns the bootstrap
                // candidate off without any error.
                bool.TryParse(state, out bstate);
                int ipriority;
                // A non-numeric priority becomes 0 here with no error reported.
                int.TryParse(priority, out ipriority);
                SetInterfaceAsBootstrapCandidate(Address.FromString(vrfAddress), Address.FromString(interfaceAddress), bstate, ipriority, out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the PIM hold time.
        /// </summary>
        /// <param name="value">Hold time value.</param>
        internal static void SetPIMHoldTime(int value, out MethodResult result)
        {
			// The hold time applies to the PIM handler as a whole, with no protocol or interface
			// address.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				// The value is assigned straight to the HoldTime property with no ref result, so
				// the result that Report logs is still the one produced by StartScript.
				GetDataHandlerOfType<PIMDataHandler>().HoldTime = value;

                Report("SetPIMHoldTime", new string[] { value.ToString() }, result);
            }
        }
        /// <summary>
        /// Unlike the candidate setters, this overload reports bad input instead of defaulting it.
        /// </summary>
        public static void SetPIMHoldTime(string value)
        {
            try
            {
                MethodResult result;
                // int.Parse throws FormatException for text such as "abc" and OverflowException
                // for values beyond the int range; either one is caught below, so no hold time is
                // set.
                SetPIMHoldTime(int.Parse(value), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the interface message interval.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">Message interval value.</param>
		internal static void SetPIMInterfaceMessageInterval(Address protocolAddress, Address interfaceAddress, int value, out MethodResult result)
		{
			// Opens the script step; the interval is applied only when it succeeds and the session
			// is authenticated.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // The protocol and interface addresses select which PIM interface entry receives
                // the interval; the handler may update result.
                GetDataHandlerOfType<PIMDataHandler>().SetInterfaceMessageInterval(protocolAddress, interfaceAddress, value, ref result);

                // The logged name drops the PIM prefix that the method name carries.
                Report("SetInterfaceMessageInterval", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void SetPIMInterfaceMessageInterval(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // A non-numeric value throws before the typed overload runs, so StartScript is
                // never reached for bad input.
                SetPIMInterfaceMessageInterval(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), int.Parse(value), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        
        /// <summary>
        /// Sets the interface query interval.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">Query interval value.</param>
		internal static void SetPIMInterfaceQueryInterval(Address protocolAddress, Address interfaceAddress, int value, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // Same pattern as the message interval, targeting the query interval of the
                // addressed interface.
                GetDataHandlerOfType<PIMDataHandler>().SetInterfaceQueryInterval(protocolAddress, interfaceAddress, value, ref result);

                // The logged name is "SetInterfaceQueryInterval", without the PIM prefix.
                Report("SetInterfaceQueryInterval", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void SetPIMInterfaceQueryInterval(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // A value such as "30s" fails int.Parse and is reported through the catch with
                // nothing changed.
                SetPIMInterfaceQueryInterval(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), int.Parse(value), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the interface DR priority.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">DR Priority value.</param>
		internal static void SetPIMInterfaceDrPriority(Address protocolAddress, Address interfaceAddress, int value, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // Sets the designated router priority on the addressed PIM interface; the handler
                // may update result.
                GetDataHandlerOfType<PIMDataHandler>().SetInterfaceDrPriority(protocolAddress, interfaceAddress, value, ref result);

                Report("SetInterfaceDrPriority", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void SetPIMInterfaceDrPriority(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // Both addresses are converted before the value is parsed, so a bad address is
                // reported before a bad number is noticed.
                SetPIMInterfaceDrPriority(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), int.Parse(value), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the interface holdtime.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">Holdtime value.</param>
		internal static void SetPIMInterfaceHoldTime(Address protocolAddress, Address interfaceAddress, int value, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // Unlike SetPIMHoldTime, which sets one value on the handler, this sets a hold
                // time on a single addressed interface through the handler method.
                GetDataHandlerOfType<PIMDataHandler>().SetInterfaceHoldTime(protocolAddress, interfaceAddress, value, ref result);

                Report("SetInterfaceHoldTime", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void SetPIMInterfaceHoldTime(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // Any conversion or parsing failure is reported here and the interface keeps its
                // previous hold time.
                SetPIMInterfaceHoldTime(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), int.Parse(value), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
		
        /// <summary>
        /// Sets the rendezvous point priority.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">Rendezvous point priority.</param>
		internal static void SetRvPointPriority(Address protocolAddress, Address interfaceAddress, int value, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // Changes the priority of an existing rendezvous point entry addressed by protocol
                // and interface, whereas SetInterfaceAsRvPointCandidate also switches candidacy on
                // or off.
                GetDataHandlerOfType<PIMDataHandler>().SetRvPointPriority(protocolAddress, interfaceAddress, value, ref result);

                Report("SetRvPointPriority", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void SetRvPointPriority(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // The value must be a valid int, otherwise the exception message is reported and
                // nothing changes.
                SetRvPointPriority(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), int.Parse(value), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the bootstrap priority.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">Bootstrap priority.</param>
		internal static void SetBootstrapPriority(Address protocolAddress, Address interfaceAddress, int value, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // Adjusts the bootstrap priority for the addressed interface; the handler may set
                // result.
                GetDataHandlerOfType<PIMDataHandler>().SetBootstrapPriority(protocolAddress, interfaceAddress, value, ref result);

                Report("SetBootstrapPriority", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void SetBootstrapPriority(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // Parsing failures are reported through the catch, as in the other priority
                // setters.
                SetBootstrapPriority(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), int.Parse(value), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Adds the rendezvous point candidate to the interface.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">Multicast IP address range.</param>
		internal static void AddRvPointRange(Address protocolAddress, Address interfaceAddress, string value, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // The range is passed on as raw text; nothing in this method parses or checks its
                // format.
                GetDataHandlerOfType<PIMDataHandler>().AddRvPointRange(protocolAddress, interfaceAddress, value, ref result);

                // The range string is logged exactly as the script supplied it.
                Report("AddRvPointRange", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void AddRvPointRange(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // Only the two addresses are converted; the range text goes through unchanged.
                AddRvPointRange(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), value, out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
		
        /// <summary>
        /// Removes the rendezvous point candidate.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
        /// <param name="value">Multicast IP address range.</param>
		internal static void RemoveRvPointRange(Address protocolAddress, Address interfaceAddress, string value, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // Removes one range, matched by the text given, from the candidate on the
                // addressed interface.
                GetDataHandlerOfType<PIMDataHandler>().RemoveRvPointRange(protocolAddress, interfaceAddress, value, ref result);

                Report("RemoveRvPointRange", new string[] { protocolAddress.ToString(), interfaceAddress.ToString(), value.ToString() }, result);
            }
		}
        public static void RemoveRvPointRange(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // Range text is passed unchanged, so it has to match the form in which the range
                // was added.
                RemoveRvPointRange(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), value, out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Removes all rendezvous point ranges.
        /// </summary>
        /// <param name="protocolAddress">PIM instance protocol address.</param>
        /// <param name="interfaceAddress">PIM enabled interface address.</param>
		internal static void RemoveAllRvPointRanges(Address protocolAddress, Address interfaceAddress, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
                // Clears every range of the candidate on this interface in one call rather than
                // removing them one by one.
                GetDataHandlerOfType<PIMDataHandler>().RemoveAllRvPointRanges(protocolAddress, interfaceAddress, ref result);

                Report("RemoveAllRvPointRanges", new string[] { protocolAddress.ToString(), interfaceAddress.ToString() }, result);
            }
		}
        public static void RemoveAllRvPointRanges(string protocolAddress, string interfaceAddress)
        {
            try
            {
                MethodResult result;
                // Takes no range argument; only the two addresses are converted.
                RemoveAllRvPointRanges(Address.FromString(protocolAddress), Address.FromString(interfaceAddress), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        
        /// <summary>
        /// Prints the data for the specified PIM instance.
        /// </summary>
        /// <param name="nc">IWCFNetworkConfigurator object.</param>
        internal static void PrintPIM(IWCFNetworkConfigurator nc, Address address, out MethodResult result)
		{
			// Opens the script step; printing happens only when it succeeds and the context is
			// authenticated.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				// A new PIM data handler is created for the PIM wizard type, instead of the
				// current handler that the setters above fetch with GetDataHandlerOfType.
				PIMDataHandler barWizard = CreateDataHandlerOfType<PIMDataHandler>(PIMWizard.WizardType);

				// The step and the instance address are set before TakeWizardStep so the request
				// asks for the instance at this address.
				barWizard.WizardStep = PIMWizardStep.CreatePIM;
				barWizard.CreatedProtocol= address;
				// The configurator's reply replaces Context.WizardData, and result is overwritten
				// with the outcome of the step.
				Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
				// After the step the handler is put into modify mode and reset to the CreatePIM
				// step, which is the state it is left in for the commands that follow.
				barWizard.ModifyMode = true;
				barWizard.WizardStep = PIMWizardStep.CreatePIM;

				// Points the context back at the handler's WizardData after the mode and step
				// changes, so the context and the handler refer to the same data.
				Context.WizardData = barWizard.WizardData;
				
				// Prints from the handler without checking the result returned by TakeWizardStep,
				// and no Report entry is written for this command.
				ReportPIM(barWizard);
			}
		}
		public static void PrintPIM(string address)
		{
			try
			{
                MethodResult result;
                // Uses GetAddress instead of Address.FromString to convert the address and passes
                // the shared NetworkConfigurator.
                PrintPIM(NetworkConfigurator, GetAddress(address), out result);
            }
			/// catch errors
			catch (Exception ex)
			{
				Context.ReportError(ex.Message);
			}
		}
		
		/// <summary>
		/// Prints sections to the console in a fixed order: instance and component number,
		/// interfaces, bootstrap candidates, hold time, then rendezvous point candidates with their
		/// multicast ranges.
		/// </summary>
		private static void ReportPIM(PIMDataHandler wizardData)
		{
			wizardData.CreatedProtocol.ToString().WriteLineToConsole("PIM instance");
			wizardData.ComponentNumber.ToString().WriteLineToConsole("Component Number");
			
			Console.WriteLine("PIM interfaces:");
			// The counter is incremented before printing, so numbering starts at 1; with two
			// interfaces the headings are "PIM interface 1:" and "PIM interface 2:".
			int i = 0;
			
			// Entries print in the order in which the Values collection enumerates them, not
			// sorted by address.
			foreach (BELROBEX.NetworkConfigurator.PIM.PIMInterface intfdata in wizardData.SelectedInterfaces.Values)
            {
                i++;
                
                Console.WriteLine("\tPIM interface " + i + ":");
                intfdata.VrfAddress.ToString().WriteLineToConsole("\t\tVirtual Router");
                intfdata.InterfaceAddress.ToString().WriteLineToConsole("\t\tInterface port/vlan");
                // IpAddress is already a string, so it is printed without ToString.
                intfdata.IpAddress.WriteLineToConsole("\t\tIP-Address");
                intfdata.MessageInterval.ToString().WriteLineToConsole("\t\tMessage Interval");
                intfdata.QueryInterval.ToString().WriteLineToConsole("\t\tQuery Interval");
                intfdata.DrPriority.ToString().WriteLineToConsole("\t\tDR Priority");
            }

            Console.WriteLine("PIM Bootstrap Candidates:");
			// The shared counter is reset so that bootstrap candidates are numbered from 1 again.
			i = 0;
			foreach (BELROBEX.NetworkConfigurator.PIM.PIMBootstrap sbdata in wizardData.SelectedBootstraps.Values)
            {
                i++;
                
                Console.WriteLine("\tPIM Bootstrap Candidate " + i + ":");
                sbdata.VrfAddress.ToString().WriteLineToConsole("\t\tVirtual Router");
                sbdata.InterfaceAddress.ToString().WriteLineToConsole("\t\tInterface port/vlan");
                sbdata.IpAddress.WriteLineToConsole("\t\tIP-Address");
                sbdata.Priority.ToString().WriteLineToConsole("\t\tPriority");
            }

            // The hold time line is printed even when no bootstrap or rendezvous point candidates
            // exist.
            wizardData.HoldTime.ToString().WriteLineToConsole("Hold Time");

            Console.WriteLine("PIM Rendez-Vous point Candidates:");
			// Reset again so the rendezvous point candidates also start at 1.
			i = 0;
			foreach (BELROBEX.NetworkConfigurator.PIM.PIMRvPoint rvdata in wizardData.SelectedRvPoints.Values)
            {
                i++;
                
                Console.WriteLine("\tPIM Rendez-Vous point Candidate " + i + ":");
                rvdata.VrfAddress.ToString().WriteLineToConsole("\t\tVirtual Router");
                rvdata.InterfaceAddress.ToString().WriteLineToConsole("\t\tInterface port/vlan");
                rvdata.IpAddress.WriteLineToConsole("\t\tIP-Address");
                rvdata.Priority.ToString().WriteLineToConsole("\t\tPriority");
                Console.WriteLine("\t\tMulticast group ranges:");
                // The range counter restarts for each candidate, so the second range of any
                // candidate is labelled "2 Multicast IP-Address".
                int j = 0;
                foreach (string ipr in rvdata.Ranges)
                {
                    j++;
                    ipr.WriteLineToConsole("\t\t\t" + j.ToString() + " Multicast IP-Address");
                }
            }
		}
		#endregion
		
		#region VRF Routers
		/// <summary>
		/// Creates a Virtual Router instance.
		/// </summary> 
		/// <param name="name">Virtual Router instance name.</param>
		/// <param name="nodeAddress">Virtual Router node.</param>
        internal static void CreateVirtualRouter(string name, string nodeAddress, out MethodResult result)
		{
			// Creation is gated by StartScript success and authentication like the other commands.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				// Creates a new VRF data handler; the setters below look for this wizard type in
				// Context.WizardData.
				VrfDataHandler vrfWizard = CreateDataHandlerOfType<VrfDataHandler>(VRFWizard.WizardType);

				// Only fills in the handler with the createVrfInstance step, the name and the
				// owner node; no TakeWizardStep is called here, so nothing is sent to the
				// configurator by this command.
				vrfWizard.WizardStep = VrfDataHandler.VrfWizardStep.createVrfInstance;
				vrfWizard.InstanceName = name;
				// The node text is converted with GetAddress, while Report below logs the original
				// strings.
				vrfWizard.SelectedOwner = GetAddress(nodeAddress);

                Report("CreateVirtualRouter", new string[] { name, nodeAddress }, result);
            }
            
        }
		public static void CreateVirtualRouter(string name, string nodeAddress)
		{
			try
			{
                MethodResult result;
                CreateVirtualRouter(name, nodeAddress, out result);
            }
			/// catch errors
			catch (Exception ex)
			{
				Context.ReportError(ex.Message);
			}
		}

		/// <summary>
		/// Updates the Virtual Router instance.
		/// </summary> 
		/// <param name="address">Virtual Router instance address.</param>
		/// <param name="nc">Network Configurator object.</param>
        internal static void ModifyVirtualRouter(string address, IWCFNetworkConfigurator nc, out MethodResult result)
		{
			// Opens the script step; the retrieval below needs a successful start and an
			// authenticated context.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				// A fresh VRF handler is created for the instance being modified.
				VrfDataHandler vrfWizard = CreateDataHandlerOfType<VrfDataHandler>(VRFWizard.WizardType);

				// The retrieveCurrentConfiguration step combined with the instance address asks
				// the configurator for the existing settings of that VRF.
				vrfWizard.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;

                vrfWizard.CreatedVRFInstance = GetAddress(address);

                // The reply replaces Context.WizardData, and result now holds the step's outcome,
                // which is what Report logs.
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                // The step is advanced only after the retrieval, leaving the handler at
                // getAvailableRouterPorts; this command does not send that step.
                vrfWizard.WizardStep = VrfDataHandler.VrfWizardStep.getAvailableRouterPorts;

                Report("ModifyVirtualRouter", new string[] { address }, result);
            }
		}
		public static void ModifyVirtualRouter(string address)
        {
			try
			{
                MethodResult result;
                // Passes the shared NetworkConfigurator, so scripts supply only the address.
                ModifyVirtualRouter(address, NetworkConfigurator, out result);
            }
			/// catch errors
			catch (Exception ex)
			{
				Context.ReportError(ex.Message);
			}
		}
		
		/// <summary>
		/// Deletes a Virtual Router instance.
		/// </summary>
		/// <param name="address">Virtual Router instance address.</param>
		public static void DeleteVirtualRouter(string address)
        {
			try
			{
				MethodResult result;
				// Deletion uses no wizard: after the usual gate, DeleteProtocol is called directly
				// on the configurator with the session cookie.
				Context.StartScript(out result);

				if (result.Success && Context.IsAuthenticated)
				{	
					
					// result is overwritten by the deletion outcome, and that is what Report logs.
					NetworkConfigurator.DeleteProtocol(GetAddress(address), Context.Cookie, out result);
					
					Report("DeleteVirtualRouter", new string[] { address }, result);
				}
			}
			/// catch errors
			catch (Exception ex)
			{
				Context.ReportError(ex.Message);
			}
		}
		
        /// <summary>
        /// Sets the ip address on the specified port.
        /// </summary> 
		/// <param name="portvlanAddress">Port or virtual lan address.</param>
        /// <param name="ipAddress">Ip address string.</param>
        internal static void SetIPAddress(string portvlanAddress, string ipAddress, out MethodResult result)
        {
			// Opens the script step before the wizard type and membership checks.
			Context.StartScript(out result);

			// The WizardType check makes the command do nothing, and report nothing, unless a VRF
			// wizard is current.
			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				var vrfWizard = GetDataHandlerOfType<VrfDataHandler>();
				var pa = Address.FromString(portvlanAddress);

				// The address must already be inserted as a port or as a virtual LAN of this VRF;
				// otherwise the error below is reported.
				if (vrfWizard.InsertedPorts.Contains(pa) || vrfWizard.InsertedVirtualLans.Contains(pa))
				{
					// Only port and service addresses are handled; an inserted address of any
					// other type falls through with no change and no report.
					if(pa != null && pa.AddressType == AddressType.PortAddress)
					{
						vrfWizard.SetPortIPAddress(pa, ipAddress);

						Report("SetIPAddress", new string[] { pa.ToString(), ipAddress }, result);
					}
					else if (pa != null && pa.AddressType == AddressType.ServiceAddress)
					{
						// Service addresses are treated as virtual LANs and set through the
						// virtual LAN method.
						vrfWizard.SetVirtualLanIPAddress(pa, ipAddress);

						Report("SetIPAddress", new string[] { pa.ToString(), ipAddress }, result);
					}
				}
				else
				{
					// The error carries the original address text so the script output shows which
					// element was rejected.
					Context.ReportError("Element is not inserted into this Virtual Router", portvlanAddress);
				}
			}
        }
        public static void SetIPAddress(string portvlanAddress, string ipAddress)
        {
            try
            {
                MethodResult result;
                // Both arguments stay as text here; conversion happens inside the typed overload.
                SetIPAddress(portvlanAddress, ipAddress, out result);
            }
			/// catch errors
			catch (Exception ex)
			{
				Context.ReportError(ex.Message);
			}
        }
        
        /// <summary>
        /// Sets the IP redirects.
        /// </summary>
        /// <param name="enable">True - redirects enabled. False - otherwise.</param>
		public static void SetVirtualRouterSendICMPRedirects(bool enable, out MethodResult result)
        {
			// Public with an out result, so callers can check the outcome directly, unlike the
			// internal PIM overloads.
			Context.StartScript(out result);

			// Outside a VRF wizard the flag is not set and nothing is logged.
			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				GetDataHandlerOfType<VrfDataHandler>().IPRedirects = enable;

				// The logged name "SetVrfRedirectEnable" differs from the method name.
				Report("SetVrfRedirectEnable", new string[] { enable.ToString() }, result);
			}
        }
        public static void SetVirtualRouterSendICMPRedirects(string enable)
        {
			try
			{
                MethodResult result;
                // GetBool receives the text together with the VirtualRouter default constant for
                // redirects.
                SetVirtualRouterSendICMPRedirects(GetBool(enable, BELROBEX.NetworkConfigurator.VRF.VirtualRouter.DEFAULT_IPREDIRECTS), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        
        /// <summary>
        /// Sets the IP unreachables.
        /// </summary>
        /// <param name="enable">True - unreachables enabled. False - otherwise.</param>
		public static void SetVirtualRouterSendICMPUnreachable(bool enable, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				// Sets the unreachables flag on the current VRF handler only when the VRF wizard
				// is active.
				GetDataHandlerOfType<VrfDataHandler>().IPUnreachables = enable;

				Report("SetVrfSendIPUnreachable", new string[] { enable.ToString() }, result);
			}
        }
        public static void SetVirtualRouterSendICMPUnreachable(string enable)
        {
			try
            {
                MethodResult result;
                // The unreachables default constant goes to GetBool together with the text.
                SetVirtualRouterSendICMPUnreachable(GetBool(enable, BELROBEX.NetworkConfigurator.VRF.VirtualRouter.DEFAULT_IPUNREACHABLES), out result);
			}
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        
        /// <summary>
        /// Sets the IP mask reply.
        /// </summary>
        /// <param name="enable">True - mask replies enabled. False - otherwise.</param>
		public static void SetVirtualRouterSendICMPMaskReply(bool enable, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				// Sets the mask reply flag; the same wizard-type gate applies.
				GetDataHandlerOfType<VrfDataHandler>().IPMaskReply = enable;

				Report("SetVrfSendIPMaskReply", new string[] { enable.ToString() }, result);
			}
        }
        public static void SetVirtualRouterSendICMPMaskReply(string enable)
        {
			try
			{
                MethodResult result;
                // Uses the mask reply default constant with GetBool.
                SetVirtualRouterSendICMPMaskReply(GetBool(enable, BELROBEX.NetworkConfigurator.VRF.VirtualRouter.DEFAULT_IPMASKREPLY), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        
        /// <summary>
        /// Sets the IP echo reply.
        /// </summary>
        /// <param name="enable">True - echo replies enabled. False - otherwise.</param>
		public static void SetVirtualRouterSendICMPEchoReply(bool enable, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				// Sets the echo reply flag on the current VRF handler.
				GetDataHandlerOfType<VrfDataHandler>().IPEchoReply = enable;

				Report("SetVrfSendIPEchoReply", new string[] { enable.ToString() }, result);
			}
        }
        public static void SetVirtualRouterSendICMPEchoReply(string enable)
        {
			try
			{
                MethodResult result;
                // Uses the echo reply default constant with GetBool.
                SetVirtualRouterSendICMPEchoReply(GetBool(enable, BELROBEX.NetworkConfigurator.VRF.VirtualRouter.DEFAULT_IPECHOREPLY), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        
        /// <summary>
        /// Sets the IP default TTL.
        /// </summary>
        /// <param name="ttl">TTL value</param>
		public static void SetVirtualRouterIpDefaultTTL(int ttl, out MethodResult result)
		{
			// Opens the script step; the TTL is stored only inside an authenticated VRF wizard.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				// The TTL is assigned as given; this method applies no range check.
				GetDataHandlerOfType<VrfDataHandler>().IPDefaultTTL = ttl;

                Report("SetVrfDefaultTTL", new string[] { ttl.ToString() }, result);
            }
        }
        public static void SetVirtualRouterIpDefaultTTL(string ttl)
        {
			try
			{
                MethodResult result;
                // GetInt receives the text together with the VirtualRouter default TTL constant.
                SetVirtualRouterIpDefaultTTL(GetInt(ttl, BELROBEX.NetworkConfigurator.VRF.VirtualRouter.DEFAULT_DEFAULTTTL), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        
        /// <summary>
        /// Sets the ARP retries.
        /// </summary>
        /// <param name="arpRetries">ARP retries value</param>
        public static void SetVirtualRouterARPRetries(int arpRetries, out MethodResult result)
        {
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				// The retry count is stored as given on the VRF handler.
				GetDataHandlerOfType<VrfDataHandler>().ARPRetries = arpRetries;

				Report("SetVrfARPMaxRetries", new string[] { arpRetries.ToString() }, result);
			}
        }
        public static void SetVirtualRouterARPRetries(string arpRetries)
        {
            try
            {
                MethodResult result;
                // GetInt receives the text together with the default ARP retries constant.
                SetVirtualRouterARPRetries(GetInt(arpRetries, BELROBEX.NetworkConfigurator.VRF.VirtualRouter.DEFAULT_ARPRETRIES), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
		}
        
        /// <summary>
        /// Sets the ARP cache timeout.
        /// </summary>
        /// <param name="cacheTimeout">ARP cache timeout value</param>
        public static void SetVirtualRouterARPTimeout(int cacheTimeout, out MethodResult result)
        {
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				// The cache timeout is stored on the VRF handler without a range check here.
				GetDataHandlerOfType<VrfDataHandler>().ARPTimeout = cacheTimeout;

				Report("SetVrfARPCacheTimeout", new string[] { cacheTimeout.ToString() }, result);
			}
        }
        public static void SetVirtualRouterARPTimeout(string cacheTimeout)
        {
			try
            {
                MethodResult result;
                // Uses the default ARP timeout constant with GetInt.
                SetVirtualRouterARPTimeout(GetInt(cacheTimeout, BELROBEX.NetworkConfigurator.VRF.VirtualRouter.DEFAULT_ARPTIMEOUT), out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
		}
        #endregion

        #region Common
        /// <summary>
        /// Sets the protocol instance name.
        /// </summary> 
		public static void SetProtocolName(string name, out MethodResult result)
        {
			// Starts the script step for the rename.
			Context.StartScript(out result);

			// Despite the Common region, the name is set only when the current wizard is the VRF
			// wizard.
			if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRFWizard.WizardType)
			{
				GetDataHandlerOfType<VrfDataHandler>().InstanceName = name;

				// name is already a string, so ToString returns the same text for the log.
				Report("SetProtocolName", new string[] { name.ToString() }, result);
			}
        }
        public static void SetProtocolName(string name)
        {
			try
			{
                // Null or empty names are rejected before StartScript runs; a name made only of
                // spaces is not caught by this check.
                if (string.IsNullOrEmpty(name))
                {
                    Context.ReportError("Protocol name cannot be empty!");
                }
                else
                {
                    MethodResult result;
                    SetProtocolName(name, out result);
                }
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
		
        /// <summary>
        /// Removes the service from the router or bridge.
        /// </summary>
		/// <param name="serviceAddress">Virtual Lan service address.</param>
        internal static void RemoveService(string serviceAddress, out MethodResult result)
        {
			// Starts the script step; removal happens only when it succeeds and the context is
			// authenticated.
			Context.StartScript(out result);

			// No branch of this method calls Report, so a removal leaves no report entry.
			if (result.Success && Context.IsAuthenticated)
			{
                // The three wizard-type checks are independent if statements, and each one
                // dispatches to the handler type of its own wizard.
                if (Context.WizardData.WizardType == VRFWizard.WizardType)
				{
					var vrfWizard = GetDataHandlerOfType<VrfDataHandler>();
					var pa = Address.FromString(serviceAddress);

					// In the VRF branch, an address that is not a service address is ignored
					// without any error.
					if(pa != null && pa.AddressType == AddressType.ServiceAddress)
					{
						vrfWizard.RemoveVirtualLan(pa);
					}
				}

                if (Context.WizardData.WizardType == RstpWizard.WizardType)
				{
                    // The RSTP branch converts the address with GetAddress and checks no address
                    // type before removing.
                    GetDataHandlerOfType<RstpWizardDataHandler>().RemoveVirtualLan(GetAddress(serviceAddress));
				}

                if (Context.WizardData.WizardType == MstpWizard.WizardType)
				{
                    // Only the MSTP branch passes result by ref, so only it can record a failure
                    // in the result.
                    GetDataHandlerOfType<MstpDataHandler>().RemoveService(GetAddress(serviceAddress), ref result);
				}

            }
        }
        public static void RemoveService(string serviceAddress)
        {
			try
            {
                MethodResult result;
                // The result is discarded; the outcome shows only through what the handlers
                // report.
                RemoveService(serviceAddress, out result);
            }
            /// catch errors
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Retrieves the Vrf with the specified address and performs the first wizard step.
        /// </summary>
        /// <param name="address">Vrf instance address.</param>
        public static IVrfDataHandler RetrieveVrf(Address address, ref MethodResult result)
        {
            // Unlike the script commands, this method does not call StartScript or check
            // authentication itself.
            IVrfDataHandler vrfWizard = GetVrfDataHandler();

            // The retrieveCurrentConfiguration step together with the address asks for the
            // existing settings of that VRF instance.
            vrfWizard.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;

            vrfWizard.CreatedVRFInstance = address;

            // The out argument overwrites the incoming ref result, so the caller's previous value
            // is not kept.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            
            // Returns the handler so the caller can read the retrieved configuration from it.
            return vrfWizard;
        }
        
        /// <summary>
        /// Retrieves the Vrf with the specified address and performs steps until ProtocolName step.
        /// </summary>
        /// <param name="address">Vrf instance address.</param>
        public static IVrfDataHandler RetrieveVrfWithTableIndexes(Address address, ref MethodResult result)
        {
            // Same sequence as RetrieveVrf except for the step sent.
            IVrfDataHandler vrfWizard = GetVrfDataHandler();

            // Sends CheckRouterName instead of retrieveCurrentConfiguration.
            vrfWizard.WizardStep = VrfDataHandler.VrfWizardStep.CheckRouterName;

            vrfWizard.CreatedVRFInstance = address;

            // As in RetrieveVrf, the reply replaces Context.WizardData and overwrites result.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            
			return vrfWizard;
        }
        #endregion
	}
}
