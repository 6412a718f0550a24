/*
 * Builds a Relation from a MasterDetailInfo and decides whether it needs an explicit name, so that
 * relation names in the given collection stay distinct.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Editors.Native {
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.DataAccess.Native;
    using DevExpress.DataAccess.Sql;
    using DevExpress.Xpf.Reports.UserDesigner.Native.Metadata;
    public static class RelationHelper {
        public static Relation CreateRelation(MasterDetailInfo masterDetail, IEnumerable<Relation> relations) {
            // A second relation between the same master and detail would otherwise derive the same
            // default name. It therefore gets an explicit name, as does any info with a custom
            // name.
            if(masterDetail.HasCustomName || relations.Any(x => x.MasterTableName == masterDetail.MasterQueryName &&
                x.DetailTableName == masterDetail.DetailQueryName)) {
                string name = masterDetail.Name;
                if(relations.Any(x => x.Name == name)) {
                    var nameGenerator = new PrefixNameGenerator(name, "_", 1);
                    // The check passed to the generator reports whether an existing relation
                    // already uses a candidate name.
                    name = nameGenerator.GenerateName(x => relations.Any(relation => relation.Name == x));
                }
                return new Relation(masterDetail.MasterQueryName, masterDetail.DetailQueryName, name);
            }
            return new Relation(masterDetail.MasterQueryName, masterDetail.DetailQueryName);
        }
    }
}
