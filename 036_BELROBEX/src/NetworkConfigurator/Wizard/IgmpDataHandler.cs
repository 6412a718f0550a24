/*
 * Gives wizard steps typed access to IGMP settings held in an IgmpWizardData object. Scalar
 * settings go into the data's named property store, the VLAN and created-protocol addresses go
 * into its involved-element lists, and the VLAN and VRF lists are plain list fields. Step handlers
 * fill the available VLANs and VRFs through the Load methods, such as GetAvailableVrfsStepHandler
 * calling LoadAvailableVRFs. The user's choices arrive through SelectedVLAN and the VRF add and
 * remove methods, and IsValid checks the whole set. CreatedProtocol records the resulting address,
 * which ResultingAddress and FinishedReport then read back.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class IgmpDataHandler : WizardDataHandler, IIgmpDataHandler
    {
        public IgmpDataHandler(IgmpWizardData data)
            : base(data)
        {
        }

        public IgmpDataHandler()
            : base()
        {
        }

        public IgmpDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        protected IgmpWizardData TheWizardData
        {
            // The explicit cast throws if WizardData holds another wizard data type, and every
            // property below goes through it.
            get { return (IgmpWizardData)WizardData; }
            set { WizardData = value; }
        }

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            // The type argument is ignored, so this handler only ever creates IGMP wizard data.
            return new IgmpWizardData();
        }

        public override Address ResultingAddress
        {
            // Uses the same "Created IGMP Protocol" list that CreatedProtocol writes;
            // FirstOrDefault yields the default when nothing has been recorded yet.
            get { return TheWizardData.GetInvolvedElements<Address>("Created IGMP Protocol").FirstOrDefault(); }
        }

        /// <summary>
        /// Returns a string for reporting success
        /// </summary>
        public override string FinishedReport
        {
            // If no protocol has been created, ResultingAddress is null and the concatenation
            // leaves the report ending right after the colon.
            get { return "created or modified Igmp: " + ResultingAddress; }
        }

        #region IIgmpDataHandler members

        public List<Address> AvailableVlans
        {
            get { return TheWizardData.AvailableVlans; }
            set { TheWizardData.AvailableVlans = value; }
        }

        public Address SelectedVLAN
        {
            get { return GetSingleInvolvedElement<Address>("Selected VLAN"); }
            set
            {
                // Setting a VLAN also overwrites Name with the VLAN's name, while assigning null
                // leaves the previous Name in place.
                SetSingleInvolvedElement("Selected VLAN", value);
                if (value != null)
                {
                    Name = value.Name;
                }
            }
        }

        public IgmpWizardStep WizardStep 
        {
            // The step is stored as an int in the shared data and cast to and from the enum on
            // each access.
            get { return (IgmpWizardStep)TheWizardData.WizardStep; }
            set { TheWizardData.WizardStep = (int)value; }
        }

        public bool ModifyMode
        {
            get { return TheWizardData.GetProperty<bool>("ModifyMode", false); }
            set { TheWizardData.SetProperty<bool>("ModifyMode", value); }
        }

        public string Name
        {
            get { return TheWizardData.GetProperty<string>("Igmp Name", ""); }
            set { TheWizardData.SetProperty<string>("Igmp Name", value); }
        }

        public Address CreatedProtocol
        {
            get { return ResultingAddress; }
            set
            {
                // Clearing before adding keeps a single entry in the list, so ResultingAddress
                // returns the latest value.
                TheWizardData.ClearInvolvedElementList("Created IGMP Protocol");
                TheWizardData.AddInvolvedElement("Created IGMP Protocol", value);
            }
        }

        public bool IsValid(ref MethodResult result)
        {
            // Every check runs and each failure adds its own error code, so one call can report
            // several problems before returning false.
            bool valid = true;

            if (string.IsNullOrEmpty(this.Name))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IgmpNameCanNotBeEmpty));
                valid = false;
            }

            if (SelectedVRFs.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IgmpAtLeastOneVRFMustBeAdded));
                valid = false;
            }

            // Check Last Member Query Interval
            if (this.LastMemberQueryInterval < 1 || this.LastMemberQueryInterval > 255)
            {
                // This range and the ones below all contain the getters' fallback values (10, 125,
                // 100, 2, 2), so an untouched wizard passes them.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IGMPLastMemberQueryIntervalInvalidValue, new object[] { this.LastMemberQueryInterval }));
                valid = false;
            }

            // Check Query Interval
            if (this.QueryInterval < 1 || this.QueryInterval > 31744)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IGMPQueryIntervalInvalidValue, new object[] { this.QueryInterval }));
                valid = false;
            }

            // Check Query Max ResponseTime
            if (this.QueryMaxResponseTime < 1 || this.QueryMaxResponseTime > 255)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IGMPQueryMaxResponseTimeInvalidValue, new object[] { this.QueryMaxResponseTime }));
                valid = false;
            }

            // Compares the response time against ten times the interval. For example,
            // QueryInterval 10 allows at most 99, while the fallbacks 100 and 1250 pass.
            if (this.QueryMaxResponseTime >= this.QueryInterval * 10)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IGMPQueryMaxResponseTimeMustBeLessThanQueryInterval));
                valid = false;
            }

            // Check Robustness
            if (this.Robustness < 2 || this.Robustness > 7)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IGMPRobustnessInvalidValue, new object[] { this.Robustness }));
                valid = false;
            }

            // Check Version
            if (this.Version < 1 || this.Version > 2)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.IGMPVersionInvalidValue, new object[] { this.Version }));
                valid = false;
            }

            // A null SelectedVLAN fails this check unless the list itself contains null.
            if (!AvailableVlans.Contains(SelectedVLAN))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vidNotAvailable, new object[] { this.SelectedVLAN }));
                valid = false;
            }

            // Each selected VRF that is missing from the loaded available list adds a separate
            // error naming that address.
            foreach (Address addr in SelectedVRFs)
            {
                if (!AvailableVRFs.Contains(addr))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IgmpWrongVRFAdded, new object[] { addr }));
                    valid = false;
                }
            }

            return valid;
        }

        /// <summary>
        /// List of all available vrfs can be selected in <see cref="IGMPWizard"/>.
        /// </summary>
        public List<Address> AvailableVRFs
        {
            get { return TheWizardData.AvailableVRFs; }
            set { TheWizardData.AvailableVRFs = value; }
        }

        /// <summary>
        /// List of all vrfs that are selected by user.
        /// </summary>
        public List<Address> SelectedVRFs
        {
            get { return TheWizardData.SelectedVRFs; }
            set { TheWizardData.SelectedVRFs = value; }
        }

        /// <summary>
        /// Add vrf address to the list of selected vrfs
        /// </summary>
        public void AddSelectedVRF(Address vrfAddress)
        {
            TheWizardData.SelectedVRFs.AddIfNotInList(vrfAddress);
        }

        /// <summary>
        /// Remove vrf address from the list of selected vrfs
        /// </summary>
        public void RemoveSelectedVRF(Address vrfAddress)
        {
            // List.Remove deletes only the first matching entry.
            if (TheWizardData.SelectedVRFs.Contains(vrfAddress))
            {
                TheWizardData.SelectedVRFs.Remove(vrfAddress);
            }
        }

        public bool ImmediateLeave
        {
            // The keys are the simple type names of the IGMP property classes, such as
            // "ImmediateProperty".
            get { return TheWizardData.GetProperty<bool>(typeof(IGMP.IGMP.ImmediateProperty).Name, false); }
            set { TheWizardData.SetProperty<bool>(typeof(IGMP.IGMP.ImmediateProperty).Name, value); }
        }

        public int LastMemberQueryInterval
        {
            get { return TheWizardData.GetProperty<int>(typeof(IGMP.IGMP.LastMemberQueryIntervalProperty).Name, 10); }
            set { TheWizardData.SetProperty<int>(typeof(IGMP.IGMP.LastMemberQueryIntervalProperty).Name, value); }
        }

        public int QueryInterval
        {
            get { return TheWizardData.GetProperty<int>(typeof(IGMP.IGMP.QueryIntervalProperty).Name, 125); }
            set { TheWizardData.SetProperty<int>(typeof(IGMP.IGMP.QueryIntervalProperty).Name, value); }
        }

        public int QueryMaxResponseTime
        {
            get { return TheWizardData.GetProperty<int>(typeof(IGMP.IGMP.QueryMaxRespTimeProperty).Name, 100); }
            set { TheWizardData.SetProperty<int>(typeof(IGMP.IGMP.QueryMaxRespTimeProperty).Name, value); }
        }

        public int Robustness
        {
            get { return TheWizardData.GetProperty<int>(typeof(IGMP.IGMP.RobustnessProperty).Name, 2); }
            set { TheWizardData.SetProperty<int>(typeof(IGMP.IGMP.RobustnessProperty).Name, value); }
        }

        public int Version
        {
            get { return TheWizardData.GetProperty<int>(typeof(IGMP.IGMP.VersionProperty).Name, 2); }
            set { TheWizardData.SetProperty<int>(typeof(IGMP.IGMP.VersionProperty).Name, value); }
        }

        public void LoadAvailableVLANs(List<Address> vlans)
        {
            // This stores the caller's list reference without copying it, so later changes to that
            // list show up in the wizard data.
            AvailableVlans = vlans;
        }

        public void LoadAvailableVRFs(List<Address> availableVrfs)
        {
            AvailableVRFs = availableVrfs;
        }

        /// <param name="selectedVrfAddresses">List of already selected vrf addresses.</param>
        /// <see cref="IIgmpDataHandler.LoadSelectedVRFs"/>
        public void LoadSelectedVRFs(List<Address> selectedVrfAddresses)
        {
            // The list is shared by reference, so AddSelectedVRF and RemoveSelectedVRF later
            // change the caller's list too.
            SelectedVRFs = selectedVrfAddresses;
        }

        #endregion
    }
}
