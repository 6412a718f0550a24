/*
 * Holds one hop's number, identifier and round-trip time for a row of the hop results grid,
 * together with the graph element the hop belongs to. Each numeric setter calls OnPropertyChanged
 * with its property name so bound cells can refresh, while Element changes raise no notification.
 */
using BELROBEX.GuiRD;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using yWorks.Support;
using BELROBEX.EvveLia;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
  /// <summary>
  /// Class handles the display changes for the rows in the datagrid viewing the hop results
  /// </summary>
  public class HopResultRowTag : StringRowTag
  {
    IElement element;
    int lspTraceLsppHopId;
    int lspTraceLsppHopRtt;
    int lspTraceLsppHopNbr;

    public IElement Element {
      get {
        return this.element;
      }
      set {
        this.element = value;
      }
    }

    public int LspTraceLsppHopNbr {
      get { return this.lspTraceLsppHopNbr; }
      set {
        this.lspTraceLsppHopNbr = value;
        this.OnPropertyChanged("LspTraceLsppHopNbr");
      }
    }

    public int LspTraceLsppHopId {
      get { return this.lspTraceLsppHopId; }
      set {
        this.lspTraceLsppHopId = value;
        this.OnPropertyChanged("LspTraceLsppHopId");
      }
    }

    public int LspTraceLsppHopRtt {
      get { return this.lspTraceLsppHopRtt; }
      set {
        this.lspTraceLsppHopRtt = value;
        this.OnPropertyChanged("LspTraceLsppHopRtt");
      }
    }

    /// <summary>
    /// The base StringRowTag gets the hop identifier as text, for example id 7 becomes "7". The
    /// values are then assigned through the setters, so each raises its notification once.
    /// </summary>
    public HopResultRowTag(IElement element, int lsppHopNbr, int lsppHopId, int lsppHopRtt)
      : base(lsppHopId.ToString())
    {
      this.element = element;
      this.LspTraceLsppHopId = lsppHopId;
      this.LspTraceLsppHopRtt = lsppHopRtt;
      this.LspTraceLsppHopNbr = lsppHopNbr;
    }

    /// <summary>
    /// Raises the three value notifications again without changing any value, so a bound row
    /// re-reads its current numbers.
    /// </summary>
    public void UpdateHopDetailRow()
    {
      this.OnPropertyChanged("LspTraceLsppHopId");
      this.OnPropertyChanged("LspTraceLsppHopRtt");
      this.OnPropertyChanged("LspTraceLsppHopNbr");
    }
  }
}
