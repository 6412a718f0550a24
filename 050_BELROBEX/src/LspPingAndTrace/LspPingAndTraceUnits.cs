using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.LspPingAndTrace
{
    /// <summary>
    /// Time unit of an LSP ping or trace's receive timeout and send interval, as the parameters
    /// store it; milliseconds (1) raise the send interval's minimum.
    /// </summary>
    public enum TimeUnit
    {
        MilliSeconds = 1,
        Seconds = 2,
        Minutes = 3
    }

    /// <summary>
    /// Measurement interval codes, as the L2 measurements number them (1 is 100 msec, 5 is 10 min).
    /// </summary>
    public enum InternalMeasurementInterval
    {
        Dot100Second = 1,
        Second = 2,
        TenSeconds = 3,
        Minute = 4,
        TenMinutes = 5
    }

    /// <summary>
    /// The tables of LspPingGuiAssurance that the measurements read (the assurance itself is WPF and
    /// is built with the GUI library): the time units by their label (and the labels by unit, which the scripting API reads) and the traffic class values.
    /// </summary>
    public static class LspPingAndTraceUnits
    {
        public static readonly Dictionary<string, int> LspPingAndTraceTimeUnit = new Dictionary<string, int>
        {
            { GuiTranslation.Translate("mSec"), (int)TimeUnit.MilliSeconds },
            { GuiTranslation.Translate("Sec"), (int)TimeUnit.Seconds },
            { GuiTranslation.Translate("Min"), (int)TimeUnit.Minutes }
        };

        public static readonly Dictionary<int, string> LspPingAndTraceTimeUnitReverse = new Dictionary<int, string>
        {
            { (int)TimeUnit.MilliSeconds, GuiTranslation.Translate("mSec") },
            { (int)TimeUnit.Seconds, GuiTranslation.Translate("Sec") },
            { (int)TimeUnit.Minutes, GuiTranslation.Translate("Min") }
        };

        public static readonly List<int> ExpSelectionValues = new List<int> { 0, 1, 2, 3, 4, 5 };
    }
}
