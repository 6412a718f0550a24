/*
 * Holds one string per CultureInfo. The constructors copy every entry from a Translations model or
 * from another view model into a new dictionary, and a null source leaves the set empty. ToModel
 * copies the entries into a new Translations object, and Copy goes through the view-model
 * constructor, so no dictionary is ever shared between instances.
 */
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;
using System.Collections.Generic;
using System.Globalization;

namespace BELROBEX.EvveLia
{
    public class TranslationsViewModel
    {
        #region Private Fields

        private Dictionary<CultureInfo, string> Values { get; set; } = new Dictionary<CultureInfo, string>();

        #endregion
        #region Constructors

        public TranslationsViewModel() { }

        public TranslationsViewModel(Translations source)
        {
            if (source != null)
            {
                Values.AddRange(source.Values);
            }
        }

        public TranslationsViewModel(TranslationsViewModel source)
        {
            if (source != null)
            {
                // Reading source.Values is allowed because the property is private to this class,
                // not to the instance.
                Values.AddRange(source.Values);
            }
        }

        #endregion

        #region Methods

        public TranslationsViewModel Copy()
        {
            return new TranslationsViewModel(this);
        }

        public Translations ToModel()
        {
            var translations = new Translations();
            translations.Values.AddRange(Values);
            return translations;
        }

        #endregion
    }
}
