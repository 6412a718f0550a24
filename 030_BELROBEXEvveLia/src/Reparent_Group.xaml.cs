/*
 * View model for moving one or more groups under a new parent group. Offers as targets only the
 * model groups that every source group can be parented to, ordered by element name, and preselects
 * the first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.CodeView;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class ReparentGroupVM : BaseControl
    {
        readonly ObservableCollection<GroupNode> targetGroups = new ObservableCollection<GroupNode>();

        public ReparentGroupVM(List<GroupNode> sourceGroups)
        {
            SourceGroups = sourceGroups;
            InitTargetGroups();
        }

        public List<GroupNode> SourceGroups { get; private set; }

        /// <summary>
        /// Joins the source names with commas, for example "A, B" for two groups.
        /// </summary>
        public string SourceGroupsNames => string.Join(", ", SourceGroups.Select(sg => sg.GetElementName()));

        public GroupNode TargetGroup { get; set; }

        public ObservableCollection<GroupNode> TargetGroups { get { return targetGroups; } }

        private void InitTargetGroups()
        {
            targetGroups.AddRange(Statics.ItsIModel.GetGroups().Where(tg =>
                SourceGroups.All(sg => sg.CanBeParentedTo(tg))).OrderBy(tg => tg.ElementName));

            // With no valid target, TargetGroup stays null, so callers must check it before
            // reparenting.
            if (targetGroups.Count > 0)
                TargetGroup = TargetGroups[0];
        }

        public string SourceGroupNameLabel { get { return GuiTranslation.Translate("RGSourceGroupNameLabel", ModuleType.MainApp); } }
        public string SelectTargetGroupLabel { get { return GuiTranslation.Translate("RGSelectTargetGroupLabel", ModuleType.MainApp); } }
    }
}
