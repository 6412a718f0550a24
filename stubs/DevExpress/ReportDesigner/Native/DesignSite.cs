// Stand-in for DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions.DesignSite (DevExpress.Xpf.ReportDesigner):
// the site a report object gets in the report designer, and the designer host whose container holds the report and
// its components under unique names. A renamed site tells its item (NameOwner). Small working replacements: there
// are no designers, transactions or runtime-only properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions
{
    public class DesignSite : ISite, INotifyPropertyChanged
    {
        readonly DesignerHost host;
        string name;

        public DesignSite(DesignerHost host, IComponent component, string name)
        {
            this.host = host;
            Component = component;
            this.name = name;
        }

        public IComponent Component { get; private set; }
        public IContainer Container { get { return host.Container; } }
        public bool DesignMode { get { return true; } }
        public bool IsInDesignerHost { get; private set; } = true;
        /// <summary>Told the new name whenever the site is renamed.</summary>
        public Action<string> NameOwner { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;
                NameOwner?.Invoke(value);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ControlName)));
            }
        }

        public string ControlName { get { return Name; } set { Name = value; } }

        public object GetService(Type serviceType) { return serviceType.IsInstanceOfType(host) ? host : host.GetService(serviceType); }

        public void OnAddToDesignerHost() { IsInDesignerHost = true; }
        public void OnRemoveFromDesignerHost() { IsInDesignerHost = false; }

        /// <summary>Puts the report into a new designer host, which it is the root of.</summary>
        public static IReportDesignerHost EnableDesignMode(XtraReport report)
        {
            var host = new DesignerHost(report);
            if (report.Site == null)
                host.Container.Add(report, string.IsNullOrEmpty(report.Name) ? host.CreateValidName(report) : report.Name);
            return host;
        }

        /// <summary>Puts a report object into the host; a new one, or one without a name, gets a valid name.</summary>
        public static void EnableDesignMode(IComponent component, bool isNew, IReportDesignerHost host)
        {
            if (component.Site != null || host == null)
                return;
            var control = component as XRControl;
            string name = control == null ? null : control.Name;
            if (isNew || string.IsNullOrEmpty(name) || !host.IsValidName(component, name))
                name = host.CreateValidName(component);
            host.Container.Add(component, name);
        }

        /// <summary>Runs the action with the controls as they are (this stand-in has no design-time-only values).</summary>
        public static void DoWithRuntimeProperties(IEnumerable<IComponent> controls, Action<object> action) { action(controls); }

        public class DesignerHost : ServiceContainer, IReportDesignerHost
        {
            readonly SiteContainer container;

            public DesignerHost(IComponent rootComponent)
            {
                container = new SiteContainer(this);
                RootComponent = rootComponent;
            }

            public IContainer Container { get { return container; } }
            public bool InTransaction { get { return false; } }
            public bool Loading { get { return false; } }
            public IComponent RootComponent { get; private set; }
            public string RootComponentClassName { get { return RootComponent.GetType().FullName; } }
            public string TransactionDescription { get { return null; } }
            public event EventHandler Activated { add { } remove { } }
            public event EventHandler Deactivated { add { } remove { } }
            public event EventHandler LoadComplete { add { } remove { } }
            public event DesignerTransactionCloseEventHandler TransactionClosed { add { } remove { } }
            public event DesignerTransactionCloseEventHandler TransactionClosing { add { } remove { } }
            public event EventHandler TransactionOpened { add { } remove { } }
            public event EventHandler TransactionOpening { add { } remove { } }

            public void Activate() { }
            public IComponent CreateComponent(Type componentClass) { return CreateComponent(componentClass, CreateValidName(componentClass)); }
            public IComponent CreateComponent(Type componentClass, string name)
            {
                var component = (IComponent)Activator.CreateInstance(componentClass);
                container.Add(component, name);
                return component;
            }
            public DesignerTransaction CreateTransaction() { return null; }
            public DesignerTransaction CreateTransaction(string description) { return null; }
            public void DestroyComponent(IComponent component) { container.Remove(component); }
            public IDesigner GetDesigner(IComponent component) { return null; }
            public Type GetType(string typeName) { return Type.GetType(typeName); }

            public void ValidateName(string name)
            {
                if (string.IsNullOrEmpty(name) || !IsIdentifier(name))
                    throw new ArgumentException("'" + name + "' is not a valid name.");
                if (container.Components.Cast<IComponent>().Any(x => x.Site != null && x.Site.Name == name))
                    throw new ArgumentException("The name '" + name + "' is already used.");
            }
            public bool IsValidName(IComponent component, string name)
            {
                return !string.IsNullOrEmpty(name) && IsIdentifier(name)
                    && !container.Components.Cast<IComponent>().Any(x => x != component && x.Site != null && x.Site.Name == name);
            }
            public string CreateValidName(IComponent component) { return CreateValidName(component.GetType()); }
            public string CreateValidName(Type type)
            {
                string baseName = char.ToLowerInvariant(type.Name[0]) + type.Name.Substring(1);
                for (int i = 1; ; i++)
                    if (IsValidName(null, baseName + i))
                        return baseName + i;
            }

            static bool IsIdentifier(string name) { return (char.IsLetter(name[0]) || name[0] == '_') && name.All(c => char.IsLetterOrDigit(c) || c == '_'); }

            sealed class SiteContainer : Container
            {
                readonly DesignerHost host;
                public SiteContainer(DesignerHost host) { this.host = host; }
                protected override ISite CreateSite(IComponent component, string name)
                {
                    return component is XRControl ? new XRControlDesignSite(host, component, name) : new DesignSite(host, component, name);
                }
            }
        }
    }

    public class XRControlDesignSite : DesignSite
    {
        public XRControlDesignSite(DesignerHost host, IComponent component, string name) : base(host, component, name) { }
    }

    public static class DesignSiteExtensions
    {
        public static void OnAddToDesignerHost(this ISite site) { (site as DesignSite)?.OnAddToDesignerHost(); }
        public static void OnRemoveFromDesignerHost(this ISite site) { (site as DesignSite)?.OnRemoveFromDesignerHost(); }
    }
}
