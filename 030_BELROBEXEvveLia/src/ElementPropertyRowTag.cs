/*
 * Row tag that shows an element's properties as grid columns, each keyed by a column name. Text
 * and edit columns register an IPropertyGui in columnProperties and mirror its visible text in a
 * PropertyValue in columnValues; edit columns also keep a PropertyIndexValue in indexValues for
 * the selected item index, and bool columns use their own pair of dictionaries. The content of
 * each registered property is subscribed to, and the handlers move to the UI dispatcher thread
 * before copying the new value into the matching value object, whose change notice updates the
 * binding. OnDispose removes these subscriptions.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    public class ElementPropertyRowTag : ElementRowTag
    {
        #region Fields

        /// <summary>
        /// Shared by AddProperty and AddEditProperty, so a key added both ways keeps only the last
        /// property; a null value is allowed and shows as empty text.
        /// </summary>
        private readonly Dictionary<string, IPropertyGui> columnProperties = new Dictionary<string, IPropertyGui>();
        private readonly Dictionary<string, PropertyValue> columnValues= new Dictionary<string, PropertyValue>();
        /// <summary>
        /// Filled only by AddEditProperty and AddIndexValue; ColumnEditPropertyChanged updates an
        /// entry only when the same key also exists in columnProperties.
        /// </summary>
        private readonly Dictionary<string, PropertyIndexValue> indexValues = new Dictionary<string, PropertyIndexValue>();

        /// <summary>
        /// Entries here must be non-null: the bool AddProperty and BoolColumnPropertyChanged
        /// dereference them without a check.
        /// </summary>
        private readonly Dictionary<string, PropertyGui<bool>> boolColumnProperties = new Dictionary<string,PropertyGui<bool>>();
        private readonly Dictionary<string, PropertyBoolValue> boolColumnValues = new Dictionary<string,PropertyBoolValue>();
        #endregion Fields

        #region Properties

        public Dictionary<string, IPropertyGui> ColumnProperties
        {
            get { return columnProperties; }
        }

        public Dictionary<string, PropertyValue> ColumnValues
        {
            get { return columnValues; }
        }

        public Dictionary<string, PropertyIndexValue> IndexValues
        {
            get { return indexValues; }
        }

        public Dictionary<string, PropertyBoolValue> BoolColumnValues
        {
            get { return boolColumnValues; }
        }

        public object RefForTag
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors

        public ElementPropertyRowTag(IElement element, string parentId = null)
            :base(element)
        {
            // Replaces the base constructor's ParentId with the given id or, when none is given,
            // with an empty string, so ParentId is never null for rows built this way.
            if (parentId != null)
            {
                ParentId = parentId;
            }
            else
            {
                ParentId = string.Empty;
            }
        }

        public ElementPropertyRowTag(IElement element, IElement parentElement)
            : base(element, parentElement)
        {
        }

        public ElementPropertyRowTag(string id, string parentId = null)
            : base(id, parentId)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void OnDispose()
        {
            try
            {
                // Removes both handlers from every non-null column, since this dictionary holds
                // properties added by AddProperty and by AddEditProperty; removing a handler that
                // was never added does nothing.
                foreach (KeyValuePair<string, IPropertyGui> item in columnProperties)
                {
                    if (item.Value != null)
                    {
                        item.Value.GuiBaseContent.PropertyChanged -= ColumnPropertyChanged;
                        item.Value.GuiBaseContent.PropertyChanged -= this.ColumnEditPropertyChanged;
                    }
                }
                foreach (KeyValuePair<string, PropertyGui<bool>> boolItem in boolColumnProperties)
                {
                    if (boolItem.Value != null)
                    {
                        boolItem.Value.GuiBaseContent.PropertyChanged -= this.BoolColumnPropertyChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and does not leave OnDispose, so a failure on one column
                // ends the unsubscribing without propagating.
                Logging.Write(Common.KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override void UpdateElementDisplayName()
        {
            // Uses the element's own name, or null when the row has no element.
            ElementDisplayName = ItsElement != null ? ItsElement.GetElementName() : null;
        }

        public void AddProperty(string key, IPropertyGui property)
        {
            // On a repeated key, the old property's content is unsubscribed from
            // ColumnPropertyChanged before it is replaced, so the old property can no longer
            // overwrite this column's value.
            if(columnProperties.ContainsKey(key))
            {
                if(columnProperties[key] != null)
                {
                    columnProperties[key].GuiBaseContent.PropertyChanged -= ColumnPropertyChanged;
                }
                columnProperties.Remove(key);
            }
            columnProperties[key] = property;
            if(property != null)
            {
                property.GuiBaseContent.PropertyChanged += ColumnPropertyChanged;
                // An existing PropertyValue for the key is reused, so cells already bound to it
                // see the new text.
                AddValue(key, property.PropertyImplementationGUI.VisibleInfoValue);
            }
            else
            {
                // A null property still gets a column entry, which holds an empty string.
                AddValue(key, string.Empty);
            }
        }

        public void AddEditProperty(string key, IPropertyGui property, ICommand applyCommand)
        {
            if (columnProperties.ContainsKey(key))
            {
                if (columnProperties[key] != null)
                {
                    // Same replacement as AddProperty, but the content is hooked to
                    // ColumnEditPropertyChanged, which tracks the selected index rather than the
                    // text.
                    columnProperties[key].GuiBaseContent.PropertyChanged -= ColumnEditPropertyChanged;
                }
                columnProperties.Remove(key);
            }
            columnProperties[key] = property;
            if (property != null)
            {
                property.GuiBaseContent.PropertyChanged += ColumnEditPropertyChanged;
                AddValue(key, property.PropertyImplementationGUI.VisibleInfoValue);
                // An existing index entry takes the new Property and ApplyCommand; its index is
                // updated without running ApplyCommand.
                AddIndexValue(key, property.PropertyImplementationGUI.GetSelectedVisibleItemsIndex(), property, applyCommand);
            }
            else
            {
                AddValue(key, string.Empty);
            }
        }

        public void AddValue(string key, string value)
        {
            if(columnValues.ContainsKey(key))
            {
                // The PropertyValue is updated in place rather than replaced, so a cell bound to
                // it keeps its binding and receives the change notice.
                columnValues[key].Value = value;
            }
            else
            {
                columnValues[key] = new PropertyValue() { Value = value };
            }
        }

        /// <summary>
        /// An existing entry is refreshed with SetIndexValue, so its ApplyCommand is not run.
        /// </summary>
        public void AddIndexValue(string key, int value, IPropertyGui property, ICommand applyCommand)
        {
            if (indexValues.ContainsKey(key))
            {
                indexValues[key].Property = property;
                indexValues[key].ApplyCommand = applyCommand;
                indexValues[key].SetIndexValue(value);
            }
            else
            {
                // The initializer sets Value before ApplyCommand, so the command does not run when
                // the entry is created; an index of -1 is ignored by the setter, and the entry
                // then starts at 0.
                indexValues[key] = new PropertyIndexValue() { Value = value, Property = property, ApplyCommand = applyCommand };
            }
        }

        public void AddProperty(string key, PropertyGui<bool> property)
        {
            if (boolColumnProperties.ContainsKey(key))
            {
                // Unlike the IPropertyGui overload, there is no null check here: a null property
                // or a null stored entry makes this throw.
                boolColumnProperties[key].GuiBaseContent.PropertyChanged -= BoolColumnPropertyChanged;
                boolColumnProperties.Remove(key);

            }
            boolColumnProperties[key] = property;
            property.GuiBaseContent.PropertyChanged += BoolColumnPropertyChanged;
            // The visible value must be convertible to bool; see GetBoolValue.
            AddValue(key, GetBoolValue(property.PropertyImplementationGUI.VisibleInfoValue));
        }

        public void AddValue(string key, bool value)
        {
            if (boolColumnValues.ContainsKey(key))
            {
                boolColumnValues[key].Value = value;
            }
            else
            {
                boolColumnValues[key] = new PropertyBoolValue() { Value = value };
            }
        }

        private void ColumnPropertyChanged(object sender, EventArgs e)
        {
            // Events raised off the UI thread are posted again to the application dispatcher with
            // the same sender and arguments, so the value objects are only changed on the UI
            // thread.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(ColumnPropertyChanged), sender, e);
            }
            else
            {
                // Every column is scanned because one content object may back several keys; each
                // key whose property raised the event and which has a value entry gets the fresh
                // visible text.
                foreach (KeyValuePair<string, IPropertyGui> item in columnProperties)
                {
                    if (item.Value != null && item.Value.GuiBaseContent == sender && columnValues.ContainsKey(item.Key))
                    {
                        columnValues[item.Key].Value = item.Value.PropertyImplementationGUI.VisibleInfoValue;
                    }
                }
            }
        }

        private void ColumnEditPropertyChanged(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(ColumnEditPropertyChanged), sender, e);
            }
            else
            {
                foreach (KeyValuePair<string, IPropertyGui> item in columnProperties)
                {
                    if (item.Value != null && item.Value.GuiBaseContent == sender && indexValues.ContainsKey(item.Key))
                    {
                        // SetIndexValue is used instead of the Value setter, so this refresh does
                        // not run ApplyCommand; UpdateCell is then called for the property.
                        indexValues[item.Key].SetIndexValue(item.Value.PropertyImplementationGUI.GetSelectedVisibleItemsIndex());
                        this.UpdateCell(item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook called after an edit column's index has been refreshed; a subclass can
        /// override it to react to the change.
        /// </summary>
        protected virtual void UpdateCell(IPropertyGui property)
        {
        }

        private void BoolColumnPropertyChanged(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(BoolColumnPropertyChanged), sender, e);
            }
            else
            {
                foreach (KeyValuePair<string, PropertyGui<bool>> item in boolColumnProperties)
                {
                    if (item.Value.GuiBaseContent == sender && boolColumnValues.ContainsKey(item.Key))
                    {
                        // Converted the same way as in the bool AddProperty, so a visible value
                        // that does not convert throws here on the UI thread.
                        boolColumnValues[item.Key].Value = GetBoolValue(item.Value.PropertyImplementationGUI.VisibleInfoValue);
                    }
                }
            }
        }
        /// <summary>
        /// Blanks the shown values without removing columns or subscriptions: text columns become
        /// empty strings and bool columns become null, while edit column indexes are left as they
        /// are. A later property change fills them again.
        /// </summary>
        public void ClearVisiblePropertyData()
        {
            foreach (KeyValuePair<string, IPropertyGui> item in columnProperties)
            {
                if(columnValues.ContainsKey(item.Key))
                {
                    columnValues[item.Key].Value = "";
                }
            }
            foreach (KeyValuePair<string, PropertyGui<bool>> boolItem in boolColumnProperties)
            {
                if (boolColumnValues.ContainsKey(boolItem.Key))
                {
                    boolColumnValues[boolItem.Key].Value = null;
                }
            }
        }

        /// <summary>
        /// Convert.ChangeType throws for null or for a value with no bool conversion; a string is
        /// parsed as "True" or "False", ignoring case.
        /// </summary>
        private static bool GetBoolValue(object obj)
        {
            return (bool)Convert.ChangeType(obj, typeof(bool));
        }

        #endregion Methods

        #region Helper Classes

        /// <summary>
        /// Holds the selected index for an edit column. Setting Value raises the change notice and
        /// then runs ApplyCommand with this object, while SetIndexValue stores and notifies without
        /// the command.
        /// </summary>
        public class PropertyIndexValue : INotifyPropertyChanged
        {
            private int indexValue;

            public int Value
            {
                get { return indexValue; }
                set
                {
                    // -1 is the index for no selection and is ignored, so the last valid index is
                    // kept and neither the notice nor ApplyCommand fires.
                    if (value == -1)
                    {
                        return;
                    }
                    indexValue = value;
                    OnPropertyChanged("Value");

                    if (ApplyCommand != null)
                    {
                        ApplyCommand.Execute(this);
                    }
                }
            }

            public IPropertyGui Property
            {
                get;
                set;
            }

            public ICommand ApplyCommand
            {
                get;
                set;
            }

            /// <summary>
            /// Unlike the Value setter, this accepts -1 and never runs ApplyCommand.
            /// </summary>
            public void SetIndexValue(int index)
            {
                indexValue = index;
                OnPropertyChanged("Value");
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged == null)
                {
                    return;
                }
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Observable wrapper for a column's text; it raises a notice on every set, even when the
        /// value is unchanged.
        /// </summary>
        public class PropertyValue : INotifyPropertyChanged
        {
            private string stringValue;

            public string Value
            {
                get { return stringValue; }
                set
                {
                    stringValue = value;
                    OnPropertyChanged("Value");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged == null)
                {
                    return;
                }
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Nullable so that ClearVisiblePropertyData can clear a bool column to null.
        /// </summary>
        public class PropertyBoolValue : INotifyPropertyChanged
        {
            private bool? boolValue;

            public bool? Value
            {
                get { return boolValue; }
                set
                {
                    boolValue = value;
                    OnPropertyChanged("Value");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged == null)
                {
                    return;
                }
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        #endregion Helper Classes
    }
}
