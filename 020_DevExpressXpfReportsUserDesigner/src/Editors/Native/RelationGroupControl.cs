/*
 * A WPF control for one relation group, whose Caption acts as the master table name. It offers a
 * context menu of the other groups' names. Picking one adds a new Relation to ItemsSource with two
 * starting conditions, and RemoveCommand takes a relation out again. Both edits work only when
 * ItemsSource is a mutable IList<Relation>, and both rely on Owner for table data and condition
 * event wiring.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Editors.Native {
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.DataAccess.Sql;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Xpf.DataAccess.DataSourceWizard;
    using DevExpress.Xpf.DataAccess.Native;
    public class RelationGroupControl : Control {
        public static readonly DependencyProperty ItemsSourceProperty;
        public static readonly DependencyProperty CaptionProperty;
        public static readonly DependencyProperty OwnerProperty;
        public static readonly DependencyProperty IsValidProperty;
        public static readonly DependencyProperty MenuItemsProperty;
        static readonly DependencyPropertyKey MenuItemsPropertyKey;
        readonly ICommand<Relation> removeCommand;
        static RelationGroupControl() {
            DependencyPropertyRegistrator<RelationGroupControl>.New()
                .Register(d => d.ItemsSource, out ItemsSourceProperty, default(IEnumerable<Relation>))
                .Register(d => d.Caption, out CaptionProperty, default(string))
                .Register(d => d.Owner, out OwnerProperty, default(MasterDetailInfoCollectionUITypeEditor), d => d.OnOwnerChanged())
                .Register(d => d.IsValid, out IsValidProperty, false)
                .RegisterReadOnly(d => d.MenuItems, out MenuItemsPropertyKey, out MenuItemsProperty, default(IEnumerable<ConditionMenuItem<string>>))
                .OverrideDefaultStyleKey();
        }
        public RelationGroupControl() {
            // The command's execute method removes the given relation from ItemsSource.
            this.removeCommand = DelegateCommandFactory.Create<Relation>(Remove);
        }
        public ICommand<Relation> RemoveCommand { get { return removeCommand; } }
        public IEnumerable<Relation> ItemsSource {
            get { return (IEnumerable<Relation>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public string Caption {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public MasterDetailInfoCollectionUITypeEditor Owner {
            get { return (MasterDetailInfoCollectionUITypeEditor)GetValue(OwnerProperty); }
            set { SetValue(OwnerProperty, value); }
        }
        /// <summary>
        /// The menu is rebuilt only when Owner changes. If Caption changes later, the menu keeps
        /// the old exclusion, so Caption should already be set when Owner is assigned.
        /// </summary>
        void OnOwnerChanged() {
            if(Owner == null)
                return;
            // Every other group's name becomes a menu choice; this group's own name is filtered
            // out, so a group cannot relate to itself through this menu.
            string[] tables = Owner.RelationGroups.Select(x => x.Name).Where(x => x != Caption).ToArray();
            MenuItems = ConditionControlHelper.GetContextMenuItems(tables, tables, Add);
        }
        public IEnumerable<ConditionMenuItem<string>> MenuItems {
            get { return (IEnumerable<ConditionMenuItem<string>>)GetValue(MenuItemsProperty); }
            private set { SetValue(MenuItemsPropertyKey, value); }
        }

        public bool IsValid {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
        /// <summary>
        /// Only the context menu reaches this method, and that menu exists only once a non-null
        /// Owner has been seen, so Owner is assumed here. A read-only or non-list ItemsSource makes
        /// the call do nothing.
        /// </summary>
        void Add(string name) {
            var items = ItemsSource as IList<Relation>;
            if(items == null)
                return;
            Relation relation = RelationHelper.CreateRelation(new MasterDetailInfo(Caption, name), ItemsSource);
            // The relation is valid only when both the master and detail names appear as keys in
            // Owner.Tables.
            relation.IsValid = Owner.Tables.Any(x => x.Key == relation.MasterTableName) &&
                Owner.Tables.Any(x => x.Key == relation.DetailTableName);
            // This runs before the relation is added, so the collection receives a relation that
            // already has its two conditions. Two conditions also keep it above the threshold at
            // which RelationGroup.UpdateItems discards relations.
            InitializeConditions(relation, Caption, name);
            items.Add(relation);
        }
        void Remove(Relation item) {
            var items = ItemsSource as IList<Relation>;
            if(items == null)
                return;
            items.Remove(item);
        }
        /// <summary>
        /// Adds two empty conditions, created with the flag false and then true. Each is set up for
        /// the table pair and then registered with Owner through UpdateConditionsEvents.
        /// </summary>
        void InitializeConditions(Relation relation, string leftTable, string rightTable) {
            var condition = ConditionControlHelper.CreateEmptyCondition(Owner.Tables, false);
            ConditionControlHelper.Setup(condition, leftTable, rightTable);
            relation.Conditions.Add(condition);
            this.Owner.UpdateConditionsEvents(condition);

            condition = ConditionControlHelper.CreateEmptyCondition(Owner.Tables, true);
            ConditionControlHelper.Setup(condition, leftTable, rightTable);
            relation.Conditions.Add(condition);
            this.Owner.UpdateConditionsEvents(condition);
        }
    }
}
