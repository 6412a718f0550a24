// Stand-in for DevExpress.Xpf.Core GroupFrame: a frame with a header around its content.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class GroupFrame : HeaderedContentControl
    {
    }
}
