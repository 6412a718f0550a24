// Stand-in for Devart's LinqMonitor (Devart.Data.Linq.Monitoring), which sends the SQL of every
// context to the dbMonitor tool. dbMonitor is not here: while a monitor is active, the executed
// SQL is written to the .NET trace listeners instead.
using System.Diagnostics;
using LinqToDB.Data;

namespace Devart.Data.Linq.Monitoring
{
    public class LinqMonitor
    {
        private bool isActive;

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                if (value)
                {
                    DataConnection.WriteTraceLine = (message, category, level) => Trace.WriteLine(message, category);
                    DataConnection.TurnTraceSwitchOn(TraceLevel.Info);
                }
                else
                {
                    DataConnection.TurnTraceSwitchOn(TraceLevel.Off);
                }
            }
        }
    }
}
