using UnityEngine;
using SquashGenerics;
using SquashEvents;

public class ScreenFadeInOutObserver : MonoBehaviour
{
    void Awake()
    {
        // Survives scene loads so fade events still fire across scene changes.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// To raise screen fade-in complete event
    /// </summary>
    public void Screen_Fade_In_Complete()
    {
        // Called by an animation event when fade-in finishes.
        EventRouter.Instance.Raise(new Screen_Fade_In_Complete());
    }

    /// <summary>
    /// To raise screen fade-out event
    /// </summary>
    public void Screen_Fade_Out_Complete()
    {
        // Called by an animation event when fade-out finishes.
        EventRouter.Instance.Raise(new Screen_Fade_Out_Complete());
    }
}
