/*
 * Holds the state of a grid row that shows a combo box: a list of strings plus a selected index
 * and selected value. Setting either the index or the value updates the other and raises
 * notifications for both. Setting the index also runs the optional SelectedIndexChangedCommand,
 * with this tag as its parameter.
 */
using BELROBEX.GuiRD;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    [DebuggerDisplay("Element {ItsElement}, Index {SelectedIndex}, Value {SelectedValue}")]
    public class ComboBoxRowTag : ElementRowTag
    {

        private List<string> collection = new List<string>();
        private string selectedValue;
        private int selectedIndex;

        public ComboBoxRowTag(IElement itsElement, IElement parent, List<string> collection)
            : base(itsElement, parent, false, false, "", "")
        {
            Collection = collection;
        }
        /// <summary>
        /// ComboBoxに表示するString Collection
        /// </summary>
        public List<string> Collection
        {
            get { return collection; }
            set 
            {
                // Replacing the list does not re-sync SelectedIndex or SelectedValue; both keep
                // their old values until one of them is set again.
                collection = value;
                OnPropertyChanged("Collection");
            }
        }

        /// <summary>
        /// Comboboxの選択状態を変化させた時に呼び出されるコマンド
        /// 未設定の場合は、何も呼び出されない
        /// </summary>
        public ICommand SelectedIndexChangedCommand { get; set; }

        /// <summary>
        /// 値が変化したとき、ViewModelからコマンドが実行される（ByBinding）
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    // The new index is stored before SelectedValue is set, which stops the two
                    // setters from recursing: the value setter calls back in with the same index,
                    // and the check above ignores it. Example: with the list ["A","B"], changing
                    // the index from 0 to 1 stores 1 and sets SelectedValue to "B"; FindIndex then
                    // returns 1 again, so the call returns at once.
                    selectedIndex = value;
                    if (Collection != null && SelectedIndex >= 0 && SelectedIndex < Collection.Count)
                    {
                        SelectedValue = Collection[value];
                    }
                    else if (selectedValue != null && (Collection == null || Collection.Contains(selectedValue)))
                    {
                        // Reached for an out-of-range index such as -1. The old value is cleared
                        // only if the list is null or still contains it, so a value that is not in
                        // the list stays shown.
                        selectedValue = null;
                        OnPropertyChanged("SelectedValue");
                    }
                    // The command runs after both fields are updated but before the SelectedIndex
                    // notification is raised.
                    SelectedIndexChangedCommand?.Execute(this);
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }
        /// <summary>
        /// 選択されている項目のString表示
        /// </summary>
        public string SelectedValue
        {
            get { return selectedValue; }
            set
            {
                // Null is ignored, so the value can be cleared only by setting an out-of-range
                // SelectedIndex.
                if (value != null && selectedValue != value)
                {
                    selectedValue = value;
                    // A value that is not in the list gives -1, and the index setter keeps that
                    // value. Example: with the list ["A","B"], setting "C" leaves SelectedValue at
                    // "C" and SelectedIndex at -1.
                    SelectedIndex = Collection.FindIndex(s => s.Equals(value));
                    OnPropertyChanged("SelectedValue");
                }
            }
        }

    }
}
