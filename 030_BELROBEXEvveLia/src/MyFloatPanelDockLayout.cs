/*
 * Serializable record of a floating panel: its size, its position and the mini app it shows, all
 * set by the constructor and writable afterwards.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Windows;

    using BELROBEX.GuiRD;

    [Serializable]
    public class MyFloatPanelDockLayout
    {
        public Size FloatSize { get; set; }

        public Point FloatPosition { get; set; }

        public MiniAppVM.Enum_MiniApp MiniAppType { get; set; }

        public MyFloatPanelDockLayout(Size floatSize, Point floatPosition, MiniAppVM.Enum_MiniApp miniAppType)
        {
            this.FloatSize = floatSize;
            this.FloatPosition = floatPosition;
            this.MiniAppType = miniAppType;
        }
    }
}
