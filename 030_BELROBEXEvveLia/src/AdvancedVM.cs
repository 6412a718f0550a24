/*
 * Mini app view model for the advanced tools: the constructor marks it as the Advanced mini app
 * and logs that, Load fills AllAdvancedTools with four tool view models, and OnDispose disposes
 * each tool before the base cleanup.
 */
namespace BELROBEX.EvveLia
{
    using System.Collections.ObjectModel;

    using BELROBEX.Common;
    using BELROBEX.GuiRD;

    public class AdvancedVM : MiniAppVM
    {
        public ObservableCollection<AdvancedToolViewModel> AllAdvancedTools { get; private set; } = new ObservableCollection<AdvancedToolViewModel>();

        public AdvancedVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            this.MiniAppType = MiniAppVM.Enum_MiniApp.MiniApp_Advanced;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", this.MiniAppType);
        }

        /// <summary>
        /// With alreadyLoaded true the collection is left untouched and true is still returned.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                return true;
            }

            this.AllAdvancedTools.Add(new ManageGenericDevicesViewModel());
            this.AllAdvancedTools.Add(new CLINodeInfoToolViewModel());
            this.AllAdvancedTools.Add(new ModuleLogInfoToolViewModel());
            this.AllAdvancedTools.Add(new ManageNodeIpToolViewModel());

            return true;
        }

        /// <summary>
        /// Tools are disposed before base.OnDispose; an exception from any of them ends the loop,
        /// skips the base call and is only logged.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                foreach (var tool in AllAdvancedTools)
                {
                    tool.Dispose();
                }

                base.OnDispose();
            }
            catch (System.Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }
    }
}
