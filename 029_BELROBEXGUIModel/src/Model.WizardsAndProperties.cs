/*
 * Connects GUI clients to model change notifications, forwards wizard steps and service queries to
 * the network configurator service, and builds GUI properties for properties the GUI has no class
 * of its own for. Subscription calls pass straight through to shared subscription objects or to
 * the model element itself. InspectUnknowProperty finds a property's type data by reflecting over
 * a server-specific list of assemblies. AddToUnknowPropertyPerType caches one template per element
 * type and property name, and the scan and list methods turn those templates into new property
 * objects bound to a given parent element. WizardStep holds the configurator write lock around
 * each remote call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.GUIModel
{
	public partial class Model: IModel
	{
		#region IModel interface members
		
		/// <summary>
		/// Removes the subscriber from the general state-change subscription, which is kept apart
		/// from the NM subscription used by the two methods below; the MethodResult filled by the
		/// call is not checked.
		/// </summary>
		public void UnsubscribeStateChanges(IViewModelUpdate subscriber)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UnsubscribeEmStateChanges from {0}", new object[1] { subscriber.ToString() });
			MethodResult aresult = new MethodResult();
			this.stateChangeSubscription.RemoveSubscriber(subscriber, ref aresult);
		}

		/// <summary>
		/// Adds the subscriber to the NM state-change set; any error reported in aresult is
		/// dropped.
		/// </summary>
		public void SubscribeNmStateChanges(IViewModelUpdate subscriber)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SubscribeNmStateChanges from {0}", new object[1] { subscriber.ToString() });
			MethodResult aresult = new MethodResult();
			this.nmStateChangeSubscription.AddSubscriber(subscriber, ref aresult);
		}

		public void UnsubscribeNmStateChanges(IViewModelUpdate subscriber)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UnsubscribeNmStateChanges from {0}", new object[1] { subscriber.ToString() });
			MethodResult aresult = new MethodResult();
			this.nmStateChangeSubscription.RemoveSubscriber(subscriber, ref aresult);
		}

		/// <summary>
		/// Only elements that implement IModelElement keep their own subscriber lists, so any other
		/// element is ignored without an error, after the call has been logged.
		/// </summary>
		public void SubscribeAllPropertyChanges(IViewModelUpdate subscriber, IElement element)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SubscribeAllPropertyChanges on {0} from client {1}", new object[2] { element.ElementAddress, subscriber.ToString() });
			IModelElement emodelElement = element as IModelElement;
			if (emodelElement != null)
			{
				emodelElement.SubscribeAllPropertyChanges(subscriber);
			}
		}

		public void UnsubscribeAllPropertyChanges(IViewModelUpdate subscriber, IElement element)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UnsubscribeAllPropertyChanges on {0} from client {1}", new object[2] { element.ElementAddress, subscriber.ToString() });
			IModelElement emodelElement = element as IModelElement;
			if (emodelElement != null)
			{
				emodelElement.UnsubscribeAllPropertyChanges(subscriber);
			}
		}

		/// <summary>
		/// Handler for a background subscribe job; it logs a warning with the text of the first
		/// error code, and only when a result is present and reports failure.
		/// </summary>
		private void BwSubscribe_BwDoneEvent(object sender, EventArgs e)
		{
			BWResultEventArgs bwresultEventArgs = e as BWResultEventArgs;
			if (bwresultEventArgs != null && bwresultEventArgs.Result != null && !bwresultEventArgs.Result.Success)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Subscribe failed: {0}", new object[1] { (e as BWResultEventArgs).Result.ErrorCodes[0].ErrorText.ToString() });
			}
		}

		/// <summary>
		/// Same as the subscribe handler, except that a failure whose first error has SimpleCode 5
		/// is not logged.
		/// </summary>
		private void BwUnSubscribe_BwDoneEvent(object sender, EventArgs e)
		{
			BWResultEventArgs bwresultEventArgs = e as BWResultEventArgs;
			if (bwresultEventArgs != null && bwresultEventArgs.Result != null && !bwresultEventArgs.Result.Success && bwresultEventArgs.Result.ErrorCodes[0].SimpleCode != 5)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "UnSubscribe failed: {0}", new object[1] { (e as BWResultEventArgs).Result.ErrorCodes[0].ErrorText.ToString() });
			}
		}

		/// <summary>
		/// Stores the cookie and name on every call. Only a logon with an admin cookie enables each
		/// configured node; a logoff or a non-admin logon leaves node states as they are here.
		/// </summary>
		public void SetUserRights(bool logon, Cookie umCookie, string umName)
		{
			MethodResult methodResult = MethodResult.OK;
			this.user_Cookie = umCookie;
			this.UmUserName = umName;
			if (logon && this.user_Cookie.IsAdmin)
			{
				foreach (IElement ielement in this.GetConfiguredNodes())
				{
					(ielement as ConfiguredNode).EnableDisableNode(true);
				}
			}
		}

		public bool ProcessUserRights(Port port)
		{
			return true;
		}

		/// <summary>
		/// Monitors are keyed by wizard name, so each wizard has at most one monitor entry.
		/// </summary>
		public void AddMonitor(GuiMonitor monitor)
		{
			this.monitorList.Add(monitor.WizardName, monitor);
		}

		/// <summary>
		/// Returns the first monitor whose AddressType matches. For ProtocolAddress the
		/// ProtocolType must match as well, so two protocol monitors can share an address type. A
		/// null address or no match gives null, and ties are settled by the enumeration order of
		/// monitorList.
		/// </summary>
		public GuiMonitor FindMonitorByAddressType(Address address)
		{
			if (address != null)
			{
				foreach (GuiMonitor guiMonitor in this.monitorList.Values)
				{
					if (guiMonitor.AddressType == address.AddressType)
					{
						if (guiMonitor.AddressType != AddressType.ProtocolAddress)
						{
							return guiMonitor;
						}
						if (guiMonitor.ProtocolType == address.ProtocolType)
						{
							return guiMonitor;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Serialises wizard steps against other users of lockNetworkConfigurator, waiting up to
		/// 180000 ms (3 minutes). If the lock is not taken, it returns null with a lockTimeout
		/// error.
		/// </summary>
		public WCFWizardData WizardStep(WCFWizardData wizData, out MethodResult result)
		{
			if (this.lockNetworkConfigurator.TryEnterWriteLock(180000))
			{
				WCFWizardData wcfWizardData;
				try
				{
					Cookie cookie = Statics.UserCookie;
					if (cookie == null)
					{
						cookie = new Cookie
						{
							IsAdmin = true,
							IsTrusted = true
						};
					}
					// Runs while the write lock is held; the finally block releases the lock even
					// if the remote call throws.
					wcfWizardData = Statics.IWCF_NC.TakeWizardStep(wizData, cookie, out result);
					if (result.Success)
					{
						return wcfWizardData;
					}
					// On failure the caller gets null, and result keeps the errors reported by the
					// service.
					wcfWizardData = null;
				}
				finally
				{
					this.lockNetworkConfigurator.ExitWriteLock();
				}
				return wcfWizardData;
			}
			result = new MethodResult();
			result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));
			return null;
		}

		/// <summary>
		/// Runs without the configurator lock. On failure it returns an empty dictionary rather
		/// than null, so callers can loop over it; the errors are in result.
		/// </summary>
		public Dictionary<Address, WCFWizardData> GetServicesData(List<Address> serviceAddresses, out MethodResult result)
		{
			Cookie cookie = Statics.UserCookie;
			if (cookie == null)
			{
				cookie = new Cookie
				{
					IsAdmin = true,
					IsTrusted = true
				};
			}
			Dictionary<Address, WCFWizardData> servicesData = Statics.IWCF_NC.GetServicesData(serviceAddresses, cookie, out result);
			if (result.Success)
			{
				return servicesData;
			}
			return new Dictionary<Address, WCFWizardData>();
		}

		/// <summary>
		/// Returns true once an exported type with the simple name propName is found, filling in
		/// its property type, value type and enum values. If none is found it returns false, with
		/// DatabaseProperty, eunknown and an empty dictionary.
		/// </summary>
		public bool InspectUnknowProperty(string propName, EnumNdacServerId ndacServerId, out EmType emType, out PropertyType propertyType, out Dictionary<int, string> values)
		{
			string[] array;
			switch (ndacServerId)
			{
				// Each list starts with that server's own assembly; an unlisted server id falls
				// back to the inventory manager list.
				case EnumNdacServerId.eNdacElementManager:
					array = Model.dllListEM;
					break;
				case EnumNdacServerId.eNdacNetworkConfigurator:
					array = Model.dllListNC;
					break;
				case EnumNdacServerId.eNdacInventoryManager:
					array = Model.dllListIM;
					break;
				default:
					array = Model.dllListIM;
					break;
			}
			bool flag = false;
			propertyType = PropertyType.DatabaseProperty;
			emType = EmType.eunknown;
			values = new Dictionary<int, string>();
			// Assemblies are searched in list order, and the first matching type wins. Every path
			// after a match leaves the inner loop, and the flag test ends the outer one.
			foreach (string text in array)
			{
				if (flag)
				{
					break;
				}
				foreach (Type type in Assembly.LoadFrom(text).GetExportedTypes())
				{
					if (type.Name == propName)
					{
						flag = true;
						MethodInfo method = type.GetMethod("GetPropertyType");
						if (method != null)
						{
							// A type that exposes its own public GetPropertyType is created with
							// its parameterless constructor, and the method is called on that
							// instance.
							propertyType = (PropertyType)method.Invoke(Activator.CreateInstance(type), null);
							try
							{
								// The test runs on the full base type name, so a generic base such
								// as Base`1[System.UInt32] yields euint. The "SYSTEM.BOOL" test
								// matches System.Boolean.
								if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.INT32"))
								{
									emType = EmType.eint;
								}
								else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.UINT32"))
								{
									emType = EmType.euint;
								}
								else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.UINT64"))
								{
									emType = EmType.eulong;
								}
								else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.STRING"))
								{
									emType = EmType.estring;
								}
								else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.BOOL"))
								{
									emType = EmType.eboolean;
									// Boolean properties get fixed 0/1 choices. A nested Values
									// enum with 0 or 1 would then throw on Add, which the catch
									// below swallows.
									values.Add(0, "False");
									values.Add(1, "True");
								}
							}
							catch (Exception ex)
							{
								Console.Write(ex.Message);
							}
						}
						else
						{
							method = type.BaseType.GetMethod("GetPropertyType");
							if (method != null)
							{
								try
								{
									// Without an own GetPropertyType, the base type's method is
									// called with a null target, that is, as a static member. Any
									// failure leaves the defaults in place.
									object obj2 = type.BaseType.InvokeMember("GetPropertyType", BindingFlags.InvokeMethod, null, null, null);
									if (obj2 != null)
									{
										propertyType = (PropertyType)obj2;
										if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.INT32"))
										{
											emType = EmType.eint;
										}
										else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.UINT32"))
										{
											emType = EmType.euint;
										}
										else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.UINT64"))
										{
											emType = EmType.eulong;
										}
										else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.STRING"))
										{
											emType = EmType.estring;
										}
										else if (type.BaseType.ToString().ToUpper().Contains("SYSTEM.BOOL"))
										{
											emType = EmType.eboolean;
											values.Add(0, "False");
											values.Add(1, "True");
										}
									}
								}
								catch (Exception)
								{
								}
							}
						}
						// A nested enum named Values supplies the choices as int value and member
						// name. An enum whose underlying type is not int makes the unboxing cast
						// throw, and the catch keeps whatever was added before that.
						Type nestedType = type.GetNestedType("Values");
						if (nestedType != null)
						{
							try
							{
								foreach (object obj in Enum.GetValues(nestedType))
								{
									values.Add((int)obj, ((Enum)obj).ToString());
								}
							}
							catch (Exception)
							{
							}
							break;
						}
						// Otherwise the base type's GetEnums is called on a new instance. Its
						// dictionary replaces the values only when it is not empty, so the boolean
						// pair survives an empty result.
						MethodInfo method2 = type.BaseType.GetMethod("GetEnums");
						if (method2 != null)
						{
							try
							{
								Dictionary<int, string> dictionary = (Dictionary<int, string>)method2.Invoke(Activator.CreateInstance(type), null);
								if (dictionary.Count > 0)
								{
									values = dictionary;
								}
								break;
							}
							catch (Exception ex2)
							{
								Logging.Write(KnownTracer.GUI, TracingLevel.Error, "UNKNOWNPROPERTY InspectUnknowProperty: {0}", new object[] { ex2.Message });
							}
							break;
						}
						break;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Two-level cache: element type, then property name. The first template registered for a
		/// name is kept and later ones are ignored.
		/// </summary>
		public void AddToUnknowPropertyPerType(string elementType, IPropertyGui property)
		{
			if (this.unknowPropertyListPerType.ContainsKey(elementType))
			{
				if (!this.unknowPropertyListPerType[elementType].ContainsKey(property.Name))
				{
					this.unknowPropertyListPerType[elementType].Add(property.Name, property);
					return;
				}
			}
			else
			{
				ThreadsafeDictionary<string, IPropertyGui> threadsafeDictionary = new ThreadsafeDictionary<string, IPropertyGui>();
				threadsafeDictionary.Add(property.Name, property);
				this.unknowPropertyListPerType.Add(elementType, threadsafeDictionary);
			}
		}

		/// <summary>
		/// Builds a new property of the template's value type bound to parent, using the template's
		/// name, types, expander definition and values. It gives null when nothing is cached or the
		/// value type is not int, uint, ulong, string or bool.
		/// </summary>
		public IPropertyGui ScanForUnknowPropertyPerType(IElement parent, string elementType, string propertyName)
		{
			if (this.unknowPropertyListPerType.ContainsKey(elementType) && this.unknowPropertyListPerType[elementType].ContainsKey(propertyName))
			{
				IPropertyGui propertyGui = this.unknowPropertyListPerType[elementType][propertyName];
				// The template has to be rebuilt through its generic type, because the constructor
				// needs the concrete GuiUnknownProperty<T>, not the interface.
				if (propertyGui.PropertyValueType == typeof(int))
				{
					GuiUnknownProperty<int> guiUnknownProperty = propertyGui as GuiUnknownProperty<int>;
					return new GuiUnknownProperty<int>(parent as IModelElement, guiUnknownProperty.Name, parent.GetType(), guiUnknownProperty.EmType, guiUnknownProperty.PropertyType, guiUnknownProperty.ExpanderDefinition, guiUnknownProperty.Values);
				}
				if (propertyGui.PropertyValueType == typeof(uint))
				{
					GuiUnknownProperty<uint> guiUnknownProperty2 = propertyGui as GuiUnknownProperty<uint>;
					return new GuiUnknownProperty<uint>(parent as IModelElement, guiUnknownProperty2.Name, parent.GetType(), guiUnknownProperty2.EmType, guiUnknownProperty2.PropertyType, guiUnknownProperty2.ExpanderDefinition, guiUnknownProperty2.Values);
				}
				if (propertyGui.PropertyValueType == typeof(ulong))
				{
					GuiUnknownProperty<ulong> guiUnknownProperty3 = propertyGui as GuiUnknownProperty<ulong>;
					return new GuiUnknownProperty<ulong>(parent as IModelElement, guiUnknownProperty3.Name, parent.GetType(), guiUnknownProperty3.EmType, guiUnknownProperty3.PropertyType, guiUnknownProperty3.ExpanderDefinition, guiUnknownProperty3.Values);
				}
				if (propertyGui.PropertyValueType == typeof(string))
				{
					GuiUnknownProperty<string> guiUnknownProperty4 = propertyGui as GuiUnknownProperty<string>;
					return new GuiUnknownProperty<string>(parent as IModelElement, guiUnknownProperty4.Name, parent.GetType(), guiUnknownProperty4.EmType, guiUnknownProperty4.PropertyType, guiUnknownProperty4.ExpanderDefinition, guiUnknownProperty4.Values);
				}
				if (propertyGui.PropertyValueType == typeof(bool))
				{
					GuiUnknownProperty<bool> guiUnknownProperty5 = propertyGui as GuiUnknownProperty<bool>;
					return new GuiUnknownProperty<bool>(parent as IModelElement, guiUnknownProperty5.Name, parent.GetType(), guiUnknownProperty5.EmType, guiUnknownProperty5.PropertyType, guiUnknownProperty5.ExpanderDefinition, guiUnknownProperty5.Values);
				}
			}
			return null;
		}

		/// <summary>
		/// Same rebuild as ScanForUnknowPropertyPerType, done for every cached property of the
		/// type. Templates of other value types are skipped, and an unknown element type gives an
		/// empty list.
		/// </summary>
		public List<IPropertyGui> GetUnknownPropertiesForType(IElement parent, string elementType)
		{
			List<IPropertyGui> list = new List<IPropertyGui>();
			if (this.unknowPropertyListPerType.ContainsKey(elementType))
			{
				foreach (IPropertyGui propertyGui in this.unknowPropertyListPerType[elementType].Values)
				{
					if (propertyGui.PropertyValueType == typeof(int))
					{
						GuiUnknownProperty<int> guiUnknownProperty = propertyGui as GuiUnknownProperty<int>;
						PropertyGui<int> propertyGui2 = new GuiUnknownProperty<int>(parent as IModelElement, guiUnknownProperty.Name, parent.GetType(), guiUnknownProperty.EmType, guiUnknownProperty.PropertyType, guiUnknownProperty.ExpanderDefinition, guiUnknownProperty.Values);
						list.Add(propertyGui2);
					}
					else if (propertyGui.PropertyValueType == typeof(uint))
					{
						GuiUnknownProperty<uint> guiUnknownProperty2 = propertyGui as GuiUnknownProperty<uint>;
						PropertyGui<uint> propertyGui3 = new GuiUnknownProperty<uint>(parent as IModelElement, guiUnknownProperty2.Name, parent.GetType(), guiUnknownProperty2.EmType, guiUnknownProperty2.PropertyType, guiUnknownProperty2.ExpanderDefinition, guiUnknownProperty2.Values);
						list.Add(propertyGui3);
					}
					else if (propertyGui.PropertyValueType == typeof(ulong))
					{
						GuiUnknownProperty<ulong> guiUnknownProperty3 = propertyGui as GuiUnknownProperty<ulong>;
						PropertyGui<ulong> propertyGui4 = new GuiUnknownProperty<ulong>(parent as IModelElement, guiUnknownProperty3.Name, parent.GetType(), guiUnknownProperty3.EmType, guiUnknownProperty3.PropertyType, guiUnknownProperty3.ExpanderDefinition, guiUnknownProperty3.Values);
						list.Add(propertyGui4);
					}
					else if (propertyGui.PropertyValueType == typeof(string))
					{
						GuiUnknownProperty<string> guiUnknownProperty4 = propertyGui as GuiUnknownProperty<string>;
						PropertyGui<string> propertyGui5 = new GuiUnknownProperty<string>(parent as IModelElement, guiUnknownProperty4.Name, parent.GetType(), guiUnknownProperty4.EmType, guiUnknownProperty4.PropertyType, guiUnknownProperty4.ExpanderDefinition, guiUnknownProperty4.Values);
						list.Add(propertyGui5);
					}
					else if (propertyGui.PropertyValueType == typeof(bool))
					{
						GuiUnknownProperty<bool> guiUnknownProperty5 = propertyGui as GuiUnknownProperty<bool>;
						PropertyGui<bool> propertyGui6 = new GuiUnknownProperty<bool>(parent as IModelElement, guiUnknownProperty5.Name, parent.GetType(), guiUnknownProperty5.EmType, guiUnknownProperty5.PropertyType, guiUnknownProperty5.ExpanderDefinition, guiUnknownProperty5.Values);
						list.Add(propertyGui6);
					}
				}
				return list;
			}
			return new List<IPropertyGui>();
		}
		#endregion



		#region additional fields, properties, and methods
		/// <summary>
		/// Five seconds, set once when the class is initialised.
		/// </summary>
		private static TimeSpan DefaultMaxPollTime { get; set; } = TimeSpan.FromSeconds(5.0);

		/// <summary>
		/// Maps each port counter key to its translated column header. The translation runs once,
		/// when the class is initialised, so a later language change does not reach these headers.
		/// </summary>
		public static readonly Dictionary<string, string> PORTCOUNTERS_COL_DEF = new Dictionary<string, string>
		{
			{
				"IfHCInOctets",
				GuiTranslation.Translate("IfHCInOctets")
			},
			{
				"IfHCInUcastPkts",
				GuiTranslation.Translate("IfHCInUcastPkts")
			},
			{
				"IfHCInMulticastPkts",
				GuiTranslation.Translate("IfHCInMulticastPkts")
			},
			{
				"IfHCInBroadcastPkts",
				GuiTranslation.Translate("IfHCInBroadcastPkts")
			},
			{
				"IfHCInDiscards",
				GuiTranslation.Translate("IfHCInDiscards")
			},
			{
				"IfHCInErrors",
				GuiTranslation.Translate("IfHCInErrors")
			},
			{
				"IfHCInUnknownProtos",
				GuiTranslation.Translate("IfHCInUnknownProtos")
			},
			{
				"IfHCOutOctets",
				GuiTranslation.Translate("IfHCOutOctets")
			},
			{
				"IfHCOutUcastPkts",
				GuiTranslation.Translate("IfHCOutUcastPkts")
			},
			{
				"IfHCOutMulticastPkts",
				GuiTranslation.Translate("IfHCOutMulticastPkts")
			},
			{
				"IfHCOutBroadcastPkts",
				GuiTranslation.Translate("IfHCOutBroadcastPkts")
			},
			{
				"IfHCOutDiscards",
				GuiTranslation.Translate("IfHCOutDiscards")
			},
			{
				"IfHCOutErrors",
				GuiTranslation.Translate("IfHCOutErrors")
			},
			{
				"IfHCBandwidthIn",
				GuiTranslation.Translate("IfHCBandwidthIn")
			},
			{
				"IfHCAverageBandwidthIn",
				GuiTranslation.Translate("IfHCAverageBandwidthIn")
			},
			{
				"IfHCBandwidthOut",
				GuiTranslation.Translate("IfHCBandwidthOut")
			},
			{
				"IfHCAverageBandwidthOut",
				GuiTranslation.Translate("IfHCAverageBandwidthOut")
			},
			{
				"IfHCAverageFrameSizeIn",
				GuiTranslation.Translate("IfHCAverageFrameSizeIn")
			},
			{
				"IfHCAverageFrameSizeOut",
				GuiTranslation.Translate("IfHCAverageFrameSizeOut")
			},
			{
				"EtherStatsOversizePkts",
				GuiTranslation.Translate("EtherStatsOversizePkts")
			},
			{
				"EtherStatsJabbers",
				GuiTranslation.Translate("EtherStatsJabbers")
			},
			{
				"EtherStatsCRCAlignErrors",
				GuiTranslation.Translate("EtherStatsCRCAlignErrors")
			},
			{
				"RmonStatsInExceedMtuFrames",
				GuiTranslation.Translate("RmonStatsInExceedMtuFrames")
			}
		};

		/// <summary>
		/// Search order for element manager types: its own assembly first, then the module
		/// assemblies, loaded through relative paths.
		/// </summary>
		private static readonly string[] dllListEM = new string[]
		{
			"ElementManager.dll",
			".\\Modules\\BunkerHill.dll",
			".\\Modules\\MACACL.dll",
			".\\Modules\\ExternalLanWizard.dll",
			".\\Modules\\IgmpSnooping.dll",
			".\\Modules\\LinkAggregationWizard.dll",
			".\\Modules\\Mirroring.dll",
			".\\Modules\\Rstp.dll",
			".\\Modules\\VirtualLanWizard.dll",
			".\\Modules\\VLANRouting.dll",
			".\\Modules\\ConnectionWizard.dll",
			".\\Modules\\ServiceWizard.dll"
		};

		private static readonly string[] dllListNC = new string[]
		{
			"NetworkConfigurator.dll",
			".\\Modules\\BunkerHill.dll",
			".\\Modules\\MACACL.dll",
			".\\Modules\\ExternalLanWizard.dll",
			".\\Modules\\IgmpSnooping.dll",
			".\\Modules\\LinkAggregationWizard.dll",
			".\\Modules\\Mirroring.dll",
			".\\Modules\\Rstp.dll",
			".\\Modules\\VirtualLanWizard.dll",
			".\\Modules\\VLANRouting.dll",
			".\\Modules\\ConnectionWizard.dll",
			".\\Modules\\ServiceWizard.dll"
		};

		private static readonly string[] dllListIM = new string[]
		{
			"InventoryManager.dll",
			".\\Modules\\BunkerHill.dll",
			".\\Modules\\MACACL.dll",
			".\\Modules\\ExternalLanWizard.dll",
			".\\Modules\\IgmpSnooping.dll",
			".\\Modules\\LinkAggregationWizard.dll",
			".\\Modules\\Mirroring.dll",
			".\\Modules\\Rstp.dll",
			".\\Modules\\VirtualLanWizard.dll",
			".\\Modules\\VLANRouting.dll",
			".\\Modules\\ConnectionWizard.dll",
			".\\Modules\\ServiceWizard.dll"
		};

		private delegate void DisposeDelegate();
		#endregion
	}
}
