/*
 * Runs one squash match scene. It builds the stadium, registers seven states with a match state
 * machine, passing this controller to each, and lets Unity's Update and FixedUpdate drive that
 * machine. Setting BotWonTheRally scores the point. bBotWonTheRally and
 * bHumanIsInTheRightServiceBox together decide who serves from which box in
 * setPlayerPositionsAndServeIndicatorDisplay. A coroutine ramps a bot aggression value into
 * GameDifficultySettings, holds it at full, then starts over. Leaving the match resets the shared
 * singletons and starts a screen fade through the event router, which OnGUI steps; the menu scene
 * loads once the fade-out completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;     
using SquashGenerics;
using SquashUtils;
using SquashAICommon;
using SquashMatch;
using SquashPrediction;
using SquashEvents;
using AssemblyCSharp;
using UnityEngine.Advertisements;

public class SquashMatchController : MonoBehaviour
{
	GameObject					Ball;

	BallPhysicsSolver		solverScript;

	bool							bBotWonTheRally;
        /// <summary>
        /// Writing this property records the rally winner and also scores the point for that side,
        /// so it should be assigned once per rally. Reading it never changes the score.
        /// </summary>
        public bool          BotWonTheRally 
        {
            get
            {
                return bBotWonTheRally;
            }
            set
            {
                bBotWonTheRally	=	value;
                if(bBotWonTheRally)
                {
                    HumanLost();
                }
                else 
                {
                    HumanWon();
                }
            }
        }

	/// <summary>
	/// Which service box the human stands in. swapAndResetPlayers flips it, and every placement and
	/// indicator label reads it.
	/// </summary>
	bool							bHumanIsInTheRightServiceBox	=	true;
        public bool         HumanIsInTheRightServiceBox 
        {
            get 
            {
                return bHumanIsInTheRightServiceBox;
            }
        }
	

	SquashMatchMasterFSM MatchFSM	=	new SquashMatchMasterFSM();

	public	Canvas			pauseMenu;

	public	Canvas			swipePad;

	public	Canvas			gamePad;

	public	GameObject		BackButton;

	public	Transform			BotScoreIndicator;

	public	Transform			HumanScoreIndicator;

	public	Transform			BotNameLabel;

	public	Transform			HumanNameLabel;

	public	Image			BotImage;

	public	Image			HumanPlayerImage;

	ThirdPersonCamera mainCameraScript;

	public	MeshCollider	HumanPlayerCollisionVolume;

	public	MeshCollider	BotCollisionVolume;

	public	MeshCollider	HumanPlayerCollisionVolumeForOpponentCOD;

    public  Canvas			matchPointIndicator;

    public  Canvas         HUD;

	public	Canvas			WinLosePanel;

	public	ParticleSystem[]	StarAwardParticleSystems;

	public	Animator[]	StarAwardPlaceholderAnimators;

	public	Text				FinalScore;

	public	Text				Bonus;

	bool 						bExitToMainMenu	=	false;
        public bool            ExitingToMainMenu 
        {
            get 
            {
                return bExitToMainMenu;
            }
        }

	bool 						bExitToPlayerSelectionScreen	=	false;

	SquashAICommon.AnimationParamController animParamController;

	public	GameObject		ServeIndicator_Left;

	public	GameObject		ServeIndicator_Right;

	/// <summary>
	/// Runs from 0 to 100. It feeds GameDifficultySettings and sets the meter's fill fraction as
	/// value/100.
	/// </summary>
	float							botAggressionValue	=	0.0f;

	public	Image			BotAggressionMeter;
	/// <summary>
	/// Clearing this ends the BotAggressionUpdate coroutine at its next check.
	/// </summary>
	bool 						bBotAggressionMeterNeedsUpdate	=	true;

	/// <summary>
	/// Points per second, set in Start from the matching difficulty range.
	/// </summary>
	float							rateOfAggressionIncrease;

	float							timeToRemainInsane;


  public  Canvas      BallHitOutAreaIndicator;

  public  Canvas      BallSecondBounceIndicator;

  public  Canvas      ServeFaultIndicator;

  public  Canvas      VolleyPlayIndicator;

  public  GameObject  HumanPlayerIndicator;

	AudioSource 			bgAudio;                 
	public	AudioSource			ButtonSelectAudio;       
	public	AudioSource			StarAwardAudio;        
	public	AudioSource			AudioSourceRef;        
	public	AudioClip[]		ScoreClips;
	public	AudioClip[]		PlayerNameClips;

	public	AudioClip				WinClip;
	public	AudioClip				ServeClip;

	/// <summary>
	/// Gives each of sixteen names a distinct index from 0 to 15. A name that is not listed has no
	/// entry.
	/// </summary>
	public readonly Dictionary<string, int> PlayerNameClipLookup = new Dictionary<string, int>() 
	{
		{"Jojo", 0}, 
		{"Jessie", 1}, 
		{"Shawn", 2},
		{"Roby", 3},
		{"Jamy", 4},
		{"Josh", 5},
		{"Jade", 6},
		{"Noah", 7},
		{"Jack", 8},
		{"Roxy", 9},
		{"Dino", 10},
		{"Dennis", 11},
		{"Sally", 12},
		{"Jimmy", 13},
		{"Heidi", 14},
		{"Sunny", 15},

	};

    public  GameObject  RewardUI;

	void OnEnable()
	{
		// Stadium resources are named from CurrentStadium + 1, so stadium index 0 loads
		// "Prefabs/Stadiums/1".
		GameObject StadiumPrefab	=	Resources.Load("Prefabs/Stadiums/" + (SquashMatchParams.Instance.CurrentStadium + 1)) as GameObject;               
		bgAudio	=	StadiumPrefab.GetComponent<AudioSource>();               

		if(bgAudio != null)
		{
			// Instantiating a component clones its whole GameObject, so the court hierarchy
			// searched below belongs to this copy.
			bgAudio	=	GameObject.Instantiate(bgAudio);
			bgAudio.Play();
			Transform	tempBackWallTransform	=	bgAudio.gameObject.transform.Find("SquashCourt_Final1/Squash_Court_Back_Wall");
			tempBackWallTransform.gameObject.SetActive(false);
		}
		else  
		{
			Transform	newStadiumPrefab	=	GameObject.Instantiate(StadiumPrefab.transform);
			Transform	tempBackWallTransform	=	newStadiumPrefab.Find("SquashCourt_Final1/Squash_Court_Back_Wall");
			tempBackWallTransform.gameObject.SetActive(false);
			bgAudio	=	null;
		}
	}
        
	// Use this for initialization
	void Start () 
	{
		// The ball must be a direct child named SquashBall; solverScript is read from it further
		// down.
		Ball	=	transform.Find("SquashBall").gameObject;
		bHumanIsInTheRightServiceBox	=	SquashMatchParams.Instance.HumanIsInTheRightServiceBoxAtMatchStart;

		// Either way the first server follows BotServesAtMatchStart. The field is written directly
		// rather than through the property, so no point is scored at the start of the match.
		if(bHumanIsInTheRightServiceBox) 
		{
			if(SquashMatchParams.Instance.BotServesAtMatchStart)
				bBotWonTheRally	=	true;
			else
				bBotWonTheRally	=	false;
		}
		else 
		{
			if(SquashMatchParams.Instance.BotServesAtMatchStart)
				bBotWonTheRally	=	true;
			else
				bBotWonTheRally	=	false;
		}

		// Players are placed and the indicators filled before the state machine starts.
		setPlayerPositionsAndServeIndicatorDisplay();

		solverScript	=	Ball.GetComponent<BallPhysicsSolver>();

		// Each state receives this controller, and MatchStarting becomes the start state.
		IState S1	=	new MatchStarting(this);
		IState S2	=	new RallyStarting(this);
		IState S3	=	new TurnOfBot(this);
		IState S4	=	new TurnOfHuman(this);
		IState S5	=	new RallyEnded(this);
		IState S6	=	new MatchPaused(this);
		IState S7	=	new GameOver(this);

		MatchFSM.addState(S1);
		MatchFSM.addState(S2);
		MatchFSM.addState(S3);
		MatchFSM.addState(S4);
		MatchFSM.addState(S5);
		MatchFSM.addState(S6);
		MatchFSM.addState(S7);

		MatchFSM.setStartState(S1);



		MatchFSM.startMachine();

		// Only the input canvas for the chosen control type is enabled; OnGameOver disables the
		// same one.
		switch(ControlSettings.Instance.controlType)
		{
			case ControlSettings.ControlType.SWIPE:
				swipePad.enabled	=	true;
				break;
			case ControlSettings.ControlType.GAMEPAD:
				gamePad.enabled		=	true;
				break;
		}

		BackButton.SetActive(true);

		BotNameLabel.GetComponent<Text>().text		=	SquashMatchParams.Instance.BotName;
		HumanNameLabel.GetComponent<Text>().text	=	SquashMatchParams.Instance.HumanPlayerName;
		// Portraits are loaded from Resources/Images by player name, so a name without a sprite
		// leaves the Image with null.
		BotImage.sprite	=	Resources.Load<Sprite>("Images/" + SquashMatchParams.Instance.BotName);
		HumanPlayerImage.sprite	=	Resources.Load<Sprite>("Images/" + SquashMatchParams.Instance.HumanPlayerName);

		HUD.enabled = true;

        mainCameraScript    = Camera.main.GetComponent<ThirdPersonCamera>();

		int humanPlayerScore	=	GameData.Instance.HumanPlayerScore;
		// Picks the first of five ranges where min <= score < max. For example,
		// secondsToBecomeInsane of 20 gives a rate of 5 points per second. If no range matches,
		// the rate stays 0 and the meter never rises.
		for(int i = 0; i < 5; ++i)
		{
			if(	humanPlayerScore >= GameConstants.DifficultySelectionRanges[i].min &&
				humanPlayerScore < GameConstants.DifficultySelectionRanges[i].max
			)
			{
				rateOfAggressionIncrease	=	100.0f/GameConstants.DifficultySelectionRanges[i].secondsToBecomeInsane;;
				timeToRemainInsane	=	GameConstants.DifficultySelectionRanges[i].secondsToStayInsane;;
				break;
			}
		}

		bExitToMainMenu	=	false;
		bExitToPlayerSelectionScreen	=	false;


	}

	void FixedUpdate () 
	{
		MatchFSM.FixedUpdate();
	}

	void Update()
	{
		MatchFSM.Update();
	}
		
	void OnGUI()
	{
		// animParamController exists only after ExitToMainMenu or Next has created it, so these
		// flags guard the call.
		if(bExitToMainMenu || bExitToPlayerSelectionScreen)
		{
			animParamController.Update();
		}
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
	/// Loads the chosen menu and sets timeScale back to 1 so that a paused match does not carry
	/// over. The listener is removed so this handler loads the menu only once.
	/// </summary>
	void On_Screen_Fade_Out_Complete(Screen_Fade_Out_Complete evt)
	{
		if(bExitToMainMenu)
		{
			animParamController.Pause();
			GameStartupController.Instance.LoadLevel("GameStartup", (int)GameConstants.MenuType.MAIN_MENU);
			Time.timeScale	=	1.0F;
			animParamController.Resume();
			animParamController.Reset();
			EventRouter.Instance.RemoveListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
		}
		else if(bExitToPlayerSelectionScreen)
		{
			animParamController.Pause();
			GameStartupController.Instance.LoadLevel("GameStartup", (int)GameConstants.MenuType.PLAYER_SELECTION);
			Time.timeScale	=	1.0F;
			animParamController.Resume();
			animParamController.Reset();
			EventRouter.Instance.RemoveListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
		}
	}
	void HumanWon()
	{
		HumanScoreIndicator.GetComponent<Text>().text	=	MatchScoreController.Instance.HumanWon().ToString();
	}

	void HumanLost()
	{
		BotScoreIndicator.GetComponent<Text>().text	=	MatchScoreController.Instance.HumanLost().ToString();
	}
	
	/// <summary>
	/// The rally winner serves, shown by the image on that side's indicator. The first argument to
	/// setPlayerPositions always goes to the box labelled with the bot's name, and the second to
	/// the human's. The server stands at the serve point for ServeStyle, and the receiver at a
	/// random spot in the other half. For example, with the human on the right and the bot winning,
	/// the bot goes to LeftServePoint and the human to a random point in RightCourtRect.
	/// </summary>
	public void setPlayerPositionsAndServeIndicatorDisplay()
	{
		ServeIndicator_Left.SetActive(true);
		ServeIndicator_Right.SetActive(true);

		if(bHumanIsInTheRightServiceBox)
		{
			ServeIndicator_Right.transform.FindChild("Text").GetComponent<Text>().text	=	SquashMatchParams.Instance.HumanPlayerName;
			ServeIndicator_Left.transform.FindChild("Text").GetComponent<Text>().text	=	SquashMatchParams.Instance.BotName;
			if(bBotWonTheRally)
			{
				ServeIndicator_Right.transform.FindChild("Image").gameObject.SetActive(false);
				ServeIndicator_Left.transform.FindChild("Image").gameObject.SetActive(true);

				// setServeStyle must run before ServeStyle is used to index the serve-point table.
				PlayersParams.Instance.setServeStyle();

				PlayersParams.Instance.setPlayerPositions(
					GameConstants.LeftServePoint[PlayersParams.Instance.ServeStyle], 
					PhysicUtils.GetRandomStandingPosition(GameConstants.RightCourtRect)
				);
			}
			else
			{
				ServeIndicator_Left.transform.FindChild("Image").gameObject.SetActive(false);
				ServeIndicator_Right.transform.FindChild("Image").gameObject.SetActive(true);

				PlayersParams.Instance.setServeStyle();

				PlayersParams.Instance.setPlayerPositions(
					PhysicUtils.GetRandomStandingPosition(GameConstants.LeftCourtRect),
					GameConstants.RightServePoint[PlayersParams.Instance.ServeStyle]
				);
			}
		}
		else
		{
			ServeIndicator_Left.transform.FindChild("Text").GetComponent<Text>().text	=	SquashMatchParams.Instance.HumanPlayerName;
			ServeIndicator_Right.transform.FindChild("Text").GetComponent<Text>().text	=	SquashMatchParams.Instance.BotName;

			if(bBotWonTheRally)
			{
				ServeIndicator_Left.transform.FindChild("Image").gameObject.SetActive(false);
				ServeIndicator_Right.transform.FindChild("Image").gameObject.SetActive(true);

				PlayersParams.Instance.setServeStyle();

				PlayersParams.Instance.setPlayerPositions(
					GameConstants.RightServePoint[PlayersParams.Instance.ServeStyle],
					PhysicUtils.GetRandomStandingPosition(GameConstants.LeftCourtRect)
				);
			}
			else
			{
				ServeIndicator_Right.transform.FindChild("Image").gameObject.SetActive(false);
				ServeIndicator_Left.transform.FindChild("Image").gameObject.SetActive(true);

				PlayersParams.Instance.setServeStyle();

				PlayersParams.Instance.setPlayerPositions(
					PhysicUtils.GetRandomStandingPosition(GameConstants.RightCourtRect),
					GameConstants.LeftServePoint[PlayersParams.Instance.ServeStyle]
				);
			}
		}
	}

	public void resetServeIndicatorDisplay()
	{
		ServeIndicator_Left.SetActive(false);
		ServeIndicator_Right.SetActive(false);
	}

	/// <summary>
	/// Deactivates the ball solver first, then flips the boxes and places the players again using
	/// the current winner.
	/// </summary>
	public void swapAndResetPlayers()
	{
		solverScript.deActivate();
		bHumanIsInTheRightServiceBox	=	!bHumanIsInTheRightServiceBox;
		setPlayerPositionsAndServeIndicatorDisplay();
	}

	public void startBotAggressionMeter()
	{
		bBotAggressionMeterNeedsUpdate	=	true;
		StartCoroutine(BotAggressionUpdate());
	}

	/// <summary>
	/// Each cycle ramps the value up to 100 at rateOfAggressionIncrease per second, holds it for
	/// timeToRemainInsane seconds, resets it to 0 and repeats. For example, at a rate of 5 and 60
	/// fps it adds about 0.083 per frame and reaches 100 in 20 seconds. When the flag is cleared,
	/// every loop exits at its next check.
	/// </summary>
	IEnumerator BotAggressionUpdate()
	{
		while(bBotAggressionMeterNeedsUpdate)
		{
			while(bBotAggressionMeterNeedsUpdate)
			{
				if (botAggressionValue >= 100.0f)
					break;

				botAggressionValue	+=	rateOfAggressionIncrease*Time.deltaTime;
				// Clamped so that an overshooting frame still stops at exactly 100, with
				// fillAmount at 1.
				if(botAggressionValue > 100.0f)
				{
					botAggressionValue		=	100.0f;
				}
				GameDifficultySettings.Instance.SetDifficulty(botAggressionValue);
				BotAggressionMeter.fillAmount	=	botAggressionValue/100.0f;
				yield return null;
			}

			// Time.deltaTime is scaled time, so a paused match with timeScale 0 freezes this
			// countdown as well as the ramp.
			float	timer	=	timeToRemainInsane;
			while(bBotAggressionMeterNeedsUpdate && timer >= 0.0f)
			{
				yield return null;
				timer	-=	Time.deltaTime;
			}
			resetBotAggressionMeter();
		}
	}

	void resetBotAggressionMeter()
	{
		botAggressionValue		=	0.0f;
		BotAggressionMeter.fillAmount	=	0.0f;
	}

	/// <summary>
	/// The coroutine exits at its next check, but the meter is zeroed at once.
	/// </summary>
	public void stopBotAggressionMeter()
	{
		bBotAggressionMeterNeedsUpdate	=	false;
		resetBotAggressionMeter();
	}

	public void PauseGame()
	{
		ButtonSelectAudio.Play();
		pauseMenu.enabled	=	true;
		// With timeScale at 0, Unity stops calling FixedUpdate and scaled time stops advancing, so
		// the match machine's fixed step and the aggression meter both freeze.
		Time.timeScale		=	0.0f;
	}

	public void ResumeGame()
	{
	   ButtonSelectAudio.Play();
	   pauseMenu.enabled	=	false;
		Time.timeScale		=	1.0f;
	}

	/// <summary>
	/// Resets every shared singleton used by the match; RestartGame calls this before reloading the
	/// scene.
	/// </summary>
	void CleanUp()
	{
		EventRouter.Instance.Reset();
		SequentialPredictionController.Instance.Reset();
		MatchScoreController.Instance.Reset();
		PlayersParams.Instance.destroy();
		SquashMatchParams.Instance.destroy();
	}

	public void RestartGame()
	{
		if(Advertisement.IsReady()) {
			Advertisement.Show();
		}

		// These values are read before CleanUp destroys SquashMatchParams, then written back into
		// the fresh instance.
		string	BotName			=	SquashMatchParams.Instance.BotName;
		string	HumanPlayerName	=	SquashMatchParams.Instance.HumanPlayerName;
		int		Stadium			=	SquashMatchParams.Instance.CurrentStadium;
		bool    IsGameOver		=	MatchScoreController.Instance.GameOver;

		CleanUp();

		SquashMatchParams.Instance.setBot(BotName);
		SquashMatchParams.Instance.setHumanPlayer(HumanPlayerName);
		SquashMatchParams.Instance.setCurrentStadium(Stadium);
		// Only after a finished match does the winner of the last rally serve first in the next
		// one. Otherwise setBotToServeAtMatchStart is not called.
		if(IsGameOver)
		{
			SquashMatchParams.Instance.setBotToServeAtMatchStart(bBotWonTheRally);
		}

		Application.LoadLevel("GameScene");
		// Restores normal time in case the restart came from the pause menu, which set it to 0.
		Time.timeScale	=	1.0F;
	}

	public void ExitToMainMenu()
	{
		// The flag turns repeated taps into no-ops. EventRouter is not reset here because the fade
		// listener is added to it below; OnDisable resets it once the scene goes.
		if(!bExitToMainMenu)
		{
			if(bgAudio != null)
			{
				bgAudio.Stop();
			}
			ButtonSelectAudio.Play();
			//Reseting static Things

			SquashAICommon.SequentialPredictionController.Instance.Reset();
			AssemblyCSharp.MatchScoreController.Instance.Reset();
			AssemblyCSharp.PlayersParams.Instance.destroy();
			AssemblyCSharp.SquashMatchParams.Instance.destroy();


			animParamController	=	new AnimationParamController(
				ScreenFaderWithLoading.Instance.FaderObject.GetComponent<Animator>(), 
				setAnimationParams, 
				resetAnimationParams
			);
			EventRouter.Instance.AddListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
			// init starts the fade. OnGUI keeps stepping it, and On_Screen_Fade_Out_Complete loads
			// the menu when the fade ends.
			animParamController.init();

			bExitToMainMenu = true;
		}
	}

	public void Next()
	{
		// Follows the same steps as ExitToMainMenu but targets player selection, and it leaves the
		// background audio playing.
		if(!bExitToPlayerSelectionScreen)
		{
			ButtonSelectAudio.Play();
			//Reseting static Things

			SquashAICommon.SequentialPredictionController.Instance.Reset();
			AssemblyCSharp.MatchScoreController.Instance.Reset();
			AssemblyCSharp.PlayersParams.Instance.destroy();
			AssemblyCSharp.SquashMatchParams.Instance.destroy();


			animParamController	=	new AnimationParamController(
				ScreenFaderWithLoading.Instance.FaderObject.GetComponent<Animator>(), 
				setAnimationParams, 
				resetAnimationParams
			);
			EventRouter.Instance.AddListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
			animParamController.init();

			bExitToPlayerSelectionScreen = true;
		}
	}

	/// <summary>
	/// The game-over reward button; the button hides at once so the ad can't be requested twice.
	/// </summary>
	public void ShowRewardedAd()
	{
		RewardUI.SetActive(false);
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	/// <summary>
	/// Only a finished view pays out, through the GameOver state.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		if(result == ShowResult.Finished)
		{
			EventRouter.Instance.Raise(new Rewarded_Ad_Complete());
		}
	}

	public void PauseCamera()
	{
		mainCameraScript.enabled	=	false;
		HumanPlayerIndicator.SetActive(false);
	}

	public void ResumeCamera()
	{
		mainCameraScript.enabled	=	true;
		HumanPlayerIndicator.SetActive(true);
	}

	public void OnGameOver()
	{
		mainCameraScript.OnGameOver();
		WinLosePanel.enabled = true;
		// The reward button appears only when the rewarded placement is ready.
		if (Advertisement.IsReady("rewardedVideo")) {
	      RewardUI.SetActive(true);
	    }
		HUD.enabled = false;
		switch(ControlSettings.Instance.controlType)
		{
			case ControlSettings.ControlType.SWIPE:
				swipePad.enabled	=	false;
				break;
			case ControlSettings.ControlType.GAMEPAD:
				gamePad.enabled		=	false;
				break;
		}
	}

	public void PlayStarAwardAudio()
	{
		StarAwardAudio.Play();
	}

	public void OnDisable()
	{
		// Only an exit path resets the router, clearing the fade listener it added as the scene
		// unloads.
		if(bExitToMainMenu || bExitToPlayerSelectionScreen)
		{
			EventRouter.Instance.Reset();
		}
	}
}
