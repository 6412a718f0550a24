/*
 * Pairs a text grid row with its UserData and offers the row text translated through the main
 * application's translations, evaluated on each read.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class UsersRowTag : StringRowTag
    {
        public UserData UserData { get; set; }

        public string TranslatedDisplayName {
            get
            {
                return GuiTranslation.Translate(DisplayName, ModuleType.MainApp);
            }
        }

        public UsersRowTag(string text, string parentId, UserData userData)
        : base(text, parentId)
        {
            this.UserData = userData;
        }

        protected override void OnDispose()
        {
            
        }
    }
}
