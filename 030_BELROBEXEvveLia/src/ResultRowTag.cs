/*
 * Backs grid rows for results and for port pairs. ResultRowTag keeps a result's start and stop
 * times, keeps StoppedString in step with Stopped, and refreshes the stop time from the element's
 * result summary in UpdateRow. TwoPortsRowTag stores the addresses and address texts of two
 * elements and never expands.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;

namespace BELROBEX.EvveLia
{
    public class ResultRowTag : ElementRowTag
    {
        private DateTime stopped;
        private String stoppedString;

        public DateTime Started { get; private set; }

        public bool HasStopped
        {
            // A default DateTime stands for a result that has not stopped yet.
            get { return Stopped != default(DateTime); }
        }

        public DateTime Stopped
        {
            get { return stopped; }
            private set
            {
                if (stopped != value)
                {
                    stopped = value;
                    OnPropertyChanged("Stopped");
                }

                // Recomputed on every assignment, so setting the default value in the constructor
                // still turns a null StoppedString into "".
                StoppedString = HasStopped ? stopped.ToString() : "";
            }
        }

        //If Stopped is the "default" DateTime, display "", otherwise display the DateTime.
        public string StoppedString
        {
            get { return stoppedString; }
            set
            {
                stoppedString = value;
                OnPropertyChanged("StoppedString");
            }
        }

        public override void UpdateRow()
        {
            // Without a summary the row keeps its current stop time.
            if ((ItsElement as GuiResult).ResultDetails.Summary == null)
            {
                return;
            }
            Stopped = (ItsElement as GuiResult).ResultDetails.Summary.Stopped;
        }

        public ResultRowTag(IElement itsElement, IElement parentElement, DateTime started, DateTime stopped)
            : base(itsElement, parentElement, false, false, "", "")
        {
            Started = started;
            Stopped = stopped;
        }
    }

    public class TwoPortsRowTag : ElementRowTagWithExtra
    {
        public Address FirstPort { get; set; }
        public Address SecondPort { get; set; }

        public string FirstPortName { get; set; }
        public string SecondPortName { get; set; }

        public TwoPortsRowTag(IElement firstElement, IElement secondElement)
        : base(firstElement, firstElement)
        {
            // If either element is null, both ports and both names stay null.
            if (firstElement != null && secondElement != null)
            {
                FirstPort = firstElement.ElementAddress;
                SecondPort = secondElement.ElementAddress;

                FirstPortName = FirstPort?.ToString();
                SecondPortName = SecondPort?.ToString();
            }
        }

        /// <summary>
        /// A pair of ports has no children to expand.
        /// </summary>
        public override bool GetChildrenOnExpand(ref List<ElementRowTagWithExtra> children)
        {
            return false;
        }
    }
}
