using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.WizardAcl;

namespace BELROBEX.Gui.WizardAcl
{
    public class WizardXSummaryPageVM : WizardBasePageViewModel
    {
        public IMyGraphBase MyGraphBase => this.MyGraph;

        public IMyGraphBase MyGraph { get; private set; }

        public yWorks.yFiles.UI.Model.IGraph ItsGraphVM => this.MyGraph.ItsGraphVM;
        protected GuiACLInfo ItsACLInfo { get; set; }

        public WizardXSummaryPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            IsSummaryPage = true;

            MyGraph = new GraphDefaultVM(true, false);
            
            MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
            MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;
            
            ItsACLInfo = new GuiACLInfo();
        }

        protected override void OnDispose()
        {
            // One try covers every cleanup step, so a failure in any step skips the later ones.
            // The failure is logged rather than thrown.
            try
            {
                MyGraph.Dispose();
                MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;

                if (ItsACLInfo != null)
                {
                    ItsACLInfo.RemoveGraphEvents();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName => GuiTranslation.Translate("TitleWizardSummaryPage");

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// This stays false until NextPage gets a successful result back.
        /// </summary>
        bool success = false;

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            MyGraphBase.RemoveGraphModel();
        }

        public override void NextPage()
        {
            MethodResult mr = new MethodResult(MethodResult.OK);

            MACACLDataHandler wp = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);
            wp.WizardStep = MACACLWizardStep.CreateAcl;
            wp.LoadBehavior = LoadBehavior.None;
            wp.ModifyMode = ItsGuiWizard.ModifyAction;

            WCFWizardData wizarddata = Statics.ItsIModel.WizardStep(wp.WizardData, out mr);
            if (mr.Success)
            {
                // The wizard data is replaced only when the model step succeeds. On failure the
                // earlier data is kept.
                ItsGuiWizard.WizardData = wizarddata;
                success = true;
                string actionText = GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " MACACL";
                // The snapshot is saved only after a successful step.
                ImageHelpMethods.SaveJpgImage(SummaryImageArray, actionText, DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
            }
            else
            {
                success = false;
                string text = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");

                string strErrCode = string.Empty;
                // Each error gets its own line. With no error codes the message box body is empty.
                foreach (ErrorCode errorCode in mr.ErrorCodes)
                {
                    strErrCode += GuiTranslation.Translate(errorCode.ErrorText) + "\r\n";
                }
                DXMessageBox.Show(strErrCode, text, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void PrevPage()
        {
            // The wait cursor stays set until PageLoaded resets it.
            Mouse.OverrideCursor = Cursors.Wait;

            if (ItsACLInfo != null)
            {
                ItsACLInfo.RemoveGraphEvents();
            }
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override int GetPrevPageDiff()
        {
            MACACLDataHandler wpData = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);
            if (wpData.SwitchPorts.Any())
            {
                return 1;
            }
            // Going back moves one page when the data has switch ports and two pages otherwise.
            return 2;
        }

        private void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                ItsACLInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);
                // The page is reported as loaded only after the graph has been retrieved. If
                // retrieval throws, the page is not reported as loaded.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            }
            catch(Exception ex)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);

                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            ItsACLInfo.LayoutGraph();
        }
    }
    public class MACACLExtraVisual : IExtraVisual
    {
        public void SetExtraVisual(System.Windows.Media.DrawingContext context, yWorks.yFiles.UI.Model.IPort portView, double portSize)
        {
            var p = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Green, 1.5);

            // Ports whose tag is not a Port are skipped and get no marker.
            var port = ((yWorks.Support.ITagOwner)portView).Tag as Port;
            if (port != null)
            {
                if (port.IsLag)
                {
                    double pos = 0.0;
                    // Only concrete member ports get a marker. A LAG with no such children draws
                    // nothing.
                    var childs = port.GetAllChildsOfType(AddressType.PortAddress);
                    foreach (var m in childs)
                    {
                        var member = (Port)m;
                        // Markers are laid out side by side and centred on the port: with portSize
                        // 10 and 3 members, halfWidth is 15, so the markers start at and
                        // X+5.
                        double halfWidth = (portSize / 2.0) * childs.Count;
                        double posX = portView.Location.X - halfWidth + pos * portSize;

                        context.DrawLine(p, new System.Windows.Point(posX + 1.0, portView.Location.Y), new System.Windows.Point(posX + portSize - 1.0, portView.Location.Y));
                        // Each marker is a plus sign one portSize wide. Both strokes are pulled in
                        // by 1 at each end so that neighbouring markers don't touch.
                        context.DrawLine(p, new System.Windows.Point(posX + portSize / 2.0, portView.Location.Y + portSize / 2.0 - 1.0), new System.Windows.Point(posX + portSize / 2.0, portView.Location.Y - portSize / 2.0 + 1.0));

                        pos++;
                    }
                }
                else
                {
                    context.DrawLine(p, new System.Windows.Point(portView.Location.X - portSize / 2.0 + 1.0, portView.Location.Y), new System.Windows.Point(portView.Location.X + portSize / 2.0 - 1.0, portView.Location.Y));
                    context.DrawLine(p, new System.Windows.Point(portView.Location.X, portView.Location.Y + portSize / 2.0 - 1.0), new System.Windows.Point(portView.Location.X, portView.Location.Y - portSize / 2.0 + 1.0));
                }
            }
        }
    }
}
