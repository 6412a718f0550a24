/*
 * Wraps a report calculated field as a diagram item so that its DataSource, DataMember and
 * DisplayName can be edited in the property grid. InitializeCore looks up each of the three
 * properties by reflection on the wrapped object's runtime type. Only for the ones it finds, it
 * builds a property model and relays that model's ValueChanged as PropertyChanged on this item.
 * The public properties pass through the null-tolerant With/Do helpers, so they return the default
 * and ignore writes while no model exists. GetEditableProperties then adds the three to the base
 * list.
 */
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraReports.UI;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class CalculatedFieldDiagramItem : XRComponentDiagramItem {
        XRPropertyModel<object> dataSourceProperty;
        XRPropertyModel<string> dataMemberProperty;
        XRPropertyModel<string> displayNameProperty;
        public override ImageSource Icon {
            get { return ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/Component"); }
        }
        [ParenthesizePropertyName(true)]
        public object DataSource {
            get { return dataSourceProperty.With(x => x.Value); }
            set { dataSourceProperty.Do(x => x.Value = value); }
        }
        public string DataMember {
            get { return dataMemberProperty.With(x => x.Value); }
            set { dataMemberProperty.Do(x => x.Value = value); }
        }
        public string DisplayName {
            get { return displayNameProperty.With(x => x.Value); }
            set { displayNameProperty.Do(x => x.Value = value); }
        }
        protected override void InitializeCore() {
            base.InitializeCore();
            // These locals hold PropertyInfo lookups and shadow the fields of the same names; the
            // this.-qualified assignments below fill the fields. A missing property leaves its
            // field null.
            var dataSourceProperty = XRObject.GetType().GetProperty("DataSource");
            var dataMemberProperty = XRObject.GetType().GetProperty("DataMember");
            var displayNameProperty = XRObject.GetType().GetProperty("DisplayName");
            if(dataSourceProperty != null) {
                // Reads go through the reflected PropertyInfo, while writes go through a cast of
                // the wrapped object.
                this.dataSourceProperty = XRPropertyModel.Create(() => this, "DataSource", () => dataSourceProperty.GetValue(XRObject, null), x => ((DataContainerComponent)XRObject).DataSource = x, XRObject);
                this.dataSourceProperty.ValueChanged += (s, e) => RaisePropertyChanged(() => DataSource);
            }
            if(dataMemberProperty != null) {
                this.dataMemberProperty = XRPropertyModel.Create(() => this, "DataMember", () => (string)dataMemberProperty.GetValue(XRObject, null), x => ((DataContainerComponent)XRObject).DataMember = x, XRObject);
                this.dataMemberProperty.ValueChanged += (s, e) => RaisePropertyChanged(() => DataMember);
            }
            if(displayNameProperty != null) {
                this.displayNameProperty = XRPropertyModel.Create(() => this, "DisplayName", () => (string)displayNameProperty.GetValue(XRObject, null), x => XRObject.DisplayName = x, XRObject);
                this.displayNameProperty.ValueChanged += (s, e) => RaisePropertyChanged(() => DisplayName);
            }
        }
        /// <summary>
        /// The injected entries bind to this item's own properties, so grid edits reach the wrapped
        /// object through the property models.
        /// </summary>
        protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
            return base.GetEditableProperties()
                .InjectProperty(this, x => x.DataSource)
                .InjectProperty(this, x => x.DataMember)
                .InjectProperty(this, x => x.DisplayName);
        }
        /// <summary>
        /// Hides the base XRObject with a typed view; the cast throws InvalidCastException if the
        /// wrapped object is not a CalculatedField.
        /// </summary>
        public new CalculatedField XRObject { get { return (CalculatedField)base.XRObject; } }
    }
}
