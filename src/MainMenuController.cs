/*
 * Runs the main menu. It plays menu audio and swaps the main, settings and credits panels. The
 * settings panel saves the chosen control scheme. Start game runs a screen fade, and when the fade
 * completes the menu is replaced by the player-selection screen.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using SquashUtils;
using SquashGenerics;
using SquashAICommon;
using SquashEvents;
using SquashHumanPlayer;


public class MainMenuController : MonoBehaviour
{
    public GameObject MainCam;

    public GameObject MainMenu;
    public GameObject SettingsMenu;
    public GameObject CreditsMenu;

    public Transform SwipeButton;
    public Transform GamePadButton;

    public GameObject SelectionScreen;
    //PrefabsRef variables
    private AnimationParamController animParamController;
    bool bAnimationStarted;
    public AudioSource ButtonSelectAudio;

    void OnEnable()
    {
        // ScreenToDisplay picks what appears on enable. MAIN_MENU places the camera and plays
        // music. PLAYER_SELECTION skips the menu and shows the selection screen right away, then
        // calls Reset on GameStartupController.
        switch(GameStartupController.Instance.ScreenToDisplay)
        {
            case (int)GameConstants.MenuType.MAIN_MENU:
                MainCam.transform.position = GameConstants.MainMenuScreenCamPos;
                MainCam.transform.eulerAngles = GameConstants.MainMenuScreenCamOrientation;
                MainCam.GetComponent<Camera>().fieldOfView = GameConstants.MainMenuScreenCamFOV;
                GetComponent<AudioSource>().Play();
                break;
            case (int)GameConstants.MenuType.PLAYER_SELECTION:
                gameObject.SetActive(false);
                SelectionScreen.SetActive(true);
                GameStartupController.Instance.Reset();
                break;
        }
        // Reset on each enable. This stops FixedUpdate from driving a fader controller left over
        // from an earlier fade.
        bAnimationStarted = false;
    }

    void Start()
    {

    }

    void FixedUpdate()
    {
        // animParamController exists only after StartGame, and this flag guards the update until
        // then.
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

    /// <summary>
    /// Hides the menu, shows the selection screen and resets the fader. It also removes the
    /// listener, so a later StartGame can subscribe again without duplicates.
    /// </summary>
    void On_Screen_Fade_Out_Complete(Screen_Fade_Out_Complete evt)
    {
        animParamController.Pause();
        gameObject.SetActive(false);
        SelectionScreen.SetActive(true);
        animParamController.Resume();
        animParamController.Reset();
        EventRouter.Instance.RemoveListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
    }
    public void StartGame()
    {
        ButtonSelectAudio.Play();
        GetComponent<AudioSource>().Stop();
        // A new fader controller is made on each StartGame, on the fader's Animator. The listener
        // is added before init starts the fade, so the completion event is not missed.
        animParamController = new AnimationParamController(ScreenFader.Instance.FaderObject.GetComponent<Animator>(), setAnimationParams, resetAnimationParams);
        bAnimationStarted = true;
        EventRouter.Instance.AddListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
        animParamController.init();
    }

    public void Settings()
    {
        ButtonSelectAudio.Play();
        MainMenu.SetActive(false);
        SettingsMenu.SetActive(true);

        // Highlights the saved control scheme in blue when the settings panel opens.
        switch(ControlSettings.Instance.controlType)
        {
            case ControlSettings.ControlType.SWIPE:
                SwipeButton.GetComponent<Text>().color=Color.blue;
                break;
            case ControlSettings.ControlType.GAMEPAD:
                GamePadButton.GetComponent<Text>().color=Color.blue;
                break;
        }
    }

    public void Credits()
    {
        ButtonSelectAudio.Play();
        MainMenu.SetActive(false);
        CreditsMenu.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void BackFromSettingsMenu()
    {
        ButtonSelectAudio.Play();
        MainMenu.SetActive(true);
        SettingsMenu.SetActive(false);
    }

    public void SwipeControlSelect()
    {
        ButtonSelectAudio.Play();
        // Saves the choice through ControlSettings. HumanPlayerController reads it to decide which
        // power meter charges.
        ControlSettings.Instance.Save(ControlSettings.ControlType.SWIPE);
        SwipeButton.GetComponent<Text>().color=Color.blue;
        GamePadButton.GetComponent<Text>().color=Color.white;
    }

    public void GamePadControlSelect()
    {
        ButtonSelectAudio.Play();
        ControlSettings.Instance.Save(ControlSettings.ControlType.GAMEPAD);
        SwipeButton.GetComponent<Text>().color=Color.white;
        GamePadButton.GetComponent<Text>().color=Color.blue;
    }
    
    public void BackFromCreditsMenu()
    {
        ButtonSelectAudio.Play();
        MainMenu.SetActive(true);
        CreditsMenu.SetActive(false);
    }
}
