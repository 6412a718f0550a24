/*
 * Lets a user view and edit the master-detail relations of the SQL data source selected in a
 * report diagram. Setting ReportModel fills Tables (query name to its column names) and
 * RelationGroups (one group per master query name), then loads the source's existing relations
 * into those groups as join conditions. Each condition raises table-change events, and the
 * handlers move it between relations and groups. On Validate, the edited conditions become
 * MasterDetailInfo objects again, are checked, and are written back only when they differ from
 * what the source holds. The Loaded handler closes the window early when there is nothing to
 * relate or the connection fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using DevExpress.DataAccess.Native.Sql.MasterDetail;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.UI.Localization;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.Xpf.DataAccess.Native;
using DevExpress.Xpf.DataAccess.WaitForm;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
using DevExpress.DataAccess.Wizard.Native;
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    public class MasterDetailInfoCollectionUITypeEditor : CollectionEditorBase {
        public static readonly DependencyProperty ReportModelProperty;
        public static readonly DependencyProperty RelationGroupsProperty;
        static readonly DependencyPropertyKey RelationGroupsPropertyKey;
        public static readonly DependencyProperty TablesProperty;
        static readonly DependencyPropertyKey TablesPropertyKey;
        public static readonly DependencyProperty MessageBoxServiceTemplateProperty;
        /// <summary>
        /// Runs the given action against the message box service built from
        /// MessageBoxServiceTemplate; it is set by the registration in the static constructor and
        /// reached through DoWithMessageBoxService.
        /// </summary>
        static readonly Action<MasterDetailInfoCollectionUITypeEditor, Action<IMessageBoxService>> messageBoxServiceAccessor;
        public static readonly DependencyProperty SplashScreenServiceTemplateProperty;
        static readonly Action<MasterDetailInfoCollectionUITypeEditor, Action<ISplashScreenService>> splashScreenServiceAccessor;
        /// <summary>
        /// Assigned in OnReportModelChanged from the selected diagram model, then read by the
        /// Loaded handler and by Validate, so ReportModel must be set before the editor loads.
        /// </summary>
        private SqlDataSource dataSource;
        /// <summary>
        /// RelationGroups and Tables are registered read-only, so only the private setters can
        /// change them through their keys. ReportModel's change callback builds both collections.
        /// </summary>
        static MasterDetailInfoCollectionUITypeEditor() {
            DependencyPropertyRegistrator<MasterDetailInfoCollectionUITypeEditor>.New()
                .Register(d => d.ReportModel, out ReportModelProperty, null, d => d.OnReportModelChanged())
                .RegisterReadOnly(d => d.RelationGroups, out RelationGroupsPropertyKey, out RelationGroupsProperty, null)
                .RegisterReadOnly(d => d.Tables, out TablesPropertyKey, out TablesProperty, null)
                .RegisterServiceTemplateProperty(d => d.MessageBoxServiceTemplate, out MessageBoxServiceTemplateProperty, out messageBoxServiceAccessor)
                .RegisterServiceTemplateProperty(d => d.SplashScreenServiceTemplate, out SplashScreenServiceTemplateProperty, out splashScreenServiceAccessor)
                .OverrideDefaultStyleKey();
        }

        public MasterDetailInfoCollectionUITypeEditor() {
            Loaded += (s, e) => {
                // Relations need at least two queries, or one relation already defined. For
                // example, a source with one query and no relations gets a warning and the window
                // closes; with two queries it goes on to open the connection.
                if (dataSource.Queries.Count < 2 && dataSource.Relations.Count == 0) {
                    // First() expects a CurrentWindowService behavior attached to this editor and
                    // throws if none is attached.
                    var behavior = Interaction.GetBehaviors(this).OfType<CurrentWindowService>().First();
                    DoWithMessageBoxService(dialog => dialog.ShowMessage(DataAccessUILocalizer.GetString(DataAccessUIStringId.InvalidConnectionMessageBoxText),
                        DataAccessUILocalizer.GetString(DataAccessUIStringId.MessageBoxCaption),
                        icon: MessageIcon.Warning));
                    behavior.ActualWindow.Close();
                } else {
                    try {
                        // The helper receives the message box and splash services, so it can
                        // report problems and show a wait form while it connects. Any exception
                        // that still escapes is shown below, and the window is closed.
                        ConnectionHelper.OpenConnection(dataSource.Connection,
                            new ExceptionHandler(DoWithMessageBoxService),
                            new WaitFormActivator(DoWithSplashScreenService));                   
                    }
                    catch(Exception ex) {
                        var behavior = Interaction.GetBehaviors(this).OfType<CurrentWindowService>().First();
                        DoWithMessageBoxService(dialog => dialog.ShowMessage(ex.Message,
                            "Error", icon: MessageIcon.Error));
                        behavior.ActualWindow.Close();                   
                    }
                }
            };
        }
        public XtraReportDiagramItem ReportModel {
            get { return (XtraReportDiagramItem)GetValue(ReportModelProperty); }
            set { SetValue(ReportModelProperty, value); }
        }

        /// <summary>
        /// The first loop must finish before the groups are validated again, because
        /// Validate(group) counts Tables. With queries A and B, CreateGroup("A") runs while Tables
        /// holds one entry and gets CanAddRelations false. The second pass sees two entries and
        /// sets it to true. CreateRelations comes last because its conditions are built from the
        /// complete Tables.
        /// </summary>
        void OnReportModelChanged() {
            if(ReportModel == null)
                return;            
            dataSource = (SqlDataSource)ReportModel.SelectedModel.XRObject;
            RelationGroups = new ObservableCollection<RelationGroup>();
            Tables = new Dictionary<string, IEnumerable<string>>();
            foreach(var item in dataSource.Result) {
                // Tables is a Dictionary, so two result queries with the same name make Add throw.
                Tables.Add(item.Name, item.Columns.Select(x => x.Name));
                CreateGroup(item.Name);               
            }
            foreach(var group in RelationGroups) {
                Validate(group);
            }
            CreateRelations(dataSource.Relations);

        }
        public ObservableCollection<RelationGroup> RelationGroups {
            get { return (ObservableCollection<RelationGroup>)GetValue(RelationGroupsProperty); }
            private set { SetValue(RelationGroupsPropertyKey, value); }
        }


        public IDictionary<string, IEnumerable<string>> Tables {
            get { return (IDictionary<string, IEnumerable<string>>)GetValue(TablesProperty); }
            private set { SetValue(TablesPropertyKey, value); }
        }

        protected void DoWithMessageBoxService(Action<IMessageBoxService> action){
            messageBoxServiceAccessor(this, action);
        }

        public DataTemplate MessageBoxServiceTemplate {
            get { return (DataTemplate)GetValue(MessageBoxServiceTemplateProperty); }
            set { SetValue(MessageBoxServiceTemplateProperty, value); }
        }

        protected void DoWithSplashScreenService(Action<ISplashScreenService> action){
            splashScreenServiceAccessor(this, action);
        }

        public DataTemplate SplashScreenServiceTemplate {
            get { return (DataTemplate)GetValue(SplashScreenServiceTemplateProperty); }
            set { SetValue(SplashScreenServiceTemplateProperty, value); }
        }

        
        /// <summary>
        /// Detaching before attaching keeps each handler attached once, even when this is called
        /// again for the same condition. A doubled handler would try to move the condition twice
        /// per change.
        /// </summary>
        public void UpdateConditionsEvents(JoinEditorItem condition) {
            condition.LeftTableChanged -= OnLeftTableChanged;
            condition.LeftTableChanged += OnLeftTableChanged;
            condition.RightTableChanged -= OnRightTableChanged;
            condition.RightTableChanged += OnRightTableChanged;
        }

        /// <summary>
        /// For each stored relation, finds or creates the group named after its master query. A
        /// group made here for a master that is not a result query is marked invalid by
        /// CreateGroup. Each key column becomes a filled condition, and one extra empty condition
        /// is appended after them.
        /// </summary>
        void CreateRelations(IEnumerable<MasterDetailInfo> masterDetails) {
            foreach(var item in masterDetails) {
                var group = GetRelationGroup(item.MasterQueryName);
                var relation = RelationHelper.CreateRelation(item, group.Relations);
                // A relation is valid only when both its master and detail names are keys of
                // Tables.
                relation.IsValid = Tables.Any(x => x.Key == relation.MasterTableName) && Tables.Any(x => x.Key == relation.DetailTableName);
                group.Relations.Add(relation);
                foreach(var column in item.KeyColumns) {
                    var condition = CreateCondition(column, item.MasterQueryName, item.DetailQueryName);
                    relation.Conditions.Add(condition);
                }
                relation.Conditions.Add(CreateEmptyCondition(item.MasterQueryName, item.DetailQueryName));
            }
        }

        /// <summary>
        /// Groups are matched by master query name, so every relation with the same master ends up
        /// in one group.
        /// </summary>
        RelationGroup GetRelationGroup(string masterQueryName) {
            return RelationGroups.FirstOrDefault(x => x.Name == masterQueryName)
                  ?? CreateGroup(masterQueryName);
        }
        JoinEditorItem CreateCondition(RelationColumnInfo column, string masterQueryName, string detailQueryName) {
            var condition = ConditionControlHelper.CreateEmptyCondition(Tables);
            ConditionControlHelper.Setup(condition, masterQueryName, detailQueryName, column.ParentKeyColumn, column.NestedKeyColumn);
            UpdateConditionsEvents(condition);
            return condition;
        }

        JoinEditorItem CreateEmptyCondition(string masterQueryName, string detailQueryName) {
            var condition = ConditionControlHelper.CreateEmptyCondition(Tables, true);
            ConditionControlHelper.Setup(condition, masterQueryName, detailQueryName);
            UpdateConditionsEvents(condition);
            return condition;
        }

        void UpdateItems() {
            foreach(var group in RelationGroups) {
                group.UpdateItems();
            }
        }

        /// <summary>
        /// The group key is the left table, so changing it moves the condition into another group.
        /// It leaves the relation (old left, current right) in the old group, which is dropped once
        /// it has no conditions. It then joins the relation (new left, current right) in the new
        /// group, which is created if missing. Both First() lookups throw when no group carries the
        /// old or new left table name.
        /// </summary>
        void OnLeftTableChanged(object sender, TableNameChangedEventArgs e) {
            var condition = (JoinEditorItem)sender;
            var newgroup = RelationGroups.First(x => x.Name == condition.LeftTable);
            var oldGroup = RelationGroups.First(x => x.Name == e.OldName);
            var oldRelation = oldGroup.Relations.First(x => x.MasterTableName == e.OldName && x.DetailTableName == condition.RightTable);
            oldRelation.Conditions.Remove(condition);
            if(oldRelation.Conditions.Count == 0) {
                oldGroup.Relations.Remove(oldRelation);
            }
            var newRelation = newgroup.Relations.FirstOrDefault(x => x.MasterTableName == condition.LeftTable && x.DetailTableName == condition.RightTable);
            if(newRelation == null) {
               newRelation = RelationHelper.CreateRelation(new MasterDetailInfo(condition.LeftTable, condition.RightTable, new RelationColumnInfo()), newgroup.Relations);
               newRelation.IsValid = Tables.Any(x => x.Key == newRelation.MasterTableName) && Tables.Any(x => x.Key == newRelation.DetailTableName);
                newgroup.Relations.Add(newRelation);
            }
            newRelation.Conditions.Add(condition);
            // When CanAdd reports false for the relation, an empty condition is appended to it.
            if(!newRelation.CanAdd()) {
                newRelation.Conditions.Add(CreateEmptyCondition(condition.LeftTable, condition.RightTable));                
            }
            // After any move, every group refreshes its items.
            UpdateItems();
        }

        /// <summary>
        /// The left table does not change here, so the condition stays in the same group. It moves
        /// from the relation with the old detail name to the one with the new detail name, creating
        /// the new relation or removing the emptied old one in the same way as for a left-table
        /// change.
        /// </summary>
        void OnRightTableChanged(object sender, TableNameChangedEventArgs e) {
            var condition = (JoinEditorItem)sender;
            var group = RelationGroups.First(x => x.Name == condition.LeftTable);
            var oldRelation = group.Relations
                .First(x => x.MasterTableName == condition.LeftTable && x.DetailTableName == e.OldName);
            oldRelation.Conditions.Remove(condition);
            if(oldRelation.Conditions.Count == 0) {
                group.Relations.Remove(oldRelation);
            }
            var newRelation = group.Relations.FirstOrDefault(x => x.MasterTableName == condition.LeftTable && x.DetailTableName == condition.RightTable);
            if(newRelation == null) {
                newRelation = RelationHelper.CreateRelation(new MasterDetailInfo(condition.LeftTable, condition.RightTable, new RelationColumnInfo()), group.Relations);
                newRelation.IsValid = Tables.Any(x => x.Key == newRelation.MasterTableName) && Tables.Any(x => x.Key == newRelation.DetailTableName);
                group.Relations.Add(newRelation);
            }
            newRelation.Conditions.Add(condition);
            if(!newRelation.CanAdd()) {
                newRelation.Conditions.Add(CreateEmptyCondition(condition.LeftTable, condition.RightTable));
            }
            UpdateItems();
        }

        /// <summary>
        /// A group is valid when its name is a key of Tables. It can add relations only if it is
        /// valid and Tables has another entry. With one table, 1 - 1 &gt; 0 is false.
        /// </summary>
        void Validate(RelationGroup group) {
            group.IsValid = Tables.Any(x => x.Key == group.Name);
            group.CanAddRelations = group.IsValid ? Tables.Count - 1 > 0 : false;
        }

        RelationGroup CreateGroup(string name) {
            var group = new RelationGroup(name);
            Validate(group);
            RelationGroups.Add(group);
            return group;
        }

        /// <summary>
        /// Attaches a one-shot Closing handler that cancels the next close and then unsubscribes
        /// itself, so the window stays open after a failed validation. Single() requires exactly
        /// one CurrentWindowService behavior.
        /// </summary>
        void CancelClosing() {
            var behavior = Interaction.GetBehaviors(this).OfType<CurrentWindowService>().Single();
            CancelEventHandler closing = null;
            closing = (s, e) => {
                behavior.ActualWindow.Closing -= closing;
                e.Cancel = true;
            };
            behavior.ActualWindow.Closing += closing;
        }
        /// <summary>
        /// Turns every relation of every group into a MasterDetailInfo, taking one key column from
        /// each condition whose IsDeletable is false. A condition missing a table or column, or a
        /// failure in ValidateRelations, lands in the catch. There the message is shown, closing is
        /// cancelled and false is returned.
        /// </summary>
        protected override bool Validate() {
            try {
                List<MasterDetailInfo> masterDetails = new List<MasterDetailInfo>();
                foreach(var group in RelationGroups) {
                    foreach(var relation in group.Relations) {
                        var masterDetail = new MasterDetailInfo(relation.MasterTableName, relation.DetailTableName);
                        foreach(var condition in relation.Conditions.Where(x => !x.IsDeletable)) {
                            if(string.IsNullOrWhiteSpace(condition.RightTable) || string.IsNullOrWhiteSpace(condition.RightColumn)
                                || string.IsNullOrWhiteSpace(condition.LeftTable) || string.IsNullOrWhiteSpace(condition.LeftColumn)) {
                                throw new Exception(DataAccessUILocalizer.GetString(DataAccessUIStringId.IncorrectJoinConditionErrorMessage));
                            }
                            masterDetail.KeyColumns.Add(new RelationColumnInfo(condition.LeftColumn, condition.RightColumn));
                        }
                        // Only a custom name is copied. Otherwise the name stays as the
                        // MasterDetailInfo constructor left it.
                        if(relation.HasCustomName) {
                            masterDetail.Name = relation.Name;
                        }
                        masterDetails.Add(masterDetail);
                    }
                }
                MasterDetailEditorHelper.ValidateRelations(dataSource.ResultSchema, masterDetails);
                // The stored collection is replaced when the counts differ, or when some stored
                // relation has no equal among the edited ones. For example, if the source holds
                // two relations and the edited list holds the same two, nothing is rewritten.
                if(dataSource.Relations.Count != masterDetails.Count || !dataSource.Relations.All(x => masterDetails.Any(masterDetail => MasterDetailInfo.EqualityComparer.Equals(masterDetail, x)))) {
                    // RemoveAllItems and AddItem come from the base collection editor. The result
                    // schema is then rebuilt, and the report model refreshes its data sources so
                    // they see the new relations.
                    RemoveAllItems();
                    foreach(var item in masterDetails) {
                        AddItem(item);
                    }
                    dataSource.RebuildResultSchema();
                    ReportModel.Do(x => x.UpdateDataSources());
                }
            }
            catch(Exception ex) {
                DoWithMessageBoxService(dialog => dialog.ShowMessage(ex.Message, "Error", icon: MessageIcon.Error));
                CancelClosing();
                return false;
            }
            return base.Validate();
        }

        /// <summary>
        /// The base editor's create, select, move and remove operations are stubbed out or disabled
        /// below. Relations change only through their conditions' table-change events and the
        /// Validate rebuild.
        /// </summary>
        public override object CreateItem(){
            return null;
        }

        protected override void SetSelected(object item){
        }
        
        protected override bool ItemIsSelected(object item){
            return false;
        }

        protected override void MoveItems(bool moveDown){
        }

        protected override bool CanExecuteMoveUpCommand(){
            return false;
        }

        protected override bool CanExecuteMoveDownCommand(){
            return false;
        }

        protected override bool CanExecuteRemoveItemCommand(){
            return false;
        }
    }
}
