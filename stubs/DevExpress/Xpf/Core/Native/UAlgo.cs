// Stand-in for DevExpress UAlgo: the usage log that designers write events to. Nothing is recorded.
namespace DevExpress.Xpf.Core.Native
{
    public sealed class UAlgo
    {
        public static readonly UAlgo Default = new UAlgo();

        UAlgo()
        {
        }

        public void DoEvent(int category, int kind, string message)
        {
        }
    }
}
