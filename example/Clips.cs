using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

namespace Example
{
    /// <summary>
    /// The animation clips' part. The clips are assets, so when a script sets the parameter that starts one (or
    /// enables an object whose Animator plays one by default), this calls the clip's event method after the clip's time.
    /// </summary>
    public static class Clips
    {
        public const float FadeOutLength = 0.5f;
        public const float FadeInLength = 0.5f;
        public const float CameraMoveLength = 2f;
        public const float VSLength = 2f;
        public const float CoinTossLength = 2f;
        public const float CoinMoveLength = 1f;
        public const float IntroLength = 6f;
        public const float StarLength = 0.5f;
        public const float IndicatorLength = 2f;
        public const float FootstepInterval = 0.35f;

        // Where the ball clips hold the ball (local to the server) when the racquet meets it.
        static readonly Dictionary<string, Vector3> BallClipContact = new Dictionary<string, Vector3>
        {
            { "Ball_Animation_ForehandServe01", new Vector3(0.4f, 1.7f, 0.4f) },
            { "Ball_Animation_BackhandServe01", new Vector3(-0.4f, 1.7f, 0.4f) },
            { "Ball_Animation_Serve02", new Vector3(0.3f, 2.2f, 0.4f) },
        };

        // The time from the start of a character clip to its Time_To_Release_The_Ball event: the serve, and the
        // shots whose lead times ChaseInitializer takes from the same constants.
        static readonly Dictionary<string, float> ReleaseTimes = new Dictionary<string, float>
        {
            { "ForehandServe01", GameConstants.TimeToServe },
            { "BackhandServe01", GameConstants.TimeToServe },
            { "Serve02", GameConstants.TimeToServe },
            { "BallInRangeRightMediumHit", GameConstants.T_MediumHeightForehand },
            { "BallInRangeRightFrontHook", GameConstants.T_FrontHookForehand },
            { "BallInRangeLeftMediumHit", GameConstants.T_MediumHeightBackhand },
            { "BallInRangeLeftFrontHook", GameConstants.T_FrontHookBackhand },
            { "InPoseBallInRangeRight01", GameConstants.T_StandingHitMediumHeightForehand01 },
            { "InPoseBallInRangeRight02", GameConstants.T_StandingHitMediumHeightForehand02 },
            { "InPoseBallInRangeRight03", GameConstants.T_StandingHitMediumHeightForehand03 },
            { "InPoseBallInRangeLeft01", GameConstants.T_StandingHitMediumHeightBackhand01 },
            { "InPoseBallInRangeLeft02", GameConstants.T_StandingHitMediumHeightBackhand02 },
            { "InPoseBallInRangeLeft03", GameConstants.T_StandingHitMediumHeightBackhand03 },
        };

        /// <summary>The texts of the indicators flashed since the last call of TakeFlashed.</summary>
        static readonly List<string> flashed = new List<string>();

        static ClipPlayer player;

        public static void Install()
        {
            Animator.ParameterSet -= OnParameterSet;
            Animator.ParameterSet += OnParameterSet;
            Animation.Played -= OnAnimationPlayed;
            Animation.Played += OnAnimationPlayed;
            flashed.Clear();
        }

        public static List<string> TakeFlashed()
        {
            List<string> list = new List<string>(flashed);
            flashed.Clear();
            return list;
        }

        /// <summary>An Animator whose default clip plays when its object is enabled and ends with an event.</summary>
        public static void PlayOnEnable(GameObject go, float length, Action clipEvent)
        {
            ClipOnEnable clip = go.AddComponent<ClipOnEnable>();
            clip.length = length;
            clip.clipEvent = clipEvent;
        }

        static void OnParameterSet(Animator animator, string name, object value)
        {
            if (!(value is bool) || !(bool)value) return;
            GameObject go = animator.gameObject;
            float releaseTime;
            if (ReleaseTimes.TryGetValue(name, out releaseTime))
            {
                PlayerPrefabCharacteristics character = go.GetComponent<PlayerPrefabCharacteristics>();
                AfterInFixedStep(releaseTime, animator, name, character.Time_To_Release_The_Ball);
                return;
            }
            switch (name)
            {
                case "Start":
                    StartClip(animator);
                    break;
                case "ObtainHeads":
                case "ObtainTails":
                    string face = name == "ObtainHeads" ? "HEADS" : "TAILS";
                    CoinFace(go).text = "TOSSING";
                    After(CoinTossLength, animator, null, () =>
                    {
                        CoinFace(go).text = face;
                        go.GetComponent<CoinTossAnimObserver>().CoinToss_Complete();
                    });
                    break;
                case "YouAskedForHeads":
                case "YouAskedForTails":
                    string call = name == "YouAskedForHeads" ? "HEADS" : "TAILS";
                    After(CoinMoveLength, animator, null, () =>
                    {
                        // The coin moves to the toss winner.
                        Text text = CoinFace(go);
                        text.text += ", YOU CALLED " + call + ": " + (text.text == call ? "YOU SERVE FIRST" : SquashMatchParams.Instance.BotName.ToUpper() + " SERVES FIRST");
                        go.GetComponent<CoinTossAnimObserver>().CoinMoved_ToTossWinner();
                    });
                    break;
                case "ChaseTheBallDirect":
                    Footstep(animator, go.GetComponent<PlayerPrefabCharacteristics>());
                    break;
            }
        }

        static Text CoinFace(GameObject coin)
        {
            return coin.transform.Find("Face").GetComponent<Text>();
        }

        // "Start" begins the clip of a fader, of the menu camera, of a star, or flashes an indicator.
        static void StartClip(Animator animator)
        {
            GameObject go = animator.gameObject;
            ScreenFadeInOutObserver fader = go.GetComponent<ScreenFadeInOutObserver>();
            if (fader != null)
            {
                Unscaled(FadeOutLength, fader.Screen_Fade_Out_Complete);
                Unscaled(FadeOutLength + FadeInLength, fader.Screen_Fade_In_Complete);
                return;
            }
            MoveToStadiumSelectViewAnimObserver cameraMove = go.GetComponent<MoveToStadiumSelectViewAnimObserver>();
            if (cameraMove != null)
            {
                After(CameraMoveLength, animator, null, () =>
                {
                    go.transform.position = new Vector3(GameConstants.CourtCenterX, 3f, -16f);
                    go.transform.eulerAngles = new Vector3(10f, 0f, 0f);
                    cameraMove.MoveToStadiumSelectView_Animation_Done();
                });
                return;
            }
            StarAwardAnimationObserver star = go.GetComponent<StarAwardAnimationObserver>();
            if (star != null)
            {
                After(StarLength, animator, null, () =>
                {
                    go.transform.Find("Star").gameObject.SetActive(true);
                    switch (go.name)
                    {
                        case "Star1": star.Star1Done(); break;
                        case "Star2": star.Star2Done(); break;
                        case "Star3": star.Star3Done(); break;
                    }
                });
                return;
            }
            // An indicator: its canvas shows its text for the clip's time.
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas == null) return;
            flashed.Add(go.transform.Find("Text").GetComponent<Text>().text);
            canvas.enabled = true;
            After(IndicatorLength, animator, null, () => canvas.enabled = false);
        }

        static void Footstep(Animator animator, PlayerPrefabCharacteristics character)
        {
            AfterInFixedStep(FootstepInterval, animator, "ChaseTheBallDirect", () =>
            {
                character.Forward_Run_Foot_Hit_Ground();
                Footstep(animator, character);
            });
        }

        // The clip's event, unless its Animator is gone or (for a character clip) the parameter was cleared, which
        // leaves the clip before its event.
        static void After(float seconds, Animator animator, string parameter, Action clipEvent)
        {
            Player().AddScaled(seconds, Guarded(animator, parameter, clipEvent));
        }

        // The characters' Animators animate with the physics (kinematic bodies, root motion): their events come in
        // the fixed step, so the state machines see them at the next Update.
        static void AfterInFixedStep(float seconds, Animator animator, string parameter, Action clipEvent)
        {
            Player().AddFixed(seconds, Guarded(animator, parameter, clipEvent));
        }

        static Action Guarded(Animator animator, string parameter, Action clipEvent)
        {
            return () =>
            {
                if (animator == null || !animator.gameObject.activeInHierarchy) return;
                if (parameter != null && !animator.GetBool(parameter)) return;
                clipEvent();
            };
        }

        // The faders run on unscaled time: a match left from the pause menu fades out while time stands still.
        static void Unscaled(float seconds, Action clipEvent)
        {
            Player().AddUnscaled(seconds, clipEvent);
        }

        internal static ClipPlayer Player()
        {
            if (player == null)
            {
                player = new GameObject("ClipPlayer").AddComponent<ClipPlayer>();
                UnityEngine.Object.DontDestroyOnLoad(player);
            }
            return player;
        }

        static void OnAnimationPlayed(Animation animation, string clip)
        {
            Vector3 contact;
            if (clip != null && BallClipContact.TryGetValue(clip, out contact))
                animation.transform.localPosition = contact;
        }
    }

    /// <summary>An Animator's default clip: starts when the object is enabled and ends with its event.</summary>
    public class ClipOnEnable : MonoBehaviour
    {
        public float length;
        public Action clipEvent;

        void OnEnable()
        {
            Clips.Player().AddScaled(length, () =>
            {
                if (this != null && gameObject.activeInHierarchy) clipEvent();
            });
        }
    }

    /// <summary>
    /// Plays the clips: on game (scaled) time; those of the characters, whose events come in the fixed step; and
    /// the faders', on unscaled time (counted in rendered frames, which go on while Time.timeScale is 0).
    /// </summary>
    public class ClipPlayer : MonoBehaviour
    {
        readonly List<KeyValuePair<float, Action>> scaled = new List<KeyValuePair<float, Action>>();
        readonly List<KeyValuePair<float, Action>> inFixedStep = new List<KeyValuePair<float, Action>>();
        readonly List<KeyValuePair<float, Action>> unscaled = new List<KeyValuePair<float, Action>>();
        float unscaledNow;

        public void AddScaled(float seconds, Action clipEvent)
        {
            scaled.Add(new KeyValuePair<float, Action>(Time.time + seconds, clipEvent));
        }

        public void AddFixed(float seconds, Action clipEvent)
        {
            inFixedStep.Add(new KeyValuePair<float, Action>(Time.time + seconds, clipEvent));
        }

        public void AddUnscaled(float seconds, Action clipEvent)
        {
            unscaled.Add(new KeyValuePair<float, Action>(unscaledNow + seconds, clipEvent));
        }

        void FixedUpdate()
        {
            Fire(inFixedStep, Time.time);
        }

        void Update()
        {
            unscaledNow += Engine.FrameTime;
            Fire(unscaled, unscaledNow);
            Fire(scaled, Time.time);
        }

        static void Fire(List<KeyValuePair<float, Action>> clips, float now)
        {
            foreach (KeyValuePair<float, Action> clip in clips.ToArray())
            {
                if (clip.Key > now + 1e-4f) continue;
                clips.Remove(clip);
                clip.Value();
            }
        }
    }
}
