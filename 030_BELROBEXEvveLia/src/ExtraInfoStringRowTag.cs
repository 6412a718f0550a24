/*
 * A StringRowTag with an extra text field, ExtraInfo, that raises a change notification only when
 * its value actually changes.
 */
using System;
using BELROBEX.GuiRD;
using DevExpress.Xpf.Grid.TreeList;
using System.ComponentModel;

namespace BELROBEX.EvveLia
{
    public class ExtraInfoStringRowTag : StringRowTag
    {
        private string extraInfo;

        public string ExtraInfo
        {
            get { return extraInfo; }
            set
            {
                if (extraInfo != value)
                {
                    extraInfo = value;
                    OnPropertyChanged("ExtraInfo");
                }
            }
        }

        /// <summary>
        /// The GUID passed up becomes the name argument of StringRowTag, so DisplayName briefly
        /// holds it before name replaces it; the Id itself comes from a separate GUID that
        /// StringRowTag generates.
        /// </summary>
        public ExtraInfoStringRowTag(string name)
            :
            base(Guid.NewGuid().ToString())
        {
            DisplayName = name;
        }

        public ExtraInfoStringRowTag(string name, string parentId)
            : this(name)
        {
            ParentId = parentId;
        }
    }
}
