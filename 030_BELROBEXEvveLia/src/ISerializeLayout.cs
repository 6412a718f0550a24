namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A view whose layout is saved and restored.
    /// </summary>
    public interface ISerializeLayout
    {
        void SaveLayoutSettings();
    }
}
