using UnityEngine;

namespace SquashEvents{
	public enum GameEvents{

		// Notification/Status from ball
		// Feedback Send By:BallBouncePredication.cs
		BALL_HIT_FLOOR = 0,
		BALL_HIT_WALL,
		BALL_HIT_FRONTWALL,
		BALL_HIT_PLAYER,
		HUMAN_RETURNED_BALL,
		/// <summary>
		/// This event and BOT_STARTED_SERVE are not raised here but still hold their place in the
		/// numbering.
		/// </summary>
		HUMAN_STARTED_SERVE, //Not used
		BOT_RETURNED_BALL,
		BOT_STARTED_SERVE, //Not used
		HUMAN_WON_RALLY,
		HUMAN_LOST_RALLY,
		HUMAN_TO_SERVE_NEXT,
		BOT_TO_SERVE_NEXT,
		BOUNCE_POINT_NEEDS_RECALCULAION,

		// Notification/Status from Bot
		// Feedback Send By:BallInRangeTask.cs
		BALL_INRANGEOF_BOT,		
		BALL_OUTOFRANGEOF_BOT,
		
		// Feedback Send By:BallInRangeAction.cs                            
		BALL_INRANGEOF_HUMAN,		
		BALL_OUTOFRANGEOF_HUMAN,		
		TIME_TO_RELEASE_THE_BALL,
		TRIGGER_DIRECT_CHASE,
		TRIGGER_HIT_POSE,
		INTERCEPTIONPOINT_FORHUMAN_CALCULATED,
		DO_AVOIDANCE,
		PLAYERS_COLLIDED,

		//GameUI Notifications
		SCREEN_FADE_IN_COMPLETE,
		SCREEN_FADE_OUT_COMPLETE,
		STAR1_DONE,
		STAR2_DONE,
		STAR3_DONE,
		BALL_HIT_OUTAREA,

		MOVE_TO_STADIUM_SELECTVIEW_DONE,

        // Feedback Send By:HPRun.cs
		FORWARD_RUN_FOOT_HIT_GROUND,
        REWARDED_AD_COMPLETE,
        INVALID_SERVE,
        BALL_HIT_LEFTBOX,
        BALL_HIT_RIGHTBOX,
        BALL_HIT_FOULREGION

    };
}
