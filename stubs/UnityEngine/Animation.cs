// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps its parameters; there are no clips or states here. The host watches ParameterSet to play a clip's part.
    public class Animator : Behaviour
    {
        public static event Action<Animator, string, object> ParameterSet;

        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public bool applyRootMotion { get; set; }

        public void SetBool(string name, bool value) { Set(name, value); }
        public bool GetBool(string name) { return Get(name) is bool && (bool)Get(name); }

        public void SetInteger(string name, int value) { Set(name, value); }

        public bool IsInTransition(int layerIndex) { return false; }

        // Head IK has nothing to move here.
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }

        void Set(string name, object value)
        {
            parameters[name] = value;
            if (ParameterSet != null) ParameterSet(this, name, value);
        }

        object Get(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) ? value : null;
        }

        internal static void ClearListeners() { ParameterSet = null; }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }

    // Legacy clip player: nothing plays here. The host watches Played.
    public class Animation : Behaviour
    {
        public static event Action<Animation, string> Played;

        public bool Play(string animation)
        {
            if (Played != null) Played(this, animation);
            return true;
        }

        public void Stop() { }

        internal static void ClearListeners() { Played = null; }
    }
}
