/*
 * Tree item named "Software" that groups software components and keeps its VersionState at the
 * worst state among them. When components are added or removed, the change goes to FollowChildren
 * with SoftwareComponentPropertyChanged as the handler, the state is recomputed and
 * "SoftwareComponents" is announced. That handler recomputes the state when a component's property
 * changes. The display text is the translated Name.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    public class Software : VersionTreeItem
    {
        /// <summary>
        /// Default name; DisplayName also uses it as the key to translate.
        /// </summary>
        private string name = "Software";
        private ObservableCollection<VersionTreeItem> softwareComponents = new ObservableCollection<VersionTreeItem>();

        public Software()
        {
            softwareComponents.CollectionChanged += (o, s) => SoftwareComponentsChanged(s);
        }

        public override string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (name == value)
                {
                    return;
                }
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate(Name, ModuleType.Download); }
        }

        public override ObservableCollection<VersionTreeItem> Children
        {
            get { return softwareComponents; }
        }

        private void SoftwareComponentsChanged(NotifyCollectionChangedEventArgs s)
        {
            FollowChildren(s, SoftwareComponentPropertyChanged);
            this.VersionState = GetWorstVersionStateOfChildren();
            OnPropertyChanged("SoftwareComponents");
        }

        private void SoftwareComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.VersionState = GetWorstVersionStateOfChildren();
        }
    }
}
