// Stand-in for Devart LinqConnect's LinqMonitor (Devart.Data.Linq.Monitoring.LinqMonitor), which hands the
// SQL a context runs on to Devart's dbMonitor tool. There is no dbMonitor here: IsActive is kept and nothing is sent.
namespace Devart.Data.Linq.Monitoring
{
    public class LinqMonitor
    {
        public bool IsActive { get; set; }
    }
}
