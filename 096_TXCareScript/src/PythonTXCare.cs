/*
 * Provides script-callable operations for network configuration wizards, device IP ranges,
 * authentication providers, users and IP ACLs. Most operations come in pairs: a public overload
 * takes strings, converts them (addresses through GetAddress, numbers through Convert or
 * int.Parse, flags through Boolean.TryParse or Convert.ToBoolean) and calls a typed overload that
 * does the work and passes the outcome to Report. The wizard operations share state through
 * Context.WizardData. One call creates a handler for a wizard type with CreateDataHandlerOfType,
 * later calls look up a handler of that type with GetDataHandlerOfType and fill it in, and
 * server-side steps run through TakeWizardStep. Calls that look up a handler therefore expect an
 * earlier call to have created one, for example InsertNodeInExistingLink before InsertNode, or
 * CreateIPACL before EnableIPACL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX;
using BELROBEX.Common;
using BELROBEX.UserManagement;

using USERQOS=BELROBEX.NetworkConfigurator.UserQos.UserQos;
using CPUQOS=BELROBEX.NetworkConfigurator.CpuQos.CpuQos;

using DHCPRELAY=BELROBEX.NetworkConfigurator.DHCPRelay.DHCPRelay;
using DHCPSERVER=BELROBEX.NetworkConfigurator.DHCPServer.DHCPServer;

using IGMP=BELROBEX.NetworkConfigurator.IGMP.IGMP;
using IGMPSNOOPING=BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping;
using IPACL=BELROBEX.NetworkConfigurator.AclIpXtran.IPACL;
using MACACL=BELROBEX.NetworkConfigurator.MACACL.MACACL;
using MRP=BELROBEX.NetworkConfigurator.MRP.MRP;
using MSTP=BELROBEX.NetworkConfigurator.MSTP.MSTP;
using OSPF=BELROBEX.NetworkConfigurator.OSPF.OSPF;
using PIM=BELROBEX.NetworkConfigurator.PIM.PIM;
using RGERP=BELROBEX.NetworkConfigurator.MRP.RGERP;
using STATIC=BELROBEX.NetworkConfigurator.Routing.StaticRouting;
using VIRTUALROUTER=BELROBEX.NetworkConfigurator.VRF.VirtualRouter;
using VRRP=BELROBEX.NetworkConfigurator.VRRP.VRRP;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Bounds of the full 16-bit port range, 0 to 65535, stored as double rather than int.
        /// </summary>
        public const double PortNumberRangeMinimum = 0;
        public const double PortNumberRangeMaximum = 65535;

        /// <summary>
        /// Refresh interval bounds of 1 to 600, also stored as double.
        /// </summary>
        public const double RefreshIntervalRangeMinimum = 1;
        public const double RefreshIntervalRangeMaximum = 600;

        public const int MaximumNumberManagers = 10;

        private static readonly List<string> extensionModuleTypes;
        private static Dictionary<string, ExportFunction> protocolExportFunctions;
        /// <summary>
        /// A static field, so every script call in the process shares the same instance.
        /// </summary>
        private static IScriptingContext context;

        
		#region LinkUpgrade Wizard

		/// <summary>
		/// Opens the cut-link/insert-node sequence. InsertNode, CreateNewLink,
		/// SetModifyLspLabelsNode and SetLspLabels all look up the handler this call creates, so it
		/// has to run first.
		/// </summary>
		public static void InsertNodeInExistingLink(string linkAddress)
		{
			Try((MethodResult result) =>
			{
				InsertNodeInExistingLink(GetAddress(linkAddress), ref result);
			});
		}

		public static void InsertNodeInExistingLink(Address linkAddress, ref MethodResult result)
		{
			// A new handler is created here rather than looked up, which is what makes this call
			// the start of the sequence that the methods below continue.
			var wizardData = CreateDataHandlerOfType<
				BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler>(
				BELROBEX.NetworkConfigurator.Wizard.CutLinkInsertNodeWizard.WizardType);
			wizardData.CutLinkAddress = linkAddress;
			// The step is set to the apply step now, so a later step run applies the collected
			// data. SetModifyLspLabelsNode and SetLspLabels set it back to this value after their
			// intermediate steps.
			wizardData.WizardStep =
				BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardStep.ApplyCutLinkInsertNodeConfig;

			Report("InsertNodeBetweenExistingNodes", new[] { linkAddress.ToString() }, result);
		}

		public static void InsertNode(string nodeAddress)
		{
			Try(false, (MethodResult result) =>
			{
				InsertNode(GetAddress(nodeAddress), ref result);
			});
		}

		public static void InsertNode(Address nodeAddress, ref MethodResult result)
		{
			// Only records the node address on the existing handler. No server step is taken here.
			var data = GetDataHandlerOfType<BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler>();
			data.InsertNodeAddress = nodeAddress;

			Report("InsertNode", new[] { nodeAddress.ToString() }, result);
		}

		public static void CreateNewLink(string existingPortAddress, string insertPortAddress)
		{
			Try(false, (MethodResult result) =>
			{
				CreateNewLink(GetAddress(existingPortAddress), GetAddress(insertPortAddress), ref result);
			});
		}

		public static void CreateNewLink(Address existingPortAddress, Address insertPortAddress, ref MethodResult result)
		{
			var data = GetDataHandlerOfType<BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler>();
			// Each call appends one port mapping. Calling it twice with the same pair adds two
			// entries, because no duplicate check is made here.
			data.PortTerminationList.Add(
				new BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.PortMapping()
				{
					PortOnExistingNode = existingPortAddress,
					PortOnInsertedNode = insertPortAddress,
				});

			Report("CreateNewLink", new[] { existingPortAddress.ToString(), insertPortAddress.ToString() }, result);
		}

		public static void SetModifyLspLabelsNode(string nodeAddress)
		{
			Try(false, (MethodResult result) =>
			{
				SetModifyLspLabelsNode(GetAddress(nodeAddress), ref result);
			});
		}

		public static void SetModifyLspLabelsNode(Address nodeAddress, ref MethodResult result)
		{
			// Behaviour depends on the active wizard type. For the cut-link wizard an intermediate
			// server step runs. For the glue-link wizard the address is only stored. For any other
			// type nothing is stored, but Report still runs with the incoming result.
			if (WizardType == BELROBEX.NetworkConfigurator.Wizard.CutLinkInsertNodeWizard.WizardType)
			{
				BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler data =
					GetDataHandlerOfType<BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler>();
				data.ModifyLspLabelNodeAddress = nodeAddress;
				// The step is switched to label retrieval, taken, and then reset to the apply
				// step. The handler therefore ends at the apply step whether or not the retrieval
				// succeeded.
				data.WizardStep = BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardStep.RetrieveAvaiableLspLabels;
				TakeWizardStep(ref result);
				data.WizardStep = BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardStep.ApplyCutLinkInsertNodeConfig;
			}
			else if (WizardType == BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard.WizardType)
			{
				BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard.GlueLinkWizardDataHandler data =
					GetDataHandlerOfType<BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard.GlueLinkWizardDataHandler>();
				// The glue-link branch takes no retrieval step, so labels are not fetched until
				// the wizard's own step runs.
				data.ModifyLspLabelNodeAddress = nodeAddress;
			}

			Report("SetModifyLspLabelsNode", new[] { nodeAddress.ToString() }, result);
		}

		public static void SetLspLabels(string tunnelAddress, string forwardLabel, string reverseLabel, string isProtectionPath)
		{
			Try(false, (MethodResult result) =>
			{
				bool isProtectionPathBool;
				// TryParse accepts "true" or "false" in any letter case. Any other text, such as
				// "yes", fails, and parsed && isProtectionPathBool then gives false. int.Parse
				// throws on labels such as "abc"; that happens inside the lambda handed to Try.
				bool parsed = Boolean.TryParse(isProtectionPath, out isProtectionPathBool);

				SetLspLabels(
					GetAddress(tunnelAddress),
					parsed && isProtectionPathBool,
					int.Parse(forwardLabel),
					int.Parse(reverseLabel),
					ref result);
			});
		}

		public static void SetLspLabels(
			Address tunnelAddress,
			bool isProtectionPath,
			int forwardLabel,
			int reverseLabel,
			ref MethodResult result)
		{
			BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler data =
				GetDataHandlerOfType<BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler>();
			// Picks the label entry whose connection list contains the tunnel and whose protection
			// flag matches. No match gives null. More than one match makes SingleOrDefault throw
			// InvalidOperationException.
			BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.LspLabel lspLabel = data.LspLabels.SingleOrDefault(
				lsp => lsp.ConnectionAddressList.Contains(tunnelAddress) &&
					   lsp.IsProtectionPath == isProtectionPath);
			if (lspLabel != null)
			{
				// The current labels are kept so they can be put back if the server check rejects
				// the new ones.
				int previousForwardLabel = lspLabel.NewForwardLabel;
				int previousReverseLabel = lspLabel.NewReverseLabel;

				lspLabel.NewForwardLabel = forwardLabel;
				lspLabel.NewReverseLabel = reverseLabel;

				// The CheckLspLabels step sends the proposed labels to the server. Its result
				// decides whether the change is kept.
				data.WizardStep = BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardStep.CheckLspLabels;
				TakeWizardStep(ref result);

				// On failure the entry returns to its earlier values. For example, if 100/200
				// replaced 16/17 and the check fails, the entry holds 16/17 again. The handler
				// therefore never keeps labels the check refused.
				if (!result.Success)
				{
					lspLabel.NewForwardLabel = previousForwardLabel;
					lspLabel.NewReverseLabel = previousReverseLabel;
				}

				data.WizardStep = BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardStep.ApplyCutLinkInsertNodeConfig;
			}

			// Report runs whether or not an entry was found. Its arguments list the tunnel,
			// forward label, reverse label and protection flag, in that order.
			Report("SetLspLabels", new[] { tunnelAddress.ToString(), forwardLabel.ToString(), reverseLabel.ToString(), isProtectionPath.ToString() }, result);

			// A missing entry only prints a console warning. The result is not changed, so Report
			// receives the incoming result unchanged.
			if (lspLabel == null)
			{
				Console.WriteLine("WARNING: Specified Link is not found.");
			}
		}

		public static BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.ICutLinkInsertNodeWizardDataHandler GetCutLinkInsertNodeDataHandler()
		{
			return GetDataHandlerOfType<BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler>();
		}

		#endregion

		#region DropNode Wizard

		/// <summary>
		/// The two link addresses are parsed with GetLinkAddress rather than GetAddress.
		/// </summary>
		public static void RemoveNodeBetweenExistingLinks(string link1Address, string link2Address)
		{
			Try(false, (MethodResult result) =>
			{
				RemoveNodeBetweenExistingLinks(GetLinkAddress(link1Address), GetLinkAddress(link2Address), ref result);
			});
		}

		public static void RemoveNodeBetweenExistingLinks(LinkAddress link1Address, LinkAddress link2Address, ref MethodResult result)
		{
			// Creates a new glue-link handler, adds the two links in the order given, and leaves
			// it at the apply step. SetModifyLspLabelsNode can later add a node to this same
			// wizard.
			var glueLinkList = CreateDataHandlerOfType<
				BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard.GlueLinkWizardDataHandler>(
				BELROBEX.NetworkConfigurator.Wizard.GlueLinkWizard.WizardType);
			glueLinkList.GlueLinkList.Add(link1Address);
			glueLinkList.GlueLinkList.Add(link2Address);
			glueLinkList.WizardStep = BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard.GlueLinkWizardStep.ApplyGlueLinkWizardConfig;
			
			Report("DropNodeBetweenExistingNodes", new[] { link1Address.ToString(), link2Address.ToString() }, result);
		}

		public static BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard.IGlueLinkWizardDataHandler GetGlueLinkDataHandler()
		{
			return GetDataHandlerOfType<BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard.GlueLinkWizardDataHandler>();
		}

		#endregion


		public static void FactoryResetDeviceIpRange(string entrypointName)
		{
			Try((result) =>
				{
					FactoryResetDeviceIpRange(entrypointName, ref result);
				});
		}

		public static void ChangeDeviceIpRange(string entrypointName, string range)
		{
			Try((result) =>
			{
				ChangeDeviceIpRange(entrypointName, range, ref result);
			});
		}

		internal static void FactoryResetDeviceIpRange(string entrypointName, ref MethodResult result)
		{
			BELROBEX.Common.MethodResult r;
			Context.WcfInventoryManagerClient.SetNewDeploymentRange(entrypointName, "0.0.0.0", Context.Cookie, out r);
			result.AddErrorCodes(r);
			Report("FactoryResetDeviceIpRange", new[] { entrypointName }, r);
		}

		/// <summary>
		/// Same flow as the reset above, but with the caller's range text forwarded unchanged.
		/// </summary>
		internal static void ChangeDeviceIpRange(string entrypointName, string range, ref MethodResult result)
		{
			BELROBEX.Common.MethodResult r;
			Context.WcfInventoryManagerClient.SetNewDeploymentRange(entrypointName, range, Context.Cookie, out r);
			result.AddErrorCodes(r);
			Report("ChangeDeviceIpRange", new[] { entrypointName, range }, r);
		}

		internal static string DetectDeviceIpRange(string ip, string gateway, string snmpCommunity,  string snmpUser, string snmpAuthPassword, string snmpPrivPassword, ref MethodResult result)
		{
			BELROBEX.Common.MethodResult r;
			// The SNMP user and both passwords go through Encryption.GetEncryptedPassword before
			// being sent, while the community string is sent as given. Report receives only the IP
			// and gateway, so none of the credentials appear in the report.
			string res = Context.WcfInventoryManagerClient.DetectSubnetRange(ip, gateway, false, snmpCommunity, BELROBEX.Common.Encryption.GetEncryptedPassword(snmpUser), BELROBEX.Common.Encryption.GetEncryptedPassword(snmpAuthPassword), BELROBEX.Common.Encryption.GetEncryptedPassword(snmpPrivPassword), Context.Cookie, out r);
			result.AddErrorCodes(r);
			Report("DetectDeviceIpRange", new[] { ip, gateway }, r);
			return res;
		}

		public static void PrintConfiguredAuthenticationProviders()
		{
			Try((result) =>
			{
				PrintConfiguredAuthenticationProviders(ref result);
			});
		}

		internal static void PrintConfiguredAuthenticationProviders(ref MethodResult result)
		{
			// If the incoming result has already failed, the method returns at once, with no
			// output and no Report.
			if (!result.Success) return;
			// The out argument replaces the caller's result with the UserManager outcome, so
			// earlier error codes in it are not kept.
			var authProviders = UserManager.GetConfiguredAuthenticationProviders(Context.Cookie, out result);
			if (result.Success && authProviders != null)
			{
				foreach (var authProvider in authProviders)
				{
					Console.WriteLine("Name: " + authProvider.Name);
					Console.WriteLine(String.Format("ID: {0}", authProvider.DatabaseId));
					// Only RADIUS providers print server details. Other providers print just their
					// name and ID.
					var radiusAuthProvider = authProvider as RadiusAuthenticationProviderData;
					if(radiusAuthProvider != null)
					{
						// print the radius servers
						for (int i = 0; i < radiusAuthProvider.RadiusServers.Length; i++)
						{
							var server = radiusAuthProvider.RadiusServers[i];
							Console.WriteLine(String.Format("Server {0}", i + 1));
							Console.WriteLine("Host Name: " + server.HostName);
							Console.WriteLine("Shared Secret: " + server.SharedSecret);
							// A null port prints as 1812, the standard RADIUS authentication port,
							// and a null timeout prints as 3000. These defaults affect only the
							// output, not the stored data.
							Console.WriteLine(String.Format("Port: {0}", server.Port ?? 1812));
							Console.WriteLine(String.Format("Timeout (ms): {0}", server.SocketTimeout ?? 3000));
						}
					}
				}
			}

			Report("PrintConfiguredAuthenticationProviders", new string[] { }, result);
		}

		public static void AddTXCareAuthenticationProvider(string name)
		{
			Try((result) =>
			{
				AddTXCareAuthenticationProvider(name, ref result);
			});
		}

		/// <summary>
		/// Only the name is set on the new provider, and the UserManager outcome overwrites the
		/// incoming result.
		/// </summary>
		internal static void AddTXCareAuthenticationProvider(string name, ref MethodResult result)
		{
			if (!result.Success) return;
			var txCareAuthProvider = new TXCareAuthenticationProviderData() { Name = name };

			UserManager.AddConfiguredAuthenticationProvider(txCareAuthProvider, Context.Cookie, out result);
			Report("AddTXCareAuthenticationProvider", new string[] { }, result);
		}

		public static void AddRadiusAuthenticationProvider(string name, string hostName, string sharedSecret, string port, string socketTimeout)
		{
			Try((result) =>
			{
				// Convert.ToUInt32 throws OverflowException for a negative port such as "-1" and
				// FormatException for text such as "abc". A null string converts to 0. The timeout
				// is converted the same way with ToInt32.
				AddRadiusAuthenticationProvider(name, hostName, sharedSecret, Convert.ToUInt32(port), Convert.ToInt32(socketTimeout), ref result);
			});
		}

		/// <summary>
		/// Builds a provider with exactly one server. The port is not checked against
		/// PortNumberRangeMinimum or PortNumberRangeMaximum here.
		/// </summary>
		internal static void AddRadiusAuthenticationProvider(string name, string hostName, string sharedSecret, uint port, int socketTimeout, ref MethodResult result)
		{
			if (!result.Success) return;
			var radiusAuthProvider = new RadiusAuthenticationProviderData() {Name = name};

			var serverData = new RadiusServerData()
			{
				HostName = hostName,
				SharedSecret = sharedSecret,
				Port = port,
				SocketTimeout = socketTimeout
			};
			// The single server is registered with position 0 passed to SetRadiusServerData.
			radiusAuthProvider.SetRadiusServerData(serverData, 0);

			UserManager.AddConfiguredAuthenticationProvider(radiusAuthProvider, Context.Cookie, out result);
			Report("AddRadiusAuthenticationProvider", new string[] { }, result);
		}

		public static void RemoveAuthenticationProvider(string id)
		{
			Try((result) =>
			{
				// The id is the value printed on the "ID:" line by
				// PrintConfiguredAuthenticationProviders.
				RemoveAuthenticationProvider(Convert.ToInt32(id), ref result);
			});
		}

		internal static void RemoveAuthenticationProvider(int id, ref MethodResult result)
		{
			if (!result.Success) return;
			UserManager.RemoveConfiguredAuthenticationProvider(id, Context.Cookie, out result);
			Report("RemoveAuthenticationProvider", new string[] { }, result);
		}

		public static void InsertUser(string name, string firstName, string lastName, string password, string culture, string authenticationProviderId, string groupId)
		{
			Try((result) =>
			{
				InsertUser(name, firstName, lastName, password, culture, Convert.ToInt32(authenticationProviderId), Convert.ToInt32(groupId), ref result);
			});
		}

		internal static void InsertUser(string name, string firstName, string lastName, string password, string culture, int authenticationProviderId, int groupId, ref MethodResult result)
		{
			if (!result.Success) return;
			// The group is not part of UserInfo; it is passed separately to AddUser.
			var user = new UserInfo() { Name = name, FirstName = firstName, LastName = lastName, Password = password, Culture = culture, AuthenticationProvider = authenticationProviderId };
			UserManager.AddUser(user, groupId, Context.Cookie, out result);

			Report("InsertUser", new string[] { }, result);
		}


		public static void ModifyUser(string id, string firstName, string lastName, string password, string culture, string authenticationProviderId)
		{
			Try((result) =>
			{
				ModifyUser(Convert.ToInt32(id), firstName, lastName, password, culture, Convert.ToInt32(authenticationProviderId), ref result);
			});
		}

		internal static void ModifyUser(int id, string firstName, string lastName, string password, string culture, int authenticationProviderId, ref MethodResult result)
		{
			if (!result.Success) return;
			// Identifies the user by UserId. Name is left unset, so this call does not change it.
			var user = new UserInfo() { UserId = id, FirstName = firstName, LastName = lastName, Password = password, Culture = culture, AuthenticationProvider = authenticationProviderId };
			UserManager.ModifyUser(user, String.Empty, Context.Cookie, out result);

			Report("ModifyUser", new string[] { }, result);
		}


		public static void DeleteUser(string id)
		{
			Try((result) =>
			{
				DeleteUser(Convert.ToInt32(id), ref result);
			});
		}

		internal static void DeleteUser(int id, ref MethodResult result)
		{
			if (!result.Success) return;
			// The user is always removed with UserDeleteMode.Hard.
			UserManager.DeleteUser(id, UserDeleteMode.Hard, Context.Cookie, out result);

			Report("DeleteUser", new string[] { }, result);
		}

		/// <summary>
		/// Chooses a retrieval method from the text prefix of the address, and the first match
		/// wins. The checks without a trailing "/" match any address whose text merely begins with
		/// the type name, so their order decides the outcome. If nothing matches, the method
		/// returns null and leaves result untouched.
		/// </summary>
		internal static IWizardDataHandler GetProtocolData(Address address, ref MethodResult result)
		{
			if (address.ToString().StartsWith("APPLICATION://" + typeof(BELROBEX.NetworkConfigurator.VoiceProtocolApp.VoiceProtocolApp).Name))
			{
				return RetrieveVoiceApplication(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(MACACL).Name))
			{
				return RetrieveMACACL(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(VIRTUALROUTER).Name))
			{
				return RetrieveVrf(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(STATIC).Name))
			{
				return RetrieveStaticRouting(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(IPACL).Name))
			{
				// RetrieveIPACL reports through an out parameter, so its codes are merged into the
				// caller's ref result rather than replacing it.
				MethodResult res;
				var data = RetrieveIPACL(address, out res);
				result.AddErrorCodes(res);
				return data;
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(MRP).Name))
			{
				return RetrieveMRPInstance(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(RGERP).Name))
			{
				return RetrieveRGERPInstance(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(OSPF).Name))
			{
				return RetrieveOSPF(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(VRRP).Name))
			{
				return RetrieveVRRP(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(IGMP).Name + "/"))
			{
				return RetrieveIGMP(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(IGMPSNOOPING).Name + "/"))
			{
				return RetrieveIGMPSnooping(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(PIM).Name + "/"))
			{
				return RetrievePIM(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(DHCPRELAY).Name + "/"))
			{
				return RetrieveDHCPRelay(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(DHCPSERVER).Name + "/"))
			{
				return RetrieveDHCPServer(address, ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(CPUQOS).Name + "/"))
			{
				// The CPU and user QoS retrievals take no address. Only the prefix selects them.
				return RetrieveCpuQos(ref result);
			}
			if (address.ToString().StartsWith("PROTOCOL://" + typeof(USERQOS).Name + "/"))
			{
				return RetrieveUserQos(ref result);
			}
			// MSTP instances are recognised by the name of their parent address rather than by a
			// text prefix, and this check runs only after every prefix check has failed.
			if (address.AddressType == AddressType.ProtocolAddress && 
				address.HasParentAddress && 
				address.ParentAddress.Name == MSTP.ProtocolTypeName)
			{
				return RetrieveMstpInstance(address, ref result);
			}
			return null;
		}

		internal static void AddInterface(Address vrfAddress, Address interfaceAddress, out MethodResult result)
		{
			// StartScript sets result. Nothing else happens unless it succeeds and the context is
			// authenticated.
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				// Only the OSPF and PIM wizards are handled. With any other active wizard type the
				// call does nothing and reports nothing.
				if (Context.WizardData.WizardType == BELROBEX.NetworkConfigurator.Wizard.OSPFWizard.WizardType)
				{
					var ospfData = GetDataHandlerOfType<BELROBEX.NetworkConfigurator.Wizard.OSPFDataHandler>();
					ospfData.AddInterface(vrfAddress, interfaceAddress);
					Report("AddInterface", new[] { vrfAddress.ToString(), interfaceAddress.ToString() }, result);	
				}
				else if (Context.WizardData.WizardType == BELROBEX.NetworkConfigurator.Wizard.PIMWizard.WizardType)
				{
					var pimData = GetDataHandlerOfType<BELROBEX.NetworkConfigurator.Wizard.PIMDataHandler>();
					// The PIM handler's AddInterface can fail through result, and Report reflects
					// that before the re-initialisation below runs.
					pimData.AddInterface(vrfAddress, interfaceAddress, ref result);	
					Report("AddInterface", new[] { vrfAddress.ToString(), interfaceAddress.ToString() }, result);
							
					// The caller's chosen step is saved, InitializePIM is run on the server, and
					// then the saved step is restored so the handler keeps it. The out result then
					// holds the outcome of that server step, not of AddInterface.
					var requestedWizardStep = pimData.WizardStep;
					pimData.WizardStep = BELROBEX.NetworkConfigurator.Wizard.PIMWizardStep.InitializePIM;
					Context.WizardData = context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
					pimData.WizardStep = requestedWizardStep;				
				}
			}
		}


		/// <summary>
		/// The result is discarded. If an exception is thrown, only its message reaches
		/// Context.ReportError.
		/// </summary>
		public static void AddInterface(string protocolAddress, string interfaceAddress)
		{
			try
			{
				MethodResult res;
				AddInterface(GetAddress(protocolAddress), GetAddress(interfaceAddress), out res);
			}
			catch (Exception ex)
			{
				Context.ReportError(ex.Message);
			}
		}

		public static void SetRoutingEnabled(string address, string value)
		{
			try
			{
				MethodResult res;
				Context.StartScript(out res);
				if (res.Success && Context.IsAuthenticated)
				{
					var data = GetDataHandlerOfType<BELROBEX.NetworkConfigurator.Wizard.VLANRoutingDataHandler>();
					// A null value throws at ToLower, and the exception is caught below. Text
					// other than "true" or "false" makes Convert.ToBoolean throw FormatException.
					data.SetRoutingEnabled(GetAddress(address), Convert.ToBoolean(value.ToLower()));
					Report("SetRoutingEnabled", null, res);
				}
			}
			catch (Exception ex)
			{
				Context.ReportError(ex.Message);
			}
		}

		/// <summary>
		/// Runs in two stages. First the GetDefaultSettings step is taken on the server and the
		/// reply is loaded into the handler. Then the handler is moved to CreateIpAcl and
		/// Context.WizardData is taken from it. The create step itself is not run here; it waits
		/// for a later step run.
		/// </summary>
		public static void CreateIPACL(Address serviceAddress, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				var ipacl = CreateDataHandlerOfType<BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler>(BELROBEX.NetworkConfigurator.Wizard.IpAclWizard.WizardType);
				ipacl.WizardStep = BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler.IpAclWizardStep.GetDefaultSettings;
				ipacl.SelectedService = serviceAddress;

				Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
				ipacl.LoadWizardData(Context.WizardData);

				ipacl.WizardStep = BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler.IpAclWizardStep.CreateIpAcl;
				Context.WizardData = ipacl.WizardData;

				Report("CreateIPACL", new[] { serviceAddress.ToString() }, result);
			}

        }

        public static void CreateIPACL(string serviceAddress)
        {
            try
            {
                MethodResult res;
                CreateIPACL(GetAddress(serviceAddress), out res);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Calls CreateDataHandlerOfType, so every caller, including RetrieveIPACL and ModifyIPACL,
        /// starts from a newly created IP ACL handler.
        /// </summary>
        private static BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler GetIPACLDataHandler()
        {
            return CreateDataHandlerOfType<BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler>(BELROBEX.NetworkConfigurator.Wizard.IpAclWizard.WizardType);
        }

        /// <summary>
        /// The configurator client is a parameter; the public overload passes NetworkConfigurator.
        /// The flow matches CreateIPACL: retrieve on the server, load the reply, and leave the
        /// handler at ModifyIpAcl for a later step run.
        /// </summary>
        internal static void ModifyIPACL(BELROBEX.IWCFNetworkConfigurator nc, Address protocolAddress, out MethodResult result)
		{
			Context.StartScript(out result);

			if (result.Success && Context.IsAuthenticated)
			{
				var wizarddata = GetIPACLDataHandler();
				wizarddata.WizardStep = BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler.IpAclWizardStep.RetrieveIpAcl;
				wizarddata.CreatedProtocol = protocolAddress;

				Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
				wizarddata.LoadWizardData(Context.WizardData);

				wizarddata.WizardStep = BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler.IpAclWizardStep.ModifyIpAcl;

				Context.WizardData = wizarddata.WizardData;
                Report("ModifyIPACL", new[] { protocolAddress.ToString() }, result);
			}
		}

        public static void ModifyIPACL(string protocolAddress)
        {
            MethodResult res;
            ModifyIPACL(GetAddress(protocolAddress), out res);
        }

        public static void ModifyIPACL(Address protocolAddress, out MethodResult result)
        {
            // An out parameter must be assigned on every path. If an exception is thrown before
            // ModifyIPACL assigns result, the caller therefore sees OK.
            result = MethodResult.OK;
            try
            {
				ModifyIPACL(NetworkConfigurator, protocolAddress, out result);           
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void DeleteIPACL(string protocolAddress)
        {
            MethodResult res;
            DeleteIPACL(GetAddress(protocolAddress), out res);
        }

        public static void DeleteIPACL(Address protocolAddress, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    // Deletion calls DeleteProtocol directly, without any wizard handler.
                    NetworkConfigurator.DeleteProtocol(protocolAddress, Context.Cookie, out result);
                    Report("DeleteIPACL", new[] { protocolAddress.ToString() }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }

        }

        public static void PrintIPACL(string protocolAddress)
        {
            try
            {
                MethodResult res;
                Context.StartScript(out res);

                if (res.Success && Context.IsAuthenticated)
                {
                    // The out argument replaces the StartScript result. ReportIPACL is called
                    // whatever res holds.
                    var ipaclData = RetrieveIPACL(GetAddress(protocolAddress), out res);
                    Report("PrintIPACL", new[] { protocolAddress }, res);
                    ReportIPACL(ipaclData);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Leaves the handler at the Modify step and sets Context.WizardData to the server's reply.
        /// The returned handler is reloaded from that reply here.
        /// </summary>
        public static BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler RetrieveIPACL(Address protocolAddress, out MethodResult result)
        {
            // Builds a new handler, asks the server to retrieve the given protocol, stores the
            // reply in Context.WizardData and loads that reply into the handler it returns.
            var data = GetIPACLDataHandler();
            data.WizardStep = BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler.IpAclWizardStep.RetrieveIpAcl;
            data.CreatedProtocol = protocolAddress;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            data.LoadWizardData(Context.WizardData);

            return data;
        }

        public static void EnableIPACL(string portAddress)
        {
            MethodResult res;
            EnableIPACL(GetAddress(portAddress), out res);
        }

        /// <summary>
        /// Looks up an existing IP ACL handler and changes it only locally; no server step is
        /// taken. It therefore needs an earlier CreateIPACL or ModifyIPACL to have set one up.
        /// </summary>
        public static void EnableIPACL(Address portAddress, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Context.StartScript(out result);

                if (result.Success && Context.IsAuthenticated)
                {
                    var data = GetDataHandlerOfType<BELROBEX.NetworkConfigurator.Wizard.IpAclDataHandler>();
                    data.SetPortEnabled(portAddress, true);
                    Report("EnableIPACL", new[] { portAddress.ToString() }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// The filter and priority strings go through GetEnum and GetInt with Permit and 1 as the
        /// second arguments. The result is discarded.
        /// </summary>
        public static void AddIPACLRule(string portAddress, string sourceAddress, string destinationAddress, string filter, string priority)
        {
            MethodResult res;
            AddIPACLRule(GetAddress(portAddress), sourceAddress,
                destinationAddress, GetEnum(filter, BELROBEX.NetworkConfigurator.AclIpXtran.IPACL.Filter.Permit),
                GetInt(priority, 1), out res);
        }
    }
}
