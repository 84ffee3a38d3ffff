using UnityEngine;

namespace SquashAICommon
{
    /// <summary>
    /// Steering for a kinematic player: each Execute moves the body over the court floor (x and z;
    /// y is kept) straight towards the target, at the speed that covers the rest of the way in the
    /// time left, never above the speed cap. The last step lands exactly on the target, so the body
    /// never overshoots; when the cap makes it late it keeps running at the cap until it arrives.
    /// </summary>
    public class Arrive
    {
        /// <summary>
        /// A step that leaves less than this (m) counts as reaching the target; it absorbs float
        /// error in the time left so a run does not end one step late.
        /// </summary>
        private const float ArrivalTolerance = 0.0001f;

        /// <summary>
        /// The run velocity (x, 0, z) in m/s of the last step, zero once arrived.
        /// </summary>
        public Vector3 currentRunV = Vector3.zero;

        private Vector2 target = Vector2.zero;
        private float timeLeft;
        private float maxSpeed;

        /// <summary>
        /// target is a court point (x, z); timeToReach of 0 or less means as soon as the cap allows.
        /// </summary>
        public void Setup(Vector3 startPosition, Vector2 target, float timeToReach, float maxSpeed)
        {
            this.target = target;
            this.timeLeft = timeToReach;
            this.maxSpeed = maxSpeed;
            currentRunV = Vector3.zero;
        }

        /// <summary>
        /// One step of Time.deltaTime; returns true once the body stands on the target (and on every
        /// call after that).
        /// </summary>
        public bool Execute(Rigidbody body)
        {
            Vector3 position = body.position;
            Vector2 toTarget = target - new Vector2(position.x, position.z);
            float distance = toTarget.magnitude;
            float dt = Time.deltaTime;

            // In the last step of the time (or after it) the whole rest is due in this step.
            float speed = timeLeft > dt ? distance / timeLeft : distance / dt;
            if (speed > maxSpeed)
            {
                speed = maxSpeed;
            }
            timeLeft -= dt;

            float step = speed * dt;
            if (step >= distance - ArrivalTolerance)
            {
                body.position = new Vector3(target.x, position.y, target.y);
                currentRunV = Vector3.zero;
                return true;
            }

            Vector2 direction = toTarget / distance;
            body.position = new Vector3(position.x + direction.x * step, position.y, position.z + direction.y * step);
            currentRunV = new Vector3(direction.x, 0.0f, direction.y) * speed;
            return false;
        }
    }
}
