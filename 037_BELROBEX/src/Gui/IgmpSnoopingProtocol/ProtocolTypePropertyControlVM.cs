/*
 * Reads five IGMP snooping timing and retry values of one protocol-type element from the network
 * configurator service in one request at construction, and exposes them as integer properties for
 * binding. Each property maps to a fixed index in the returned list, set by the order of
 * identifiers in the constructor. A getter only reads the cached entry. A setter first updates the
 * cached entry, then writes that one entry back to the service, after which CheckResult logs any
 * failure. Nothing is thrown on failure, so the cached entry keeps the new number even when the
 * write failed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.IgmpSnoopingProtocol
{
    public class ProtocolTypePropertyControlVM : BaseControl
    {
        /// <summary>
        /// Holds the values in request order: index 0 PortPurgeInterval, 1 ReportForwardInterval, 2
        /// RouterPortPurgeInterval, 3 GroupSpecificQueryInterval, 4 GroupSpecificRetryCount.
        /// </summary>
        private readonly List<BELROBEX.Common.PropertyData> propertyData;
        private readonly IElement protocolTypeElement;
        /// <summary>
        /// Outcome of the most recent service call; the constructor and all five setters assign it,
        /// and CheckResult reads it.
        /// </summary>
        private MethodResult result;

        public int PortPurgeInterval
        {
            // Returns 0 when the list is null or too short to hold index 0, so a binding gets no
            // exception for missing data; the cast requires the stored value to be a boxed int.
            get
            {
                if (propertyData != null && (propertyData.Count > 0))
                {
                    return (int)propertyData[0].GetValue();
                }
                return 0;
            }

            set
            {
                // Does nothing if propertyData is null, which happens when the service was unavailable
                // at construction.
                if (propertyData != null && propertyData.Count > 0)
                {
                    propertyData[0].SetValue(value);
                    // This line is reached only when propertyData is non-null, and that happens
                    // only after the constructor's service call has assigned result. Clearing it
                    // first keeps errors from earlier calls out of this check.
                    result.Clear();
                    // Only the changed entry is sent, so the other four values on the service are
                    // not rewritten.
                    var props = new List<PropertyData> { propertyData[0] };
                    Statics.IWCF_NC.SetPropertyValue(protocolTypeElement.ElementAddress, props, Statics.UserCookie, out result);
                    CheckResult();
                }
            }
        }

        public int ReportForwardInterval
        {
            get
            {
                if (propertyData != null && (propertyData.Count > 1))
                {
                    return (int)propertyData[1].GetValue();
                }
                return 0;
            }

            set
            {
                if (propertyData != null && propertyData.Count > 1)
                {
                    propertyData[1].SetValue(value);
                    result.Clear();
                    var props = new List<PropertyData> { propertyData[1] };
                    Statics.IWCF_NC.SetPropertyValue(protocolTypeElement.ElementAddress, props, Statics.UserCookie, out result);
                    CheckResult();
                }
            }
        }

        public int RouterPortPurgeInterval
        {
            get
            {
                if (propertyData != null && (propertyData.Count > 2))
                {
                    return (int)propertyData[2].GetValue();
                }
                return 0;
            }

            set
            {
                if (propertyData != null && propertyData.Count > 2)
                {
                    propertyData[2].SetValue(value);
                    result.Clear();
                    var props = new List<PropertyData> { propertyData[2] };
                    Statics.IWCF_NC.SetPropertyValue(protocolTypeElement.ElementAddress, props, Statics.UserCookie, out result);
                    CheckResult();
                }
               
            }
        }

        public int GroupSpecificQueryInterval
        {
            get
            {
                if (propertyData != null && (propertyData.Count > 3))
                {
                    return (int)propertyData[3].GetValue();
                }
                return 0;
            }

            set
            {
                if (propertyData != null && propertyData.Count > 3)
                {
                    propertyData[3].SetValue(value);
                    result.Clear();
                    var props = new List<PropertyData> { propertyData[3] };
                    Statics.IWCF_NC.SetPropertyValue(protocolTypeElement.ElementAddress, props, Statics.UserCookie, out result);
                    CheckResult();
                }
            }
        }

        public int GroupSpecificRetryCount
        {
            get
            {
                if (propertyData != null && (propertyData.Count > 4))
                {
                    return (int)propertyData[4].GetValue();
                }
                return 0;
            }

            set
            {
                if (propertyData != null && propertyData.Count > 4)
                {
                    propertyData[4].SetValue(value);
                    result.Clear();
                    var props = new List<PropertyData> { propertyData[4] };
                    Statics.IWCF_NC.SetPropertyValue(protocolTypeElement.ElementAddress, props, Statics.UserCookie, out result);
                    CheckResult();
                }
            }
        }

        public ProtocolTypePropertyControlVM(IElement protocolType)
        {
            protocolTypeElement = protocolType;
            // The order of these identifiers fixes the index that each property reads and writes;
            // inserting or reordering one shifts every property after it.
            var PropertyIDs = new List<PropertyIdentifier>();

            PropertyIDs.Add(new PropertyIdentifier("PortPurgeIntervalProperty"));
            PropertyIDs.Add(new PropertyIdentifier("ReportForwardInterval"));
            PropertyIDs.Add(new PropertyIdentifier("RouterPortPurgeInterval"));
            PropertyIDs.Add(new PropertyIdentifier("GroupSpecificQueryInterval"));
            PropertyIDs.Add(new PropertyIdentifier("GroupSpecificRetryCount"));

            // Without a service, propertyData stays null, so every getter returns 0 and every
            // setter does nothing.
            if (Statics.IWCF_NC != null)
            {
                propertyData = Statics.IWCF_NC.GetPropertyValues(protocolType.ElementAddress, PropertyIDs, Statics.UserCookie, out result);
                CheckResult();

            }

        }


        private void CheckResult()
        {
            // Failures are only logged, with the errors joined by commas; reads and writes log the
            // same message text.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, 
                              TracingLevel.Error, 
                              "Get IgmpSnooping Common Properties failed: {0}", 
                              new Object[] { result.Errors.ToCommaSeparatedString() });
            }
        }
    }
}
