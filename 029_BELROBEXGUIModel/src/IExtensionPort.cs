namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A port that sits on the extension child card of its card (see IExtensionParentCard): it is placed by
    /// the slot of that child card.
    /// </summary>
    public interface IExtensionPort
    {
    }
}
