// Stand-in for Devart.Data.Linq.Monitoring.LinqMonitor, which hands the SQL of LinqConnect contexts on to
// the dbMonitor tool while it is active. There is no monitor tool here: IsActive is kept and nothing is sent.
namespace Devart.Data.Linq.Monitoring
{
    public class LinqMonitor
    {
        public bool IsActive { get; set; }
    }
}
