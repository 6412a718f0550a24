using System;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The DCN deployment range (start address and mask) detected on a device.
    /// </summary>
    public class WizardDetectSubnetRangeEventArgs : EventArgs
    {
        public WizardDetectSubnetRangeEventArgs(string deploymentRangeStart, string deploymentRangeMask, MethodResult result)
        {
            DeploymentRangeStart = deploymentRangeStart;
            DeploymentRangeMask = deploymentRangeMask;
            Result = result;
        }

        public string DeploymentRangeStart { get; private set; }
        public string DeploymentRangeMask { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
