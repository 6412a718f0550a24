/*
 * Defines a wizard for cutting a link and inserting a node, plus helpers for its graph view and
 * label page. The wizard maps eight page view models by type name to page numbers, loads its pages
 * and a XAML resource dictionary from this assembly, and hands out a data handler built over the
 * wizard data it creates once. FakeEdgeDrawer draws its own edges between the port pairs of
 * PortMapping values, copying a link style the first time one is needed. It keeps every edge it
 * draws in dictionaries keyed by mapping. LabelInfo exposes one LSP label as display properties,
 * and its setters report edits to the page view model.
 */
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;
using System.Linq;
using System.Reflection;
using System.Windows;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using System;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
  public class GuiCutLinkInsertNodeWizard : GuiWizard
  {
    #region  WizardPages

    private static readonly int NUMBER_OF_PAGES = 8;
    /// <summary>
    /// The value 2 is the number that WizardSelectLinkViewModel has in the xTran table below.
    /// </summary>
    private static readonly int FIRST_MODIFY_PAGE = 2; // second page

    public override Dictionary<string, int> FemWizardPageDefinitions { get { return femWizardPageDefinitions; } }

    public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }
    /// <summary>
    /// The FEM table stays empty, so no page has a number for FEM usage.
    /// </summary>
    private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();
    /// <summary>
    /// Keys are plain type names without namespace, and values run from 1 to 8, which matches
    /// NUMBER_OF_PAGES.
    /// </summary>
    private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
          { typeof(WizardInfoPageViewModel).Name,1 },
          { typeof(WizardSelectLinkViewModel).Name,2 },
          { typeof(WizardSelectNodeViewModel).Name,3 },
          { typeof(WizardSelectPortViewModel).Name,4 },
          { typeof(WizardSelectModifyLspNodeViewModel).Name,5 },
          { typeof(WizardSelectLspLabelViewModel).Name,6 },
          { typeof(WizardSummaryPageViewModel).Name,7 },
          { typeof(WizardLoadPageViewModel).Name,8 }
        };

    #endregion
    public GuiCutLinkInsertNodeWizard(Model owner) : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(NetworkConfigurator.Wizard.CutLinkInsertNodeWizard).Name, Common.AddressType.LinkAddress, "CutLinkInsertNodeType?", EnumWizardUsage.UsedInFEM, EnumWizardCategory.eDontCare)
    {
      // These are assigned after the base constructor has run, so UsedInXtran replaces the
      // UsedInFEM passed to base.
      WizardUsage = EnumWizardUsage.UsedInXtran;
      WizardCategory = EnumWizardCategory.eDontCare;

      var handler = new CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler();
      // The wizard data is created once, and GetDataHandler later wraps this same object.
      this.WizardData = handler.CreateWizardDataForType(typeof(NetworkConfigurator.Wizard.CutLinkInsertNodeWizard).Name);

      #region WizardPages

      // Pages are looked up in the assembly that contains this class.
      LoadWizardPages(Assembly.GetExecutingAssembly());

      try
      {
        // For an assembly named Foo, the relative URI becomes
        // "/Foo;component/Wizard/RDCutLinkInsertNodeWizard.xaml". If loading it throws, the
        // exception is only written to the console, WizardXamlResourceDict is not assigned, and
        // construction still completes.
        var dict = new ResourceDictionary
        {
          Source =
            new Uri(
              string.Format("/{0};component/Wizard/RDCutLinkInsertNodeWizard.xaml",
                Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative)
        };
        WizardXamlResourceDict = dict;
      }
      catch (Exception ex)
      {
        Console.WriteLine("Error loading resource dictionary" + ex.Message);
      }
      #endregion
    }

    public override string RetrieveInfoPicture()
    {
      var infoPictureAssembly = Assembly.GetExecutingAssembly();
      // This is an absolute pack URI to Info.png inside this assembly's resources.
      return string.Format("pack://application:,,,/{0};Component/Wizard/Pictures/Info.png", infoPictureAssembly.GetName().Name);
    }

    public override WizardDataHandler GetDataHandler()
    {
      // Each call constructs a new handler over the WizardData created in the constructor.
      return new CutLinkInsertNode.NetworkConfigurator.Wizard.CutLinkInsertNodeWizardDataHandler(WizardData);
    }

    public override string WizardName
    {
      get
      {
        return typeof(NetworkConfigurator.Wizard.CutLinkInsertNodeWizard).Name;
      }
    }
  }

  public class FakeEdgeDrawer
  {
    private readonly IMyGraphBase graphVm;

    /// <summary>
    /// MyFakeEdges holds every edge this drawer created. CanSelectFakeEdges holds the ones created
    /// with canSelect true. CreateFakeEdge and RemoveFakeEdge update both dictionaries together.
    /// </summary>
    public Dictionary<PortMapping, yWorks.yFiles.UI.Model.IEdge> MyFakeEdges { get; private set; }
    public Dictionary<PortMapping, yWorks.yFiles.UI.Model.IEdge> CanSelectFakeEdges { get; private set; }

    /// <summary>
    /// Both fields are filled by CacheStyleFromElement on the first read of SaveTag.
    /// saveCopyElement is then passed to GetCopy for every new edge tag.
    /// </summary>
    private DefaultLinkTag saveTag;
    private IElement saveCopyElement;
    private readonly Common.Address styleBaseAddress;

    /// <summary>
    /// The style is cached once. Later reads reuse saveTag without touching the graph.
    /// </summary>
    public DefaultLinkTag SaveTag
    {
      get
      {
        if (saveTag != null)
          return saveTag;
        CacheStyleFromElement();
        return saveTag;
      }
    }

    public FakeEdgeDrawer(IMyGraphBase graph, Common.Address styleBase)
    {
      graphVm = graph;
      MyFakeEdges = new Dictionary<PortMapping, yWorks.yFiles.UI.Model.IEdge>();
      CanSelectFakeEdges = new Dictionary<PortMapping, yWorks.yFiles.UI.Model.IEdge>();

      styleBaseAddress = styleBase;
    }

    /// <summary>
    /// Returns false for an already tracked mapping without touching the graph. It also returns
    /// false if either port item is missing from the graph or the copied tag is not a
    /// NetworkLinkTag. SaveTag is read before those checks, so the first call caches the style even
    /// when it then fails.
    /// </summary>
    public bool CreateFakeEdge(PortMapping mapping, bool canSelect = true)
    {
      if (MyFakeEdges.ContainsKey(mapping))
      {
        return false;
      }

      var po = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.PortOnExistingNode);
      var pn = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.PortOnInsertedNode);
      yWorks.Canvas.Model.IModelItem ysrc = null;
      yWorks.Canvas.Model.IModelItem dest = null;
      graphVm.GetElementFromGraph(po, ref ysrc);
      graphVm.GetElementFromGraph(pn, ref dest);

      var newTag = SaveTag.GetCopy(saveCopyElement) as NetworkLinkTag;

      if (newTag != null && ysrc != null && dest != null)
      {
        newTag.SourceTag = ((yWorks.Support.ITagOwner)ysrc).Tag as ModelItemTag;
        newTag.TargetTag = ((yWorks.Support.ITagOwner)dest).Tag as ModelItemTag;
        newTag.CanSelectEdge = canSelect;

        // The edge gets the cached default link style. Its tag's source and target point at the
        // tags of the two port items.
        var newEdge = graphVm.ItsGraphVM.CreateEdge(ysrc as yWorks.yFiles.UI.Model.IPort, dest as yWorks.yFiles.UI.Model.IPort, SaveTag.DefaultLinkStyle, newTag);
        MyFakeEdges.Add(mapping, newEdge);

        if (canSelect)
        {
          CanSelectFakeEdges.Add(mapping, newEdge);
        }
        return true;
      }
      return false;
    }

    public yWorks.yFiles.UI.Model.IEdge GetEdge(PortMapping mapping)
    {
      if (MyFakeEdges.ContainsKey(mapping))
      {
        return MyFakeEdges[mapping];
      }
      return null;
    }

    public NetworkLinkTag GetTag(PortMapping mapping)
    {
      if (MyFakeEdges.ContainsKey(mapping))
      {
        return ((yWorks.Support.ITagOwner)MyFakeEdges[mapping]).Tag as NetworkLinkTag;
      }
      return null;
    }

    /// <summary>
    /// This acts only when the mapping has a tracked edge. It adds the label first and then marks
    /// the edge's tag disabled.
    /// </summary>
    public void AddRedCross(PortMapping mapping)
    {
      var edge = GetEdge(mapping);
      if (edge != null)
      {
        AddRedCross(edge);
        GetTag(mapping).EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eDisabled;
      }
    }

    public void AddRedCross(yWorks.yFiles.UI.Model.IEdge edge)
    {
      // Draws a bold 40-point red "X" in Arial, centred on the edge.
      var redTypeFace = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily("Arial"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
      var redStyle = new yWorks.yFiles.UI.Drawing.SimpleLabelStyle(redTypeFace, 40, System.Windows.Media.Brushes.Red);
      yWorks.yFiles.UI.Model.GraphExtensions.AddLabel(graphVm.ItsGraphVM, edge, yWorks.yFiles.UI.LabelModels.NinePositionsEdgeLabelModel.CenterCentered, redStyle, "X");
    }

    /// <summary>
    /// Mappings are processed one at a time and each result is discarded. Duplicates are skipped by
    /// the single-mapping overload.
    /// </summary>
    public void CreateFakeEdge(IEnumerable<PortMapping> mappings, bool canSelect = true)
    {
      mappings.ToList().ForEach(m => CreateFakeEdge(m, canSelect));
    }

    /// <summary>
    /// Both ports must resolve, and both of their nodes must already be in the graph. The ports are
    /// added under their nodes first so that CreateFakeEdge can find their graph items.
    /// </summary>
    public bool AddLink(PortMapping mapping, bool canSelect = true)
    {
      var po = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.PortOnExistingNode);
      var pn = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mapping.PortOnInsertedNode);

      if (po != null && graphVm.ElementInGraph(po.GetNode()) && pn != null && graphVm.ElementInGraph(pn.GetNode()))
      {
        graphVm.GraphAddElements(po.GetNode(), new List<IElement>(new[] { po }));
        graphVm.GraphAddElements(pn.GetNode(), new List<IElement>(new[] { pn }));
        return CreateFakeEdge(mapping, canSelect);
      }
      return false;
    }

    public void AddLink(IEnumerable<PortMapping> mappings, bool canSelect = true)
    {
      mappings.ToList().ForEach(m => AddLink(m, canSelect));
    }

    /// <summary>
    /// This removes the edge only if the mapping is tracked and the edge is still in the graph. An
    /// edge already gone from the graph stays in both dictionaries and the call returns false.
    /// </summary>
    public bool RemoveFakeEdge(PortMapping mapping)
    {
      if (MyFakeEdges.ContainsKey(mapping) && graphVm.ItsGraphVM.Edges.Contains(MyFakeEdges[mapping]))
      {
        graphVm.ItsGraphVM.Remove(MyFakeEdges[mapping]);
        MyFakeEdges.Remove(mapping);

        if (CanSelectFakeEdges.ContainsKey(mapping))
        {
          CanSelectFakeEdges.Remove(mapping);
        }
        return true;
      }
      return false;
    }

    public void RemoveFakeEdge(IEnumerable<PortMapping> mappings)
    {
      mappings.ToList().ForEach(m => RemoveFakeEdge(m));
    }

    /// <summary>
    /// The configured link at the style base address is added to the graph, given the
    /// eConnectionInfo status and made selectable. Its tag is then copied and the link is removed.
    /// The tag is read from the graph item, so the copy must be taken between adding and removing
    /// the element.
    /// </summary>
    private void CacheStyleFromElement()
    {
      saveCopyElement = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(styleBaseAddress);

      graphVm.GraphAddElement(saveCopyElement);

      saveCopyElement.SetEdgeStatus(graphVm, NetworkLinkTag.EnumEdgeStatus.eConnectionInfo);
      saveCopyElement.SetEdgeCanBeSelected(graphVm, true);

      yWorks.Canvas.Model.IModelItem ySaveCopyEdge = null;
      graphVm.GetElementFromGraph(saveCopyElement, ref ySaveCopyEdge);

      var network = ((yWorks.Support.ITagOwner)ySaveCopyEdge).Tag as NetworkLinkTag;
      saveTag = network.GetCopy(saveCopyElement);

      graphVm.GraphRemoveElement(saveCopyElement);
    }
  }

  public static class ViewModelExtensionMethods
  {
    /// <summary>
    /// Returns the link's two endpoint addresses, with the first endpoint before the second.
    /// </summary>
    public static List<Common.Address> Ports(this ConfiguredLink link)
    {
      var aLink = link.ElementAddress as Common.LinkAddress;
      return new List<Common.Address> { aLink.FirstEndPoint, aLink.SecondEndPoint };
    }
  }

  /// <summary>
  /// The getters read straight from the wrapped LspLabel. The two setters do not write to it but
  /// call the view model, so a New*Label value changes only if the view model updates the label.
  /// </summary>
  public class LabelInfo
  {
    private CutLinkInsertNode.NetworkConfigurator.Wizard.LspLabel lsp;
    private readonly WizardSelectLspLabelViewModel itsVM;

    public string GroupBy
    {
      get
      {
        // For example, source node "A" and destination node "B" give the group key "A-B".
        return LinkSourceNode + "-" + LinkDestinationNode;
      }
    }

    public string LinkAddress
    {
      get
      {
        // Puts each connection address on its own line, separated by CRLF. An empty list gives an
        // empty string.
        return string.Join("\r\n", lsp.ConnectionAddressList);
      }
    }

    public string LinkSourceNode
    {
      get
      {
        return lsp.LinkSourceNodeAddress.ToString();
      }
    }

    public string LinkDestinationNode
    {
      get
      {
        return lsp.LinkDestinationNodeAddress.ToString();
      }
    }

    public string LspAddress
    {
      get
      {
        return lsp.LspAddress.ToString();
      }
    }

    public bool IsProtection
    {
      get
      {
        return lsp.IsProtectionPath;
      }
    }

    public int NewForwardLabel
    {
      get
      {
        return lsp.NewForwardLabel;
      }
      set
      {
        itsVM.ForwardLabelChanged(lsp, value);
      }
    }

    public int OriginalForwardLabel
    {
      get
      {
        return lsp.OriginalForwardLabel;
      }
    }

    public int NewReverseLabel
    {
      get
      {
        return lsp.NewReverseLabel;
      }
      set
      {
        itsVM.ReverseLabelChanged(lsp, value);
      }
    }

    public int OriginalReverseLabel
    {
      get
      {
        return lsp.OriginalReverseLabel;
      }
    }

    public LabelInfo(WizardSelectLspLabelViewModel vm, CutLinkInsertNode.NetworkConfigurator.Wizard.LspLabel lsp)
    {
      itsVM = vm;
      this.lsp = lsp;
    }
  }

}
