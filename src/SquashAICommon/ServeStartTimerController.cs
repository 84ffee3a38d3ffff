/*
 * Starts a serve when the right mouse button is released or, if that does not happen, after about
 * 1.5 seconds. init clears the start flag, deactivates the player's solver, starts the waiting
 * coroutine on the player and shifts the body sideways by ServeStartPositionDelta. The shift is
 * towards -x in the right service box and towards +x in the left. Update polls the mouse, and the
 * coroutine checks the flag each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

namespace SquashAICommon
{
    public class ServeStartTimerController
    {
        public delegate void OnStartServe();

        private PlayerController playerController;
        private bool startServe;
        private OnStartServe onStartServe;

        public bool StartServe
        {
            get { return startServe; }
        }

        public ServeStartTimerController(PlayerController playerController, OnStartServe onStartServe)
        {
            this.playerController = playerController;
            this.onStartServe = onStartServe;
        }

        public void init()
        {
            startServe = false;
            playerController.solverScript.deActivate();
            playerController.StartCoroutine(WaitToServe());
            var start = Vector3.zero;

            if (playerController.bStandingInRightServiceBox)
            {
                start.Set(playerController.KinematicRigidBody.position.x - GameConstants.ServeStartPositionDelta, playerController.KinematicRigidBody.position.y, playerController.KinematicRigidBody.position.z);
            }
            else
            {
                start.Set(playerController.KinematicRigidBody.position.x + GameConstants.ServeStartPositionDelta, playerController.KinematicRigidBody.position.y, playerController.KinematicRigidBody.position.z);
            }
            playerController.KinematicRigidBody.position = start;
        }

        public void Update()
        {
            // Releasing the right mouse button starts the serve at once; the coroutine then sees
            // the flag and ends without firing again.
            if (Input.GetMouseButtonUp(1))
            {
                onStartServe();
                startServe = true;
            }
        }

        IEnumerator WaitToServe()
        {
            var timer = 1.5f;
            // Counts down once per frame until the flag is set or the timer goes negative; at 60
            // fps that is about 90 frames.
            while (!startServe && timer >= 0)
            {
                yield return 0;
                timer -= Time.deltaTime;
            }

            if (!startServe)
            {
                onStartServe();
                startServe = true;
            }
        }
    }
}
