/*
 * Shows a node as a row with its status, programmed type, measured type and whether its redundancy
 * value reads active. Each of three property objects can be attached once through its setter,
 * which subscribes to its change event. UpdateRow and the change handlers copy values from these
 * objects, and a handler called off the UI thread posts itself again to the WPF dispatcher.
 * OnDispose removes the subscriptions that were made, and an unreachable node has both type texts
 * blanked by UpdateRow.
 */
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using System;
using System.Windows;
using System.Windows.Media;
using BELROBEX.GUIModel;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;

namespace BELROBEX.EvveLia
{
    public class OverviewNodeRowTag : ElementRowTag
    {
        #region Fields
        private IPropertyGui programmedTypeProp;
        private string programmedType;
        private IPropertyGui measuredTypeProp;
        private string measuredType;
        private IPropertyGui csmRedundancyProp;
        private bool isActive;
        #endregion

        #region Properties
        public System.Windows.Media.ImageBrush ElementIcon { get; set; }

        public IPropertyGui ProgrammedTypeProp
        {
            get
            {
                return programmedTypeProp;
            }
            set
            {
                // Only the first non-null value is kept and later assignments, including null, are
                // ignored, so this setter subscribes the handler at most once.
                if (programmedTypeProp == null && value != null)
                {
                    programmedTypeProp = value;
                    programmedTypeProp.GuiBaseContent.PropertyChanged += OverviewNodeRowTag_ProgrammedPropertyChanged;
                }
            }
        }

        public string ProgrammedType
        {
            get
            {
                return programmedType;
            }
            set
            {
                // Equal values return early, so repeated values raise no change notification.
                if (programmedType == value)
                {
                    return;
                }
                programmedType = value;
                OnPropertyChanged("ProgrammedType");
            }
        }

        public IPropertyGui MeasuredTypeProp
        {
            get
            {
                return measuredTypeProp;
            }
            set
            {
                // As with ProgrammedTypeProp, only the first non-null value is taken and
                // subscribed.
                if (measuredTypeProp == null && value != null)
                {
                    measuredTypeProp = value;
                    measuredTypeProp.GuiBaseContent.PropertyChanged += OverviewNodeRowTag_MeasuredPropertyChanged;
                }
            }
        }

        public string MeasuredType
        {
            get
            {
                return measuredType;
            }
            set
            {
                if (measuredType == value)
                {
                    return;
                }
                measuredType = value;
                OnPropertyChanged("MeasuredType");
            }
        }

        public IPropertyGui CsmRedundancyProp
        {
            get
            {
                return csmRedundancyProp;
            }
            set
            {
                // Same attach-once rule as the other two property setters.
                if (csmRedundancyProp == null && value != null)
                {
                    csmRedundancyProp = value;
                    csmRedundancyProp.GuiBaseContent.PropertyChanged += OverviewNodeRowTag_CsmRedundancyPropertyChanged;
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if(isActive == value)
                {
                    return;
                }
                isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        #endregion

        #region Constructor

        public OverviewNodeRowTag(IElement itsElement, IElement parent = null) : base(itsElement, parent)
        {
            // Values are copied only from property objects already attached; objects attached
            // later send their values through their change handlers or a later UpdateRow.
            this.UpdateRow();
        }

        #endregion

        #region Event Handling

        protected override void OnDispose()
        {
            try
            {
                // Each detach is guarded because any of the three objects may never have been
                // attached; exceptions are logged as warnings, not rethrown.
                if (this.programmedTypeProp != null)
                {
                    this.programmedTypeProp.GuiBaseContent.PropertyChanged -= this.OverviewNodeRowTag_ProgrammedPropertyChanged;
                }

                if (this.measuredTypeProp != null)
                {
                    this.measuredTypeProp.GuiBaseContent.PropertyChanged -= this.OverviewNodeRowTag_MeasuredPropertyChanged;
                }

                if (this.csmRedundancyProp != null)
                {
                    this.csmRedundancyProp.GuiBaseContent.PropertyChanged -= this.OverviewNodeRowTag_CsmRedundancyPropertyChanged;
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        public override void UpdateRow()
        {
            // A null element leaves ElementStatus unchanged.
            if (this.ItsElement != null)
            {
                this.ElementStatus = this.ItsElement.ElementStatus;
            }

            if (this.programmedTypeProp != null)
            {
                // The programmed type comes from the extra info value, while the measured type
                // below uses the visible value.
                this.ProgrammedType = this.programmedTypeProp.PropertyImplementationGUI.GetExtraInfoValue();
            }

            if (this.measuredTypeProp != null)
            {
                this.MeasuredType = this.measuredTypeProp.PropertyImplementationGUI.VisibleInfoValue;
            }

            if(this.csmRedundancyProp != null)
            {
                // Reset first, so a null or empty value reads as inactive; the comparison ignores
                // case through ToUpper, so "Active" gives true and "Passive" false.
                this.IsActive = false;
                if (!string.IsNullOrEmpty(this.csmRedundancyProp.PropertyImplementationGUI.VisibleInfoValue))
                {
                    this.IsActive = this.csmRedundancyProp.PropertyImplementationGUI.VisibleInfoValue.ToUpper() == "ACTIVE";
                }
            }

            // Checked last so it overrides the type texts just read: after UpdateRow an
            // unreachable node shows both types empty.
            if(this.ElementStatus == EnumLedStatus.Unreachable)
            {
                this.ProgrammedType = string.Empty;
                this.MeasuredType = string.Empty;
            }
        }

        private void OverviewNodeRowTag_ProgrammedPropertyChanged(object sender, EventArgs e)
        {
            // Off the UI thread, the handler queues itself on the dispatcher with the same sender
            // and args and returns, so the update runs only on the UI thread.
            if(System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(this.OverviewNodeRowTag_ProgrammedPropertyChanged), sender, new object[] { e });
                return;
            }

            // Reads the same value source as UpdateRow, so both paths give the same programmed
            // type text.
            this.ProgrammedType = this.programmedTypeProp.PropertyImplementationGUI.GetExtraInfoValue();
        }

        private void OverviewNodeRowTag_MeasuredPropertyChanged(object sender, EventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(this.OverviewNodeRowTag_MeasuredPropertyChanged), sender, new object[] { e });
                return;
            }

            // The measured type uses VisibleInfoValue, matching UpdateRow.
            this.MeasuredType = this.measuredTypeProp.PropertyImplementationGUI.VisibleInfoValue;
        }

        private void OverviewNodeRowTag_CsmRedundancyPropertyChanged(object sender, EventArgs e)
        {
            if (System.Windows.Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ItsProperty_ChangedDelegate(this.OverviewNodeRowTag_CsmRedundancyPropertyChanged), sender, new object[] { e });
                return;
            }

            // Same reset-then-compare rule as UpdateRow.
            this.IsActive = false;
            if (!string.IsNullOrEmpty(this.csmRedundancyProp.PropertyImplementationGUI.VisibleInfoValue))
            {
                this.IsActive = this.csmRedundancyProp.PropertyImplementationGUI.VisibleInfoValue.ToUpper() == "ACTIVE";
            }
        }

        #endregion
    }
}
