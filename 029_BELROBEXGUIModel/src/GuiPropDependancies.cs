/*
 * Keeps a lookup from a main property type and one of its integer states to the dependant property
 * types and an integer behaviour for each. The lookup is nested three levels deep: main Type →
 * GuiMainPropStateDependantProp (state → holder) → GuiDependantPropPropBehaviour (dependant Type →
 * behaviour). AddPropertyDependancy fills the levels one pair at a time, and
 * GetDependantPropsAndBehaviours reads one state's set back. A separate list of registered types
 * is kept without duplicates; the shown code does not link it to the lookup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Innermost level of the lookup: maps each dependant property type to its behaviour value for
    /// one main-property state.
    /// </summary>
    public class GuiDependantPropPropBehaviour
    {
        /// <summary>
        /// The setter swaps the whole map, so entries stored through the old dictionary are no
        /// longer reachable from this holder.
        /// </summary>
        public Dictionary<Type, int> DependantPropPropBehaviour
        {
            get { return dependantPropPropBehaviour; }
            set { dependantPropPropBehaviour = value; }
        }

        private Dictionary<Type, int> dependantPropPropBehaviour = new Dictionary<Type, int>();

        /// <summary>
        /// Seeds the map with exactly one pair; later pairs are added through
        /// DependantPropPropBehaviour.
        /// </summary>
        public GuiDependantPropPropBehaviour(Type prop, int propBehaviour)
        {
            dependantPropPropBehaviour.Add(prop, propBehaviour);
        }
    }

    /// <summary>
    /// Middle level: maps a main-property state value to the holder of its dependant types, and is
    /// created already holding one state.
    /// </summary>
    public class GuiMainPropStateDependantProp
    {
        public Dictionary<int, GuiDependantPropPropBehaviour> MainPropPropStateDependantPropbehaviour
        {
            get { return mainPropPropStateDepandantPropbehaviour; }
            set { mainPropPropStateDepandantPropbehaviour = value; }
        }

        private Dictionary<int, GuiDependantPropPropBehaviour> mainPropPropStateDepandantPropbehaviour = new Dictionary<int, GuiDependantPropPropBehaviour>();

        public GuiMainPropStateDependantProp(int mainPropState, GuiDependantPropPropBehaviour depPropBehaviour)
        {
            mainPropPropStateDepandantPropbehaviour.Add(mainPropState, depPropBehaviour);
        }
    }

    public class GuiPropDependancies
    {
        /// <summary>
        /// Root of the lookup, keyed by main property type; entries are only ever added or extended
        /// here, never removed.
        /// </summary>
        private readonly Dictionary<Type, GuiMainPropStateDependantProp> propertyDepandancies = new Dictionary<Type, GuiMainPropStateDependantProp>();
        /// <summary>
        /// Registered types with no duplicates; the duplicate check is a linear scan of the list.
        /// </summary>
        private readonly List<Type> propertyDepandancyType = new List<Type>();

        /// <summary>
        /// Calling this again with a type that is already registered leaves the list unchanged.
        /// </summary>
        public void AddPropertyDependancyType(Type elementType)
        {
            if (!propertyDepandancyType.Contains(elementType))
            {
                propertyDepandancyType.Add(elementType);
            }
        }

        public bool PropertyDependancyTypePresent(Type elementType)
        {
            return propertyDepandancyType.Contains(elementType);
        }

        public void AddPropertyDependancy(Type mainPropType, int mainPropState, Type depedantPropType, int depedantPropBehaviour)
        {
            // FullName is read from both types, so a null main or dependant type throws here
            // before anything is stored.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "AddPropertyDependancy: mainPropType {0}, mainPropState {1}, depedantPropType {2}, depedantPropBehaviour {3}",
                          new object[] { mainPropType.FullName, mainPropState.ToString(), depedantPropType.FullName, depedantPropBehaviour.ToString() });

            // Times the whole insert; the elapsed milliseconds are logged when the method
            // finishes.
            Stopwatch stopWatch = Stopwatch.StartNew();

            // possibility 1: primary prop in list
            if (propertyDepandancies.ContainsKey(mainPropType))
            {

                // Existing state map for this main type; it is changed in place.
                GuiMainPropStateDependantProp t = propertyDepandancies[mainPropType];

                // possibility 1.2 main prop state in list:
                if (t.MainPropPropStateDependantPropbehaviour.ContainsKey(mainPropState))
                {

                   GuiDependantPropPropBehaviour v = t.MainPropPropStateDependantPropbehaviour[mainPropState];

                   // possibility 1.2.1: dependant prop present -> overwrite
                   if (v.DependantPropPropBehaviour.ContainsKey(depedantPropType))
                   {
                       // Remove followed by Add replaces the behaviour, so the last call for a
                       // main/state/dependant triple wins: adding (A, 1, B, 5) and then (A, 1, B,
                       // 9) leaves B → 9.
                       v.DependantPropPropBehaviour.Remove(depedantPropType);
                       v.DependantPropPropBehaviour.Add(depedantPropType, depedantPropBehaviour);
                   }

                   // possibility 1.2.2: dependant prop not present -> add
                   else
                   {
                       v.DependantPropPropBehaviour.Add(depedantPropType, depedantPropBehaviour);
                   }

                   // Re-inserts the same holder object under the same state; v was already changed
                   // in place, so readers see the new pair either way.
                   t.MainPropPropStateDependantPropbehaviour.Remove(mainPropState);
                   t.MainPropPropStateDependantPropbehaviour.Add(mainPropState, v);

                }

                 // possibility 1.3 main prop state not in list -> add state
                else
                {

                    // State is new for this main type: a fresh holder containing only the
                    // dependant/behaviour pair is stored under it.
                    GuiDependantPropPropBehaviour depBehaviour = new GuiDependantPropPropBehaviour(depedantPropType,depedantPropBehaviour);
                    
                    // possibility 1.3.1: main prop state in state dictionary --> do nothing
                    if (t.MainPropPropStateDependantPropbehaviour.ContainsKey(mainPropState))
                    {
                        ;
                    }

                    // possibility 1.3.2: main prop state not in state dictionary --> add to state dictionary
                    else
                    {
                        t.MainPropPropStateDependantPropbehaviour.Add(mainPropState, depBehaviour);
                    }
                }
            }

            // possibility 2: primary prop not in list -> add complete path
            else
            {
                 // Main type not seen before: builds all three levels at once, each holding
                 // exactly one entry.
                 GuiDependantPropPropBehaviour depPropBehaviour =  new GuiDependantPropPropBehaviour( depedantPropType, depedantPropBehaviour);
                 GuiMainPropStateDependantProp secPropStateDepBeh = new GuiMainPropStateDependantProp(mainPropState, depPropBehaviour);

                 propertyDepandancies.Add( mainPropType, secPropStateDepBeh);
            }

            // The time is logged at Information level, while the input is logged at Debug level.
            stopWatch.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "AddPropertyDependancy finished : time in method: {0}", new object[] { stopWatch.ElapsedMilliseconds });
        }

        /// <summary>
        /// Returns the stored holder itself, not a copy, so changes a caller makes to its
        /// dictionary change the lookup. Example: after adding (A, 1, B, 5) and (A, 1, C, 7), a
        /// query for (A, 1) gives {B: 5, C: 7}. A query for (A, 2) or for an unknown type gives
        /// null.
        /// </summary>
        public GuiDependantPropPropBehaviour GetDependantPropsAndBehaviours(Type parentProperty, int parentPropertyState)
        {

            if (propertyDepandancies.ContainsKey(parentProperty))
            {
                if ( propertyDepandancies[parentProperty].MainPropPropStateDependantPropbehaviour.ContainsKey(parentPropertyState))
                {
                    return propertyDepandancies[parentProperty].MainPropPropStateDependantPropbehaviour[parentPropertyState];
                }

                return null;
            }
            
            return null;
        }
    }
}
