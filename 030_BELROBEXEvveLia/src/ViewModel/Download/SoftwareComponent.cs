/*
 * Leaf tree item holding a software component's name and version, with a change notification for
 * each and a two-row export.
 */
using System.Collections.Generic;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    public class SoftwareComponent : VersionTreeItem
    {
        private string name;
        private string version;

        public override string Name
        {
            get { return this.name; }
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

        /// <summary>
        /// Shows Name untranslated, while Software and Network translate theirs.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Name;
            }
        }

        public override string Version
        {
            get { return this.version; }
            set
            {
                if (version == value)
                {
                    return;
                }
                version = value;
                OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// Exports a fixed "Software component" type row and the component's Version, which is null
        /// if it was never set.
        /// </summary>
        public override IEnumerable<ExportProperty> IteratePropertyValuesForExport
        {
            get
            {
                yield return new ExportProperty("Type", "Software component");
                yield return new ExportProperty("Active Version", Version);
            }
        }
    }
}
