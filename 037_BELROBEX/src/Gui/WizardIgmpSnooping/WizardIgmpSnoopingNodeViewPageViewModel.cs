/*
 * A wizard page view model that loads IGMP snooping settings for cards and ports, shows them in a
 * network graph and two data grids, and writes every grid edit back into the wizard data. LoadPage
 * first clears the page state with InitLoadingPage. It then runs a model wizard step, either for a
 * new configuration or for modifying an existing one, and registers per-element GUI property lists
 * in the shared content object. FillTables then turns those lists into grid rows whose cells raise
 * Cell_BaseRequestChange. That handler updates the wizard data and keeps nrNodesEnabled and
 * nodeSnoopingMode current, which IsValid and GetNextPageDiff read. The graph is filled from the
 * same content only when the graph control raises RequestInit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.IGMPSnooping;


namespace BELROBEX.Gui.WizardIgmpSnooping
{
   public class WizardIgmpSnoopingNodeViewPageViewModel : WizardBasePageViewModel
   {
      /// <summary>
      /// Shared store of elements and their GUI property lists. LoadPage fills it, AddRow and
      /// FillTables read the properties to build rows, and UserControl_RequestInit reads its nodes,
      /// ports and ELANs to draw the graph.
      /// </summary>
      private readonly IViewContent content;
      /// <summary>
      /// Snooping mode of each card whose Enabled cell is true. FillTables and an edit that enables
      /// a card add entries, an edit that disables a card removes its entry, and GetNextPageDiff
      /// reads the values.
      /// </summary>
      private readonly Dictionary<IElement, IGMPSnoopingMode> nodeSnoopingMode;
      /// <summary>
      /// Number of enabled cards. It is reset in InitLoadingPage, raised once per enabled card in
      /// FillTables and once per edit to true, and lowered once per edit to false. IsValid requires
      /// it to be nonzero.
      /// </summary>
      private int nrNodesEnabled;
      /// <summary>
      /// Reset to zero in InitLoadingPage and raised for each enabled card with role Passive in
      /// FillTables. Each role edit moves it up by one for Passive and down by one for any other
      /// mode.
      /// </summary>
      private int nrNodesSnooping;
      private string remarkText;


      public IGraphControlVM NetworkControlViewModel { get; private set; }
      public DDataGridVM NodeTableControlViewModel { get; private set; }
      public DDataGridVM PortTableControlViewModel { get; private set; }

      public string TextValue
      {
         get
         {
            return remarkText;
         }
         private set
         {
            remarkText = value;
            // Raises change notification under the property name so bound views refresh the remark
            // text.
            OnPropertyChanged("TextValue");
         }
      }

      public bool ContentIsEnabled
      {
         // Constant false; no state in this class changes it.
         get { return false; }
      }


      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="gWiz">GuiWizard</param>
      public WizardIgmpSnoopingNodeViewPageViewModel(GuiWizard gWiz) : base(gWiz)
      {
         // The graph control starts empty; its elements are added later in UserControl_RequestInit
         // from content.
         NetworkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainElement, DisplayName, 3);
         content = gWiz.AppControlFactory.CreateContent();
         // The graph only asks for its elements through RequestInit, so content must be filled by
         // LoadPage before the event fires. OnDispose removes this subscription.
         NetworkControlViewModel.RequestInit += UserControl_RequestInit;

         NodeTableControlViewModel = new DDataGridVM(false);
         PortTableControlViewModel = new DDataGridVM(true);
         // Keyed by element instance, so each card has at most one entry.
         nodeSnoopingMode = new Dictionary<IElement, IGMPSnoopingMode>();
      }

      /// <summary>
      /// Releases the event handlers.
      /// </summary>
      protected override void OnDispose()
      {
         try
         {
            // Detaches the graph handler, then the per-cell change handlers of both grids, so no
            // later cell edit reaches this disposed page.
            NetworkControlViewModel.RequestInit -= UserControl_RequestInit;
            DisposeTable(NodeTableControlViewModel);
            DisposeTable(PortTableControlViewModel);
         }
         catch (Exception e)
         {
            // A failure while releasing handlers is logged and swallowed so that disposal itself
            // does not throw.
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, @"OnDispose {0}: {1}", GetType().Name, e.ToString());
         }
      }


      /// <summary>
      /// Pagename
      /// </summary>
      public override string DisplayName
      {
         get { return GuiTranslation.Translate("TitleWizardConfigurationPage"); }
      }

      /// <summary>
      /// Check, if page is valid to jump to next_page.
      /// </summary>
      /// <returns>if no node enabled return false, else true</returns>
      public override bool IsValid()
      {
         // The page may advance only when at least one card is enabled. For example, enabling two
         // cards and then disabling one leaves the count at 1, which is still valid.
         if (nrNodesEnabled == 0) { return false; }
         return true;
      }

      /// <summary>
      /// returns false, if the wizard modifies an existing configuration
      /// </summary>
      /// <returns>false in modify mode, else true</returns>
      public override bool IsPreviousPageValid()
      {
         // While the wizard modifies an existing configuration, moving back to an earlier page is
         // refused.
         return !(ItsGuiWizard).ModifyAction;
      }

      /// <summary>
      /// closes wizard with success
      /// </summary>
      /// <returns>allways true, because of success</returns>
      public override bool IsSuccess()
      {
         return true;
      }

      /// <summary>
      /// Gets necessary data and sets it into the GUI.
      /// </summary>
      public override void LoadPage()
      {
         // Skips the reload when the wizard has already marked this page's content as loaded.
         // PageLoaded sets that mark, and any cell edit calls PageContentLoaded with false.
         if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name))) { return; }

         // Must run before the new data is read so that the counters, the dictionary, the content
         // and the old cell subscriptions do not carry over from an earlier load.
         InitLoadingPage();

         MethodResult result;

         // A new configuration sends the current wizard data with step
         // GetCardsAndPortsForSnoopingModeStep. Modify mode instead starts from the wizard type
         // name, requests RetreiveIGMPSnooping and passes the element address being modified as
         // CreatedProtocol.
         if (!ItsGuiWizard.ModifyAction)
         {
            IgmpSnoopingWizardDataHandler dataHandler = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);
            dataHandler.ModifyMode = false;
            dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.GetCardsAndPortsForSnoopingModeStep;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);
            // On failure the error is logged and loading stops, so the grids stay empty after
            // InitLoadingPage cleared them.
            if (!result.Success)
            {
               Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
               return;
            }
            // Replaces the wizard data with the model's answer. Every later handler in this class
            // wraps this new object.
            ItsGuiWizard.WizardData = wizardData;
         }
         else
         {

            IgmpSnoopingWizardDataHandler dataHandler = new IgmpSnoopingWizardDataHandler(typeof(IgmpSnoopingWizard).Name);
            dataHandler.ModifyMode = true;
            dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.RetreiveIGMPSnooping;
            dataHandler.CreatedProtocol = ItsGuiWizard.ElementAddress;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);
            if (!result.Success)
            {
               Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
               return;
            }
            ItsGuiWizard.WizardData = wizardData;
         }

         // Wraps the data returned by the model step, whichever branch produced it.
         IgmpSnoopingWizardDataHandler igmpSnoopingWizardDataHandler =
            new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);

         // show selected VLAN
         Vlan selectedVLAN =
            Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(igmpSnoopingWizardDataHandler.
               SelectedVLAN);
         // The VLAN is shown in the graph only when the model can resolve its address.
         if (selectedVLAN != null)
         {
            content.ContentAddElement(selectedVLAN);
         }

         // add all cards to the table.
         bool columnsInitialized = NodeTableControlViewModel.NumColumns != 0;
         foreach (KeyValuePair<Address, IGMPSnoopingCardProperty> cardPair in igmpSnoopingWizardDataHandler.IGMPSnoopingCards)
         {
            List<GuiBaseContent> contents = new List<GuiBaseContent>();

            // A card address the model cannot resolve gets no properties. FillTables then gives it
            // no row.
            var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(cardPair.Key);
            if (card != null)
            {
               // The order of this list is relied on elsewhere: FillTables reads index 0 as
               // Enabled and index 1 as Role, and the column setup below hides indexes 2 to 4.
               contents.Add(new GuiIgmpSnoopingEnabled(card, cardPair.Value.Enabled));
               var snoopingMode = cardPair.Value.IGMPSnoopingMode;
               contents.Add(new GuiIgmpSnoopingRole(snoopingMode));
               contents.Add(new GuiIgmpSnoopingReportProcessConfigLevel(cardPair.Value.IGMPSnoopingReportProcessConfigLevel));
               contents.Add(new GuiIgmpSnoopingReportFwdOnAllPorts(cardPair.Value.IGMPSnoopingReportFwdOnAllPorts));
               contents.Add(new GuiIgmpSnoopingQueryFwdOnAllPorts(cardPair.Value.IGMPSnoopingQueryFwdOnAllPorts));
               contents.Add(new GuiNodeRemark(cardPair.Value.ShowRemark));

               content.ContentAddProperties(card, contents);
            }

            // The first card's property labels become the column headers for all cards.
            if (!columnsInitialized)
            {
               columnsInitialized = true;
               var cols = new List<DataGridColumn>();
               foreach (GuiBaseContent item in contents)
               {
                  cols.Add(new DataGridColumn(item.GuiLabel, true, false));
               }

               // The report-processing level, report forwarding and query forwarding columns start
               // hidden, and ColumnCanHide is set on each of them.
               cols[2].ColumnVisible = false;
               cols[2].ColumnCanHide = true;
               cols[3].ColumnVisible = false;
               cols[3].ColumnCanHide = true;
               cols[4].ColumnVisible = false;
               cols[4].ColumnCanHide = true;

               NodeTableControlViewModel.InitColumns(cols, true);
            }
         }

         // add all ports to the table.
         columnsInitialized = PortTableControlViewModel.NumColumns != 0;
         foreach (KeyValuePair<Address, IGMPSnoopingPortProperty> portPair in igmpSnoopingWizardDataHandler.IGMPSnoopingPorts)
         {
            List<GuiBaseContent> portContents = new List<GuiBaseContent>();

            // Each port gets three properties in a fixed order: multicast blocking, static router
            // port and leave mode.
            var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portPair.Key);
            if (port != null)
            {
               portContents.Add(new GuiIgmpSnoopingBlockedPort(port, portPair.Value.BlockMulticast));
               portContents.Add(new GuiIgmpSnoopingStaticRouterPort(port, portPair.Value.StaticRouterPort));
               portContents.Add(new GuiIgmpSnoopingLeaveMode(port, portPair.Value.IGMPLeaveMode));
               content.ContentAddProperties(port, portContents);
            }

            if (!columnsInitialized)
            {
               columnsInitialized = true;
               var cols = new List<string>();
               foreach (GuiBaseContent item in portContents)
               {
                  cols.Add(item.GuiLabel);
               }

               // The port grid gets plain label strings with no per-column visibility settings.
               PortTableControlViewModel.InitColumns(cols, true);
            }
         }

         // Rows are built only after every card and port has its properties registered in content.
         FillTables();

      }

      /// <summary>
      /// Marks the page content as loaded.
      /// </summary>
      public override void PageLoaded()
      {
         // Clears the wait cursor that NextPage or PrevPage set.
         Mouse.OverrideCursor = null;
         // Marks this page's content as loaded, so LoadPage returns early the next time it is
         // called.
         ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
         Loaded = true;
      }

      /// <summary>
      /// Cleanup, for next page.
      /// </summary>
      public override void NextPage()
      {
         // Shows a wait cursor and drops the graph model while the wizard changes page. The cursor
         // is cleared again in PageLoaded or UserControl_RequestInit.
         Mouse.OverrideCursor = Cursors.Wait;
         NetworkControlViewModel.RemoveGraphModel();
      }

      /// <summary>
      /// Cleanup, for previous page.
      /// </summary>
      public override void PrevPage()
      {
         // Same cleanup as NextPage, used when moving backwards.
         Mouse.OverrideCursor = Cursors.Wait;
         NetworkControlViewModel.RemoveGraphModel();
      }


      /// <summary>
      /// Get diff for next page for flipping pages.
      /// </summary>
      /// <returns>1, or 2 if no node has snooping enabled</returns>
      public override int GetNextPageDiff()
      {
         // Returns 1 as soon as any enabled card has a mode other than Disabled. Otherwise it
         // returns 2, which skips one page. For example, one enabled Passive card gives 1, while
         // no enabled cards, or only enabled cards set to Disabled, give 2.
         foreach (var ee in nodeSnoopingMode)
         {
            if (ee.Value != IGMPSnoopingMode.Disabled)
            {
               return 1;
            }
         }

         return 2;
      }

      /// <summary>
      /// Initializes the Graph, if all elements are in position
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">event</param>
      private void UserControl_RequestInit(object sender, EventArgs e)
      {
         // Nodes are added first, then each node's south-side ports attached to that node, then
         // the ELANs. Only after that is the graph fitted to the view.
         NetworkControlViewModel.GraphAddElements(content.ContentGetNodes());
         foreach (IElement node in content.ContentGetNodes())
         {
            NetworkControlViewModel.GraphAddElements(node, content.ContentGetPorts(node, PortLocation.South));
         }
         NetworkControlViewModel.GraphAddElements(content.ContentGetElans());

         NetworkControlViewModel.FitGraph();

         // Ends the wait cursor once the graph has been populated.
         Mouse.OverrideCursor = null;
      }

      /// <summary>
      /// Handles events if data in a cell have changed.
      /// Sets the new data to the wizard data.
      /// </summary>
      /// <param name="sender">Sender CellBase.</param>
      /// <param name="e">Event</param>
      private void Cell_BaseRequestChange(object sender, EventArgs e)
      {
         try
         {
            // Keeps a wait cursor for the duration of the edit while the wizard data is written.
            using (new OverrideCursor(Cursors.Wait))
            {
               var xContent = sender as BaseXContentControl;
               if (xContent != null)
               {

                  // Passed by reference into every setter below, so each setter can report into
                  // the same result.
                  var result = MethodResult.OK;
                  // A fresh handler over the current wizard data. Its setters write the edit into
                  // that data.
                  IgmpSnoopingWizardDataHandler igmpSnoopingWizardDataHandler =
                     new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);

                  var guiContent = xContent.BaseContent;
                  if (xContent.ParentRow != null)
                  {
                     // The row tag is the card or port that AddRow passed to AddLine.
                     var element = xContent.ParentRow.ItsTag as IElement;
                     if (element != null)
                     {
                        // Dispatches on the exact runtime type of the edited cell's content, so a
                        // subclass of these content types would match no branch.
                        if (guiContent.GetType() == typeof(GuiIgmpSnoopingEnabled))
                        {
                           bool isEnabled;
                           // The cell holds its value as text. Text that does not parse as a
                           // boolean leaves the data and the counters unchanged.
                           if (Boolean.TryParse(xContent.ItsContent.StringValue, out isEnabled))
                           {
                              igmpSnoopingWizardDataHandler.SetRoutingEnabled(element.ElementAddress, isEnabled, ref result);
                              // Writes the Enabled text into the row and enables or disables every
                              // other cell of the row to match.
                              EnableRoleSetting(xContent.ParentRow, isEnabled);
                              if (isEnabled)
                              {
                                 // Each edit to true adds one, and the matching edit to false
                                 // below subtracts one.
                                 nrNodesEnabled++;

                                 BaseXContentControl cellRole = null;
                                 // Reads the role index currently shown in the row and translates
                                 // it to a mode. The mode is written to the data and recorded for
                                 // the card, and the forwarding cells are then set up for that
                                 // mode.
                                 if (GetRoleSetting(xContent.ParentRow, out cellRole))
                                 {
                                    IGMPSnoopingMode igmpSnoopingMode = (IGMPSnoopingMode)cellRole.BaseContent.TranslateEnumIndexToValue(cellRole.ItsContent.IntValue);
                                    igmpSnoopingWizardDataHandler.SetIGMPSnoopingMode(element.ElementAddress,
                                       igmpSnoopingMode, ref result);

                                    nodeSnoopingMode.Add(element, igmpSnoopingMode);
                                    // is changed by role setting
                                    EnableOtherSettings(xContent.ParentRow, igmpSnoopingMode);
                                 }
                              }
                              else
                              {
                                 // A disabled card is stored with mode Disabled and dropped from
                                 // the dictionary, so GetNextPageDiff no longer considers it.
                                 igmpSnoopingWizardDataHandler.SetIGMPSnoopingMode(element.ElementAddress,
                                    IGMPSnoopingMode.Disabled,
                                    ref result);
                                 nrNodesEnabled--;

                                 nodeSnoopingMode.Remove(element);
                              }
                           }
                        }
                        else if (guiContent.GetType() == typeof(GuiIgmpSnoopingRole))
                        {
                           // The role cell holds a list index as text; TranslateEnumIndexToValue
                           // maps that index to the enum value.
                           IGMPSnoopingMode igmpSnoopingMode =
                              (IGMPSnoopingMode) guiContent.TranslateEnumIndexToValue(Convert.ToInt32(xContent.ItsContent.StringValue));

                           igmpSnoopingWizardDataHandler.SetIGMPSnoopingMode(element.ElementAddress, igmpSnoopingMode, ref result);
                           EnableOtherSettings(xContent.ParentRow, igmpSnoopingMode);

                           // For example, changing a role from Passive to Proxy first adds one
                           // (when Passive was chosen) and later subtracts one (when Proxy is
                           // chosen).
                           nrNodesSnooping = igmpSnoopingMode.Equals(IGMPSnoopingMode.Passive)
                              ? nrNodesSnooping + 1
                              : nrNodesSnooping - 1;

                           // Only cards that are already enabled have an entry, so a role change
                           // on a disabled card does not add one.
                           if (nodeSnoopingMode.ContainsKey(element))
                           {
                              nodeSnoopingMode[element] = igmpSnoopingMode;
                           }
                        }
                        else if (guiContent.GetType() == typeof(GuiIgmpSnoopingReportProcessConfigLevel))
                        {
                           // The same index-to-value translation is used for the three enum
                           // settings that follow. The result is cast to the matching enum.
                           int newValue =
                              guiContent.TranslateEnumIndexToValue(Convert.ToInt32(xContent.ItsContent.StringValue));
                           igmpSnoopingWizardDataHandler.SetIGMPSnoopingReportProcessConfigLevel(element.ElementAddress,
                              (IGMPSnoopingReportProcessConfigLevel) newValue, ref result);
                        }
                        else if (guiContent.GetType() == typeof(GuiIgmpSnoopingReportFwdOnAllPorts))
                        {
                           int newValue =
                              guiContent.TranslateEnumIndexToValue(Convert.ToInt32(xContent.ItsContent.StringValue));
                           igmpSnoopingWizardDataHandler.SetIGMPSnoopingReportFwdOnAllPorts(element.ElementAddress,
                              (IGMPSnoopingReportFwdOnAllPorts)newValue, ref result);
                        }
                        else if (guiContent.GetType() == typeof(GuiIgmpSnoopingQueryFwdOnAllPorts))
                        {
                           int newValue =
                              guiContent.TranslateEnumIndexToValue(Convert.ToInt32(xContent.ItsContent.StringValue));
                           igmpSnoopingWizardDataHandler.SetIGMPSnoopingQueryFwdOnAllPorts(element.ElementAddress,
                              (IGMPSnoopingQueryFwdOnAllPorts)newValue, ref result);
                        }

                        else if (guiContent.GetType() == typeof(GuiIgmpSnoopingBlockedPort))
                        {
                           // Blocking multicast and being a static router port exclude each other.
                           // Turning one on while the other is true clears the other, both in the
                           // data and in its cell.
                           bool isEnabled;
                           if (Boolean.TryParse(xContent.ItsContent.StringValue, out isEnabled))
                           {
                              igmpSnoopingWizardDataHandler.SetPortBlockMulticast(element.ElementAddress, isEnabled, ref result);

                              BaseXContentControl otherYesNoXContent = null;
                              // Returns the partner cell's current boolean. When the result is
                              // true, the partner cell is also returned, non-null.
                              bool otherValue = CheckMutex(xContent, out otherYesNoXContent);

                              if (otherValue && isEnabled)
                              {
                                 igmpSnoopingWizardDataHandler.SetPortStaticRouterPort(element.ElementAddress, false, ref result);
                                 // Setting the partner cell's text updates what the grid shows for
                                 // that port.
                                 otherYesNoXContent.ItsContent.StringValue = "false";
                              }
                           }
                        }
                        else if (guiContent.GetType() == typeof(GuiIgmpSnoopingStaticRouterPort))
                        {
                           // Mirror of the blocked-port branch, with the roles of the two flags
                           // swapped.
                           bool isEnabled;
                           if (Boolean.TryParse(xContent.ItsContent.StringValue, out isEnabled))
                           {
                              igmpSnoopingWizardDataHandler.SetPortStaticRouterPort(element.ElementAddress, isEnabled, ref result);

                              BaseXContentControl otherYesNoXContent = null;
                              bool otherValue = CheckMutex(xContent, out otherYesNoXContent);

                              if (otherValue && isEnabled)
                              {
                                 igmpSnoopingWizardDataHandler.SetPortBlockMulticast(element.ElementAddress, false, ref result);
                                 otherYesNoXContent.ItsContent.StringValue = "false";
                              }
                           }
                        }
                        else if (guiContent.GetType() == typeof(GuiIgmpSnoopingLeaveMode))
                        {
                           // Leave mode uses the same index-to-value translation. LAG ports cannot
                           // reach this branch because AddRow disables their leave-mode cell.
                           int newValue =
                              guiContent.TranslateEnumIndexToValue(Convert.ToInt32(xContent.ItsContent.StringValue));
                           igmpSnoopingWizardDataHandler.SetPortLeaveMode(element.ElementAddress,
                              (IGMPSnoopingLeaveMode) newValue, ref result);
                        }
                     }
                  }

                  // Refreshes the edited cell from its content, even when no branch above matched.
                  xContent.ItsContent.UpdateView(xContent.BaseContent);
               }
            }

            // Calls PageContentLoaded with page number 5 and false after every edit; PageLoaded
            // passes true for this page.
            ItsGuiWizard.PageContentLoaded(5, false);
         }
         catch (Exception ex)
         {
            // Any error from parsing, conversion or the setters is logged rather than passed to
            // the grid.
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, @"CellBase {0}: {1}", GetType().Name, ex.ToString());
         }
      }

      /// <summary>
      /// Initializes the Loading Page
      /// </summary>
      private void InitLoadingPage()
      {
         try
         {
            // Resets all page state before new data is loaded, so counts and modes start from
            // zero.
            content.ContentClear();
            nrNodesEnabled = 0;
            nrNodesSnooping = 0;
            nodeSnoopingMode.Clear();

            NodeTableControlViewModel.Clear();
            PortTableControlViewModel.Clear();

            // Detaches this page's handler from the grid cells, so old cells cannot write into the
            // new wizard data.
            DisposeTable(NodeTableControlViewModel);
            DisposeTable(PortTableControlViewModel);
         }
         catch (Exception e)
         {
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, @"InitLoadingPage {0}: {1}", GetType().Name, e.ToString());
         }
      }

      /// <summary>
      /// Disposes a table.
      /// </summary>
      /// <param name="table">DDataGridVM</param>
      private void DisposeTable(DDataGridVM table)
      {
         // Walks every cell of every row and removes Cell_BaseRequestChange, the handler that
         // AddRow attached.
         foreach (DataGridLine tableRow in table.Lines)
         {
            foreach (BaseXContentControl cell in tableRow.CellContent)
            {
               cell.BaseRequestChange -= Cell_BaseRequestChange;
            }
         }
      }

      /// <summary>
      /// Fills the node table and the port table.
      /// </summary>
      private void FillTables()
      {
         IgmpSnoopingWizardDataHandler igmpSnoopingWizardDataHandler = new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)ItsGuiWizard.WizardData);

         // Sorting with ElementAddressCompare puts the rows in address order, whatever order the
         // dictionary holds.
         var cards = new List<Address>(igmpSnoopingWizardDataHandler.IGMPSnoopingCards.Keys);
         cards.Sort(Statics.ElementAddressCompare);
         foreach (var cardAdd in cards)
         {

            var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(cardAdd);
            DataGridLine row;
            // Rows are added only for cards the model resolves. AddRow always returns true, so row
            // is set whenever card is not null.
            if (card != null && AddRow(card, NodeTableControlViewModel, out row))
            {
               var contents = content.ContentGetProperties(card);

               // Relies on the order set in LoadPage: index 0 is Enabled and index 1 is Role. Both
               // casts must succeed for the row's state to be set.
               if (contents.Count > 0)
               {
                  var guiRouting = contents[0] as GuiIgmpSnoopingEnabled;
                  var guiIgmpRole = contents[1] as GuiIgmpSnoopingRole;
                  if (guiRouting != null && guiIgmpRole != null)
                  {
                     // The Enabled content's visible value is converted to a boolean; that value
                     // decides whether the row counts as an enabled card.
                     Boolean isEnabled = Convert.ToBoolean(guiRouting.VisibleInfoValue);
                     var igmpSnoopingRole =
                        (IGMPSnoopingMode)guiIgmpRole.TranslateEnumIndexToValue(guiIgmpRole.SelectedVisibleItemsIndex);

                     if (isEnabled)
                     {
                        // For an enabled card the forwarding cells follow the role, the counters
                        // rise and the dictionary entry is added or updated. For a disabled card,
                        // every cell except Enabled is disabled.
                        EnableOtherSettings(row, igmpSnoopingRole);

                        nrNodesEnabled++;
                        if (igmpSnoopingRole.Equals(IGMPSnoopingMode.Passive))
                        {
                           nrNodesSnooping++;
                        }

                        // Adds the card or updates its mode, so a card is never recorded twice.
                        if (nodeSnoopingMode.ContainsKey(card))
                        {
                           if (nodeSnoopingMode[card] != igmpSnoopingRole)
                           {
                              nodeSnoopingMode[card] = igmpSnoopingRole;
                           }
                        }
                        else
                        {
                           nodeSnoopingMode.Add(card, igmpSnoopingRole);
                        }
                     }
                     else
                     {
                        EnableRoleSetting(row, isEnabled);
                     }
                  }
               }
            }
         }



         // Ports are sorted the same way. Apart from the LAG rule in AddRow, port rows need no
         // further enablement.
         var ports = new List<Address>(igmpSnoopingWizardDataHandler.IGMPSnoopingPorts.Keys);
         ports.Sort(Statics.ElementAddressCompare);
         foreach (var portAdd in ports)
         {
            var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAdd);
            if (port != null)
            {
               DataGridLine row;
               AddRow(port, PortTableControlViewModel, out row);
            }
         }
      }

      /// <summary>
      /// Adds a row to the passed DDataGridVM.
      /// </summary>
      /// <param name="element">IElement</param>
      /// <param name="table">DDataGridVM</param>
      /// <param name="row">the added row on success</param>
      /// <returns>true, if successful</returns>
      private bool AddRow(IElement element, DDataGridVM table, out DataGridLine row)
      {
         // Creates one ContentSimpleVM cell per registered property and subscribes each to
         // Cell_BaseRequestChange. DisposeTable later removes these subscriptions.
         List<BaseXContentControl> xContentControlList = new List<BaseXContentControl>();

         foreach (GuiBaseContent guiContentItem in content.ContentGetProperties(element))
         {
            var xContentControl = new ContentSimpleVM(guiContentItem);
            xContentControl.BaseRequestChange += Cell_BaseRequestChange;
            xContentControlList.Add(xContentControl);
         }

         // The element becomes the row tag, which Cell_BaseRequestChange reads to find the address
         // to update.
         row = table.AddLine(element.ElementAddressName, xContentControlList, element);


         // In a card row, only the first cell (Enabled) is explicitly enabled, so a disabled card
         // can still be switched on. In a LAG port row, the leave-mode cell is disabled.
         bool isFirst = false;
         // enable the first cell of a node ("Enabled"), disable the leave mode of LAG ports.
         var node = element as ConfiguredNode;
         var port = element as Port;
         foreach (var cell in row.CellContent)
         {
            if (node != null)
            {
               if (!isFirst)
               {
                  cell.CellEnable = true;
                  isFirst = true;
               }
            }
            else if (port != null && port.IsLag && cell.BaseContent.GetType() == typeof(GuiIgmpSnoopingLeaveMode))
            {
               cell.CellEnable = false;
            }

         }

         // Always true; no path in this method reports failure.
         return true;
      }

      /// <summary>
      /// Writes enabled.ToString() into the Enabled cell and sets CellEnable on every other cell in
      /// the row. Enabling a card enables all of its cells, and EnableOtherSettings then narrows
      /// the forwarding cells. A null row does nothing.
      /// </summary>
      private void EnableRoleSetting (DataGridLine row, Boolean enabled)
      {
         if (row != null)
         {
            foreach (var cell in row.CellContent)
            {
               if (cell.BaseContent is GuiIgmpSnoopingEnabled)
               {
                  cell.ItsContent.StringValue = enabled.ToString();
               }
               else
               {
                  cell.CellEnable = enabled;
               }
            }
         }
      }

      /// <summary>
      /// Returns the first cell of the row whose content is a role. A null row, or a row without a
      /// role cell, gives false and null.
      /// </summary>
      private bool GetRoleSetting(DataGridLine row, out BaseXContentControl cellRole)
      {
         if (row != null)
         {
            foreach (var cell in row.CellContent)
            {
               if (cell.BaseContent is GuiIgmpSnoopingRole)
               {
                  cellRole = cell;
                  return true;
               }
            }
         }

         cellRole = null;
         return false;
      }

      /// <summary>
      /// Only the two forwarding cells change. With Disabled, report forwarding is enabled and
      /// query forwarding disabled. With Passive, Proxy or ProxyReportingWithQuerier it is the
      /// reverse. Any other mode value changes nothing.
      /// </summary>
      private void EnableOtherSettings (DataGridLine row, IGMPSnoopingMode snoopingMode)
      {
         if (row != null)
         {
            foreach (var cell in row.CellContent)
            {

               var guiIgmpSnoopingReportFwdOnAllPorts = cell.BaseContent as GuiIgmpSnoopingReportFwdOnAllPorts;
               var guiIgmpSnoopingQueryFwdOnAllPorts = cell.BaseContent as GuiIgmpSnoopingQueryFwdOnAllPorts;
               switch (snoopingMode)
               {
                  case IGMPSnoopingMode.Disabled:
                     if (guiIgmpSnoopingReportFwdOnAllPorts != null) { cell.CellEnable = true; }
                     else if (guiIgmpSnoopingQueryFwdOnAllPorts != null) { cell.CellEnable = false; }
                     break;
                  case IGMPSnoopingMode.Passive:
                  case IGMPSnoopingMode.Proxy:
                  case IGMPSnoopingMode.ProxyReportingWithQuerier:
                     if (guiIgmpSnoopingReportFwdOnAllPorts != null) { cell.CellEnable = false; }
                     else if (guiIgmpSnoopingQueryFwdOnAllPorts != null) { cell.CellEnable = true; }
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Checks whether a port has the mutually exclusive settings
      /// </summary>
      /// <param name="xContent">the changed cell</param>
      /// <param name="otherXContent">the cell holding the mutually exclusive setting</param>
      /// <returns>the value of the mutually exclusive setting</returns>
      private bool CheckMutex(BaseXContentControl xContent, out BaseXContentControl otherXContent)
      {
         // Looks in the edited cell's row for the partner flag, the static-router cell for a
         // blocked-port edit and the reverse, and returns the partner's boolean. If there is no
         // row, no partner, or the cell is neither flag, the result is false and the partner is
         // null.
         if (xContent != null)
         {
            if (xContent.ParentRow != null)
            {
               if (xContent.BaseContent is GuiIgmpSnoopingBlockedPort)
               {
                  foreach (var cell in xContent.ParentRow.CellContent)
                  {
                     otherXContent = cell;
                     if (otherXContent.BaseContent is GuiIgmpSnoopingStaticRouterPort)
                     {
                        return Convert.ToBoolean(otherXContent.ItsContent.StringValue);
                     }
                  }
               }
               else if (xContent.BaseContent is GuiIgmpSnoopingStaticRouterPort)
                  foreach (var cell in xContent.ParentRow.CellContent)
                  {
                     // Each cell is cast to ContentSimpleVM, the cell type AddRow creates.
                     otherXContent = cell as ContentSimpleVM;
                     if (otherXContent.BaseContent is GuiIgmpSnoopingBlockedPort)
                     {
                        return Convert.ToBoolean(otherXContent.ItsContent.StringValue);
                     }
                  }
            }
         }

         otherXContent = null;
         return false;
      }
   }
}
