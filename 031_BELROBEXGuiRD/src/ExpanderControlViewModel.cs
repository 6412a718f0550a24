/*
 * Splits the property view models of one property group into a basic list and an expert list. It
 * exposes the group's expanded, expert-expanded and visible flags to the view by reading and
 * writing the PropertyGroup object directly. Each item is routed into a list as it is added, and
 * the expert section becomes visible once any expert item arrives. Opening or closing the group
 * raises ExpandChange, and disposing the expander disposes every item in both lists.
 */
using System;
using System.Collections.ObjectModel;

namespace BELROBEX.GuiRD
{
    public class ExpanderControlViewModel : BaseControl
    {
        public ObservableCollection<PropertyControlViewModel> BasicProperties
        {
            get
            {
                return basicProperties;
            }
        }

        public ObservableCollection<PropertyControlViewModel> ExpertProperties
        {
            get
            {
                return expertProperties;
            }
        }

        public event EventHandler ExpandChange;

        public override string DebugName
        {
            get
            {

                // The name comes from the first basic item's owning property, so an expander with
                // only expert items, or whose first item has no parent, falls back to the bare
                // Uuid.
                if (basicProperties.Count > 0 && basicProperties[0].BaseContent.ParentProperty != null)
                {
                    return basicProperties[0].BaseContent.ParentProperty.GetItsElementDebugName() + propertyGroup.GroupName + "----" + Uuid;
                }
                return Uuid;
            }
        }


        public PropertyGroup PropertyGroup
        {
            get
            {
                return propertyGroup;
            }
            set
            {
                propertyGroup = value;
            }
        }

        public string PropertyGroupName
        {
            get
            {
                if (propertyGroup == null)
                {
                    return "";
                }
                return propertyGroup.GroupName;
            }
            set
            {
                if(propertyGroup == null)
                {
                    return;
                }

                if (value == propertyGroup.GroupName)
                {
                    return;
                }
                OnPropertyChanged("PropertyGroupName");
            }
        }

        /// <summary>
        /// This flag and the two after it read and write straight through to the PropertyGroup, so
        /// their state is shared with anything else holding that group. This setter raises
        /// ExpandChange rather than a property change notification.
        /// </summary>
        public bool PropertyGroupExpanded
        {
            get
            {
                return propertyGroup.Expanded;
            }
            set
            {
                propertyGroup.Expanded = value;
                OnExpandChange();
            }
        }

        public bool PropertyGroupExpertExpanded
        {
            get
            {
                return propertyGroup.ExpertExpanded;
            }
            set
            {
                propertyGroup.ExpertExpanded = value;
            }
        }

        public bool IsGroupVisible
        {
            get
            {
                return propertyGroup.Visible;
            }
            set
            {
                propertyGroup.Visible = value;
                OnPropertyChanged("IsGroupVisible");
            }
        }

        public bool ExpertVisible
        {
            get
            {
                return expertVisible;
            }
            set
            {
                // Assigning the current value returns early, so AddExpanderItem can set true for
                // every expert item while the view is notified only once.
                if (value == expertVisible)
                {
                    return;
                }
                expertVisible = value;
                OnPropertyChanged("ExpertVisible");
            }
        }


        private PropertyGroup propertyGroup;
        private ObservableCollection<PropertyControlViewModel> basicProperties = new ObservableCollection<PropertyControlViewModel>();
        private ObservableCollection<PropertyControlViewModel> expertProperties = new ObservableCollection<PropertyControlViewModel>();
        private bool expertVisible;

        public ExpanderControlViewModel(PropertyGroup propertyGroup)
        {
            // The group must not be null: GroupName is read on the next line, and every flag
            // property dereferences the group without a check.
            this.propertyGroup = propertyGroup;
            PropertyGroupName = propertyGroup.GroupName;
            ExpertVisible = false;
        }

        protected override void OnDispose()
        {
            foreach (var basicProperty in BasicProperties)
                basicProperty.Dispose();

            foreach (var expertProperty in ExpertProperties)
                expertProperty.Dispose();
        }

        public void AddExpanderItem(PropertyControlViewModel propertyControlViewModel)
        {
            // The owning property's active expert flag picks the list once, at add time, so a
            // later change of that flag does not move the item.
            if (propertyControlViewModel.BaseContent.ParentProperty.GetActiveIsExpert())
            {
                expertProperties.Add(propertyControlViewModel);
                ExpertVisible = true;
            }
            else
            {
                basicProperties.Add(propertyControlViewModel);
            }
        }

        /// <summary>
        /// Items are removed without being disposed, so disposing them remains the caller's job.
        /// </summary>
        public void ClearExpanderViewModel()
        {
            basicProperties.Clear();
            expertProperties.Clear();
        }

        #region private methods

        private void OnExpandChange()
        {
            if (ExpandChange != null)
                ExpandChange(this, EventArgs.Empty);
        }

        #endregion
    }
}
