/*
 * Holds one label and value pair for exporting a version tree item; the constants give labels such
 * as "Type" and "Active Version", which Card and SoftwareComponent also write as literals.
 */
using System;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    public class ExportProperty
    {
        public const string DefaultPropertyNameName = "Name";
        public const string DefaultPropertyNameKind = "Type";
        public const string DefaultPropertyNameVersion = "Active Version";
        public const string DefaultPropertyNameVersionState = "Version State";

        private String name;
        private String value;

        public ExportProperty(String name, String value)
        {
            this.name = name;
            this.value = value;
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
