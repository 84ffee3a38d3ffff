/*
 * Parses one command line and drives the engine. Each command sets simulated input or calls a UI
 * handler directly, then advances the engine through Frames, which adds to the returned text any
 * exceptions that scripts raised in those frames. Screen lookups walk Engine.Objects and count an
 * object as on screen when it is active and no Canvas on it or above it is disabled. Show reports
 * the visible panels, the indicators flashed since the last show, and the match, players and ball,
 * reading private state-machine fields by reflection. The joystick hold is kept between calls, so
 * a series of stick moves forms one drag until "stick release".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AssemblyCSharp;

namespace Example
{
    /// <summary>
    /// The commands a person types (or a file pipes), one a line: wait S, click NAME, buttons, tap X Y, swipe DX,
    /// stick X Y, stick release, power press, power release, show, quit. Execute runs one and returns what it prints.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Invariant culture makes "0.5" parse, and numbers print with a dot, whatever the
        /// machine's locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// True from the first "stick X Y" until "stick release": only the first move of a hold
        /// sends OnPointerDown, and later moves only drag.
        /// </summary>
        bool stickHeld;

        /// <summary>
        /// Set by the quit command, or after any command once the engine reports a quit request;
        /// Program stops reading input when it turns true.
        /// </summary>
        public bool Quit { get; private set; }

        public string Execute(string line)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so
            // "  wait   1 " becomes ["wait", "1"].
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # produce no output and run no frames, so a
            // piped script can carry notes.
            if (words.Length == 0 || words[0].StartsWith("#")) return "";
            StringBuilder output = new StringBuilder();
            try
            {
                switch (words[0])
                {
                    case "wait":
                        // The seconds are turned into a whole number of frames by Run; a value too
                        // small to round up to one frame runs none.
                        Run(float.Parse(words[1], Inv), output);
                        break;
                    case "click":
                        Click(words.Length > 1 ? words[1] : "", output);
                        break;
                    case "buttons":
                        // One line per visible enabled button, printed in the parent/child form
                        // that click expects.
                        foreach (Button button in VisibleButtons()) output.AppendLine(ButtonName(button));
                        break;
                    case "tap":
                        // The press is held for one frame and the release lasts one more, so a
                        // script that polls for the button going down and then up sees each on its
                        // own frame.
                        Input.SetMousePosition(new Vector3(float.Parse(words[1], Inv), float.Parse(words[2], Inv), 0f));
                        Input.PressMouse(0);
                        Frames(1, output);
                        Input.ReleaseMouse(0);
                        Frames(1, output);
                        break;
                    case "swipe":
                        Swipe(float.Parse(words[1], Inv), output);
                        break;
                    case "stick":
                        Stick(words, output);
                        break;
                    case "power":
                        // Any second word other than "press", or no second word at all, releases
                        // the button.
                        Power(words.Length > 1 && words[1] == "press", output);
                        break;
                    case "show":
                        Show(output);
                        break;
                    case "quit":
                        Quit = true;
                        break;
                    default:
                        output.AppendLine("unknown command: " + words[0] + " (wait S, click NAME, buttons, tap X Y, swipe DX, stick X Y, stick release, power press|release, show, quit)");
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // A missing argument reads past the end of words (IndexOutOfRangeException), and a
                // non-number fails to parse (FormatException). Both end the command here with one
                // line; exceptions of any other type are not caught.
                output.AppendLine("bad arguments: " + line.Trim());
            }
            // Checked after every command, so a quit that a script triggers during frames, such as
            // through an Exit button, also ends the session.
            if (Engine.QuitRequested)
            {
                output.AppendLine("the game quit");
                Quit = true;
            }
            return output.ToString();
        }

        // ------------------------------------------------------------------ running and input

        void Run(float seconds, StringBuilder output)
        {
            // The frame count is seconds divided by the frame time, rounded. With a frame time of
            // 0.02 s, "wait 1.5" runs 75 frames.
            Frames((int)Math.Round(seconds / Engine.FrameTime), output);
        }

        // Frames one by one; an exception in a script is reported (once per message), as Unity logs it and goes on.
        void Frames(int count, StringBuilder output)
        {
            // Kept for one Frames call only, so an exception repeating on every frame of a long
            // wait prints once per command.
            HashSet<string> reported = new HashSet<string>();
            // Stops early once the engine has quit, so frames are no longer run after the game
            // exits.
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
            {
                // Engine.Errors keeps growing; the count taken before the frame selects only the
                // errors added during that frame.
                int seen = Engine.Errors.Count;
                Engine.Frame();
                foreach (Exception e in Engine.Errors.GetRange(seen, Engine.Errors.Count - seen))
                {
                    // The first stack-trace line gives the throwing method; the text is empty when
                    // there is no trace.
                    string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
                    string message = "exception: " + e.GetType().Name + ": " + e.Message + " " + where;
                    // HashSet.Add returns false for a message already printed, which suppresses
                    // the repeats.
                    if (reported.Add(message)) output.AppendLine(message);
                }
            }
        }

        /// <summary>
        /// Finds the first visible enabled button, in Engine.Objects order, whose parent/child name
        /// matches. Its onClick is invoked directly rather than through a pointer event, and one
        /// frame then runs so the handler's effects are visible to the next command.
        /// </summary>
        void Click(string name, StringBuilder output)
        {
            foreach (Button button in VisibleButtons())
            {
                if (ButtonName(button) != name) continue;
                button.onClick.Invoke();
                Frames(1, output);
                return;
            }
            // Also reached by "click" with no name, which looks for an empty name.
            output.AppendLine("no button " + name + " on screen");
        }

        // A horizontal finger move: Mouse X moves while the finger goes DX pixels, then stops.
        void Swipe(float dx, StringBuilder output)
        {
            // The finger starts at mid-width and a quarter of the height; only X changes, so the
            // move is purely horizontal.
            Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 4f, 0f);
            Input.SetMousePosition(start);
            // The axis is scaled down by 20: a 200-pixel swipe reads as Mouse X = 10 for the
            // frames that follow.
            Input.SetAxis("Mouse X", dx / 20f);
            Frames(1, output);
            Input.SetMousePosition(start + new Vector3(dx, 0f, 0f));
            Frames(1, output);
            // The axis is zeroed only after the moved position has had a frame, so the move spans
            // two frames and then stops on a third.
            Input.SetAxis("Mouse X", 0f);
            Frames(1, output);
        }

        // The on-screen joystick: X and Y are its deflection (-1..1) from the rest centre.
        void Stick(string[] words, StringBuilder output)
        {
            // The first joystick found in Engine.Objects order that is on screen.
            Joystick joystick = Visible<Joystick>();
            if (joystick == null)
            {
                output.AppendLine("no joystick on screen");
                return;
            }
            PointerEventData data = new PointerEventData();
            // The centre is the joystick's anchor in pixels, and zone is half the frame's width in
            // pixels. With a zone of 80 px, "stick 0.5 -1" lands 40 px to the right of the centre
            // and 80 px below it.
            Vector2 centre = new Vector2(Screen.width * GameConstants.CenterXJoystickAnchor, Screen.height * GameConstants.CenterYJoystickAnchor);
            float zone = Screen.width * GameConstants.JoystickFrameWidth / 2f;
            if (words[1] == "release")
            {
                // A release is sent at the joystick's own position, and the next move starts a new
                // hold.
                data.position = joystick.transform.position;
                joystick.OnPointerUp(data);
                stickHeld = false;
            }
            else
            {
                data.position = centre + new Vector2(float.Parse(words[1], Inv), float.Parse(words[2], Inv)) * zone;
                if (!stickHeld) joystick.OnPointerDown(data);
                stickHeld = true;
                // OnDrag is sent on every move, including the first, so each command sets the
                // deflection.
                joystick.OnDrag(data);
            }
            Frames(1, output);
        }

        void Power(bool press, StringBuilder output)
        {
            // The first CustomButton on screen, which Scenes places on each pad as the power
            // button.
            CustomButton button = Visible<CustomButton>();
            if (button == null)
            {
                output.AppendLine("no power button on screen");
                return;
            }
            PointerEventData data = new PointerEventData();
            // A fixed point near the lower right: seven eighths of the width and three sixteenths
            // of the height.
            data.position = new Vector2(Screen.width * 7f / 8f, Screen.height * 3f / 16f);
            if (press) button.OnPointerDown(data);
            else button.OnPointerUp(data);
            Frames(1, output);
        }

        // ------------------------------------------------------------------ what is on screen

        /// <summary>Active, and no Canvas on it or above it is disabled.</summary>
        public static bool IsVisible(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            // Walks from the object up to the root; a disabled Canvas anywhere on that chain hides
            // everything below it, which is how Scenes hides whole panels.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first match in Engine.Objects order, or null when none is on screen.
        /// </summary>
        static T Visible<T>() where T : Component
        {
            foreach (GameObject go in Engine.Objects)
            {
                T c = go.GetComponent<T>();
                if (c != null && IsVisible(go)) return c;
            }
            return null;
        }

        public static List<Button> VisibleButtons()
        {
            List<Button> list = new List<Button>();
            foreach (GameObject go in Engine.Objects)
            {
                Button button = go.GetComponent<Button>();
                // Requires the Button component itself to be enabled, as well as the object to be
                // visible.
                if (button != null && button.enabled && IsVisible(go)) list.Add(button);
            }
            return list;
        }

        /// <summary>parent/child of the button's object, e.g. MainMenu/StartGame.</summary>
        public static string ButtonName(Button button)
        {
            // Only one parent level is used, so the Back buttons of different menus stay distinct
            // (SettingsMenu/Back, CreditsMenu/Back), while two same-named buttons under parents of
            // the same name would collide.
            Transform parent = button.transform.parent;
            return (parent == null ? "" : parent.name + "/") + button.name;
        }

        void Show(StringBuilder output)
        {
            // The header line: the scene name, the game time, and "(paused)" while timeScale is 0.
            output.AppendLine("scene " + Application.loadedLevelName + ", time " + F(Time.time) + " s" + (Time.timeScale == 0f ? " (paused)" : ""));
            foreach (GameObject go in Engine.Objects)
            {
                // Every visible Canvas is listed as its own panel; ShowElement skips nested
                // canvases, so they are not listed twice.
                if (go.GetComponent<Canvas>() == null || !IsVisible(go)) continue;
                output.AppendLine("panel " + go.name);
                for (int i = 0; i < go.transform.childCount; i++) ShowElement(go.transform.GetChild(i), 1, output);
            }
            // TakeFlashed empties the list, so each flashed indicator appears in exactly one show.
            List<string> flashed = Clips.TakeFlashed();
            if (flashed.Count > 0) output.AppendLine("flashed: " + string.Join(", ", flashed));

            SquashMatchController match = null;
            HumanPlayerController human = null;
            BotController bot = null;
            // Keeps the first controller of each type found; the match section runs only when a
            // match controller exists.
            foreach (GameObject go in Engine.Objects)
            {
                if (match == null) match = go.GetComponent<SquashMatchController>();
                if (human == null) human = go.GetComponent<HumanPlayerController>();
                if (bot == null) bot = go.GetComponent<BotController>();
            }
            // Outside the match scene the output ends after the panels and flashes.
            if (match == null) return;
            MatchScoreController score = MatchScoreController.Instance;
            output.AppendLine("match " + State(match, "MatchFSM") + ": " + SquashMatchParams.Instance.HumanPlayerName + " " + score.GetHumanScore()
                + " - " + score.GetBotScore() + " " + SquashMatchParams.Instance.BotName
                + (score.DisplayMatchPoint ? ", match point" : "") + (score.GameOver ? ", game over" : ""));
            if (human != null && human.KinematicRigidBody != null)
                output.AppendLine("human " + State(human, "HumanFSM") + " at " + V(human.KinematicRigidBody.position) + ", energy " + F(human.InstantEnergy)
                    + "/" + F(human.OverallEnergy) + ", power x" + F(human.PowerMultiplier));
            if (bot != null && bot.KinematicRigidBody != null)
                output.AppendLine("bot " + State(bot, "BotFSM") + " at " + V(bot.KinematicRigidBody.position) + ", energy " + F(bot.InstantEnergy)
                    + "/" + F(bot.OverallEnergy));
            if (UnityEngine.Camera.main != null) output.AppendLine("camera at " + V(UnityEngine.Camera.main.transform.position));
            if (human != null)
            {
                GameObject ball = human.Ball;
                Vector3 velocity = ball.GetComponent<BallPhysicsSolver>().getBallVelocity();
                // Scenes creates the ball under the match object, so any other parent is reported
                // as the one holding the ball.
                output.AppendLine("ball " + (ball.activeInHierarchy ? "" : "hidden ") + "at " + V(ball.GetComponent<Rigidbody>().position)
                    + ", speed " + F(velocity.magnitude) + (ball.transform.parent != match.transform ? ", held by " + ball.transform.parent.name : ""));
            }
        }

        // One element of a panel: a button, a text, a meter or an icon; an object with none of these shows as a heading
        // when something under it shows.
        static void ShowElement(Transform t, int depth, StringBuilder output)
        {
            GameObject go = t.gameObject;
            // Objects that are inactive themselves are skipped together with their subtree; nested
            // canvases are skipped because they are listed as panels of their own.
            if (!go.activeSelf || go.GetComponent<Canvas>() != null) return;
            Button button = go.GetComponent<Button>();
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            string line = null;
            if (button != null)
            {
                // A disabled button is omitted together with everything under it.
                if (!button.enabled) return;
                line = "[" + go.name + (text != null ? " \"" + text.text + "\"" + ColorName(text.color) : "") + "]";
            }
            else if (text != null)
                line = go.name + ": \"" + text.text + "\"" + ColorName(text.color);
            else if (image != null && go.name.EndsWith("Meter"))
                line = go.name + ": " + F(image.fillAmount);
            else if (image != null)
            {
                CustomButton power = go.GetComponent<CustomButton>();
                Joystick joystick = go.GetComponent<Joystick>();
                line = "(" + go.name + (image.sprite != null ? " " + image.sprite.name : "") + (power != null && power.Pressed ? " pressed" : "")
                    + (joystick != null ? " " + F(joystick.virtualAxes.x) + "," + F(joystick.virtualAxes.y) : "") + ")";
            }
            // Children are rendered into a separate builder first, so that a heading line for this
            // object can still be written above them.
            StringBuilder children = new StringBuilder();
            for (int i = 0; i < t.childCount; i++) ShowElement(t.GetChild(i), depth + 1, children);
            // An object with nothing of its own shows as "name:" only when something beneath it
            // printed.
            if (line == null && children.Length > 0) line = go.name + ":";
            // Two spaces of indent per level below the panel.
            if (line != null) output.AppendLine(new string(' ', 2 * depth) + line);
            output.Append(children);
        }

        // The current state of a controller's state machine (a private field, as the inspector's debug view shows it).
        static string State(object controller, string machineField)
        {
            // The machine and its currentState are read by field name through reflection; a
            // missing field at either level gives "-".
            object machine = Field(controller, machineField);
            object state = machine == null ? null : Field(machine, "currentState");
            if (state == null) return "-";
            string text = ((SquashGenerics.IState)state).getID().ToString();
            // A fuzzy state runs several sub-states at once: their classes, e.g. [ChaseTheBallDirect TryToReturnTheBall].
            System.Collections.IList active = Field(state, "activeStates") as System.Collections.IList;
            if (active != null)
            {
                List<string> names = new List<string>();
                // Every occurrence of the three words is removed, so a class named
                // HumanFuzzyChaseTheBallDirect prints as ChaseTheBallDirect.
                foreach (object sub in active) names.Add(sub.GetType().Name.Replace("Human", "").Replace("Bot", "").Replace("Fuzzy", ""));
                text += " [" + string.Join(" ", names) + "]";
            }
            return text;
        }

        static object Field(object o, string name)
        {
            // DeclaredOnly is used with a walk up the base types, because GetField on a derived
            // type does not return private fields declared in a base class.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            return null;
        }

        static string ColorName(Color c)
        {
            // Only exact equality with the named colours gets a word; white prints nothing, and
            // any other colour prints its ToString form.
            if (c.Equals(Color.white)) return "";
            if (c.Equals(Color.blue)) return " blue";
            if (c.Equals(Color.green)) return " green";
            if (c.Equals(Color.yellow)) return " yellow";
            if (c.Equals(Color.red)) return " red";
            return " " + c;
        }

        static string F(float f)
        {
            // Two decimals, invariant culture: 1.5f prints as "1.50".
            return f.ToString("F2", Inv);
        }

        static string V(Vector3 v)
        {
            return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
        }
    }
}
