/*
 * Copies report controls to and from an XML stream through a shared XRControlXmlSerializer. Some
 * components are referenced by the controls without being part of the selection: the start and end
 * bands of cross-band controls, and the data sources of data containers and dynamic-list parameter
 * lookups. These are written as a fixed marker followed by their site name, by a data serializer
 * registered under a fixed name. On load, a serializer bound to the designer host turns those
 * names back into components of the host's container. Each call registers a fresh serializer under
 * the same name before it runs.
 */
using DevExpress.Mvvm.Native;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.Serialization;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.Parameters;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions{
	public static class XRSerializationHelper {
		private class ReportDesignerDataSerializer : IDataSerializer {
			public const string Name = "ComponentsDataSerializer";
			const string guidID = "{113AB833-1A53-4768-B621-43C901AA85CF}"; // never change this string
			readonly IDesignerHost designerHost;
			/// <summary>
			/// Holds the components that may be written as references. Each is removed once
			/// written, so a later reference to the same component is rejected by CanSerialize.
			/// </summary>
			List<IComponent> componentsCache = new List<IComponent>();
			public ReportDesignerDataSerializer(IDesignerHost designerHost) {
				this.designerHost = designerHost;
			}
			public void AddComponents(IEnumerable<IComponent> components) {
				componentsCache.AddRange(components);
			}
			protected virtual bool CanSerialize(IComponent component, object extensionProvider) {
				return (component != null && componentsCache.Contains(component));
			}
			protected virtual string Serialize(IComponent component, object extensionProvider) {
				// Requires a sited component. For example, a component sited as "dataSource1" is
				// written as the marker string immediately followed by "dataSource1".
				string result = (guidID + component.Site.Name);
				componentsCache.Remove(component);
				return result;
			}
			protected virtual bool CanDeserialize(string value, string typeName, object extensionProvider) {
				return (value != null && value.StartsWith(guidID));
			}
			protected virtual IComponent Deserialize(string value, string typeName, object extensionProvider) {
				// Removing the marker leaves only the site name. The lookup returns null when no
				// component in the host's container has that name.
				string componentName = value.Replace(guidID, "");
				return designerHost.Container.Components.Cast<IComponent>().FirstOrDefault(x => x.Site.Name == componentName);
			}

			bool IDataSerializer.CanDeserialize(string value, string typeName, object extensionProvider) {
				return CanDeserialize(value, typeName, extensionProvider);
			}
			bool IDataSerializer.CanSerialize(object data, object extensionProvider) {
				return CanSerialize(data as IComponent, extensionProvider);
			}
			object IDataSerializer.Deserialize(string value, string typeName, object extensionProvider) {
				return Deserialize(value, typeName, extensionProvider);
			}
			string IDataSerializer.Serialize(object data, object extensionProvider) {
				return Serialize(data as IComponent, extensionProvider);
			}
		}
		static readonly XRControlXmlSerializer serializer = new XRControlXmlSerializer();
		public static void SerializeControl(IEnumerable<IComponent> xrControls, Stream stream) {
			// Built without a host because this instance is used only for writing.
			var componentsDataSerializer = new ReportDesignerDataSerializer(null);
			SerializationService.RegisterSerializer(ReportDesignerDataSerializer.Name, componentsDataSerializer);
			RootXmlObject root = new RootXmlObject();
			((IExtensionsProvider)root).Extensions["DataSerializationExtension"] = ReportDesignerDataSerializer.Name;
			xrControls.ForEach(x => root.Controls.Add(x));
			xrControls.OfType<XRCrossBandControl>().ForEach(x => {
				componentsDataSerializer.AddComponents(new Band[] { x.StartBand, x.EndBand });
			});
			// Only data sources that are IComponent instances are cached. Plain objects are left
			// to the default serialization.
			CollectDataContainers(xrControls).Select(x => x.DataSource).OfType<IComponent>().ForEach(x => {
				componentsDataSerializer.AddComponents(new IComponent[] { x });
			});
			DesignSite.DoWithRuntimeProperties(xrControls, _ => {
				serializer.SerializeRootObject(root, stream);
			});
		}
		public static IEnumerable<IComponent> DeserializeControl(Stream stream, IDesignerHost designerHost) {
			// A host is required because reference names are resolved against its container.
			Guard.ArgumentNotNull(designerHost, "designerHost");
			var componentsDataSerializer = new ReportDesignerDataSerializer(designerHost);
			SerializationService.RegisterSerializer(ReportDesignerDataSerializer.Name, componentsDataSerializer);
			RootXmlObject root = new RootXmlObject();
			((IExtensionsProvider)root).Extensions["DataSerializationExtension"] = ReportDesignerDataSerializer.Name;
			serializer.DeserializeObject(root, stream, string.Empty);
			return root.Controls;
		}
		/// <summary>
		/// Lazily yields each control that is an IDataContainer. For a Parameter whose lookup uses
		/// DynamicListLookUpSettings, it yields that settings object instead.
		/// </summary>
		static IEnumerable<IDataContainerBase> CollectDataContainers(IEnumerable<IComponent> xrControls) {
			foreach(var control in xrControls) {
				var dataContainer = control as IDataContainer;
				if(dataContainer != null) {
					yield return dataContainer;
				}
				var parameter = control as Parameter;
				if(parameter != null && parameter.LookUpSettings is DynamicListLookUpSettings) {
					yield return parameter.LookUpSettings;
				}
			}
		}
	}
}
