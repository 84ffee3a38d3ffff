/*
 * Shows the stadium behind the match intro and loads the match scene after a screen fade. OnEnable
 * builds the fader controller and subscribes to fade-out completion. The first tap, or a call to
 * Intro_CutScenes_Complete, starts the fade, and bAnimationStarted blocks a second start.
 * FixedUpdate then steps the fader, and the fade-out event loads GameScene. OnDisable resets the
 * fader and unsubscribes.
 */
using UnityEngine;
using SquashGenerics;
using SquashAICommon;
using SquashEvents;
using AssemblyCSharp;

public class SquashMatchIntroController : MonoBehaviour
{
	AnimationParamController animParamController;
	bool	bAnimationStarted	=	false;
	void OnEnable()
	{
		GameObject StadiumPrefab	=	Resources.Load("Prefabs/Stadiums/" + (SquashMatchParams.Instance.CurrentStadium + 1)) as GameObject;               
		Transform	newStadiumPrefab	=	GameObject.Instantiate(StadiumPrefab.transform);
		animParamController	=	new AnimationParamController(
			ScreenFaderWithLoading.Instance.FaderObject.GetComponent<Animator>(), 
			setAnimationParams, 
			resetAnimationParams
		);
		bAnimationStarted	=	false;

		EventRouter.Instance.AddListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
	}
		
	void Start () 
	{
	}

	void FixedUpdate()
	{
		// The fader is stepped only after init has run, so nothing advances before the tap or the
		// cutscene call.
		if(bAnimationStarted)
		animParamController.Update();
	}

	void Update()
	{
		if(!bAnimationStarted && Input.GetMouseButtonDown(0))
		{
			animParamController.init();
			bAnimationStarted	=	true;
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

	void On_Screen_Fade_Out_Complete(Screen_Fade_Out_Complete evt)
	{
		animParamController.Pause();
		// Pause and Resume bracket the scene load. The listener stays until OnDisable removes it.
		Application.LoadLevel("GameScene");
		animParamController.Resume();
	}

	/// <summary>
	/// Starts the fade unless a tap has already started it.
	/// </summary>
	public void Intro_CutScenes_Complete()
	{
		if(!bAnimationStarted)
		{
			animParamController.init();
			bAnimationStarted = true;
		}
	}

	public void OnDisable()
	{
		animParamController.Reset();
		EventRouter.Instance.RemoveListener<Screen_Fade_Out_Complete>(On_Screen_Fade_Out_Complete);
	}
}
