/*
 * Wraps a report object as the root item of a report design diagram and keeps the report, the
 * diagram, the property grid, the toolbox, the field list and the report explorer in step.
 * Initialize must run first, because XRObject stays null until then. It enables design mode, adds
 * any missing margin and detail bands, binds the item's own dependency properties
 * one-way-to-source onto the report, builds the flat Components model collection, and then wires
 * the diagram callbacks and the scripting model. After that, changes to Components feed the
 * grouped report explorer items, and tracked report property changes refresh the field list and
 * the script language. Edits are applied inside a diagram transaction through MakeChanges.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.Reports.UserDesigner.FieldList;
using DevExpress.Xpf.Reports.UserDesigner.Helpers;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;
using DevExpress.Xpf.Reports.UserDesigner.ReportExplorer;
using DevExpress.Xpf.Reports.UserDesigner.ReportExplorer.Native;
using DevExpress.Xpf.Reports.UserDesigner.Toolbox;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using DevExpress.Xpf.DataAccess.Native;
using DevExpress.XtraReports;
using DevExpress.XtraReports.Localization;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.ComponentModel;
using DevExpress.XtraReports.Configuration;
using DevExpress.XtraReports.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	/// <summary>
	/// Serves both as the diagram root and as its own report explorer entry, which is the first of
	/// ReportExplorerItems. IReportExplorerItem.Delete does nothing, so the explorer cannot remove
	/// the root.
	/// </summary>
	public class XtraReportDiagramItem : XRDiagramRoot, INotifyPropertyChanged, IXRComponentDiagramItem, IXRDiagramItem, IXRDiagramContainer, IDiagramItem, IReportExplorerContainerItem, IReportExplorerItem, ISupportSyncProperties {
		#region static
		public static readonly DependencyProperty ControlNameProperty;
		public static readonly DependencyProperty DisplayNameProperty;
		public static readonly DependencyProperty DataSourceProperty;
		public static readonly DependencyProperty DataMemberProperty;
		public static readonly DependencyProperty ReportModelProperty;
		public static readonly DependencyProperty XRObjectBaseProperty;
		/// <summary>
		/// These property names are taken once from expression trees, so they match the names that
		/// tracker events report and that the bindings in InitializeCore use.
		/// </summary>
		static readonly string nameofControlName;
		static readonly string nameofDisplayName;
		static readonly string nameofDataSource;
		static readonly string nameofDataMember;
		static readonly string nameofScriptLanguage;
		/// <summary>
		/// ReportModelProperty is registered as attached with Inherits, so any element below one
		/// that has it set reads the same report model through GetReportModel. Each of the four
		/// instance properties raises PropertyChanged when it changes; the string defaults are ""
		/// and DataSource defaults to null.
		/// </summary>
		static XtraReportDiagramItem() {
			XRObjectBaseProperty = DependencyProperty.Register("XRObjectBase", typeof(object), typeof(XtraReportDiagramItem), new PropertyMetadata(null));
			nameofControlName = ExpressionHelper.GetPropertyName((DesignSite x) => x.ControlName);
			nameofDisplayName = ExpressionHelper.GetPropertyName((XtraReport x) => x.DisplayName);
			nameofDataSource = ExpressionHelper.GetPropertyName((XtraReport x) => x.DataSource);
			nameofDataMember = ExpressionHelper.GetPropertyName((XtraReport x) => x.DataMember);
			nameofScriptLanguage = ExpressionHelper.GetPropertyName((XtraReport x) => x.ScriptLanguage);
			DependencyPropertyRegistrator<XtraReportDiagramItem>.New()
				.RegisterAttached((DependencyObject d) => GetReportModel(d), out ReportModelProperty, null, FrameworkPropertyMetadataOptions.Inherits)
				.Register(d => d.ControlName, out ControlNameProperty, "", d => d.RaisePropertyChanged(() => d.ControlName))
				.Register(d => d.DisplayName, out DisplayNameProperty, "", d => d.RaisePropertyChanged(() => d.DisplayName))
				.Register(d => d.DataSource, out DataSourceProperty, null, d => d.RaisePropertyChanged(() => d.DataSource))
				.Register(d => d.DataMember, out DataMemberProperty, "", d => d.RaisePropertyChanged(() => d.DataMember))
				;
		}
		#endregion
		/// <summary>
		/// Every band renderer made by CreateBandRenderer shares this one printing system.
		/// </summary>
		readonly PrintingSystemBase psRender = new PrintingSystemBase();
		/// <summary>
		/// Backing store for the expression-based SetProperty and GetProperty overloads. It is
		/// created on first use through PropertyBag.
		/// </summary>
		Dictionary<string, object> propertyBag;
		/// <summary>
		/// Pairs the script language with the script text for ScriptingModel. The ScriptsSource
		/// setter signals it on both redo and undo, so the scripting view also follows undo.
		/// </summary>
		readonly Observable<ScriptContent> scriptsSourceObservable = new Observable<ScriptContent>();
		/// <summary>
		/// Stays empty until the first Reset pass of UpdateReportExplorerItems replaces it.
		/// </summary>
		IEnumerable<IReportExplorerItem> reportExplorerItems = Enumerable.Empty<IReportExplorerItem>();
		/// <summary>
		/// Records every diagram dependency property bound through BindDiagram.
		/// </summary>
		readonly List<DependencyProperty> diagramBindings = new List<DependencyProperty>();
		XRControlModelFactory factory;
		IObjectTracker xrObjectTracker;
		SelectionToolsModel<IDiagramItem> propertiesModel;
		IEnumerable<ToolViewModel> toolboxTools;
		ToolViewModel selectedToolboxTool;
		IEnumerable<FieldListNodeBase> fieldListNodes;
		IEnumerable<FieldListNodeBase> dataSources;
		/// <summary>
		/// The control list and the explorer groups below stay null until a Reset pass. Add, Remove
		/// and Replace events that arrive earlier are ignored.
		/// </summary>
		ObservableCollection<IReportExplorerItem> items;
		ComponentGroup<FormattingRule> formattingRules;
		ComponentGroup<XRControlStyle> styles;
		ComponentGroup<CalculatedField> calculatedFields;
		ComponentGroup<IComponent> reportComponents;
		ComponentGroup<Parameter> parameters;
		public XtraReportDiagramItem(XRDiagramControl diagram)
			: base(diagram) {
		}
		[ParenthesizePropertyName(true), SRCategory(ReportStringId.CatDesign), DisplayName("Name")]
		public string ControlName {
			get { return (string)GetValue(ControlNameProperty); }
			set { SetValue(ControlNameProperty, value); }
		}
		[SRCategory((ReportStringId)114)]
		public string DisplayName {
			get { return (string)GetValue(DisplayNameProperty); }
			set { SetValue(DisplayNameProperty, value); }
		}
		public object DataSource {
			get { return GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}
		public string DataMember {
			get { return (string)GetValue(DataMemberProperty); }
			set { SetValue(DataMemberProperty, value); }
		}
		/// <summary>
		/// Runs the action inside a diagram transaction that restores the selection afterwards. The
		/// change service is disposed when the action ends, even if the action throws.
		/// </summary>
		public void MakeChanges(Action<IXRChangeService> action) {
			Guard.ArgumentNotNull(action, "action");
			Diagram.ExecuteWithSelectionRestore((transaction) => MakeChanges(transaction, action));
		}
		/// <summary>
		/// Lets a caller that already holds a transaction, such as Sync, add its changes to it
		/// instead of opening a new one.
		/// </summary>
		internal void MakeChanges(ITransaction transaction, Action<IXRChangeService> action) {
			Guard.ArgumentNotNull(action, "action");
			using(var changes = new XRChangeService(this,transaction)) {
				action(changes);
			}
		}
		/// <summary>
		/// Created lazily and then reused by Components, the diagram ItemFactory, deserialization
		/// and Sync, so all of them get models from the same factory.
		/// </summary>
		public XRControlModelFactory Factory {
			get {
				if(factory == null)
					factory = new XRControlModelFactory(this);
				return factory;
			}
		}
		public static XtraReportDiagramItem GetReportModel(DependencyObject d) {
			return (XtraReportDiagramItem)d.GetValue(ReportModelProperty);
		}
		public static void SetReportModel(DependencyObject d, XtraReportDiagramItem v) {
			d.SetValue(ReportModelProperty, v);
		}
		public event PropertyChangedEventHandler PropertyChanged;
		#region BindableBase
		protected static string GetPropertyName<T>(Expression<Func<T>> expr) {
			return BindableBase.GetPropertyName(expr);
		}
		private static bool CompareValues<T>(T storage, T value) {
			return object.Equals(storage, value);
		}
		/// <summary>
		/// Returns false and raises nothing when the values are equal. The callback runs before
		/// PropertyChanged, so listeners already see its effects; for example, SelectedToolboxTool
		/// updates Diagram.ActiveTool before observers are notified.
		/// </summary>
		protected bool SetProperty<T>(ref T storage, T value, string propertyName, Action changedCallback) {
			if(CompareValues(storage, value))
				return false;
			storage = value;
			CallChangedCallBackAndRaisePropertyChanged(propertyName, changedCallback);
			return true;
		}
		void CallChangedCallBackAndRaisePropertyChanged(string propertyName, Action changedCallback) {
			if(changedCallback != null)
				changedCallback();
			RaisePropertyChanged(propertyName);
		}
		protected bool SetProperty<T>(ref T storage, T value, string propertyName) {
			return SetProperty(ref storage, value, propertyName, null);
		}
		protected void RaisePropertyChanged(string propertyName) {
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// A null name list makes RaisePropertiesChanged raise one event with an empty property
		/// name, which by INotifyPropertyChanged convention means that all properties changed.
		/// </summary>
		protected void RaisePropertyChanged() {
			RaisePropertiesChanged((string[])null);
		}
		protected void RaisePropertyChanged<T>(Expression<Func<T>> expression) {
			RaisePropertyChanged(GetPropertyName(expression));
		}
		/// <summary>
		/// A call with no arguments passes an empty array, not null, so it raises nothing. Only an
		/// explicit null takes the all-properties path.
		/// </summary>
		protected void RaisePropertiesChanged(params string[] propertyNames) {
			if(propertyNames == null) {
				RaisePropertyChanged(string.Empty);
				return;
			}
			foreach(string propertyName in propertyNames)
				RaisePropertyChanged(propertyName);
		}
		protected void RaisePropertiesChanged<T1, T2>(Expression<Func<T1>> expression1, Expression<Func<T2>> expression2) {
			RaisePropertyChanged(expression1);
			RaisePropertyChanged(expression2);
		}
		protected void RaisePropertiesChanged<T1, T2, T3>(Expression<Func<T1>> expression1, Expression<Func<T2>> expression2, Expression<Func<T3>> expression3) {
			RaisePropertyChanged(expression1);
			RaisePropertyChanged(expression2);
			RaisePropertyChanged(expression3);
		}
		protected void RaisePropertiesChanged<T1, T2, T3, T4>(Expression<Func<T1>> expression1, Expression<Func<T2>> expression2, Expression<Func<T3>> expression3, Expression<Func<T4>> expression4) {
			RaisePropertyChanged(expression1);
			RaisePropertyChanged(expression2);
			RaisePropertyChanged(expression3);
			RaisePropertyChanged(expression4);
		}
		protected void RaisePropertiesChanged<T1, T2, T3, T4, T5>(Expression<Func<T1>> expression1, Expression<Func<T2>> expression2, Expression<Func<T3>> expression3, Expression<Func<T4>> expression4, Expression<Func<T5>> expression5) {
			RaisePropertyChanged(expression1);
			RaisePropertyChanged(expression2);
			RaisePropertyChanged(expression3);
			RaisePropertyChanged(expression4);
			RaisePropertyChanged(expression5);
		}
		protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression, Action changedCallback) {
			string propertyName = GetPropertyName(expression);
			return SetProperty(ref storage, value, propertyName, changedCallback);
		}
		protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression) {
			return SetProperty(ref storage, value, expression, null);
		}
		internal Dictionary<string, object> PropertyBag { get { return propertyBag ?? (propertyBag = new Dictionary<string, object>()); } }
		protected bool SetProperty<T>(Expression<Func<T>> expression, T value) {
			return SetProperty(expression, value, null);
		}
		/// <summary>
		/// A name that is not in the bag counts as default(T). Setting the default value on an
		/// unset name returns false and stores nothing; for example, a bool set to false stays
		/// absent from the bag.
		/// </summary>
		protected bool SetProperty<T>(Expression<Func<T>> expression, T value, Action changedCallback) {
			var propertyName = GetPropertyName(expression);
			var storage = default(T);
			object obj;
			if(PropertyBag.TryGetValue(propertyName, out obj))
				storage = (T)obj;
			if(CompareValues(storage, value))
				return false;
			PropertyBag[propertyName] = value;
			CallChangedCallBackAndRaisePropertyChanged(propertyName, changedCallback);
			return true;
		}
		/// <summary>
		/// Returns default(T) for names that were never set. A stored value of another type makes
		/// the cast throw.
		/// </summary>
		protected T GetProperty<T>(Expression<Func<T>> expression) {
			var propertyName = GetPropertyName(expression);
			object storage;
			if(PropertyBag.TryGetValue(propertyName, out storage))
				return (T)storage;
			else
				return default(T);
		}
		#endregion
		/// <summary>
		/// Components must exist before AttachDiagramItem runs, because that method binds the
		/// diagram items to Components and builds the explorer from it. The display-name setting is
		/// assigned to a static member, so it is not limited to this instance.
		/// </summary>
		void InitializeModel() {
			DXDisplayNameAttribute.UseResourceManager = Settings.Default.ShowUserFriendlyNamesInUserDesigner;
			Components = XRObjectModelCollection<XRComponentDiagramItemBase>.Create(GetComponentsCollection(), Factory);
			DataSourceWizardExtensions = new DataSourceWizardExtensions(this);
			// Every structural change to Components updates the explorer groups and then repaints
			// the diagram render layer.
			Components.CollectionChanged += (s, e) => {
				UpdateReportExplorerItems(e);
				Diagram.InvalidateRenderLayer();
			};
			Tracker.GetTracker(XRObject, out xrObjectTracker);
			// Only DataSource and ScriptLanguage changes are handled here. A DataSource change
			// rebuilds the field list, and a ScriptLanguage change re-announces the read-only
			// ScriptLanguage property.
			xrObjectTracker.ObjectPropertyChanged += (s, e) => {
				if(e.PropertyName == nameofDataSource) {
					UpdateDataSources();
				} else if(e.PropertyName == nameofScriptLanguage){
					RaisePropertyChanged(() => ScriptLanguage);
				}
			};
			// The getter snapshots the language and the script text. The setter writes the text
			// back through ScriptsSource, so edits coming from the scripting model become undoable
			// steps.
			scriptsSourceObservable.Assign(() => new ScriptContent(ScriptLanguage, ScriptsSource), x => ScriptsSource = x.Script);
			// Reads the printer name straight from the report. Writes go through Tracker.Set, not
			// a direct assignment.
			PrinterName = XRPropertyModel.Create(XRObject, () => this, () => XRObject.PrinterName, () => XRObject.PrinterName, printer => Tracker.Set<XtraReport, string>(XRObject, x => x.PrinterName, printer));
		}
		/// <summary>
		/// Builds one flat list view over every report component without copying it. Bands are
		/// ordered by BandsOrderingHelper and joined with the cross-band controls. The result is
		/// then nested: styles with stored components, followed by formatting rules, parameters,
		/// calculated fields and controls, each joined with the result so far.
		/// </summary>
		protected virtual IList<IComponent> GetComponentsCollection() {
			var bands = ListAdapter<Band>.FromUnsortedList(ListAdapter<Band>.FromObjectList(XRObject.Bands), x => BandsOrderingHelper.GetOrderedBandIndex(XRObject, x));
			var crossBands = ListAdapter<XRCrossBandControl>.FromObjectList(XRObject.CrossBandControls);
			var controls = ListAdapter<XRControl>.FromTwoLists(crossBands, bands, null);
			var formattingRules = XRObject.FormattingRuleSheet;
			var calculatedFields = XRObject.CalculatedFields;
			var reportComponents = XRObject.ComponentStorage;
			// Has a side effect on the report: any data source found on it that is not yet in
			// ComponentStorage is added there, so it appears as a component. The Contains check
			// keeps repeated calls from adding it twice.
			DataSourcesCollector.GetDataSources(XRObject, false).OfType<IComponent>().ForEach(x => {
				if(!reportComponents.Contains(x))
					reportComponents.Add(x);
			});
			var components = ListAdapter<IComponent>.FromTwoLists<XRControlStyle, IComponent>((IList<XRControlStyle>)XRObject.StyleSheet, reportComponents, null);
			components = ListAdapter<IComponent>.FromTwoLists<FormattingRule, IComponent>(formattingRules, components, null);
			components = ListAdapter<IComponent>.FromTwoLists<Parameter, IComponent>(XRObject.Parameters, components, null);
			components = ListAdapter<IComponent>.FromTwoLists<CalculatedField, IComponent>(calculatedFields, components, null);
			components = ListAdapter<IComponent>.FromTwoLists<XRControl, IComponent>(controls, components, null);
			return components;
		}
		public ObservableCollection<XRComponentDiagramItemBase> Components { get; private set; }
		public IDataSourceWizardExtensions DataSourceWizardExtensions { get; private set; }
		/// <summary>
		/// Setting the current value returns early, so no empty undo step is recorded. Each lambda
		/// swaps in its state and returns the value it replaced. For example, with "A" stored,
		/// setting "B" makes redo store "B" and return "A", and undo stores "A" and returns "B".
		/// </summary>
		public string ScriptsSource {
			get { return XRObject.ScriptsSource; }
			set {
				if(ScriptsSource == value) 
					return;
				Diagram.UndoManager.Execute(transaction => transaction.Execute(value,
					redoState => {
						var undoState = XRObject.ScriptsSource;
						XRObject.ScriptsSource = redoState;
						RaisePropertyChanged(() => ScriptsSource);
						scriptsSourceObservable.RaiseValueChanged();
						return undoState;
					},
					undoState => {
						var redoState = XRObject.ScriptsSource;
						XRObject.ScriptsSource = undoState;
						RaisePropertyChanged(() => ScriptsSource);
						scriptsSourceObservable.RaiseValueChanged();
						return redoState;
					}));
			}
		}
		/// <summary>
		/// Read-only. Change notification comes from the tracker handler in InitializeModel.
		/// </summary>
		public ScriptLanguage ScriptLanguage { get{ return XRObject.ScriptLanguage; } }
		public ScriptingModel ScriptingModel { get; private set; }
		string IReportExplorerItem.TypeString { get { return DefaultNameHelper.GetDisplayName(XRObject); } }
		void IReportExplorerItem.Delete() { }
		/// <summary>
		/// Reads the diagram's primary selection. Assigning null clears the whole selection; any
		/// other value must be a DiagramItem. PropertyChanged for this property is raised from
		/// Diagram.SelectionChanged.
		/// </summary>
		public IXRDiagramItem SelectedModel {
			get { return (IXRDiagramItem)Diagram.PrimarySelection; }
			set {
				if(value == null) {
					Diagram.ClearSelection();
					return;
				}
				Diagram.SelectItem((DiagramItem)value);
			}
		}
		/// <summary>
		/// Starts from proxy descriptors for the report object's own properties, then adds
		/// model-level ones such as page setup, snapping, units and data binding. The Margins,
		/// PageWidth and PageHeight injections also name the matching report property. The Name
		/// descriptor is appended, and DataMember is exposed through a value converter.
		/// </summary>
		protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
			var properties = XRProxyPropertyDescriptor.GetXRProxyDescriptors(this, this, x => x.XRObject,
					GetEditablePropertiesRealComponentContext(), GetTypeConverter());
			return properties.InjectPropertyModel(this, x => x.PrinterName)
				.InjectProperty(this, x => x.DetailCountAtDesignTime)
				.Concat(new NamePropertyDescriptor(DependencyPropertyDescriptor.FromProperty(ControlNameProperty, typeof(XtraReportDiagramItem))).Yield())
				.InjectProperty(XRDiagramItemProperties.PaperKindProperty)
				.InjectProperty(XRDiagramItemProperties.PageMarginsFProperty, ExpressionHelper.GetPropertyName((XtraReport x) => x.Margins))
				.InjectProperty(XRDiagramItemProperties.LandscapeProperty)
				.InjectProperty(XRDiagramItemProperties.SnappingModeProperty)
				.InjectProperty(XRDiagramItemProperties.SnapGridSizeProperty)
				.InjectProperty(XRDiagramItemProperties.ReportUnitProperty)
				.InjectProperty(XRDiagramItemProperties.PageWidthProperty, ExpressionHelper.GetPropertyName((XtraReport x) => x.PageWidth))
				.InjectProperty(XRDiagramItemProperties.PageHeightProperty, ExpressionHelper.GetPropertyName((XtraReport x) => x.PageHeight))
				.InjectProperty(XRDiagramItemProperties.DisplayNameProperty)
				.InjectProperty(new PropertyDescriptorWrapper(DependencyPropertyDescriptor.FromProperty(DataSourceProperty, typeof(XtraReportDiagramItem))))
				.InjectProperty(ConvertablePropertyDescriptor.Create(DataMemberProperty, new DataMemberPropertyConverter()));
		}
		/// <summary>
		/// Needs Components and DesignerHost to exist already. ItemFactory returns this item for
		/// the report itself, so the root is never wrapped twice; any other component is marked as
		/// new and then modelled by Factory. Serialization writes only the underlying report
		/// objects. The pointer tool becomes the initial selection, a Reset builds the explorer,
		/// and the diagram Items are bound to Components.
		/// </summary>
		private void AttachDiagramItem() {
			SetOnAttachItemCallback(this, OnAttachItem);
			SetOnDetachItemCallback(this, OnDetachItem);
			Diagram.XRCommands = this.CreateXRCommands();
			Diagram.ItemFactory = (component) => {
				if(component == XRObject)
					return this;
				Factory.MarkAsNew(component);
				return Factory.GetModel(component);
			};
			Diagram.SerializeCallback = (items, stream) => XRSerializationHelper.SerializeControl(items.Cast<XRComponentDiagramItemBase>().Select(x => x.XRObject), stream);
			Diagram.DeserializeCallback = data => XRSerializationHelper.DeserializeControl(data, DesignerHost).Select(x => Factory.GetModel(x));
			ToolboxTools = CreateToolboxTools(Diagram).ToList().AsReadOnly();
			SelectedToolboxTool = ToolboxTools.With(x => x.FirstOrDefault());
			UpdateReportExplorerItems(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			CollectionBindingHelper.Bind<DiagramItem, XRComponentDiagramItemBase>(Items, x => x, Components, x => (XRComponentDiagramItemBase)x, false, false);
			Diagram.SelectionChanged += (s, e) => RaisePropertyChanged(() => SelectedModel);
			UpdateDiagramActiveTool();
			PropertiesModel = Diagram.RootToolsModel;
		}
		/// <summary>
		/// The pointer tool always comes first, followed by the tools from CreateToolboxToolsCore.
		/// </summary>
		private IEnumerable<ToolViewModel> CreateToolboxTools(XRDiagramControl diagram) {
			return (new ToolViewModel(new XRPoinerTool(diagram), PointerIcon)).Yield().Concat(CreateToolboxToolsCore(diagram));
		}
		protected virtual ImageSource PointerIcon { get { return DXImageHelper.GetImageSource("Images/Toolbox Items/Pointer_32x32.png"); } }
		protected virtual IEnumerable<ToolViewModel> CreateToolboxToolsCore(XRDiagramControl diagram) {
			return new ToolboxRegistry(diagram).GetToolBoxItems();
		}
		/// <summary>
		/// Called through the attach callback registered in AttachDiagramItem; it notifies the
		/// report's site that it joined the designer host.
		/// </summary>
		protected virtual void OnAttachItem() {
			XRObject.Site.OnAddToDesignerHost();
		}
		/// <summary>
		/// The detach counterpart, registered in AttachDiagramItem as well.
		/// </summary>
		protected virtual void OnDetachItem() {
			XRObject.Site.OnRemoveFromDesignerHost();
		}
		public SelectionToolsModel<IDiagramItem> PropertiesModel {
			get { return propertiesModel; }
			private set { SetProperty(ref propertiesModel, value, () => PropertiesModel); }
		}
		public IEnumerable<ToolViewModel> ToolboxTools {
			get { return toolboxTools; }
			private set { SetProperty(ref toolboxTools, value, () => ToolboxTools); }
		}
		public ToolViewModel SelectedToolboxTool {
			get { return selectedToolboxTool; }
			set { SetProperty(ref selectedToolboxTool, value, () => SelectedToolboxTool, UpdateDiagramActiveTool); }
		}
		/// <summary>
		/// With yields null when no tool is selected, and that null is passed on to the diagram as
		/// its active tool.
		/// </summary>
		void UpdateDiagramActiveTool() {
			Diagram.ActiveTool = SelectedToolboxTool.With(x => x.Tool);
		}
		public IEnumerable<FieldListNodeBase> FieldListNodes {
			get { return fieldListNodes; }
			private set { SetProperty(ref fieldListNodes, value, () => FieldListNodes); }
		}
		public IEnumerable<FieldListNodeBase> DataSources {
			get { return dataSources; }
			private set { SetProperty(ref dataSources, value, () => DataSources); }
		}
		/// <summary>
		/// The report root itself always reports no data bindings.
		/// </summary>
		public bool HasDataBindings {
			get { return false; }
		}
		public IEnumerable<IReportExplorerItem> ReportExplorerItems {
			get { return reportExplorerItems; }
		}
		public IEnumerable<IReportExplorerItem> ChildItems {
			get { return items; }
		}
		/// <summary>
		/// Comes from the styles group that each Reset pass rebuilds.
		/// </summary>
		public IEnumerable<IReportExplorerItem> Styles {
			get { return styles.Items2; }
		}
		/// <summary>
		/// FieldListNodes lists the data sources followed by one parameters node at the end, and
		/// DataSources holds the same sources without that node. It runs on each DataSource change,
		/// on each change to calculated fields, parameters or stored components, and after each
		/// Reset.
		/// </summary>
		internal void UpdateDataSources() {
			IEnumerable<FieldListNodeBase> dataSources = FieldListDataSource.GetDataSources(XRObject, Diagram, false);
			FieldListNodeBase parameters = FieldListDataSource.GetParameters(XRObject, Diagram);
			FieldListNodes = dataSources.Concat(parameters.Yield()).ToArray();
			DataSources = dataSources;
		}
		/// <summary>
		/// A Reset rebuilds everything. Controls are sorted with ControlComparer, and groups are
		/// made for rules, styles, calculated fields, parameters and components; trackers on
		/// calculated fields and parameters refresh the field list. The top level shows the root,
		/// styles, rules and components. Replace is handled as a removal followed by an addition,
		/// and Move throws.
		/// </summary>
		internal void UpdateReportExplorerItems(NotifyCollectionChangedEventArgs e) {
			if(e.Action == NotifyCollectionChangedAction.Reset) {
				items = new ObservableCollection<IReportExplorerItem>(Components.OfType<XRControlDiagramItem>().OrderBy(x => x.XRObject, new ControlComparer()));
				formattingRules = new ComponentGroup<FormattingRule>(this, ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/FormattingRuleContainer"), "Formatting Rules", XRObject.FormattingRuleSheet);
				styles = new ComponentGroup<XRControlStyle>(this, ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/StyleContainer"), "Styles", ListAdapter<XRControlStyle>.FromObjectList(XRObject.StyleSheet));
				calculatedFields = new ComponentGroup<CalculatedField>(this, ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/ComponentContainer"), "Calculated Fields", XRObject.CalculatedFields);
				new FieldListComponentTracker(calculatedFields.Items2, UpdateDataSources);
				parameters = new ComponentGroup<Parameter>(this, ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/ComponentContainer"), "Parameters", XRObject.Parameters);
				new FieldListComponentTracker(parameters.Items2, UpdateDataSources);
				// Unhooks the previous components group before replacing it, so that the old group
				// no longer triggers UpdateDataSources.
				reportComponents.Do(x => x.Items2.CollectionChanged -= OnComponentsCollectionChanged);
				reportComponents = new ComponentGroup<IComponent>(this, ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/ComponentContainer"), "Components", XRObject.ComponentStorage);
				reportComponents.Items2.CollectionChanged += OnComponentsCollectionChanged;
				reportExplorerItems = new IReportExplorerItem[] { this, styles, formattingRules, reportComponents };
				this.RaisePropertyChanged(() => ReportExplorerItems);
				this.RaisePropertyChanged(() => Styles);
				UpdateDataSources();
				return;
			}
			if(items == null) {
				return;
			}
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					AddReportExplorerItems(e);
					break;
				case NotifyCollectionChangedAction.Remove:
					RemoveReportExplorerItems(e);
					break;
				case NotifyCollectionChangedAction.Replace:
					RemoveReportExplorerItems(e);
					AddReportExplorerItems(e);
					break;
				default:
					throw new NotImplementedException();
			}
		}
		void OnComponentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateDataSources();
		}
		/// <summary>
		/// Controls are inserted at the index from ReportExplorerHelper, which keeps the explorer
		/// order. Other items are offered to the parameters, rules, styles and calculated fields
		/// groups in that order; because of short-circuit evaluation, the first group that accepts
		/// an item stops the chain, and the components group takes whatever is left.
		/// </summary>
		void AddReportExplorerItems(NotifyCollectionChangedEventArgs e) {
			foreach(XRComponentDiagramItemBase item in e.NewItems) {
				var controlDiagramItem = item as XRControlDiagramItem;
				if(controlDiagramItem != null) {
					var insertControlIndex = ReportExplorerHelper.GetInsertControlIndex(this, controlDiagramItem);
					items.Insert(insertControlIndex, controlDiagramItem);
				} else {
					if(!parameters.TryAddItem(item) && !formattingRules.TryAddItem(item) && !styles.TryAddItem(item) && !calculatedFields.TryAddItem(item))
						reportComponents.TryAddItem(item);
				}
			}
		}
		/// <summary>
		/// Controls leave the flat control list. Any other item is removed from every group without
		/// first finding which group holds it.
		/// </summary>
		void RemoveReportExplorerItems(NotifyCollectionChangedEventArgs e) {
			foreach(XRComponentDiagramItemBase item in e.OldItems) {
				var controlDiagramItem = item as XRControlDiagramItem;
				if(controlDiagramItem != null) {
					items.Remove(controlDiagramItem);
				} else {
					parameters.Items2.Remove(item);
					formattingRules.Items2.Remove(item);
					styles.Items2.Remove(item);
					calculatedFields.Items2.Remove(item);
					reportComponents.Items2.Remove(item);
				}
			}
		}
		/// <summary>
		/// Reports of the same runtime type share one cached set of editable property descriptors.
		/// </summary>
		protected override object EditablePropertiesCacheKey {
			get { return this.XRObject.GetType(); }
		}
		/// <summary>
		/// Returns null by default. An override can supply a context, which is passed on to
		/// GetXRProxyDescriptors.
		/// </summary>
		protected virtual ITypeDescriptorContext GetEditablePropertiesRealComponentContext() {
			return null;
		}
		protected virtual TypeConverter GetTypeConverter() {
			return null;
		}
		#region Binding
		/// <summary>
		/// The binding is one-way when no convert-back function is given and two-way otherwise,
		/// with the conversion wrapped by GenericValueConverter.
		/// </summary>
		protected void BindDiagram<TProperty, TDiagramItemProperty>(DependencyProperty diagramProperty, Expression<Func<TProperty>> modelProperty, Func<TProperty, TDiagramItemProperty> convertMethod, Func<TDiagramItemProperty, TProperty> convertBackMethod = null) {
			BindDiagram(diagramProperty, modelProperty, this, convertMethod, convertBackMethod);
		}
		protected void BindDiagram<TProperty, TDiagramItemProperty>(DependencyProperty diagramProperty, Expression<Func<TProperty>> modelProperty, object source, Func<TProperty, TDiagramItemProperty> convertMethod, Func<TDiagramItemProperty, TProperty> convertBackMethod = null) {
			BindDiagram(diagramProperty, modelProperty, source, convertBackMethod == null ? BindingMode.OneWay : BindingMode.TwoWay, GenericValueConverter.Create(convertMethod, convertBackMethod));
		}
		protected void BindDiagram<TProperty>(DependencyProperty diagramProperty, Expression<Func<TProperty>> modelProperty, BindingMode mode = BindingMode.TwoWay, IValueConverter converter = null) {
			BindDiagram(diagramProperty, modelProperty, this, mode, converter);
		}
		/// <summary>
		/// The binding pushes values back on every property change rather than on focus loss. Each
		/// bound diagram property is recorded in diagramBindings.
		/// </summary>
		protected void BindDiagram<TProperty>(DependencyProperty diagramProperty, Expression<Func<TProperty>> modelProperty, object source, BindingMode mode = BindingMode.TwoWay, IValueConverter converter = null) {
			var binding = new Binding(GetPropertyName(modelProperty)) {
				Source = source,
				Mode = mode,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				Converter = converter
			};
			Diagram.SetBinding(diagramProperty, binding);
			this.diagramBindings.Add(diagramProperty);
		}
		public XRPropertyModel<string> PrinterName { get; private set; }
		/// <summary>
		/// Hidden from browsing by its attributes, but GetEditableProperties injects it explicitly.
		/// It reads and writes the report's print options directly.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int DetailCountAtDesignTime {
			get { return XRObject.ReportPrintOptions.DetailCountAtDesignTime; }
			set { XRObject.ReportPrintOptions.DetailCountAtDesignTime = value; }
		}
		#endregion
		protected virtual BaseXRCommands CreateXRCommands() {
			return new XRCommands(this);
		}
		public virtual BandRendererBase CreateBandRenderer(Band band, XtraReport report) {
			return new XRDiagram.Native.BandRenderer(band, report, psRender);
		}
		public object XRObjectBase {
			get { return GetValue(XRObjectBaseProperty); }
			set { SetValue(XRObjectBaseProperty, value); }
		}
		/// <summary>
		/// Null until Initialize stores the report. The cast throws if XRObjectBase holds anything
		/// other than a report.
		/// </summary>
		public DevExpress.XtraReports.UI.XtraReport XRObject { get { return (DevExpress.XtraReports.UI.XtraReport)XRObjectBase; } }
		object IXRDiagramItem.XRObject {
			get { return XRObject; }
		}
		public IReportModelOwner ModelOwner { get; private set; }
		public virtual ImageSource Icon {
			get { return ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/XtraReport"); }
		}
		public IReportDesignerHost DesignerHost { get; private set; }
		protected DesignSite DesignSite {
			get { return (DesignSite)XRObject.Site; }
		}
		/// <summary>
		/// The order matters: the report and its owner are stored first, then design mode is
		/// enabled and the bands are completed, and only after that is the model built.
		/// </summary>
		protected internal void Initialize(DevExpress.XtraReports.UI.XtraReport xrObject, IReportModelOwner modelOwner) {
			XRObjectBase = xrObject;
			ModelOwner = modelOwner;
			InitializeXRObjectIfNeeded();
			InitializeCore();
		}
		/// <summary>
		/// Snapshots the report's values before creating the one-way-to-source bindings, because
		/// those bindings push the dependency properties' defaults to the report when they attach.
		/// Writing the snapshot back restores the report's values. NameOwner lets site renames
		/// update ControlName. ScriptingModel is created last because it needs the ItemFactory set
		/// by AttachDiagramItem.
		/// </summary>
		protected virtual void InitializeCore() {
			DesignSite.NameOwner = (name) => { ControlName = name; };
			var name1 = XRObject.Site.Name;
			var mul1 = XRObject.ReportUnit;
			var reportDisplayName = XRObject.DisplayName;
			var reportDataSource = XRObject.DataSource;
			var reportDataMember = XRObject.DataMember;
			this.SetBinding(ReportUnitProperty, new Binding(BindableBase.GetPropertyName(() => XRObject.ReportUnit)) { Source = XRObject, Mode = BindingMode.OneWayToSource });
			this.SetBinding(ControlNameProperty, new Binding(nameofControlName) { Source = XRObject.Site, Mode = BindingMode.OneWayToSource });
			this.SetBinding(DisplayNameProperty, new Binding(nameofDisplayName) { Source = XRObject, Mode = BindingMode.OneWayToSource });
			this.SetBinding(DataSourceProperty, new Binding(nameofDataSource) { Source = XRObject, Mode = BindingMode.OneWayToSource });
			this.SetBinding(DataMemberProperty, new Binding(nameofDataMember) { Source = XRObject, Mode = BindingMode.OneWayToSource });
			ReportUnit = mul1;
			ControlName = name1;
			DisplayName = reportDisplayName;
			DataSource = reportDataSource;
			DataMember = reportDataMember;
			RootLayoutPropertiesBinder.Bind(LayoutProperties, XRObject);
			InitializeModel();
			AttachDiagramItem();
			ScriptingModel = new ScriptingModel(DesignerHost, Diagram.UndoManager, this, Diagram.ItemFactory, scriptsSourceObservable);
		}
		/// <summary>
		/// The host returned by EnableDesignMode is kept in DesignerHost, which deserialization and
		/// scripting use.
		/// </summary>
		protected virtual void InitializeXRObjectIfNeeded() {
			DesignerHost = DesignSite.EnableDesignMode(XRObject);
			InitializeBands();
		}
		/// <summary>
		/// Adds only the bands that are missing: a top margin, a detail band and a bottom margin.
		/// The new detail band's height is 250 in pixel units, converted by BoundsConverter into
		/// the report's own Dpi.
		/// </summary>
		protected virtual void InitializeBands() {
			if(XRObject.Bands[BandKind.TopMargin] == null)
				XRObject.Bands.Add(new TopMarginBand());
			if(XRObject.Bands[BandKind.Detail] == null) {
				var detailBand = new DetailBand();
				detailBand.HeightF = DevExpress.Xpf.Reports.UserDesigner.Native.BoundsConverter.ToFloat(DevExpress.Xpf.Reports.UserDesigner.Native.BoundsConverter.ToDouble(250, GraphicsDpi.Pixel), XRObject.Dpi);
				XRObject.Bands.Add(detailBand);
			}
			if(XRObject.Bands[BandKind.BottomMargin] == null)
				XRObject.Bands.Add(new BottomMarginBand());
		}
		/// <summary>
		/// Records the current DataSource and DataMember as changes inside the given transaction.
		/// It then syncs each nested item that supports property sync, as enumerated from the
		/// report with Factory.
		/// </summary>
		void ISupportSyncProperties.Sync(ITransaction transaction) {
			MakeChanges(transaction, changes => {
				changes.SetProperty(XRObject, nameofDataSource, XRObject.DataSource);
				changes.SetProperty(XRObject, nameofDataMember, XRObject.DataMember);
			});
			XRObject.EnumerateSupportSyncProperties(Factory).ForEach(x => x.Sync(transaction));
		}
		/// <summary>
		/// Exposes the diagram's own Items through the container interface.
		/// </summary>
		DiagramItemCollection IXRDiagramContainer.Items {
			get { return Items; }
		}
	}
}
