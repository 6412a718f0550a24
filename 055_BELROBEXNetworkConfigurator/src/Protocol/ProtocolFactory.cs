/*
 * Registry that maps protocol type names to an implementing class and a ProtocolType handler, and
 * builds protocol instances by reflection. Registering a name that already exists is ignored, so
 * the first registration wins. Creation looks up the class and calls the constructor matching
 * either (container, name, guid) for new protocols or (container, int) for loading by database id.
 * An unknown name, a missing constructor or a class not assignable to T yields null. The handlers
 * also supply default protocols for newly added elements.
 */
using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Protocol
{
	public class ProtocolFactory : IProtocolFactory
	{
		/// <summary>
		/// Both dictionaries use the same keys and are filled together in RegisterProtocolType.
		/// </summary>
		private Dictionary<string, Type> knownProtocols;
		private Dictionary<string, ProtocolType> defaultHandlers;

		public ProtocolFactory()
		{
			knownProtocols = new Dictionary<string, Type>();
			defaultHandlers = new Dictionary<string, ProtocolType>();
		}

		public void RegisterProtocolType(string typeName, Type protocolClass, ProtocolType defaultHandler)
		{
			if (!this.knownProtocols.ContainsKey(typeName))
			{
				this.knownProtocols.Add(typeName, protocolClass);
				defaultHandlers.Add(typeName, defaultHandler);
			}
		}

		public T CreateProtocol<T>(string type, INetworkElementContainer neContainer, string name, Guid guid)
			where T : NCProtocol
		{
			T nc = default(T);

			if (knownProtocols.ContainsKey(type))
			{
				Type t = this.knownProtocols[type];
				Type[] signature = new Type[] { typeof(INetworkElementContainer), typeof(string), typeof(Guid) };
				var ci = t.GetConstructor(signature);
				if (ci != null)
				{
					nc = ci.Invoke(new object[] { neContainer, name, guid }) as T;
				}
			}
			return nc;
		}

		public T CreateProtocol<T>(string type, INetworkElementContainer neContainer, int databaseId)
			where T : NCProtocol
		{
			T nc = default(T);

			if (knownProtocols.ContainsKey(type))
			{
				Type t = this.knownProtocols[type];
				Type[] signature = new Type[] { typeof(INetworkElementContainer), typeof(int) };
				var ci = t.GetConstructor(signature);
				if (ci != null)
				{
					nc = ci.Invoke(new object[] { neContainer, databaseId }) as T;
				}
			}
			return nc;
		}

		/// <summary>
		/// Asks each handler for its defaults when it allows several protocols per element or the
		/// element has no enabled protocol of that type yet; a null answer is skipped.
		/// </summary>
		public List<INCProtocol> GetDefaultProtocolsForElement(IElementNc newElement)
		{
			List<INCProtocol> protocols = new List<INCProtocol>();

			foreach (var p in defaultHandlers.Values)
			{
				if (p.AllowMultipleProtocolsForElement || newElement.GetEnabledProtocols<INCProtocol>(p.ProtocolTypeName).Count == 0)
				{
					var ps = p.GetDefaultProtocol(newElement);
					if (ps != null)
					{
						foreach (var prot in ps)
						{
							protocols.Add(prot);
						}
					}
				}
			}

			return protocols;
		}

		public ProtocolType GetProtocolTypeHandler(string protocolType)
		{
			ProtocolType handler = null;
			if (this.defaultHandlers.ContainsKey(protocolType))
			{
				handler = this.defaultHandlers[protocolType];
			}
			return handler;
		}

		/// <summary>
		/// Linear search by the handler's database id; returns the first match, or null when none
		/// matches.
		/// </summary>
		internal ProtocolType GetProtocolTypeHandler(int protocolTypeId)
		{
			ProtocolType ptHandler = null;
			foreach (var pt in this.defaultHandlers.Values)
			{
				if (pt.DatabaseId == protocolTypeId)
				{
					ptHandler = pt;
					break;
				}
			}
			return ptHandler;
		}

		public List<ProtocolType> RegisteredProtocolTypes
		{
			get
			{
				// A copy, so callers cannot change the registry through it.
				return new List<ProtocolType>(defaultHandlers.Values);
			}
		}
	}
}
