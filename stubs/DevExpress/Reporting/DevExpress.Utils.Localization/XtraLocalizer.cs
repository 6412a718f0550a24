// Stand-in for DevExpress.Utils.Localization.XtraLocalizer<T> (DevExpress.Data): the base of the
// localizers that give a control's interface texts by string id. No translations ship with the
// project, so a text is the name of its id.
namespace DevExpress.Utils.Localization
{
    public abstract class XtraLocalizer<T> where T : struct
    {
        public virtual string GetLocalizedString(T id)
        {
            return id.ToString();
        }
    }
}
