/*
 * Produces three localized labels summarizing devices: configured nodes, measured nodes and the
 * gap between the two counts. CalcNumbers reads both lists from the shared model in Statics. It
 * writes each label through a property setter that raises a change notification. Nothing in this
 * class recalculates the labels except CalcNumbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class NumberOfNodes : BaseControl
    {
        #region Members
        /// <summary>
        /// These hold finished label strings, including the translated caption, not numbers.
        /// </summary>
        private string numberOfConfiguredNodes;
        private string numberOfMeasuredNodes;
        private string diffNumberNodes;

        #endregion

        #region Properties
        public string NumberOfConfiguredNodes
        {
            get
            {
                return numberOfConfiguredNodes;
            }
            set
            {
                numberOfConfiguredNodes = value;
                OnPropertyChanged("NumberOfConfiguredNodes");
            }
        }
        public string DiffNumberNodes
        {
            get
            {
                return diffNumberNodes;
            }
            set
            {
                diffNumberNodes = value;
                OnPropertyChanged("DiffNumberNodes");
            }
        }
        public string NumberOfMeasuredNodes
        {
            get
            {
                return numberOfMeasuredNodes;
            }
            set
            {
                numberOfMeasuredNodes = value;
                OnPropertyChanged("NumberOfMeasuredNodes");
            }
        }

        #endregion

        /// <summary>
        /// Calculate the number of nodes of the left ribbon
        /// </summary>
        public void CalcNumbers()
        {
            List<IElement> nodes = Statics.ItsIModel.GetConfiguredXtranNodes();
            NumberOfConfiguredNodes = GuiTranslation.Translate("DLConfiguredDevices", ModuleType.Download) + ": " + nodes.Count;
            List<IElement> measuredNodes = Statics.ItsIModel.GetMeasuredNodes();
            NumberOfMeasuredNodes = GuiTranslation.Translate("DLMeasuredDevices", ModuleType.Download) + ": " + measuredNodes.Count;
            // The difference is absolute, so it does not show which side is larger: 5 configured
            // and 8 measured nodes give 3, as do 8 configured and 5 measured. Only counts are
            // compared, not which nodes match.
            DiffNumberNodes = GuiTranslation.Translate("DLDifferenceDevices", ModuleType.Download) + ": " + Math.Abs(nodes.Count - measuredNodes.Count);
        }
    }
}
