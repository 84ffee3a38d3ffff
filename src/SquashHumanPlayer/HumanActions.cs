/*
 * Lists the human player's action states, with serve follow-up variants of ready, defend and run.
 */
using UnityEngine;

namespace SquashHumanPlayer{
	public enum HumanActions{
		IDLE_BEFORE_SERVE = 0,
		SERVE,
		READYIDLE,
		READYIDLE_AFTER_SERVE, 
		IDLE,
		DEFEND,
		DEFEND_READY,
		DEFEND_AFTER_SERVE,
		DEFEND_READY_AFTER_SERVE, 
		CHASE_THE_BALL_DIRECT,
		CHASE_THE_BALL_INDIRECT,
		RUN_TO_POINT,
		RUN,
		RUN_TO_POINT_AFTER_SERVE,
		RUN_AFTER_SERVE,
		WON,
		LOST
	};
}
