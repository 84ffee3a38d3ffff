/*
 * Match-level phases, from start through rallies, pause and game over.
 */
using UnityEngine;

namespace SquashMatch
{
	public enum SquashMatchStates{
		MATCH_STARTING = 0,
		RALLY_ABOUT_TO_START,
		TURN_OF_BOT_IN_RALLY,
		TURN_OF_HUMAN_IN_RALLY,
		RALLY_ENDED,
		MATCH_PAUSED,
		GAME_OVER
	};
}
