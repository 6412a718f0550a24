using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BELROBEX.Links;
using BELROBEX.Common;
using BELROBEX.IWCF;
using ProtoBuf;

namespace BELROBEX.Scenarios
{
    /// <summary>
    /// Each field is listed for both WCF and protobuf-net; the ProtoMember numbers are part of the
    /// wire format and must stay stable.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class SubScenario
    {
        [ProtoMember(1)]
        [DataMember]
        private Address loadOwnerAddress;

        [ProtoMember(2)]
        [DataMember]
        private List<BELROBEX.ScenarioStep> steps;

        [ProtoMember(3)]
        [DataMember]
        private SubScenarioAction action;

        [ProtoMember(4)]
        [DataMember]
        private Address involvedElement;

        /// <summary>
        /// Keeps the full step count, which is needed when the steps have been stripped and the
        /// local list is shorter.
        /// </summary>
        [DataMember]
        [ProtoMember(5)]
        private int realStepCount;

        /// <summary>
        /// True if the scenario has been stripped. Only happens in 3D server
        /// A stripped scenario is a scenario without its scenariosteps. This way the step do not have to be
        /// send over the network.
        /// </summary>
        [DataMember]
        [ProtoMember(6)]
        public bool IsStrippedScenario { get; set; }

        /// <summary>
        /// This guid is used to identitfy the subscenario when its steps are loaded from file in the 3D server
        /// </summary>
        [DataMember]
        [ProtoMember(7)]
        public Guid Guid { get; set; }

        /// <summary>
        /// The address strings are stored at construction so they are still present after
        /// deserialization, when only serialized members are restored.
        /// </summary>
        [DataMember]
        [ProtoMember(8)]
        public string NodeAddressString { get; private set; }

        [DataMember]
        [ProtoMember(9)]
        public string InvolvedElementString { get; private set; }

        public SubScenario(Address loadOwnerAddress, SubScenarioAction action, Address involvedElement)
        {
            this.loadOwnerAddress = loadOwnerAddress;
            NodeAddressString = loadOwnerAddress.ToString();
            this.action = action;
            this.involvedElement = involvedElement;
            InvolvedElementString = involvedElement.ToString();
            steps = new List<BELROBEX.ScenarioStep>();
            Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Moves the log text rather than copying it: the source is left with an empty LogString.
        /// Steps are not copied.
        /// </summary>
        public SubScenario(SubScenario subScenario)
            : this(subScenario.LoadOwnerAddress, subScenario.Action, subScenario.InvolvedElement)
        {
            this.Guid = subScenario.Guid;
            this.LogString = subScenario.LogString;
            subScenario.LogString = "";
        }

        /// <summary>
        /// Used by the serializers; the steps list starts empty, so a subscenario serialized
        /// without steps has an empty list.
        /// </summary>
        public SubScenario()
        {
            steps = new List<BELROBEX.ScenarioStep>();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (steps == null)
            {
                steps = new List<BELROBEX.ScenarioStep>();
            }
        }

        /// <summary>
        /// This doens't return the real step count! It returns the count of the local steps
        /// </summary>
        public int StepsCount
        {
            get { return steps.Count; }
        }

        /// <summary>
        /// Example: RealStepCount 10 with 2 local synchronisation steps gives 8. Only sync steps
        /// present in the local list are subtracted.
        /// </summary>
        public int StepsCountNonSyncSteps
        {
            get 
            {
                int toReturn = RealStepCount;

                foreach (var step in steps)
                {
                    if (step is ScenarioSynchronisationStep)
                    {
                        //Synchronisation steps should not be taken into consideration when calculating the number of steps.
                        --toReturn; 
                    }
                }

                return toReturn; 
            }
        }

        public ICollection<BELROBEX.ScenarioStep> Steps
        {
            get { return steps; }
        }

        public Address LoadOwnerAddress
        {
            get { return loadOwnerAddress; }
        }

        public SubScenarioAction Action
        {
            get { return action; }
        }

        public Address InvolvedElement
        {
            get { return involvedElement; }
        }

        public int RealStepCount
        {
            get
            {
                // Grows the stored count whenever more local steps exist than were recorded, so it
                // never reports fewer than StepsCount.
                if (StepsCount > realStepCount)
                {
                    realStepCount = StepsCount;
                }
                return realStepCount;
            }
            set { realStepCount = value; }
        }

        public string LogString { get; set; }

        public void AddStep(ScenarioStep step)
        {
            AddStep(step, false);
        }

        /// <summary>
        /// This function will check wether the address fits the scenario address
        /// - If address is of type load, the subscenario must be of the same load
        /// - If address is of type equipment or node the scenario must be of the same load
        /// </summary>
        /// <param name="overruleAddressChecks">
        /// If overruleAddressChecks is true this checks will not be done neededing good performance in the main thread where this function is called 
        /// to message all observers about a modification in their monitored scenario
        /// </param>
        public void AddStep(ScenarioStep step, bool overruleAddressChecks)
        {
            // A load-address step must equal the owner exactly, a node or equipment step must be
            // contained in the owner's node address, and every other address type is rejected.
            if (!overruleAddressChecks)
            {
                //Normal way of adding a description to a subscenario
                if (step.Address.AddressType == BELROBEX.Common.AddressType.GenericAddress)
                {
                    if (!this.LoadOwnerAddress.Equals(step.Address))
                    {
                        throw new Exception("SubScenario AddStep : invalid address");
                    }
                }
                else if (step.Address.AddressType == BELROBEX.Common.AddressType.NodeAddress || step.Address.AddressType == BELROBEX.Common.AddressType.NodeAddress)
                {
                    if (!this.LoadOwnerAddress.NodeAddress.Contains(step.Address))
                    {
                        throw new Exception("SubScenario AddStep : invalid address");
                    }
                }
                else
                {
                    throw new Exception("SubScenario AddStep : invalid address");
                }
            }

            // The step is added before the timestamp check, so when the exception is thrown the
            // step is already in the list and the caller must roll it back.
            steps.Add(step);

            if (Scenario.ThrowExceptionWhenRealStepAdded && Scenario.StepWillTriggerTimestampUpdate(step))
            {
                //Adding this step would change the time in the scenario net, transactions adding steps to this subscenario are rollbacked to prevent this from happening. This happens when adding timed steps at the server.
                throw new StopAddingStepsRealStepAddedException();
            }
        }

        public void Combine(SubScenario other)
        {
            // An Unknown action on the other subscenario skips the action and element checks. The
            // element check compares references with !=.
            if (other.Action != SubScenarioAction.Unknown)
            {
                if (other.Action != this.Action)
                {
                    throw new Exception("SubScenario Combine : invalid action");
                }

                if (other.involvedElement != involvedElement)
                {
                    throw new Exception("Subscenario Combine : invalid address");
                }
            }

            // A stripped subscenario has its full steps loaded from file by Guid first, so that
            // merged steps follow the complete list.
            if (IsStrippedScenario)
            {
                SubScenario sub = ScenarioExtensions.ReadSubScenarioFromFile(Guid, LoadOwnerAddress);
                steps.Clear();
                foreach (ScenarioStep step in sub.steps)
                {
                    steps.Add(step);
                }
                IsStrippedScenario = false;
            }

            foreach (ScenarioStep step in other.Steps)
            {
                // Goes through the address checks, so one invalid step throws after the earlier
                // steps have already been added.
                AddStep(step);
            }
        }

        /// <summary>
        /// This string must be unique (DO NOT CHANGE)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Used as an identifying key, so the format of action plus element string must not
            // change.
            return Action + " " + (InvolvedElement != null ? InvolvedElementString : "");
        }

        public void RemoveStepAt(int i)
        {
            steps.RemoveAt(i);
        }

        public void InsertStep(int position, ScenarioStep step)
        {
            steps.Insert(position, step);
        }
    }

    /// <summary>
    /// Signals that adding a step would change the scenario net's timing, so that the caller can
    /// stop adding steps and roll back.
    /// </summary>
    public class StopAddingStepsRealStepAddedException : Exception
    {
        public StopAddingStepsRealStepAddedException()
        {
        }
    }
}
