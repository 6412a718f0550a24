// Stand-in for DevExpress.Xpf.Reports.UserDesigner.FieldList.FieldListNodeBase and
// DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions.BindingData (DevExpress.Xpf.ReportDesigner): a node of
// the designer's field list (a data source, a list or a field, with its kind, data member and child nodes) and the
// data source and member a node or a property is bound to. Plain.
using System.Collections.Generic;
using DevExpress.Data.Browsing.Design;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;

namespace DevExpress.Xpf.Reports.UserDesigner.FieldList
{
    public class FieldListNodeBase
    {
        public FieldListNodeBase(object owner, object dataSource, string dataMember, TypeSpecifics typeSpecifics, FieldListNodeBase parent)
        {
            Owner = owner;
            DataSource = dataSource;
            DataMember = dataMember;
            TypeSpecifics = typeSpecifics;
            Parent = parent;
            BindingData = new BindingData(dataSource, dataMember);
        }

        /// <summary>The diagram the field list belongs to.</summary>
        public object Owner { get; private set; }
        public object DataSource { get; private set; }
        public string DataMember { get; private set; }
        public TypeSpecifics TypeSpecifics { get; private set; }
        public FieldListNodeBase Parent { get; private set; }
        public bool IsDataSourceNode { get { return Parent == null; } }
        public BindingData BindingData { get; private set; }
        public List<FieldListNodeBase> Children { get; } = new List<FieldListNodeBase>();
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions
{
    public class BindingData
    {
        public BindingData(object source, string member)
        {
            Source = source;
            Member = member;
        }

        public object Source { get; private set; }
        public string Member { get; private set; }
    }
}
