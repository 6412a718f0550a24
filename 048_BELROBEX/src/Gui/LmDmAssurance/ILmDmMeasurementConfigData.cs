/*
 * Measurement settings that add to IMeasurementConfigData: the chosen service, priority, timing
 * and message count, parameters, source and destination nodes, and an optional route between them.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.LmDmWizard;

namespace BELROBEX.Gui.LmDmAssurance
{
    public interface ILmDmMeasurementConfigData : IMeasurementConfigData
    {

        GUIModel.Service SelectedService { get; set; }

        int Priority { get; }

        string MaxTime { get; }
        string Interval { get; }

        int NrMessages { get; }

        MeasurementParameters MeasurementParameters { get; set; }

        IElement SourceNode { get; set; }
        IElement DestNode { get; set; }

        void SetRoute(RouteBetweenNodes route);
        /// <summary>
        /// Try-style getter: LmDmGraph highlights a route only when this returns true.
        /// </summary>
        bool GetRoute(out RouteBetweenNodes route);



        void ClearParameters();
    }
}
