/*
 * Runs a stadium selection screen. OnEnable clones every stadium prefab under this object and
 * shows only the one matching the current stadium in SquashMatchParams. Next and Prev step through
 * the clones, toggling the arrows, lock icon and price label, and StartGame moves on to the toss
 * screen only for an unlocked stadium. ExitToMainMenu starts a fader animation that FixedUpdate
 * advances each step, and the screens swap when Screen_Fade_Out_Complete arrives. A finished
 * rewarded ad saves bonus score and counts the label up, and OnDisable destroys the clones, so
 * each enable rebuilds them.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class StadiumSelectionController : MonoBehaviour
{
    public GameObject MainMenuScreen;
    public GameObject SelectionScreen;	
    public Canvas StadiumSelectionMenu;		
    public Transform[] stadiumPrefabs;

    public GameObject StadiumNameLabel;
    public Transform StadiumSelectionScreenHumanPlayerScoreLabel;
    public GameObject LockIcon;
    public GameObject UnlockUI;
    public Button NextButton;
    public Button PrevButton;
    public GameObject ScorePanel;
    public GameObject TossScreen;
	
	/// <summary>
	/// Holds one clone per prefab, indexed by position in stadiumPrefabs rather than by the number
	/// in the prefab name.
	/// </summary>
	private Transform[] loadedStadiums				= new Transform[GameConstants.TotalStadiums];
	
	/// <summary>
	/// Stays -1 until OnEnable finds a prefab whose name matches the current stadium, and stays -1
	/// if none match.
	/// </summary>
	private int selectedStadiumIndex				= -1;
	
	private SquashAICommon.AnimationParamController animParamController;
	/// <summary>
	/// Gates FixedUpdate, because animParamController is only created in ExitToMainMenu.
	/// </summary>
	private bool bAnimationStarted				= false;

    public AudioSource SelectionAudio;
    public AudioSource ButtonSelectAudio;
    public AudioSource BuySuccessfulAudio;

    public GameObject RewardUI;

    private int scoreReward;

    void OnEnable()
    {	
        for (int cntr = 0; cntr < GameConstants.TotalStadiums; cntr++)
        {
			// Prefab names are read as 1-based numbers, so a prefab named "3" maps to stadium
			// index 2.
			int indexOfStadium = System.Convert.ToInt32(stadiumPrefabs[cntr].transform.name) - 1;

            if (indexOfStadium == SquashMatchParams.Instance.CurrentStadium)
            {
				selectedStadiumIndex = cntr;
                // The label is looked up by array position, not by the parsed name number.
                StadiumNameLabel.GetComponent<Text>().text = GameConstants.StadiumNames[selectedStadiumIndex];
			}
			
			// Every prefab is cloned, so Next and Prev only need to toggle visibility.
			Transform tempStadiumClone = Instantiate(stadiumPrefabs[cntr].transform);            
			loadedStadiums[cntr] = tempStadiumClone;
			tempStadiumClone.SetParent(transform);
			
			if (indexOfStadium != SquashMatchParams.Instance.CurrentStadium)
            {
                tempStadiumClone.gameObject.SetActive(false);
            }	

		}

        StadiumSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>().text = GameData.Instance.HumanPlayerScore.ToString();
        LockIcon.SetActive(false);
        UnlockUI.SetActive(false);
        // The right padding is 1% of screen width, rounded up: a width of 1920 gives 19.2, so the
        // padding is 20.
        ScorePanel.GetComponent<HorizontalLayoutGroup>().padding.right = System.Convert.ToInt32(Mathf.Ceil(Screen.currentResolution.width * 0.01f));

        // Each arrow is enabled while there are arenas on its side of the current one.
        PrevButton.enabled = selectedStadiumIndex > 0;
        // Index 4 is the last position the arrows reach, matching the bounds checks in Next and
        // Prev.
        NextButton.enabled = selectedStadiumIndex < 4;

        // Cleared so a reopened screen doesn't drive the controller from the previous exit.
        bAnimationStarted = false;
    }
    
	// Use this for initialization
	void Start ()
	{

	}
	
	void FixedUpdate ()
	{
        if (bAnimationStarted)
        {
            // Advances the fader's animation state once per fixed step while the exit fade runs.
            animParamController.Update();			
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

    private void setAnimationParams(Animator AnimatorComponent)
    {
        // Passed as a callback to AnimationParamController to raise the fader's "Start" flag.
        AnimatorComponent.SetBool("Start", true);
    }

    private void resetAnimationParams(Animator AnimatorComponent)
    {
        // The matching callback that clears the "Start" flag.
        AnimatorComponent.SetBool("Start", false);
    }

    /// <summary>
    /// Swaps back to the main menu while the controller is paused, then resumes and resets it, and
    /// removes itself so later fades don't trigger it again.
    /// </summary>
    void On_Screen_Fade_Out_Complete(SquashEvents.Screen_Fade_Out_Complete evt)
    {
        animParamController.Pause();

        SelectionScreen.SetActive(false);
        StadiumSelectionMenu.enabled = false;
        MainMenuScreen.SetActive(true);

        animParamController.Resume();
        animParamController.Reset();

        SquashGenerics.EventRouter.Instance.RemoveListener<SquashEvents.Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
    }
	
	public void StartGame()
	{
		// For a locked stadium the button does nothing, not even play a sound.
		if (!GameData.Instance.isStadiumLocked (selectedStadiumIndex)) {
			ButtonSelectAudio.Play ();
			StadiumSelectionMenu.enabled = false;
			TossScreen.SetActive (true);
            SelectionAudio.Stop();

		}
	}

    public void Buy()
    {
        // A price of 0 skips the purchase entirely.
        int stadiumPrice = GameData.Instance.getPriceOfStadium(selectedStadiumIndex);
        if (stadiumPrice != 0)
        {
            // A score equal to the price is enough: a price of 500 with a score of 500 unlocks.
            // The label is then reread from GameData after the unlock.
            if (stadiumPrice <= GameData.Instance.HumanPlayerScore)
            {
                BuySuccessfulAudio.Play();
                GameData.Instance.UnlockStadium(selectedStadiumIndex);
                LockIcon.SetActive(false);
                StadiumSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>().text = GameData.Instance.HumanPlayerScore.ToString();
                UnlockUI.transform.FindChild("UnlockStadiumButton").FindChild("Text").GetComponent<Text>().text = "0";
            }
        }
	}
	
	public void Next()
	{
		// The old clone is hidden before the index moves, so only one stadium is ever visible.
		if (selectedStadiumIndex < 4) {
			ButtonSelectAudio.Play ();
			loadedStadiums [selectedStadiumIndex].gameObject.SetActive (false);	

            if (selectedStadiumIndex == 0)
            {
                PrevButton.enabled = true;
            }

            selectedStadiumIndex++;

            if (selectedStadiumIndex == 4)
            {
                NextButton.enabled = false;
            }

            loadedStadiums [selectedStadiumIndex].gameObject.SetActive (true);	
            // Saves the choice so the next OnEnable opens on this stadium.
            SquashMatchParams.Instance.setCurrentStadium (selectedStadiumIndex);
			StadiumNameLabel.GetComponent<Text>().text = GameConstants.StadiumNames[selectedStadiumIndex];

            // The lock icon and the unlock panel with its price appear only for locked stadiums.
            bool bLocked = GameData.Instance.isStadiumLocked(selectedStadiumIndex);
            LockIcon.SetActive(bLocked);
            UnlockUI.SetActive(bLocked);
            if (bLocked)
            {
                UnlockUI.transform.FindChild("UnlockStadiumButton").FindChild("Text").GetComponent<Text>().text = GameData.Instance.getPriceOfStadium(selectedStadiumIndex).ToString();
            }
		}
	}
	
	public void Prev()
	{
		// Mirrors Next, stepping back toward index 0.
		if (selectedStadiumIndex > 0) {
			ButtonSelectAudio.Play ();
			loadedStadiums [selectedStadiumIndex].gameObject.SetActive (false);	

            if (selectedStadiumIndex == 4)
            {
                NextButton.enabled = true;
            }

            selectedStadiumIndex--;

            if (selectedStadiumIndex == 0)
            {
                PrevButton.enabled = false;
            }

            loadedStadiums [selectedStadiumIndex].gameObject.SetActive (true);	
            SquashMatchParams.Instance.setCurrentStadium (selectedStadiumIndex);
			StadiumNameLabel.GetComponent<Text>().text = GameConstants.StadiumNames[selectedStadiumIndex];

            bool bLocked = GameData.Instance.isStadiumLocked(selectedStadiumIndex);
            LockIcon.SetActive(bLocked);
            UnlockUI.SetActive(bLocked);
            if (bLocked)
            {
                UnlockUI.transform.FindChild("UnlockStadiumButton").FindChild("Text").GetComponent<Text>().text = GameData.Instance.getPriceOfStadium(selectedStadiumIndex).ToString();
            }
		}
	}
			
	public void ExitToMainMenu()
	{
        ButtonSelectAudio.Play();
        SelectionAudio.Stop();
		
		// Builds the controller over the fader's Animator, and the listener is registered before
		// init starts the fade.
		animParamController = new SquashAICommon.AnimationParamController (ScreenFader.Instance.FaderObject.GetComponent<Animator> (), setAnimationParams, resetAnimationParams);
		bAnimationStarted = true;		
		SquashGenerics.EventRouter.Instance.AddListener<SquashEvents.Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
		animParamController.init ();
		// Leaving this screen resets the current stadium to index 0.
		SquashMatchParams.Instance.setCurrentStadium (0);
	}

    public void ShowRewardedAd()
    {
        RewardUI.SetActive(false);

            // HandleShowResult receives the ad outcome once the ad closes.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
    }

    private void OnRewardedAdComplete()
    {
        NormalRewardVideoAdController.Instance.NormalVideoRewardCompleted();

        // Reward the user for watching the ad to completion.
        scoreReward = GameConstants.NormalRewardForVideoAd;
        StartCoroutine(ScoreAwarded());

    }

    /// <summary>
    /// Saves the whole reward at once, then counts the label up by RewardScoreRenderIncrement each
    /// frame. With a reward of 100 and a step of 30 it shows +0, +30, +60 and +90, then the final
    /// line sets the exact +100.
    /// </summary>
    IEnumerator ScoreAwarded()
    {
        Text scoreLabelText = StadiumSelectionScreenHumanPlayerScoreLabel.GetComponent<Text>();
        int score = GameData.Instance.HumanPlayerScore;
        GameData.Instance.Save(GameData.Instance.HumanPlayerScore + scoreReward);

        int cnter;
        for (cnter = 0; cnter < scoreReward; cnter = cnter + GameConstants.RewardScoreRenderIncrement)
        {
            scoreLabelText.text = (score + cnter).ToString();
            yield return 0;
        }

        scoreLabelText.text = (score + scoreReward).ToString();
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a finished ad grants the reward; skipped and failed ads do nothing.
        switch (result)
        {
		case ShowResult.Finished:
            OnRewardedAdComplete();
            break;
		case ShowResult.Skipped:
            break;
		case ShowResult.Failed:
            break;
        }
    }

    public void OnDisable()
	{		
		for (int cntr = 0; cntr < GameConstants.TotalStadiums; cntr++)
		{
			// Destroys the clones made in OnEnable, which refills the array with new clones on the
			// next enable.
			Destroy (loadedStadiums [cntr].gameObject);
		}
	}
}
