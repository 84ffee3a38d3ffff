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
        public int GetInteger(string name) { return Get(name) is int ? (int)Get(name) : 0; }

        public void SetFloat(string name, float value) { Set(name, value); }
        public float GetFloat(string name) { return Get(name) is float ? (float)Get(name) : 0f; }

        public void SetTrigger(string name) { Set(name, true); }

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

    // Legacy clip player: remembers the clip playing until Stop. The host watches Played.
    public class Animation : Behaviour
    {
        public static event Action<Animation, string> Played;

        [NonSerialized] bool m_Playing;
        [NonSerialized] string m_Clip;

        public bool isPlaying { get { return m_Playing; } }

        public bool Play() { return Play(null); }

        public bool Play(string animation)
        {
            m_Playing = true;
            m_Clip = animation;
            if (Played != null) Played(this, animation);
            return true;
        }

        public void Stop() { m_Playing = false; }

        public bool IsPlaying(string name) { return m_Playing && m_Clip == name; }

        internal static void ClearListeners() { Played = null; }
    }
}
