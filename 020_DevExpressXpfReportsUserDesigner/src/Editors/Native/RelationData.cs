/*
 * Holds the editable master-detail model. A Relation joins a master table to a detail table and
 * carries its own list of join conditions, while a RelationGroup gathers the relations under one
 * name. RelationGroup.UpdateItems prunes relations and then asks each remaining one to reorder its
 * conditions.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Editors.Native {
    using System;
    using System.Collections.ObjectModel;
    
    using System.Linq;
    using DevExpress.Xpf.DataAccess.DataSourceWizard;
    
    public class Relation {
        readonly ObservableCollection<JoinEditorItem> conditions;
        readonly string masterTableName;
        readonly string detailTableName;
        readonly string name;
        public Relation(string masterTableName, string detailTableName, string name) {
            this.name = name;
            this.masterTableName = masterTableName;
            this.detailTableName = detailTableName;
            this.conditions = new ObservableCollection<JoinEditorItem>();
        }
        public Relation(string masterTableName, string detailTableName)
            : this(masterTableName, detailTableName, null) {
        }
        public ObservableCollection<JoinEditorItem> Conditions {
            get { return conditions; }
        }
        public string MasterTableName {
            get { return masterTableName; }
        }
        public string DetailTableName {
            get { return detailTableName; }
        }
        public string Name {
            // Without a custom name, the name is the two table names joined together; for example,
            // master "Orders" and detail "Items" give "OrdersItems".
            get { return name ?? (masterTableName + detailTableName); }
        }
        public bool HasCustomName {
            get { return name != null; }
        }
        public bool IsValid { get; set; }
        
        /// <summary>
        /// Moves the first deletable condition to the end of the list. First throws if no condition
        /// is deletable, so call this only when CanAdd is true.
        /// </summary>
        public void UpdateItems() {
            Conditions.Move(Conditions.IndexOf(Conditions.First(x => x.IsDeletable)), Conditions.Count - 1);
        }
        public bool CanAdd() {
            return Conditions.Any(x => x.IsDeletable);
        }
    }
    public class RelationGroup {
        readonly string name;
        readonly ObservableCollection<Relation> relations;
        public RelationGroup(string name) {
            this.name = name;
            this.relations = new ObservableCollection<Relation>();
        }
        public string Name {
            get { return name; }
        }
        public ObservableCollection<Relation> Relations {
            get { return relations; }
        }
        public bool IsValid { get; set; }
        public bool CanAddRelations { get; set; }
        public void UpdateItems() {
            // Walks backwards, so RemoveAt never shifts an index that is still to be visited.
            for(int i = relations.Count - 1; i >= 0; i--) {
                // A relation with one condition or none is dropped; a relation with more has its
                // conditions reordered, which needs a deletable condition.
                if(relations[i].Conditions.Count <= 1)
                    relations.RemoveAt(i);
                else
                    relations[i].UpdateItems();
            }
        }
    }
}
