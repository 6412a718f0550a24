using System;

namespace BELROBEX.Common.Resources
{
    /// <summary>
    /// Marks an enum whose member names are translated: TranslationContext names the translation
    /// table and TranslationSaveFile the file its texts are exported to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class TranslationEnumAttribute : Attribute
    {
        public string TranslationContext { get; set; }

        public string TranslationSaveFile { get; set; }
    }
}
