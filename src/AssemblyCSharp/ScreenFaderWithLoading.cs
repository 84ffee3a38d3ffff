using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// <para>
    /// The fader for fades that end in a scene load (logo to menus, intro to match, match to
    /// menus). FaderObject is set in the scene: a GameObject whose Animator fades out when its
    /// bool "Start" is set and carries a ScreenFadeInOutObserver for the fade events.
    /// </para>
    /// <para>
    /// It registers itself in Awake and is kept across scene loads, so it must be in the first
    /// scene and wake before any script that reads Instance.
    /// </para>
    /// </summary>
    public class ScreenFaderWithLoading : MonoBehaviour
    {
        public static ScreenFaderWithLoading Instance { get; private set; }

        public GameObject FaderObject;

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }
}
