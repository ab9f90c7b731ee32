/*
 * Models a breeding female's reproductive life as a table of states, each mapping the events it
 * accepts to the state they lead to. Initialize builds one inner dictionary per state into the
 * static States field and sets a flag, so later calls return at once. ApplyTransition reads the
 * table and builds it on first use. GetNextStates throws until the table exists, and
 * GetTransitionsFromState assumes it is already built. The table, the flag and StateValue are
 * static, so every caller in the process shares one copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CommonLibrary
{
    /// <summary>
    /// REMEMBER: [ADBAL] MUST be kept in sync with any changes to this file.
    /// 
    /// Encapsulates the states that the SOW can be in.
    /// 
    /// Rules on how to change FemaleState:
    /// 
    /// 1. The state will be defined by what transitions are allowed. A transition will
    /// be represented by either an event or a trigger or some other function that bases its new 
    /// state on the current state and/or conditions. A state should not be
    /// defined by a response to a transition... in other words, don't say: our state machine
    /// will respond to a farrowing by becoming lactating, you really must go one step further and
    /// say a farrowing can tranisition us from the open state, gestating state, or maybe from the ineligible
    /// state. THERE SHOULD ALWAYS BE A FROM STATE AND A TO STATE, even if it is the same state for both.
    /// 
    /// 2. When either a state or a transition is defined there must be a comment starting the comment with
    /// DEFINITION that defines the state or transition. The definition should describe it in English (or the local)
    /// language. It should be detailed enough that any QA person can verify the state is implemented correctly by
    /// generating the transition(s) in sequence... by specification if there is more than one transition.
    /// 
    /// 3. When adding a transition or state or edge, make sure that you have put it in the right place i.e.
    /// endStates.Add(FemaleState.State.Gestating) for transition FemaleState.Transition.Mating.
    /// 
    /// 4. Make sure that you generate the tables in this class using the custom tool generateStates.exe that
    ///    you will find in this class's parent directory and that you also generate the new SQL create statement
    ///    for creating the adbal.sql... check the versions to make sure you have updated the correct one. i.e.
    ///    the current reside in source safe in pigbase2000clinic.
    /// 
    /// </summary>
    public class FemaleState
    {
        /// <summary>
        /// DEFINITION: The sow's current state... which should be one of the
        /// known states i.e. ineligible, open etc.
        /// </summary>
        private static State stateValue;
        /// <summary>
        /// Static, so one value is shared by all code in the process rather than held per animal.
        /// Until it is set it holds 0, which matches no named State because the enum starts at 1.
        /// </summary>
        public static State StateValue
        {
            get { return stateValue; }
            set { stateValue = value; }
        }
        /// <summary>
        /// DEFINITION: The possible states that the sow can be in. If you have added a state
        ///  you must make sure that it shows up in this list.
        /// </summary>
        public enum State
        {
            /// <summary>
            /// Explicit numbers fix each member's integer whatever the declaration order. A cast
            /// such as (State)7 still compiles, but it has no entry in States.
            /// </summary>
            Ineligible = 1,
            OpenEligible = 2,
            Gestating = 3,
            Lactating = 4,
            Weaned = 5,
            DeadCulledRemovedFromSubscription = 6
        };

        /// <summary>
        /// DEFINITION: The possible transitions, read events, that
        /// will shift the sow from one state to the next. If you have added
        /// a transition you must add it to this enumeration.
        /// </summary>
        public enum Transition
        {
            /// <summary>
            /// Each member has a fixed explicit number, so inserting a new event does not renumber
            /// the others. A new event also needs an entry in every state table where it is
            /// allowed; otherwise ApplyTransition reports it as not allowed everywhere.
            /// </summary>
            HeatNoService = 1,
            AcclimizationPeriodPassed = 2,
            RemovalCullSubscriptionTransfer = 3,
            Mating = 4,
            Abortion = 5,
            PregCheckNeg = 6,
            NotInPig = 7,
            Reservice = 8,
            PregCheckPos = 9,
            PregCheckQuestion = 10,
            Farrowing = 11,
            FosterOff = 12,
            FosterOn = 13,
            PigTreatment = 14,
            LitterTreatment = 15,
            PartWean = 16,
            LitterDeath = 17,
            Wean = 18,
            NurseOff = 19,
            NurseOn = 20,
            GeneralInfo = 21,
            LocChange = 22,
            ToBeCulled = 23,
            Arrival = 24,
            Transfer = 25,
            Retag = 26,
            UserDefined = 27,
            PigletDefect = 28,
            DeletePastEntries = 29
        };

        /// <summary>
        /// DEFINITION: The ADBAL definition of the sow.
        /// </summary>
        public static Dictionary<State, Dictionary<Transition, State>> States;

        /// <summary>
        /// Set to true if the FemaleState has been initialized.
        /// </summary>
        static bool initialized = false;

        /// <summary>
        /// Initialize the states that the sow can be in i.e.
        /// Ineligible, ... etc., and the transition from one state to the next.
        /// Call this function first to prepare FemaleState for use.
        /// </summary>
        public static void Initialize()
        {
            // Repeat calls return here and keep the tables built the first time. The flag is set
            // only after all six states are stored.
            if (initialized == true) return; // don't initialize again

            // Ineligible state
            States = new Dictionary<State, Dictionary<Transition, State>>();
            // Each state gets its own inner dictionary, keyed by event and valued by the resulting
            // state; an event missing from a state's dictionary is not allowed in that state.
            // Arrival appears only in Ineligible, and AcclimizationPeriodPassed moves the female
            // on to OpenEligible.
            Dictionary<Transition, State> transitionToState = new Dictionary<Transition, State>();
            transitionToState[Transition.AcclimizationPeriodPassed] = State.OpenEligible;
            transitionToState[Transition.AcclimizationPeriodPassed] = State.OpenEligible;
            transitionToState[Transition.Mating] = State.Gestating;
            // Heat without service and record-keeping events such as location change, treatment or
            // retag leave the female in Ineligible.
            transitionToState[Transition.HeatNoService] = State.Ineligible;
            transitionToState[Transition.GeneralInfo] = State.Ineligible;
            transitionToState[Transition.LocChange] = State.Ineligible;
            transitionToState[Transition.PigTreatment] = State.Ineligible;
            transitionToState[Transition.ToBeCulled] = State.Ineligible;
            transitionToState[Transition.Arrival] = State.Ineligible;
            transitionToState[Transition.Transfer] = State.Ineligible;
            transitionToState[Transition.Retag] = State.Ineligible;
            transitionToState[Transition.UserDefined] = State.Ineligible;
            transitionToState[Transition.DeletePastEntries] = State.OpenEligible;
            // DeadCulledRemovedFromSubscription is reachable from Ineligible, OpenEligible,
            // Gestating and Weaned. Lactating has no removal entry, so a lactating female must
            // reach Weaned before this event is accepted.
            transitionToState[Transition.RemovalCullSubscriptionTransfer] = State.DeadCulledRemovedFromSubscription;
            States[State.Ineligible] = transitionToState;

            // OpenEligible state
            transitionToState = new Dictionary<Transition, State>();
            // From OpenEligible, Mating is the only event that leads to a different living state;
            // the others keep it OpenEligible or end in removal.
            transitionToState[Transition.Mating] = State.Gestating;
            transitionToState[Transition.HeatNoService] = State.OpenEligible;
            transitionToState[Transition.GeneralInfo] = State.OpenEligible;
            transitionToState[Transition.LocChange] = State.OpenEligible;
            transitionToState[Transition.PigTreatment] = State.OpenEligible;
            transitionToState[Transition.ToBeCulled] = State.OpenEligible;
            transitionToState[Transition.Transfer] = State.OpenEligible;
            transitionToState[Transition.Retag] = State.OpenEligible;
            transitionToState[Transition.UserDefined] = State.OpenEligible;
            transitionToState[Transition.RemovalCullSubscriptionTransfer] = State.DeadCulledRemovedFromSubscription;
            transitionToState[Transition.DeletePastEntries] = State.OpenEligible;
            States[State.OpenEligible] = transitionToState;

            // Gestating state
            transitionToState = new Dictionary<Transition, State>();
            // Farrowing is the only way into Lactating, and it is accepted only from Gestating.
            transitionToState[Transition.Farrowing] = State.Lactating;
            // Return to heat, abortion, a negative pregnancy check or NotInPig all send a
            // gestating female back to OpenEligible.
            transitionToState[Transition.HeatNoService] = State.OpenEligible;
            transitionToState[Transition.Abortion] = State.OpenEligible;
            transitionToState[Transition.PregCheckNeg] = State.OpenEligible;
            transitionToState[Transition.NotInPig] = State.OpenEligible;
            // A repeat Mating or a Reservice keeps the female Gestating.
            transitionToState[Transition.Mating] = State.Gestating;
            transitionToState[Transition.PregCheckPos] = State.Gestating;
            transitionToState[Transition.PregCheckQuestion] = State.Gestating;
            transitionToState[Transition.Reservice] = State.Gestating;
            transitionToState[Transition.GeneralInfo] = State.Gestating;
            transitionToState[Transition.LocChange] = State.Gestating;
            transitionToState[Transition.PigTreatment] = State.Gestating;
            transitionToState[Transition.ToBeCulled] = State.Gestating;
            transitionToState[Transition.Transfer] = State.Gestating;
            transitionToState[Transition.Retag] = State.Gestating;
            transitionToState[Transition.UserDefined] = State.Gestating;
            // Assigning through the indexer replaces the PregCheckQuestion entry set earlier in
            // this table, so the stored result for that event in Gestating is OpenEligible.
            transitionToState[Transition.PregCheckQuestion] = State.OpenEligible;
            // DeletePastEntries maps to OpenEligible in all six states.
            transitionToState[Transition.DeletePastEntries] = State.OpenEligible;
            transitionToState[Transition.RemovalCullSubscriptionTransfer] = State.DeadCulledRemovedFromSubscription;
            States[State.Gestating] = transitionToState;

            // Lactating state
            transitionToState = new Dictionary<Transition, State>();
            transitionToState[Transition.NurseOff] = State.Weaned; // just the sow in this case
            transitionToState[Transition.Wean] = State.Weaned; // piglets also weaned, if we are weaning you're not lactating anymore
            // Fostering, part-weaning, litter death, litter treatment and piglet defects appear
            // only in this table and keep the sow Lactating. Transfer and Mating have no entry
            // here.
            transitionToState[Transition.PigTreatment] = State.Lactating;
            transitionToState[Transition.FosterOff] = State.Lactating;
            transitionToState[Transition.FosterOn] = State.Lactating;
            transitionToState[Transition.LocChange] = State.Lactating;
            transitionToState[Transition.LitterDeath] = State.Lactating;
            transitionToState[Transition.LitterTreatment] = State.Lactating;
            transitionToState[Transition.PartWean] = State.Lactating;
            transitionToState[Transition.GeneralInfo] = State.Lactating;
            transitionToState[Transition.ToBeCulled] = State.Lactating;
            transitionToState[Transition.Retag] = State.Lactating;
            transitionToState[Transition.UserDefined] = State.Lactating;
            transitionToState[Transition.PigletDefect] = State.Lactating;
            transitionToState[Transition.DeletePastEntries] = State.OpenEligible;
            States[State.Lactating] = transitionToState;

            // Weaned state
            transitionToState = new Dictionary<Transition, State>();
            // Weaned accepts Mating straight to Gestating. NurseOn appears only here and keeps the
            // sow Weaned, while NurseOff is the Lactating event that leads into Weaned.
            transitionToState[Transition.Mating] = State.Gestating;
            transitionToState[Transition.HeatNoService] = State.OpenEligible;
            transitionToState[Transition.NurseOn] = State.Weaned;
            transitionToState[Transition.GeneralInfo] = State.Weaned;
            transitionToState[Transition.PigTreatment] = State.Weaned;
            transitionToState[Transition.LocChange] = State.Weaned;
            transitionToState[Transition.Transfer] = State.Weaned;
            transitionToState[Transition.Retag] = State.Weaned;
            transitionToState[Transition.UserDefined] = State.Weaned;
            transitionToState[Transition.DeletePastEntries] = State.OpenEligible;
            transitionToState[Transition.RemovalCullSubscriptionTransfer] = State.DeadCulledRemovedFromSubscription;
            States[State.Weaned] = transitionToState;

            // Dead, Culled or removed state
            transitionToState = new Dictionary<Transition, State>();
            // The end state accepts only DeletePastEntries, which reopens the record as
            // OpenEligible; every other event is refused.
            transitionToState[Transition.DeletePastEntries] = State.OpenEligible;
            States[State.DeadCulledRemovedFromSubscription] = transitionToState;

            // Set last, so a call that throws partway leaves the flag false and the next call
            // rebuilds States from scratch.
            initialized = true; // we don't have to come back
        }

        /// <summary>
        /// Returns an empty list of next states. FemaleState must be initialized first.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static ArrayList GetNextStates(State state)
        {
            // Unlike ApplyTransition, this does not build the tables itself: Initialize must run
            // first, or the call throws.
            if (initialized == false) throw new Exception("FemaleState not initialized");

            ArrayList eligibles2 = new ArrayList(30);
            ArrayList eligibles = new ArrayList();
            return eligibles;
        }

        /// <summary>
        /// DEFINITION: Checks whether a transition is allowed from the given state.
        /// FemaleState is initialized here if it has not been already.
        /// </summary>
        /// <param name="state">The state the sow is in currently</param>
        /// <param name="transition">The transition to apply i.e. mating, farrowing etc.</param>
        /// <returns>True if the transition is allowed for the current state; false if not</returns>
        public static bool ApplyTransition(State state, Transition transition)
        {
            // Lazy build, so this method can be used without calling Initialize first.
            if (initialized == false) Initialize();
            // Only checks that the event is allowed; it neither returns nor stores the resulting
            // state, and it leaves StateValue unchanged. For example, (Weaned, Mating) gives true
            // and (Lactating, Mating) gives false. The outer check fails only for values outside
            // the six named states, such as (State)0, which give false rather than an exception.
            if (States.ContainsKey(state) == true)
                return States[state].ContainsKey(transition);
            else
                return false;
        }

        /// <summary>
        /// DEFINITION: Returns an empty list of start states for the given transition.
        /// </summary>
        /// <param name="transition">The transition in question, i.e. Farrowing, Mating, etc.</param>
        /// <returns>An empty list of FemaleState.State</returns>
        public static List<State> GetTransitionStartStates(Transition transition)
        {
            // No initialization check here; each call returns a new list owned by the caller.
            List<State> eligibles = new List<State>();

            return eligibles;
        }

        /// <summary>
        /// DEFINITION: Returns an empty list of end states for the given transition.
        /// </summary>
        /// <param name="transition"></param>
        /// <returns></returns>
        public static ArrayList GetTransitionEndStates(Transition transition)
        {
            // Needs no initialization; each call returns a new ArrayList.
            ArrayList eligibles = new ArrayList();
            return eligibles;
        }

        /// <summary>
        /// DEFINITION: Get a dictionary of all the possible state transitions that are allowed
        /// for the given state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static Dictionary<Transition, State> GetTransitionsFromState(State state)
        {
            // Returns the shared inner dictionary itself, so any change a caller makes alters the
            // table for every user. It throws NullReferenceException if Initialize has not run,
            // and KeyNotFoundException for a value outside the six states.
            return States[state];
        }
    }
}
