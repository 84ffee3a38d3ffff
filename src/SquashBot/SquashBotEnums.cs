/*
 * Enumerations for the bot: its action states, the input and output variables of three fuzzy
 * selection stages for shot type, X direction and Z direction, and term sets for energy,
 * desirability, court position along X and Z, and game difficulty.
 */
using UnityEngine;
using FuzzyLogic;

namespace SquashBot
{
	public enum BotActions{
		IDLE_BEFORE_SERVE = 0,
		SERVE,
		IDLE,
		READYIDLE,
		DEFEND,
		DEFEND_READY,
		FOLLOW_THE_BALL,
		CHASE_THE_BALL_DIRECT,
		CHASE_THE_BALL_INDIRECT,
		RUN_TO_POINT,
		WON,
		LOST
	};

	public enum BotSquashShotTypeSelectionInputFLVs{
		INTERCEPTION_LOCATION_X = 0,
		INTERCEPTION_LOCATION_Z,
		BOUNCE_LOCATION_X,
		BOUNCE_LOCATION_Z,
		BOT_ENERGY
	};
    /// <summary>
    /// Each output enum holds one variable, numbered from 0 like the inputs.
    /// </summary>
    public enum BotSquashShotTypeSelectionOutputFLVs{
		SHOT_DESIRABILITY = 0
	};

	public enum BotSquashShotXDirectionSelectionInputFLVs{
		BOT_LOCATION_X = 0,
		HUMAN_PLAYER_LOCATION_X,
		DIFFICULTY_LEVEL
	};
    public enum BotSquashShotXDirectionSelectionOutputFLVs{
		SHOT_DIRECTION_X = 0
	};

	public enum BotSquashShotZDirectionSelectionInputFLVs{
		BOT_LOCATION_Z = 0,
		BOT_ENERGY,
		HUMAN_PLAYER_LOCATION_Z
	};
	public enum BotSquashShotZDirectionSelectionOutputFLVs{
		SHOT_DIRECTION_Z = 0
	};

	public enum ENERGY{
		LOW = 0,
		MEDIUM,
		HIGH
	};
	public enum DESIRABILITY{
		UNDESIRABLE = 0,
		DESIRABLE,
		VERY_DESIRABLE
	};
	public enum COURT_LOCATION_X{
		EL = 0,
		L,
		CENTERX,
		R,
		ER
	};
	public enum COURT_LOCATION_Z{
		EF = 0,
		F,
		CENTERZ,
		B,
		EB
	};
	public enum GAME_DIFFICULTY{
		EXTREMELY_EASY = 0,
		EASY,
		MEDIUM,
		HARD,
		INSANE
	};
}
