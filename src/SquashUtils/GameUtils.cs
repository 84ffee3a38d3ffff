/*
 * Links a racquet hit to the rest of the game: one method projects the ball's flight up to its
 * floor bounce and publishes it as a human or bot return event, and the other copies such an
 * event's timings and future ball state into a PlayerController.
 */
using UnityEngine;
using SquashGenerics;
using SquashEvents;
using AssemblyCSharp;

namespace SquashUtils
{
    public static class GameUtils
    {
        public static void Raise_Player_Returned_Ball_Event(Vector3 VelocitySetInResponseToRacquetHit, Vector3 hitPos,
                                                       GameEvents ID, PlayerController playerController = null, bool bServe = false)
        {
            Vector3 tempVelocity = VelocitySetInResponseToRacquetHit;
            Vector3 tempHitPos = hitPos;
            float tFFrontWall = 0.0f;
            float tF1 = 0.0f;


            // Works on copies, so the event carries both the raw hit state and the looked-ahead
            // state; the return value is the wall-hit count.
            int anticipatedWallHits = AIUtils.LookAheadVelocity_BeforeFloorBounce(ref tempVelocity, ref tempHitPos,
                                                                                                   ref tFFrontWall, ref tF1);

            float dFBottom1 = tempHitPos.y;
            // Positive root of y + vy*t - G*t*t/2 = 0; e.g. vy 0, height 4.9, G 9.8 gives 9.8 /
            // 9.8 = 1.
            float timeToFlight = (tempVelocity.y + Mathf.Sqrt(tempVelocity.y * tempVelocity.y + 2.0f * GameConstants.G * dFBottom1)) / GameConstants.G;

            //============================================================================


            switch (ID)
            {
                // Only the human event carries playerController and bServe; any other ID raises
                // nothing.
                case GameEvents.HUMAN_RETURNED_BALL:
                    EventRouter.Instance.Raise<Human_Returned_Ball>(new Human_Returned_Ball(hitPos, VelocitySetInResponseToRacquetHit, tempHitPos, tempVelocity, tFFrontWall, tF1, timeToFlight, anticipatedWallHits, playerController, bServe));
                    break;
                case GameEvents.BOT_RETURNED_BALL:
                    EventRouter.Instance.Raise<Bot_Returned_Ball>(new Bot_Returned_Ball(hitPos, VelocitySetInResponseToRacquetHit, tempHitPos, tempVelocity, tFFrontWall, tF1, timeToFlight, anticipatedWallHits));
                    break;
            }
        }

        public static void Set_Player_Info(PlayerController playerController, SquashEvents.Player_Returned_Ball returnEvent)
        {
            playerController.SetTimeToFloorBounce(returnEvent.tF1, returnEvent.tF2);
            playerController.DetermineVelocityAfterNextFloorBounce(returnEvent.futureVelocity, returnEvent.futurePos,
                                                                        returnEvent.tF2);

            playerController.SetOtherMiscBallTrajectoryParams(returnEvent.tFFrontWall, returnEvent.tF1, returnEvent.futurePos, returnEvent.futureVelocity, returnEvent.anticipatedWallHits);
        }

    }
}
