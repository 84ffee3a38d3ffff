/*
 * Slides the camera along z to trail whichever of bot, human player and ball has the lowest z.
 * Start caches both player bodies from PlayersParams, then LateUpdate eases toward the target each
 * frame. Reset and OnGameOver snap the camera to fixed poses from GameConstants.
 */
using UnityEngine;
using AssemblyCSharp;

public class ThirdPersonCamera : MonoBehaviour 
{
	//Private Variables
	//to optimize, instead of FindWithTag
	Rigidbody HumanPlayer;
	Rigidbody Bot;
	public Rigidbody Ball;
	
	float smooth = 2.0f;

	Vector3 currentFollow = Vector3.zero;
	Vector3 temp = Vector3.zero;
	
	void Start()
	{
		HumanPlayer = PlayersParams.Instance.HumanKinematicRigidBody;
		Bot = PlayersParams.Instance.BotKinematicRigidBody;
		
		transform.position = GameConstants.GameStartMainCamPos;
		transform.eulerAngles = GameConstants.GameStartMainCamOrientation;
	}

	void LateUpdate()
	{
		// Ties between bot and human go to the human, and any tie involving the ball goes to the
		// ball.
		if(Bot.position.z < HumanPlayer.position.z)
		{
			if(Bot.position.z < Ball.position.z)
			{
				currentFollow = Bot.position + GameConstants.CameraFollowOffset;
 			}
			else
			{
				currentFollow = Ball.position + GameConstants.CameraFollowOffset;
			}
		}
		else if(HumanPlayer.position.z < Ball.position.z)
		{
			currentFollow = HumanPlayer.position + GameConstants.CameraFollowOffset;
		}
		else
		{
			currentFollow = Ball.position + GameConstants.CameraFollowOffset;
		}

		// The lerp fraction is deltaTime × 2, about 0.033 at 60 fps. The next line restores x and
		// y, so only z ever moves.
		temp = Vector3.Lerp(transform.position, currentFollow, Time.deltaTime * smooth);
		temp.Set(transform.position.x, transform.position.y, temp.z);
		transform.position = temp;
	}
	
	public void Reset()
	{
		transform.position = GameConstants.GameStartMainCamPos;
		transform.eulerAngles = GameConstants.GameStartMainCamOrientation;
	}

	public void OnGameOver()
	{
		transform.position = GameConstants.GameOverMainCamPos;
		transform.eulerAngles = GameConstants.GameOverMainCamOrientation;
	}
}
