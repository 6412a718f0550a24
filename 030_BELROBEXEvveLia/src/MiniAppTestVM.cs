/*
 * View model for the MiniApp_Test mini-app. On its first load it creates a CounterControlVM and
 * exposes it as TestUserControl, and later loads keep that same instance.
 */
using System.Windows;
using System.Windows.Threading;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph.Model;

namespace BELROBEX.EvveLia
{
    public class MiniAppTestVM : MiniAppVM, IViewModelUpdate
    {       
        public BaseControl TestUserControl { get; private set; }

        public MiniAppTestVM(IAppControlFactory mainFactory, IAppInterface appInterface) : 
            base(mainFactory, appInterface)
        {
            // MiniAppType is set before the log call so that the constructor trace names this
            // mini-app's type.
            MiniAppType = Enum_MiniApp.MiniApp_Test;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);
        }

        protected override bool Load(bool alreadyLoaded)
        {
            // A repeat load reports success and keeps the existing TestUserControl, so only the
            // first load creates the control.
            if (alreadyLoaded)
            {
                return true;
            }

            // The control is stored through the BaseControl-typed property, and no Mode is set on
            // it here.
            TestUserControl = new CounterControlVM();

            return true;
        }

        protected override void OnDispose()
        {
        }

        public void ElementUpdated(IElement element)
        {
            
        }

        public void ElementNameChanged(IElement element)
        {
            
        }

        public void Subscribe()
        {
            
        }

        public void UnSubscribe()
        {
            
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }
    }
}
