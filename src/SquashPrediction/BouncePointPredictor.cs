using UnityEngine;
using SquashUtils;
using SquashGenerics;
using SquashEvents;

namespace SquashPrediction
{
    /// <summary>
    /// <para>
    /// This class is attached to the bounce point indicator (PlayerController.BouncePointIndicator). After every return
    /// it moves the indicator to the floor point where the ball will next bounce, which the chases and the defence read.
    /// </para>
    /// </summary>
    public class BouncePointPredictor : MonoBehaviour
    {
        /// <summary>
        /// <para>
        /// Called by Unity. 
        /// Adds listeners for both players' returns; they run during the raise, before the chasing player reads the
        /// indicator.
        /// </para>
        /// </summary>
        void OnEnable() {
            EventRouter.Instance.AddListener<Human_Returned_Ball>(onHumanReturnedBall);
            EventRouter.Instance.AddListener<Bot_Returned_Ball>(onBotReturnedBall);
        }

        private void onHumanReturnedBall(Human_Returned_Ball returnEvent) {
            placeAtBouncePoint(returnEvent);
        }

        private void onBotReturnedBall(Bot_Returned_Ball returnEvent) {
            placeAtBouncePoint(returnEvent);
        }

        /// <summary>
        /// The return carries the ball's state after its last wall contact; from there it flies straight to the floor.
        /// </summary>
        private void placeAtBouncePoint(Player_Returned_Ball returnEvent) {
            transform.position = PhysicUtils.CalculateFloorBouncePoint(returnEvent.futureVelocity, returnEvent.futurePos);
        }

        /// <summary>
        /// <para>
        /// Called by Unity. 
        /// Removes the listeners added in OnEnable.
        /// </para>
        /// </summary>
        void OnDisable() {
            EventRouter.Instance.RemoveListener<Human_Returned_Ball>(onHumanReturnedBall);
            EventRouter.Instance.RemoveListener<Bot_Returned_Ball>(onBotReturnedBall);
        }
    }
}
