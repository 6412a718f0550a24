/*
 * Contract for saving a provider's files under a given target path.
 */
namespace BELROBEX.EvveLia.EasyBugReport
{
    public interface IFileProvider
    {
        void SaveFiles(string targetPath);
    }
}
