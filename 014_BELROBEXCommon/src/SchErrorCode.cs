/*
 * Lists five scheduler error codes, numbered 1 to 5. Its attribute names a translation context and
 * a CSV save file.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.ScheduleMonitorErrorCode", TranslationSaveFile = "ErrorCodesScheduleManagerErrorCode.csv")]
    public enum SCHErrorCode
    {
        unknownException = 1,
        scheduleMeasurementFailed,
        unScheduleMeasurementFailed,
        appSchedulerNotFullyStarted,
        /// <summary>
        /// This last member has value 5.
        /// </summary>
        appSchedulerWCFCommunicationError
    }
}
