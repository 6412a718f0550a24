/*
 * Row for one LSP direction: it keeps the two end nodes, a direction flag, key, info and a QosData
 * object, and exposes read-only text for binding. Every Display property reads straight through to
 * QosData, so the row caches nothing. When QosData's values change, RefreshView must be called so
 * bindings read them again. The setters that exist accept a value and drop it, so the text is
 * fixed by the nodes and QosData.
 */
using System;
using System.Windows;
using Common=BELROBEX.Common;
using BELROBEX.GuiRD;
using GuiRD=BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System.Linq;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.EvveLia
{
	public class LspRowTag : StringRowTag
    {
        #region private members
		/// <summary>
		/// End nodes of the path. They are set once in the constructor and read by FromTo and To on
		/// every query.
		/// </summary>
		private ConfiguredNode from;
        private ConfiguredNode to;
        #endregion
        
        #region properties
        public string FromTo
        {
            // Built on every read from both node names around a tab-padded arrow. Nodes named A
            // and B give A, a tab, " -> ", a tab, then B.
            get { return from.GetElementName()+"\t -> \t"+to.GetElementName(); }
            set
            {
            }
        }

        public string To
        {
            get { return to.GetElementName(); }
            set
            {
            }
        }
        public QosData QosData { get; set; }

        public LspKey LspKey { get;private set; }

        public LSPInfo LspInfo { get; private set; }

        public bool Forward { get; private set; }

        public string DisplayBandwidth
        {
            get { return QosData.DisplayBandwidth; }
            set
            {
            }
        }

        public string DisplayBandWidthWorstCase
        {
            get { return QosData.DisplayBandWidthWorstCase; }
        }

        public string DisplayBandWidthBestCase
        {
            get { return QosData.DisplayBandWidthBestCase; }
        }

        public string DisplayBurstSize
        {
            get { return QosData.DisplayBurstSize; }
            set
            {
            }
        }

        public string DisplayPeakBandwidth
        {
            get { return QosData.DisplayPeakBandwidth; }
            set
            {
            }
        }

        public string DisplayPeakBurstSize
        {
            get { return QosData.DisplayPeakBurstSize; }
            set
            {
            }
        }

        public string DisplayBandwidthAdvanced
        {
            get { return QosData.DisplayBandwidthAdvanced; }
            set
            {
            }
        }

        public string DisplayBurstSizeAdvanced
        {
            get { return QosData.DisplayBurstSizeAdvanced; }
            set
            {
            }
        }
        #endregion
        #region constructors
        #endregion
        #region public methods
        /// <summary>
        /// PropertyChanged is raised on this row, not on QosData, so views bound here refresh only
        /// through this call. Call it after changing the QosData values behind the listed texts.
        /// </summary>
        public void RefreshView()
        {
            this.OnPropertyChanged("DisplayBandwidth");
            this.OnPropertyChanged("DisplayBurstSize");
            this.OnPropertyChanged("DisplayBandwidthAdvanced");
            this.OnPropertyChanged("DisplayBurstSizeAdvanced");
            this.OnPropertyChanged("DisplayBandWidthWorstCase");
            this.OnPropertyChanged("DisplayBandWidthBestCase");
        }
        #endregion



        #region private methods

        #endregion
        #region constructors
        /// <summary>
        /// Stores the arguments as given. The name goes to the StringRowTag base constructor.
        /// </summary>
        public LspRowTag(string name, ConfiguredNode from, ConfiguredNode to, bool forward, LspKey lspKey, LSPInfo lspInfo, QosData qosData)
            : base(name)
        {
            this.from = from;
            this.to = to;
            Forward = forward;
            LspKey = lspKey;
            LspInfo = lspInfo;
            QosData = qosData;
        }
        #endregion




        #region IDisposable Members

        #endregion
    }
}
