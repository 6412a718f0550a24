/*
 * Shows a read-only graph of the IGMP snooping configuration as the wizard's last page and commits
 * it on Next. The graph view model raises InitGraphModelDone once its model exists. The handler
 * for that event builds the graph from the wizard data, lays it out, marks the page as loaded and
 * sets the flag that IsValid returns. LoadPage only removes the old graph model, and the rebuild
 * follows from that event. NextPage sends the CreateIGMPSnooping step to the model. On success it
 * stores the returned data, sets success and saves a summary image; otherwise it lists the error
 * codes in a message box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using IGMPSnoopingWizardDataHandler = BELROBEX.NetworkConfigurator.IGMPSnooping.IgmpSnoopingWizardDataHandler;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using BELROBEX.WizardIgmpSnooping;
using yWorks.Canvas.Input;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class WizardXSummaryPageVM : WizardBasePageViewModel
    {
        private bool success;
        /// <summary>
        /// Stays false until a graph has been built, so Next is blocked until then.
        /// </summary>
        private bool isValid;

        public IMyGraphBase MyGraphBase { get; private set; }

        public IGraph ItsGraphVM
        {
            get
            {
                return MyGraphBase.ItsGraphVM;
            }
        }

        protected GuiIgmpSnoopingInfo ItsElementInfo { get; set; }

        public WizardXSummaryPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            MyGraphBase = new GraphDefaultVM(true, false);
            // Both handlers are attached here and detached in OnDispose.
            MyGraphBase.InitGraphModelDone += BaseGraph_InitGraphModelDone;
            MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;

            ConfigureInteraction();
            ItsElementInfo = new GuiIgmpSnoopingInfo();
        }

        protected override void OnDispose()
        {
            try
            {
                // Any exception while disposing is logged as a warning instead of being thrown.
                MyGraphBase.Dispose();
                MyGraphBase.InitGraphModelDone -= BaseGraph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", new object[2]
				{
					GetType().Name,
					e.ToString()
				});
            }
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        public override bool IsValid()
        {
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;

            // Runs only while the page is not marked as loaded, so a graph that is already built
            // is kept.
            ClearPage();
        }

        public override void PageLoaded()
        {
            // Unlike the other pages, this does not set the loaded mark;
            // BaseGraph_InitGraphModelDone sets it after the graph is built.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            MethodResult result;
            var handler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData)
            {
                IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.CreateIGMPSnooping,
                LoadBehavior = LoadBehavior.None
            };
            var wizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            // Null data with a success result is also treated as a failure.
            if (result.Success && wizardData != null)
            {
                ItsGuiWizard.WizardData = wizardData;
                success = true;

                // The title is the translated action with "IGMPSnooping" joined on without a
                // space.
                var tit = GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + "IGMPSnooping";
                ImageHelpMethods.SaveJpgImage(SummaryImageArray, tit, DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
            }
            else
            {
                success = false;
                var caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");
                // Builds the message as the simple code, a blank line, then one translated error
                // text per line.
                var text = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode + "\r\n\r\n";
                foreach (var errorCode in result.ErrorCodes)
                    text += GuiTranslation.Translate(errorCode.ErrorText) + "\r\n";
                DXMessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// This page moves one page forward.
        /// </summary>
        public override int GetNextPageDiff()
        {
            return 1;
        }

        /// <summary>
        /// This page moves one page back.
        /// </summary>
        public override int GetPrevPageDiff()
        {
            return 1;
        }

        protected virtual void ClearPage()
        {
            MyGraphBase.RemoveGraphModel();
        }
        
        private void BaseGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // The input mode is added before the loaded check, so it is attached each time the
                // event fires.
                MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);

                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                    return;

                ItsElementInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                // The page is marked as loaded before layout runs; if layout throws, isValid stays
                // false.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);

                ItsElementInfo.LayoutGraph();
                isValid = true;
            }
            catch (Exception ex)
            {
                // Any failure while building is shown to the user and logged, and the page stays
                // invalid.
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            // The graph is laid out again each time the graph view model raises its layout event.
            ItsElementInfo.LayoutGraph();
        }

        private void ConfigureInteraction()
        {
            // Makes the graph view-only: no items can be clicked, selected or moved.
            MyGraphBase.ViewIsChecked = true;

            var inputModeEditor = MyGraphBase.EditorInputMode;
            inputModeEditor.ClickableItems = GraphItemTypes.None;
            inputModeEditor.SelectableItems = GraphItemTypes.None;
            inputModeEditor.MovableItems = GraphItemTypes.None;
        }
       
    }
}
