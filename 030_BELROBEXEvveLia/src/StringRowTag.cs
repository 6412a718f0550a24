/*
 * A row tag that shows a name through a notifying DisplayName. Each instance gets a new GUID as
 * its Id, so two tags with the same name and parent are still unequal under RowTag.Equals.
 */
using System;

namespace BELROBEX.EvveLia
{
    public class StringRowTag : RowTag
    {
        private string displayName;
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; OnPropertyChanged("DisplayName"); }
        }



        public StringRowTag(string name)
            :
            base(Guid.NewGuid().ToString())
        {
            DisplayName = name;
        }

        /// <summary>
        /// Runs the name constructor first, which leaves ParentId empty, then sets the parent.
        /// </summary>
        public StringRowTag(string name, string parentId)
            :this(name)
        {
            ParentId = parentId;
        }


    }
}
