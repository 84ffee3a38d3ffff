// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System;
using System.Collections;

namespace UnityEngine
{
    // The engine finds a script's messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
    // OnAnimatorIK, OnDisable, OnDestroy, OnTriggerEnter/Exit) by name, private or inherited, as Unity does.
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool live;

        // Runs the routine to its first yield now; each `yield return` (null, 0, ...) resumes it once per frame,
        // after Update. It stops when the object is deactivated or destroyed.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal bool done;
    }
}
