/*
 * Runs the pre-match coin toss: on enable it randomly picks the human's call and the toss outcome
 * and records whether the bot serves first. An AnimationParamController drives the Animator
 * through two phases, first the outcome booleans and then the call booleans, with the set and
 * reset callbacks acting on whichever phase tossState holds. CoinToss_Complete switches to the
 * second phase and shows the serve indicator; CoinMoved_ToTossWinner shows the start button and
 * clears the last phase's booleans.
 */
using UnityEngine;
using System;

using SquashAICommon;
using AssemblyCSharp;


public class CoinTossAnimObserver : MonoBehaviour {
	

	bool bHumanChoseHeads;

	bool bTossOutcomeHeads;

	AnimationParamController  animParamController;
	bool bAnimationStarted;


	public GameObject ServeIndicator;

	public GameObject StartButton;


	/// <summary>
	/// Starts as STARTED, the enum's zero value, so the first animation phase shows the toss
	/// outcome.
	/// </summary>
	TossState tossState;

	public AudioSource CoinMoveAudio;

	// Use this for initialization
	void OnEnable () {

		// The controller is handed the Animator plus the two callbacks below that set and clear
		// the booleans for the current phase.
		animParamController = new AnimationParamController (GetComponent<Animator> (), setAnimationParams,resetAnimationParams);

		bHumanChoseHeads = Convert.ToBoolean( UnityEngine.Random.Range(0,2));

		bTossOutcomeHeads = Convert.ToBoolean( UnityEngine.Random.Range(0,2));


		// The bot serves exactly when the human's call misses: heads called and heads thrown means
		// the human serves, heads called and tails thrown means the bot serves.
		if (bHumanChoseHeads) {

			if (bTossOutcomeHeads) {

				SquashMatchParams.Instance.setBotToServeAtMatchStart (false);

			} else {

				SquashMatchParams.Instance.setBotToServeAtMatchStart (true);
			}

		} else {

			if (bTossOutcomeHeads) {

				SquashMatchParams.Instance.setBotToServeAtMatchStart (true);

			} else {

				SquashMatchParams.Instance.setBotToServeAtMatchStart (false);
			}
		}



	}

	void Start(){

		animParamController.init ();
		bAnimationStarted = true;



	}
	
	void FixedUpdate () {

		// FixedUpdate can run before Start has called init, so the controller is updated only
		// after it has been initialised.
		if (bAnimationStarted) {

			animParamController.Update ();
		}
	}



	void Update(){
	}


	/// <summary>
	/// Sets one boolean per phase; resetAnimationParams clears the same one, so the pair stays
	/// matched only while tossState is unchanged between the two calls.
	/// </summary>
	void setAnimationParams(Animator AnimatorComponent){
        
		switch(tossState){
        
                case TossState.STARTED:



                        if (bTossOutcomeHeads) {

                                AnimatorComponent.SetBool ("ObtainHeads", true);

                        } else {

                                AnimatorComponent.SetBool ("ObtainTails", true);
                        }

                                break;
        
                case TossState.DONE:


                        if (bHumanChoseHeads) {

                                AnimatorComponent.SetBool ("YouAskedForHeads", true);
                        } else {

                                AnimatorComponent.SetBool ("YouAskedForTails", true);
                        }




                                break;
        
                }


        }


        void resetAnimationParams(Animator AnimatorComponent){
        
                switch(tossState){
        
                case TossState.STARTED:

                        if (bTossOutcomeHeads) {

                                AnimatorComponent.SetBool ("ObtainHeads", false);

                        } else {

                                AnimatorComponent.SetBool ("ObtainTails", false);
                        }

                        break;
        
                case TossState.DONE:


                        if (bHumanChoseHeads) {

                                AnimatorComponent.SetBool ("YouAskedForHeads", false);
                        } else {

                                AnimatorComponent.SetBool ("YouAskedForTails", false);
                        }




                        break;
        
                }


        }


	public void CoinToss_Complete(){

		CoinMoveAudio.Play();

		// Reset runs before tossState changes so that it clears the STARTED booleans; after the
		// switch it would clear the DONE ones instead.
		animParamController.Reset ();

		tossState = TossState.DONE;

		animParamController.init ();
		bAnimationStarted = true;




		ServeIndicator.SetActive (true);

		ServeIndicator.transform.SetParent (this.transform);

		// Copies the x scale into y, making the indicator's x and y scales equal after
		// reparenting.
		ServeIndicator.transform.localScale = new Vector3 (ServeIndicator.transform.localScale.x, ServeIndicator.transform.localScale.x, ServeIndicator.transform.localScale.z);

	}


	public void CoinMoved_ToTossWinner(){

		StartButton.SetActive (true);

		animParamController.Reset ();

	}


	enum TossState {
		STARTED = 0,
		DONE = 1,
	}


}
