/*
 * Shows the logo scene for GameConstants.TimeOutForLogoScene seconds, then starts the screen-fader
 * animation. When the fade-out-complete event arrives, it loads the GameStartup scene. The event
 * listener is added in OnEnable and removed in OnDisable.
 */
using AssemblyCSharp;
using UnityEngine;
using System.Collections;
using SquashAICommon;
using SquashGenerics;
using SquashEvents;

public class LogoSceneController : MonoBehaviour
{
    //PrefabsRef variables
    private AnimationParamController animParamController;
    bool bAnimationStarted;

    /// <summary>
    /// Yields once per frame and subtracts deltaTime each time. The loop ends once the timer drops
    /// below zero, and only then does the fade start.
    /// </summary>
    private IEnumerator WaitToGameStartup()
    {
        float timer = GameConstants.TimeOutForLogoScene;

        while (timer >= 0.0f)
        {
            yield return 0;
            timer -= Time.deltaTime;
        }

        animParamController.init();
        bAnimationStarted = true;
    }

    void OnEnable()
    {
        animParamController = new AnimationParamController(ScreenFaderWithLoading.Instance.FaderObject.GetComponent<Animator>(), setAnimationParams, resetAnimationParams);
        bAnimationStarted = false;
        EventRouter.Instance.AddListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
    }

    void Start()
    {
        StartCoroutine(WaitToGameStartup());
    }

    void FixedUpdate()
    {
        // The fader controller is driven only after the wait ends.
        if (bAnimationStarted)
        {
            animParamController.Update();
        }
    }

    void Update()
    {
    }

    void setAnimationParams(Animator AnimatorComponent)
    {
        AnimatorComponent.SetBool("Start", true);
    }

    void resetAnimationParams(Animator AnimatorComponent)
    {
        AnimatorComponent.SetBool("Start", false);
    }

    void On_Screen_Fade_Out_Complete(Screen_Fade_Out_Complete evt)
    {
        // The fader animation is paused while the GameStartup scene load is requested, then
        // resumed.
        animParamController.Pause();
        Application.LoadLevel("GameStartup");
        animParamController.Resume();
    }
    public void OnDisable()
    {
        animParamController.Reset();
        EventRouter.Instance.RemoveListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
    }
}
