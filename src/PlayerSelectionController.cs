/*
 * Runs the character selection screen. On enable it spawns one copy of every character prefab,
 * attaches a racquet to each model's right wrist, parks them all at a shared spot and stands the
 * human player's chosen character at a fixed point in front of the camera. NextPlayer and
 * PreviousPlayer cycle the selected index with wraparound, swap the two models, and refresh the
 * meters, labels and lock UI; they also store the choice in SquashMatchParams. Next and Back start
 * camera or fader animations that FixedUpdate steps, and each event handler removes the listener
 * that was added just before its animation began. Buy unlocks characters with score, and a
 * finished rewarded ad adds score and counts the label up.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SquashAICommon;
using SquashEvents;
using SquashGenerics;
using UnityEngine.Advertisements;
using AssemblyCSharp;
public class PlayerSelectionController : MonoBehaviour {

    public GameObject MainCam;
    public GameObject SelectionScreen;
    public Transform[] characterPrefabs;
    public Transform squashRacquetPrefab;
    public GameObject PlayerNameLabel;
    public Transform PlayerSelectionScreenHumanPlayerScoreLabel;
    public Transform StadiumSelectionScreenHumanPlayerScoreLabel;
    public Transform PlayerCountLabel;
    public GameObject LockIcon;
    public GameObject UnlockUI;
    public GameObject ScorePanel;
    public GameObject MainMenuScreen;
    public Canvas PlayerSelectionMenu;
    public Canvas StadiumSelectionMenu;

    /// <summary>
    /// Created anew by each Back call and stepped only while bScreenFadeAnimationStarted is set.
    /// </summary>
    private AnimationParamController screenFadeAnimParamController;
    /// <summary>
    /// Checked first in FixedUpdate, so while it is set the stadium move controller is not stepped;
    /// only OnEnable clears it.
    /// </summary>
    private bool bScreenFadeAnimationStarted;
    private AnimationParamController moveToStadiumSelectViewAnimParamController;
    private bool bMoveToStadiumSelectViewAnimationStarted;

    public AudioSource SelectionAudio;
    public AudioSource ButtonSelectAudio;
    public AudioSource BuySuccessfulAudio;

    //Characteristics of human selected player
    public Image PlayerPowerMeter;
    public Image PlayerSpeedMeter;
    public Image PlayerStaminaMeter;
    public Image PlayerRatingMeter;

    //Controls for Unity Reward Video to watch Ads
    public GameObject RewardUI; 
    /// <summary>
    /// Reward amount of the latest finished ad; OnRewardedAdComplete sets it before ScoreAwarded
    /// reads it.
    /// </summary>
    private int scoreReward;
    public GameObject StadiumSelectionScreenRewardUI;

    //List of loaded characters
    Transform[] loadedCharacters = new Transform[GameConstants.TOTAL_CHARACTERS];

    /// <summary>
    /// Stays -1 until OnEnable finds a prefab whose name equals the human player name in
    /// SquashMatchParams.
    /// </summary>
    int selectedHumanPlayerIndex = -1;
   
    // Use this for initialization
    void OnEnable() {
        // Camera pose for this screen; Next later enables the camera Animator to move it toward
        // the stadium view.
        MainCam.transform.position = GameConstants.PlayerSelectionScreenCamPos;
        MainCam.transform.eulerAngles = GameConstants.PlayerSelectionScreenCamOrientation;
        MainCam.GetComponent<Camera>().fieldOfView = GameConstants.PlayerSelectionScreenCamFOV;

        SelectionAudio.Play();

        // The single & evaluates both operands, but the result matches && because both sides are
        // bools.
        if (NormalRewardVideoAdController.Instance.HasMoreAdsToShow() & Advertisement.IsReady("rewardedVideo")) {
            RewardUI.SetActive(true);
        }

        // Each pass spawns one character; the prefab matching the stored human name sets the
        // index, the name label and the stat meters.
        for (int i = 0; i < GameConstants.TOTAL_CHARACTERS; ++i) {
            if (characterPrefabs[i].transform.name.Equals(SquashMatchParams.Instance.HumanPlayerName)) {
                selectedHumanPlayerIndex = i;
                PlayerNameLabel.GetComponent<Text>().text = characterPrefabs[selectedHumanPlayerIndex].transform.name.ToUpper();
            }

            // Parented under this controller, and kept in loadedCharacters so OnDisable can
            // destroy it.
            Transform tempTransform = Instantiate<Transform>(characterPrefabs[i].transform);
            loadedCharacters[i] = tempTransform;
            tempTransform.SetParent(transform);

            if (characterPrefabs[i].transform.name.Equals(SquashMatchParams.Instance.HumanPlayerName)) {
                // Stats are divided by 10 to fit fillAmount's 0 to 1 range, so a HitPower of 7
                // fills 0.7 of the meter.
                PlayerPowerMeter.fillAmount = tempTransform.GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.HitPower / 10.0f;
                PlayerSpeedMeter.fillAmount = tempTransform.GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Speed / 10.0f;
                PlayerStaminaMeter.fillAmount = tempTransform.GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Stamina / 10.0f;
                PlayerRatingMeter.fillAmount = tempTransform.GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Rating / 10.0f;
            }

            // The racquet is attached while the model is still at its spawn position; the helper
            // puts back whatever position it finds.
            LoadAndParentSquashRacquetPrefabToPlayer(loadedCharacters[i]);
            // Shared parking spot, ten units less than the camera's z; NextPlayer and
            // PreviousPlayer return models to the same point.
            tempTransform.position = new Vector3(0, 0, GameConstants.PlayerSelectionScreenCamPos.z - 10);
            tempTransform.localRotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        }

        // Only the selected model is moved to the standing point in view.
        loadedCharacters[selectedHumanPlayerIndex].position = GameConstants.HumanPlayerSelectionStandingPoint;
        PlayerSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>().text = GameData.Instance.HumanPlayerScore.ToString();
        // Display is one-based: index 0 with eight characters would read "(1 of 8)".
        PlayerCountLabel.GetComponent<Text>().text = "(" + (selectedHumanPlayerIndex + 1) + " of " + GameConstants.TOTAL_CHARACTERS + ")";

        // Lock UI starts hidden whatever the selected character's state; only NextPlayer and
        // PreviousPlayer show it.
        LockIcon.SetActive(false);
        UnlockUI.SetActive(false);

        // Right padding is 1% of the screen resolution width, rounded up: a width of 1920 gives
        // 19.2, which becomes 20.
        ScorePanel.GetComponent<HorizontalLayoutGroup>().padding.right = System.Convert.ToInt32(Mathf.Ceil(Screen.currentResolution.width * 0.01f));

        // Clearing both flags keeps FixedUpdate from stepping controllers left over from an
        // earlier visit to this screen.
        bScreenFadeAnimationStarted = false;
        bMoveToStadiumSelectViewAnimationStarted = false;

        PlayerSelectionMenu.enabled = true;
    }

    // Use this for initialization
    void Start() {
        
    }

    /// <summary>
    /// At most one controller is stepped per fixed step, and the fade takes priority, so animation
    /// pacing follows the physics timestep.
    /// </summary>
    private void FixedUpdate()
    {
        if (bScreenFadeAnimationStarted)
        {
            screenFadeAnimParamController.Update();
            return;
        }

        if (bMoveToStadiumSelectViewAnimationStarted)
        {
            moveToStadiumSelectViewAnimParamController.Update();
            return;
        }
    }

    // Update is called once per frame
    void Update() {
        
	}

    /// <summary>
    /// Passed as callbacks to AnimationParamController; they set or clear the Animator's "Start"
    /// bool.
    /// </summary>
    void setAnimationParams(Animator AnimatorComponent) {
        AnimatorComponent.SetBool("Start", true);
    }

    void resetAnimationParams(Animator AnimatorComponent)
    {
        AnimatorComponent.SetBool("Start", false);
    }

    /// <summary>
    /// Runs when Back's fade-out finishes. It swaps this screen for the main menu while the
    /// controller is paused, then resumes and resets it. Removing the listener means the next Back
    /// call leaves exactly one listener registered.
    /// </summary>
    void On_Screen_Fade_Out_Complete(Screen_Fade_Out_Complete evt)
    {
        screenFadeAnimParamController.Pause();

        PlayerSelectionMenu.enabled = false;
        SelectionScreen.SetActive(false);
        MainMenuScreen.SetActive(true);
      
        screenFadeAnimParamController.Resume();
        screenFadeAnimParamController.Reset();

        EventRouter.Instance.RemoveListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
    }

    /// <summary>
    /// Runs when the camera reaches the stadium view. Disabling the camera Animator stops it from
    /// driving the camera transform any further, and removing the listener keeps a later Next call
    /// from registering a duplicate.
    /// </summary>
    void On_Move_To_StadiumSelect_View_Done(Move_To_StadiumSelect_View_Done evt)
    {
        if (NormalRewardVideoAdController.Instance.HasMoreAdsToShow() && Advertisement.IsReady("rewardedVideo"))
        {
            StadiumSelectionScreenRewardUI.SetActive(true);
        }

        StadiumSelectionMenu.enabled = true;

        EventRouter.Instance.RemoveListener<Move_To_StadiumSelect_View_Done>(On_Move_To_StadiumSelect_View_Done);

        MainCam.GetComponent<Animator>().enabled = false;

        moveToStadiumSelectViewAnimParamController.Reset();
    }

    /// <summary>
    /// Finds the wrist bone by its full hierarchy path. SetParent keeps the racquet's world
    /// position, so the character is briefly moved to the origin. That way the racquet's spawned
    /// placement counts as an offset from the character at the origin, and it follows the wrist
    /// when the character is moved back.
    /// </summary>
    void LoadAndParentSquashRacquetPrefabToPlayer(Transform tr)
    {
		Transform racquetTr = Instantiate<Transform>(squashRacquetPrefab);
       
        //Temporarily move the character, so that the pivot point changes, so that when you set the parent of the racquet to the hand of the player
        //, the racquet doesn't get messed up

        Transform rightArmWristBone = tr.Find("Spine_Root/Spine_1/Spine_2/Right_Clavical1/Right_Sholder1/Right_Elbow1/Right_Wrist1");

        // Saved so the character can be returned to exactly where it stood.
        Vector3 temp = tr.position;
        tr.position = Vector3.zero;
 
        racquetTr.SetParent(rightArmWristBone);

        tr.position = temp;
    }

    /// <summary>
    /// Picks the opponent at random from the other unlocked characters. Random.Range with int
    /// bounds excludes the max, so three candidates give an index from 0 to 2.
    /// </summary>
    public void Next() {
        //Only an unlocked player can start the match
        if (!GameData.Instance.isPlayerLocked(selectedHumanPlayerIndex)) {
            ButtonSelectAudio.Play();

            List<int> unlockedPlayerIndexes = GameData.Instance.getAllOtherUnlockedPlayerIndexes(selectedHumanPlayerIndex);

            int random = UnityEngine.Random.Range(0, unlockedPlayerIndexes.Count);

            SquashMatchParams.Instance.setBot(characterPrefabs[unlockedPlayerIndexes[random]].transform.name);

            PlayerSelectionMenu.enabled = false;

            // Subscribed before the animation starts so the completion event cannot arrive first.
            EventRouter.Instance.AddListener<Move_To_StadiumSelect_View_Done>(On_Move_To_StadiumSelect_View_Done);

            // The Animator is enabled before init, because On_Move_To_StadiumSelect_View_Done
            // disables it again.
            moveToStadiumSelectViewAnimParamController = new AnimationParamController(MainCam.GetComponent<Animator>(), setAnimationParams, resetAnimationParams);
            MainCam.GetComponent<Animator>().enabled = true;
            moveToStadiumSelectViewAnimParamController.init();
            bMoveToStadiumSelectViewAnimationStarted = true;
        }
    }

    /// <summary>
    /// Stops the menu music and fades out; the screen swap happens later in
    /// On_Screen_Fade_Out_Complete.
    /// </summary>
    public void Back()
    {
        ButtonSelectAudio.Play();
        SelectionAudio.Stop();

        screenFadeAnimParamController = new AnimationParamController(ScreenFader.Instance.FaderObject.GetComponent<Animator>(), setAnimationParams, resetAnimationParams);
        bScreenFadeAnimationStarted = true;

        EventRouter.Instance.AddListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);

        screenFadeAnimParamController.init();

        //A locked character can't stay selected, so fall back to the first character
        if (GameData.Instance.isPlayerLocked(selectedHumanPlayerIndex))
        {
            // A locked choice is not kept: the stored human player is reset to the first prefab's
            // name.
            SquashMatchParams.Instance.setHumanPlayer(characterPrefabs[0].transform.name);
        }
    }

    /// <summary>
    /// A price of zero makes the method return without doing anything, and so does a score below
    /// the price. On success the score labels are refilled from GameData after UnlockPlayer, and
    /// the button text is set to "0".
    /// </summary>
    public void Buy() {
        int priceOfPlayer = GameData.Instance.getPriceOfPlayer(selectedHumanPlayerIndex);

        if (priceOfPlayer != 0)
        {
            if (priceOfPlayer <= GameData.Instance.HumanPlayerScore)
            {
                BuySuccessfulAudio.Play();

                GameData.Instance.UnlockPlayer(selectedHumanPlayerIndex);

                LockIcon.SetActive(false);

                PlayerSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>().text = GameData.Instance.HumanPlayerScore.ToString();
                
                StadiumSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>().text = GameData.Instance.HumanPlayerScore.ToString();

                UnlockUI.transform.FindChild("UnlockPlayerButton").FindChild("Text").GetComponent<Text>().text = "0";
            }
        }
    }

    /// <summary>
    /// Parks the current model, then advances with wraparound: the last index plus one wraps to 0
    /// through the modulo.
    /// </summary>
    public void NextPlayer() {
        ButtonSelectAudio.Play();
        loadedCharacters[selectedHumanPlayerIndex].position = new Vector3(0, 0, GameConstants.PlayerSelectionScreenCamPos.z - 10);
        selectedHumanPlayerIndex = (selectedHumanPlayerIndex + 1) % GameConstants.TOTAL_CHARACTERS;
        loadedCharacters[selectedHumanPlayerIndex].position = GameConstants.HumanPlayerSelectionStandingPoint;

        // Stored at once, so Back and Next see the current choice.
        SquashMatchParams.Instance.setHumanPlayer(characterPrefabs[selectedHumanPlayerIndex].transform.name);

        PlayerPowerMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.HitPower / 10.0f;
        PlayerSpeedMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Speed / 10.0f;
        PlayerStaminaMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Stamina / 10.0f;
        PlayerRatingMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Rating / 10.0f;

        PlayerNameLabel.GetComponent<Text>().text = characterPrefabs[selectedHumanPlayerIndex].transform.name.ToUpper();
        PlayerCountLabel.GetComponent<Text>().text = "(" + (selectedHumanPlayerIndex + 1) + " of " + GameConstants.TOTAL_CHARACTERS + ")";

        // The lock state controls both the icon and the unlock panel; the price text is only
        // refreshed while locked.
        var is_locked = GameData.Instance.isPlayerLocked(selectedHumanPlayerIndex);

        LockIcon.SetActive(is_locked);
        UnlockUI.SetActive(is_locked);

        if (is_locked) {
            UnlockUI.transform.FindChild("UnlockPlayerButton").FindChild("Text").GetComponent<Text>().text = GameData.Instance.getPriceOfPlayer(selectedHumanPlayerIndex).ToString();
        }
    }

    /// <summary>
    /// Mirror of NextPlayer, stepping backward: going below 0 wraps to the last index.
    /// </summary>
    public void PreviousPlayer() {
        ButtonSelectAudio.Play();
        loadedCharacters[selectedHumanPlayerIndex].position = new Vector3(0, 0, GameConstants.PlayerSelectionScreenCamPos.z - 10);
        selectedHumanPlayerIndex--;
        if (selectedHumanPlayerIndex < 0) {
            selectedHumanPlayerIndex = GameConstants.TOTAL_CHARACTERS - 1;
        }
        loadedCharacters[selectedHumanPlayerIndex].position = GameConstants.HumanPlayerSelectionStandingPoint;

        SquashMatchParams.Instance.setHumanPlayer(characterPrefabs[selectedHumanPlayerIndex].transform.name);

        PlayerPowerMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.HitPower / 10.0f;
        PlayerSpeedMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Speed / 10.0f;
        PlayerStaminaMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Stamina / 10.0f;
        PlayerRatingMeter.fillAmount = loadedCharacters[selectedHumanPlayerIndex].GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics.Rating / 10.0f;

        PlayerNameLabel.GetComponent<Text>().text = characterPrefabs[selectedHumanPlayerIndex].transform.name.ToUpper();
        PlayerCountLabel.GetComponent<Text>().text = "(" + (selectedHumanPlayerIndex + 1) + " of " + GameConstants.TOTAL_CHARACTERS + ")";

        var is_locked = GameData.Instance.isPlayerLocked(selectedHumanPlayerIndex);

        LockIcon.SetActive(is_locked);
        UnlockUI.SetActive(is_locked);

        if (is_locked) {
            UnlockUI.transform.FindChild("UnlockPlayerButton").FindChild("Text").GetComponent<Text>().text = GameData.Instance.getPriceOfPlayer(selectedHumanPlayerIndex).ToString();
        }
    }

    /// <summary>
    /// The button is hidden before the ad starts, and HandleShowResult receives the outcome.
    /// </summary>
    public void ShowRewardedAd()
    {
        RewardUI.SetActive(false);
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// The stadium score label jumps straight to the new total, while the player screen label
    /// counts up in ScoreAwarded.
    /// </summary>
    void OnRewardedAdComplete() {
        NormalRewardVideoAdController.Instance.NormalVideoRewardCompleted();
        //Code for awarding score
        //Score award: 150
        scoreReward = GameConstants.NormalRewardForVideoAd;
        StadiumSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>().text = (GameData.Instance.HumanPlayerScore + scoreReward).ToString();
        StartCoroutine(ScoreAwarded());
    }

    /// <summary>
    /// Saves the new total first, then raises the label by RewardScoreRenderIncrement each frame.
    /// That increment must be positive for the loop to end. The last line sets the exact total
    /// because the loop can stop short: a reward of 150 with a step of 40 shows 0, 40, 80 and 120,
    /// then 150.
    /// </summary>
    IEnumerator ScoreAwarded() {
        Text scoreLabelText = PlayerSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>();
        int score = GameData.Instance.HumanPlayerScore;
        GameData.Instance.Save(GameData.Instance.HumanPlayerScore + scoreReward);
        for (int i = 0; i < scoreReward; i+=GameConstants.RewardScoreRenderIncrement) {
            scoreLabelText.text = (score + i).ToString();
            yield return null;
        }
        scoreLabelText.text = (score + scoreReward).ToString();
    }

    /// <summary>
    /// Only a finished ad grants the reward; skipped and failed results do nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    OnRewardedAdComplete();    
                    break;
                }
            case ShowResult.Skipped:
                {
                    break;
                }
            case ShowResult.Failed:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Destroying each character object also removes the racquet parented under its wrist, so
    /// OnEnable can spawn a fresh set next time.
    /// </summary>
    public void OnDisable()
    {
        //To unload the characters we have loaded, when the menu disables
        for (int i = 0; i < GameConstants.TOTAL_CHARACTERS; ++i)
        {
                Destroy(loadedCharacters[i].gameObject);
        }
    }
}
