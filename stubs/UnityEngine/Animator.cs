// Stand-in for the Unity engine (UnityEngine): the Animator, which plays the states of the controller it is given.
// The controller's content (AnimatorController, AnimatorState, AnimatorStateTransition) is what the editor builds and
// a controller asset holds; the host's part (start/) makes it in code, with the editor's names. Each frame, after
// Update, an Animator takes the first transition whose conditions hold (a trigger is used up by it), calls the state
// machine behaviours' OnStateExit/OnStateEnter, moves the state's time on and sends the events of the state's clip that
// fall in that step to its object (SendMessage), as Unity does. No controller: it keeps its values, nothing plays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

    public struct AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
        public float threshold;
    }

    /// <summary>A transition to another state: taken when all its conditions hold and, with an exit time, once the
    /// state has played that part of its length.</summary>
    public class AnimatorStateTransition
    {
        public AnimatorState destinationState;
        public bool hasExitTime;
        public float exitTime = 1f;
        public bool canTransitionToSelf = true;
        public List<AnimatorCondition> conditions = new List<AnimatorCondition>();

        public void AddCondition(AnimatorConditionMode mode, float threshold, string parameter)
        {
            conditions.Add(new AnimatorCondition { mode = mode, threshold = threshold, parameter = parameter });
        }
    }

    /// <summary>A state: the clip it plays (its length, its events; none is a state of no length), the state machine
    /// behaviours on it and its transitions.</summary>
    public class AnimatorState
    {
        public string name;
        public AnimationClip motion;
        public float speed = 1f;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

        public float length { get { return motion != null ? motion.length : 0f; } }
        public bool loop { get { return motion != null && motion.wrapMode == WrapMode.Loop; } }

        public T AddStateMachineBehaviour<T>() where T : StateMachineBehaviour
        {
            T behaviour = ScriptableObject.CreateInstance<T>();
            behaviours.Add(behaviour);
            return behaviour;
        }

        public AnimatorStateTransition AddTransition(AnimatorState destinationState)
        {
            var transition = new AnimatorStateTransition { destinationState = destinationState };
            transitions.Add(transition);
            return transition;
        }
    }

    /// <summary>An animator controller asset: its states (the first added is the default one) and the transitions
    /// from any state.</summary>
    public class AnimatorController : RuntimeAnimatorController
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public AnimatorState defaultState;
        public List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();

        public AnimatorState AddState(string name, AnimationClip motion = null)
        {
            var state = new AnimatorState { name = name, motion = motion };
            states.Add(state);
            if (defaultState == null) defaultState = state;
            if (motion != null) animationClips = animationClips.Concat(new[] { motion }).Distinct().ToArray();
            return state;
        }

        public AnimatorStateTransition AddAnyStateTransition(AnimatorState destinationState)
        {
            var transition = new AnimatorStateTransition { destinationState = destinationState };
            anyStateTransitions.Add(transition);
            return transition;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float stateLength;
        public float normalizedTime { get; internal set; }
        public float length { get { return stateLength; } }
        public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
        public int fullPathHash { get { return shortNameHash; } }
        public bool IsName(string name) { return stateName == name || (stateName != null && name.EndsWith("." + stateName)); }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] private readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] private readonly Dictionary<AnimatorState, StateMachineBehaviour[]> behaviours = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
        [NonSerialized] private string state = "";
        [NonSerialized] private AnimatorState current;
        [NonSerialized] private AnimatorState pending;
        [NonSerialized] private float time;
        [NonSerialized] private bool evaluated;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) ? v : triggers.Contains(name); }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void Play(string stateName) { Play(stateName, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        /// <summary>With a controller, its named state is entered at the next update.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            pending = Controller?.states.FirstOrDefault(s => s.name == stateName) ?? pending;
        }

        /// <summary>The parameters are cleared and the controller starts again from its default state.</summary>
        public void Rebind()
        {
            ints.Clear(); floats.Clear(); bools.Clear(); triggers.Clear();
            current = pending = null;
        }

        public void Update(float deltaTime) { Step(deltaTime); }

        /// <summary>The state being played and how far (with no controller, the state entered is over at once).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) return new AnimatorStateInfo { stateName = state, normalizedTime = 1f };
            return new AnimatorStateInfo { stateName = current.name, stateLength = current.length, normalizedTime = current.length > 0f ? time / current.length : 1f };
        }

        private AnimatorController Controller { get { return runtimeAnimatorController as AnimatorController; } }

        /// <summary>The frame's animation update (Host.Frame, after Update and the coroutines).</summary>
        internal void Step(float deltaTime)
        {
            AnimatorController controller = Controller;
            if (controller == null || controller.defaultState == null) return;
            if (pending != null) { AnimatorState next = pending; pending = null; Enter(next); }
            else if (current == null) Enter(controller.defaultState);
            else
            {
                AnimatorStateTransition transition = controller.anyStateTransitions.Where(t => t.canTransitionToSelf || t.destinationState != current)
                    .Concat(current.transitions).FirstOrDefault(Holds);
                if (transition != null)
                {
                    foreach (AnimatorCondition c in transition.conditions) if (c.mode == AnimatorConditionMode.If) triggers.Remove(c.parameter);
                    Enter(transition.destinationState);
                }
            }
            if (Object.IsNull(this) || current == null) return;
            Advance(deltaTime * speed * current.speed);
        }

        private bool Holds(AnimatorStateTransition t)
        {
            if (t.hasExitTime && (current.length > 0f ? time / current.length : 1f) < t.exitTime) return false;
            foreach (AnimatorCondition c in t.conditions)
            {
                float value = ints.TryGetValue(c.parameter, out int i) ? i : floats.TryGetValue(c.parameter, out float f) ? f : 0f;
                bool on = GetBool(c.parameter);
                bool holds = c.mode == AnimatorConditionMode.If ? on
                    : c.mode == AnimatorConditionMode.IfNot ? !on
                    : c.mode == AnimatorConditionMode.Greater ? value > c.threshold
                    : c.mode == AnimatorConditionMode.Less ? value < c.threshold
                    : c.mode == AnimatorConditionMode.Equals ? value == c.threshold
                    : value != c.threshold;
                if (!holds) return false;
            }
            return true;
        }

        private void Enter(AnimatorState next)
        {
            if (current != null) foreach (StateMachineBehaviour b in Behaviours(current)) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            current = next;
            time = 0f;
            evaluated = false;
            foreach (StateMachineBehaviour b in Behaviours(current)) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        /// <summary>Each animator has its own copies of a state's behaviours, as in Unity.</summary>
        private StateMachineBehaviour[] Behaviours(AnimatorState s)
        {
            if (!behaviours.TryGetValue(s, out StateMachineBehaviour[] list))
                behaviours[s] = list = s.behaviours.Select(b => (StateMachineBehaviour)Instantiate(b)).ToArray();
            return list;
        }

        /// <summary>Moves the state's time on and sends the clip's events in (from, to]; a state's first step includes its start.</summary>
        private void Advance(float step)
        {
            AnimatorState playing = current;
            float length = playing.length, from = time, to = time + step;
            time = to;
            if (playing.motion == null) { evaluated = true; return; }
            foreach (AnimationEvent e in playing.motion.events.OrderBy(e => e.time))
            {
                for (float cycle = playing.loop && length > 0f ? (float)Math.Floor(from / length) * length : 0f; ; cycle += length)
                {
                    float at = e.time + cycle;
                    if (at > to || current != playing || Object.IsNull(this)) break;
                    if (at > from || (!evaluated && at == from)) Send(e);
                    if (!playing.loop || length <= 0f) break;
                }
            }
            evaluated = true;
        }

        /// <summary>An animation event calls the function on every script of the object, with the event's argument of the function's type.</summary>
        private void Send(AnimationEvent e)
        {
            bool received = false;
            foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Life.Find(b.GetType(), e.functionName);
                if (m == null) continue;
                received = true;
                Type p = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
                object arg = p == null ? null : p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? e.stringParameter : p == typeof(AnimationEvent) ? (object)e : null;
                Life.Call(b, e.functionName, arg);
            }
            if (!received) Debug.LogError("'" + name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
        }
    }
}
