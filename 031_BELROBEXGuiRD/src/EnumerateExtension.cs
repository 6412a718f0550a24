/*
 * Markup extension that gives XAML an enum type's translated display strings, looking up one
 * translation in the Common module per member name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace BELROBEX.GuiRD
{
    public sealed class EnumerateExtension : MarkupExtension
    {
        public Type Type
        {
            get;
            set;
        }

        public EnumerateExtension(Type type)
        {
            this.Type = type;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this.GetTranslatedEnumValues().Values;
        }

        public Dictionary<String, String> GetTranslatedEnumValues()
        {
            var names = Enum.GetNames(this.Type);
            var dictionary = new Dictionary<string, string>();
            foreach (var name in names)
            {
                // The key is the type's full name, an underscore and the member name, so member
                // Red of enum Ns.Color gives "Ns.Color_Red".
                dictionary[name] = GuiTranslation.Translate(this.Type.FullName + "_" + name, ModuleType.Common);
            }
            return dictionary;
        }
    }
}
