/*
 * Builds the game's scenes in code and stands in for its assets. Register first makes the prefabs,
 * sprites and clips and registers them with Resources, because the builders read the prefab
 * arrays. It then registers a builder per scene with Engine and installs the clip handlers. Each
 * builder creates objects through the small New/Panel/Label/Button helpers and assigns the
 * controllers' public fields directly. Panels start hidden either by a disabled Canvas or an
 * inactive object, and the controllers receive the Canvas or object to toggle. The match scene
 * also sets the layer matrix, and AttachToCharacter later moves the player pieces onto the
 * character that PlayersParams places.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AssemblyCSharp;
using SquashAICommon;
using SquashPrediction;

namespace Example
{
    /// <summary>
    /// The three scenes of the game, built in code as the Unity player would load them: every public field of every
    /// controller wired, blank placeholders for the art (prefabs registered with Resources as assets).
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Scene names passed to Engine.LoadScene; Program loads Logo first.
        /// </summary>
        public const string Logo = "Logo";
        public const string GameStartup = "GameStartup";
        public const string GameScene = "GameScene";

        /// <summary>
        /// The index order is shared by the Characteristics rows, the character prefabs, the
        /// sprites and the match's PlayerNameClips; the 16 names match the 16 rows.
        /// </summary>
        public static readonly string[] CharacterNames =
            { "Jojo", "Jessie", "Shawn", "Roby", "Jamy", "Josh", "Jade", "Noah", "Jack", "Roxy", "Dino", "Dennis", "Sally", "Jimmy", "Heidi", "Sunny" };

        // HitPower, Speed, Stamina, Rating of each character (0..10).
        static readonly float[,] Characteristics =
        {
            { 6, 6, 6, 5 }, { 5, 7, 6, 5 }, { 7, 5, 6, 5 }, { 6, 5, 7, 5 }, { 7, 6, 6, 6 }, { 6, 7, 7, 6 }, { 7, 7, 6, 6 }, { 8, 6, 7, 7 },
            { 7, 8, 7, 7 }, { 8, 7, 8, 7 }, { 8, 8, 7, 8 }, { 9, 7, 8, 8 }, { 8, 9, 8, 8 }, { 9, 8, 9, 9 }, { 9, 9, 8, 9 }, { 10, 9, 9, 10 }
        };

        /// <summary>
        /// Seven bones, each nested under the one before; MakeAssets builds this chain under every
        /// character.
        /// </summary>
        public const string WristBonePath = "Spine_Root/Spine_1/Spine_2/Right_Clavical1/Right_Sholder1/Right_Elbow1/Right_Wrist1";

        // Layers: 10 court plane, 13 walls (the game's own); the ball, reach spheres and body volumes get their own so
        // each trigger meets only what it is meant for.
        public const int BallLayer = 8, ReachLayer = 9, FloorLayer = 10, BodyLayer = 11, OpponentVolumeLayer = 12, WallLayer = 13;

        /// <summary>
        /// Kept between MakeAssets and the builders so that every build of the startup scene wires
        /// the same registered prefab objects.
        /// </summary>
        static Transform[] characterPrefabs;
        static Transform[] stadiumPrefabs;
        static Transform racquetPrefab;

        /// <summary>Makes the prefabs and sprites, registers the three scenes and the clips' part. Call again after Engine.Reset.</summary>
        public static void Register()
        {
            // Runs before the builders are registered, since BuildGameStartup reads
            // characterPrefabs, stadiumPrefabs and racquetPrefab.
            MakeAssets();
            Engine.RegisterScene(Logo, BuildLogo);
            Engine.RegisterScene(GameStartup, BuildGameStartup);
            Engine.RegisterScene(GameScene, BuildGameScene);
            // Clips.Install removes its handlers before adding them, so calling Register again
            // does not fire each clip event twice.
            Clips.Install();
        }

        static void MakeAssets()
        {
            characterPrefabs = new Transform[CharacterNames.Length];
            for (int i = 0; i < CharacterNames.Length; i++)
            {
                GameObject character = new GameObject(CharacterNames[i]);
                // The Rigidbody is how AttachToCharacter recognises the character under a
                // controller; the Animator is what Clips watches for parameter sets.
                character.AddComponent<Rigidbody>();
                character.AddComponent<Animator>();
                PlayerPrefabCharacteristics characteristics = character.AddComponent<PlayerPrefabCharacteristics>();
                // Row i of the table supplies the four values, in its column order: HitPower,
                // Speed, Stamina, Rating. For Noah (row 7) that is 8, 6, 7, 7.
                characteristics.playerCharacteristics = new PlayerCharacteristics
                {
                    HitPower = Characteristics[i, 0], Speed = Characteristics[i, 1], Stamina = Characteristics[i, 2], Rating = Characteristics[i, 3]
                };
                Transform bone = character.transform;
                foreach (string name in WristBonePath.Split('/'))
                {
                    // Each bone sits at (0.05, 0.2, 0) from its parent. With no rotation or scale,
                    // the wrist ends up at (0.35, 1.4, 0) from the character's origin.
                    bone = New(name, bone).transform;
                    bone.localPosition = new Vector3(0.05f, 0.2f, 0f);
                }
                characterPrefabs[i] = character.transform;
                // Registered under the same path prefix PlayersParams reads characters from, plus
                // a named sprite under Images/ for the character's portrait.
                Resources.Register(PlayersParams.CharacterPrefabsPath + CharacterNames[i], character);
                Resources.Register("Images/" + CharacterNames[i], new Sprite { name = CharacterNames[i] });
            }

            stadiumPrefabs = new Transform[GameConstants.TotalStadiums];
            for (int i = 0; i < stadiumPrefabs.Length; i++)
            {
                // Stadiums are named 1 to TotalStadiums, both as objects and as Resources paths,
                // and each carries a crowd clip with the matching number.
                GameObject stadium = new GameObject((i + 1).ToString());
                stadium.AddComponent<AudioSource>().clip = Clip("Crowd" + (i + 1));
                // The back wall object is nested under the court object inside each stadium.
                New("Squash_Court_Back_Wall", New("SquashCourt_Final1", stadium.transform).transform);
                stadiumPrefabs[i] = stadium.transform;
                Resources.Register("Prefabs/Stadiums/" + (i + 1), stadium);
            }

            GameObject racquet = new GameObject("SquashRacquet");
            racquetPrefab = racquet.transform;
            // One racquet prefab, shared by every character through the player selection
            // controller.
            Resources.Register("Prefabs/SquashRacquet", racquet);
        }

        // ------------------------------------------------------------------ the logo scene

        public static void BuildLogo()
        {
            // Made before the logo panel; the Instance checks in Faders keep the later scenes from
            // adding second copies.
            Faders();
            GameObject logo = Panel("Logo", null);
            Label("Text", logo, "LOGO");
            logo.AddComponent<LogoSceneController>();
        }

        /// <summary>
        /// The two faders live from the first scene on (their scripts keep them across loads); a scene loaded on its
        /// own (a test) makes them if they are not there yet.
        /// </summary>
        static void Faders()
        {
            // Instance is the fader's own singleton; each fader is made only when no instance is
            // alive.
            if (ScreenFaderWithLoading.Instance == null)
                New("ScreenFaderWithLoading", null).AddComponent<ScreenFaderWithLoading>().FaderObject = Fader("FaderWithLoading");
            if (ScreenFader.Instance == null)
                New("ScreenFader", null).AddComponent<ScreenFader>().FaderObject = Fader("Fader");
        }

        static GameObject Fader(string name)
        {
            // The Animator lets Clips see the fader's "Start" parameter, and the observer makes
            // Clips schedule the fade-out and fade-in events on unscaled time.
            GameObject fader = new GameObject(name);
            fader.AddComponent<Animator>();
            fader.AddComponent<ScreenFadeInOutObserver>();
            return fader;
        }

        // ------------------------------------------------------------------ GameStartup: menus, selection, toss, intro

        public static void BuildGameStartup()
        {
            Faders();
            GameObject cam = Camera("Main Camera");
            Animator camAnimator = cam.AddComponent<Animator>();
            // The camera's Animator starts disabled; the observer beside it is what Clips'
            // StartClip looks for to move the camera to the stadium view and report the move done.
            camAnimator.enabled = false;
            cam.AddComponent<MoveToStadiumSelectViewAnimObserver>();
            // Shared sources, each named after its clip and handed to several controllers below.
            AudioSource buttonAudio = Audio("ButtonSelectAudio", null);
            AudioSource selectionAudio = Audio("SelectionAudio", null);
            AudioSource buyAudio = Audio("BuySuccessfulAudio", null);

            // Main menu: the controller's object carries the menu music.
            GameObject mainMenuScreen = New("MainMenuScreen", null);
            MainMenuController menu = mainMenuScreen.AddComponent<MainMenuController>();
            mainMenuScreen.AddComponent<AudioSource>().clip = Clip("MenuMusic");
            menu.MainCam = cam;
            menu.ButtonSelectAudio = buttonAudio;
            menu.MainMenu = Panel("MainMenu", mainMenuScreen);
            // Names here become the click targets, for example MainMenu/StartGame and
            // MainMenu/Exit.
            Button("StartGame", menu.MainMenu, menu.StartGame);
            Button("Settings", menu.MainMenu, menu.Settings);
            Button("Credits", menu.MainMenu, menu.Credits);
            Button("Exit", menu.MainMenu, menu.ExitGame);
            // The settings and credits panels start inactive under the active main menu screen.
            menu.SettingsMenu = Panel("SettingsMenu", mainMenuScreen, false);
            Label("Controls", menu.SettingsMenu, "CONTROLS");
            // These two buttons carry their own Text, so Show prints their captions inside the
            // brackets.
            menu.SwipeButton = Button("Swipe", menu.SettingsMenu, menu.SwipeControlSelect, "SWIPE").transform;
            menu.GamePadButton = Button("GamePad", menu.SettingsMenu, menu.GamePadControlSelect, "GAMEPAD").transform;
            Button("Back", menu.SettingsMenu, menu.BackFromSettingsMenu);
            menu.CreditsMenu = Panel("CreditsMenu", mainMenuScreen, false);
            Label("Credits", menu.CreditsMenu, "CREDITS");
            Button("Back", menu.CreditsMenu, menu.BackFromCreditsMenu);

            // Selection: character selection, then (same object tree) stadium selection once the camera has moved.
            GameObject selectionScreen = New("SelectionScreen", null, false);
            menu.SelectionScreen = selectionScreen;
            GameObject playerSelectionScreen = New("PlayerSelectionScreen", selectionScreen.transform, false);
            selectionScreen.AddComponent<SelectionScreenController>().PlayerSelectionScreen = playerSelectionScreen;
            PlayerSelectionController players = playerSelectionScreen.AddComponent<PlayerSelectionController>();
            // Active itself but inside the inactive selection screen, so it stays hidden until its
            // parent is shown.
            StadiumSelectionController stadiums = New("StadiumSelectionScreen", selectionScreen.transform).AddComponent<StadiumSelectionController>();

            GameObject playerMenu = Panel("PlayerSelection", selectionScreen);
            Canvas playerCanvas = playerMenu.GetComponent<Canvas>();
            // Both selection panels stay hidden even after the selection screen is active, until a
            // controller enables their Canvas; the player controller receives both canvases.
            playerCanvas.enabled = false;
            GameObject stadiumMenu = Panel("StadiumSelection", selectionScreen);
            Canvas stadiumCanvas = stadiumMenu.GetComponent<Canvas>();
            stadiumCanvas.enabled = false;

            players.MainCam = cam;
            players.SelectionScreen = selectionScreen;
            players.MainMenuScreen = mainMenuScreen;
            players.characterPrefabs = characterPrefabs;
            players.squashRacquetPrefab = racquetPrefab;
            players.PlayerSelectionMenu = playerCanvas;
            players.StadiumSelectionMenu = stadiumCanvas;
            players.SelectionAudio = selectionAudio;
            players.ButtonSelectAudio = buttonAudio;
            players.BuySuccessfulAudio = buyAudio;
            players.PlayerNameLabel = Label("PlayerName", playerMenu, "").gameObject;
            players.PlayerCountLabel = Label("PlayerCount", playerMenu, "").transform;
            players.ScorePanel = ScorePanel(playerMenu);
            players.PlayerSelectionScreenHumanPlayerScoreLabel = Label("Points", players.ScorePanel, "0").transform;
            players.PlayerPowerMeter = Meter("PowerMeter", playerMenu);
            players.PlayerSpeedMeter = Meter("SpeedMeter", playerMenu);
            players.PlayerStaminaMeter = Meter("StaminaMeter", playerMenu);
            players.PlayerRatingMeter = Meter("RatingMeter", playerMenu);
            players.LockIcon = Icon("LockIcon", playerMenu, false);
            players.UnlockUI = New("UnlockUI", playerMenu.transform, false);
            // The unlock button gets a child Text named Text, which starts at "0".
            Label("Text", Button("UnlockPlayerButton", players.UnlockUI, players.Buy).gameObject, "0");
            Button("PreviousPlayer", playerMenu, players.PreviousPlayer);
            Button("NextPlayer", playerMenu, players.NextPlayer);
            Button("Back", playerMenu, players.Back);
            Button("Next", playerMenu, players.Next);
            players.RewardUI = New("RewardUI", playerMenu.transform, false);
            Button("ShowRewardedAd", players.RewardUI, players.ShowRewardedAd);

            stadiums.MainMenuScreen = mainMenuScreen;
            stadiums.SelectionScreen = selectionScreen;
            stadiums.StadiumSelectionMenu = stadiumCanvas;
            stadiums.stadiumPrefabs = stadiumPrefabs;
            stadiums.SelectionAudio = selectionAudio;
            stadiums.ButtonSelectAudio = buttonAudio;
            stadiums.BuySuccessfulAudio = buyAudio;
            stadiums.StadiumNameLabel = Label("StadiumName", stadiumMenu, "").gameObject;
            stadiums.ScorePanel = ScorePanel(stadiumMenu);
            stadiums.StadiumSelectionScreenHumanPlayerScoreLabel = Label("Points", stadiums.ScorePanel, "0").transform;
            // Both controllers now write to the one Points label of the stadium panel.
            players.StadiumSelectionScreenHumanPlayerScoreLabel = stadiums.StadiumSelectionScreenHumanPlayerScoreLabel;
            stadiums.LockIcon = Icon("LockIcon", stadiumMenu, false);
            stadiums.UnlockUI = New("UnlockUI", stadiumMenu.transform, false);
            Label("Text", Button("UnlockStadiumButton", stadiums.UnlockUI, stadiums.Buy).gameObject, "0");
            stadiums.PrevButton = Button("Prev", stadiumMenu, stadiums.Prev);
            stadiums.NextButton = Button("Next", stadiumMenu, stadiums.Next);
            Button("Back", stadiumMenu, stadiums.ExitToMainMenu);
            Button("StartGame", stadiumMenu, stadiums.StartGame);
            stadiums.RewardUI = New("StadiumRewardUI", stadiumMenu.transform, false);
            // Likewise shared: the player controller receives the stadium panel's reward UI.
            players.StadiumSelectionScreenRewardUI = stadiums.RewardUI;
            Button("ShowRewardedAd", stadiums.RewardUI, stadiums.ShowRewardedAd);

            // Toss: "VS", then the coin; its Start button (wired in the inspector) opens the intro.
            GameObject toss = Panel("TossScreen", null, false);
            stadiums.TossScreen = toss;
            GameObject vs = New("VS", toss.transform);
            vs.AddComponent<Animator>();
            Label("Text", vs, "VS");
            GameObject coin = New("GoldCoin", toss.transform, false);
            // The VS observer receives the coin, which starts inactive.
            vs.AddComponent<VSAnimObserver>().GoldCoin = coin;
            coin.AddComponent<Animator>();
            // Clips finds this child by the name "Face" and writes TOSSING, the face shown, and
            // the call's result into it.
            Label("Face", coin, "");
            CoinTossAnimObserver coinObserver = coin.AddComponent<CoinTossAnimObserver>();
            coinObserver.CoinMoveAudio = Audio("CoinMoveAudio", coin.transform);
            coinObserver.ServeIndicator = New("ServeIndicator", toss.transform, false);
            Label("Text", coinObserver.ServeIndicator, "SERVES FIRST");
            // When the toss panel is shown, enabling VS starts a scaled timer. VS_Animation_Done
            // fires VSLength seconds later, and only if VS is still active by then.
            Clips.PlayOnEnable(vs, Clips.VSLength, vs.GetComponent<VSAnimObserver>().VS_Animation_Done);

            GameObject intro = Panel("MatchIntro", null, false);
            intro.AddComponent<Animator>();
            Label("Text", intro, "TAP TO PLAY");
            SquashMatchIntroController introController = intro.AddComponent<SquashMatchIntroController>();
            // Activating the intro starts its timer, and Intro_CutScenes_Complete follows
            // IntroLength seconds later.
            Clips.PlayOnEnable(intro, Clips.IntroLength, introController.Intro_CutScenes_Complete);

            // The start button swaps the toss panel for the intro, which starts the intro's timer;
            // it starts hidden, and the coin observer receives it.
            coinObserver.StartButton = Button("StartButton", toss, () => { toss.SetActive(false); intro.SetActive(true); }).gameObject;
            coinObserver.StartButton.SetActive(false);
        }

        static GameObject ScorePanel(GameObject parent)
        {
            GameObject panel = New("ScorePanel", parent.transform);
            // The layout group lays the points label out inside the panel.
            panel.AddComponent<HorizontalLayoutGroup>();
            return panel;
        }

        // ------------------------------------------------------------------ GameScene: the match

        public static void BuildGameScene()
        {
            Faders();
            // Each of the three trigger layers first ignores all 32 layers. The three pairs below
            // are re-enabled afterwards, so they must come after the loop.
            foreach (int layer in new int[] { ReachLayer, BodyLayer, OpponentVolumeLayer })
                for (int other = 0; other < 32; other++)
                    Physics.IgnoreLayerCollision(layer, other, true);
            Physics.IgnoreLayerCollision(ReachLayer, BallLayer, false);
            Physics.IgnoreLayerCollision(BodyLayer, BallLayer, false);
            // Leaves three pairs in contact: reach with ball, body with ball, and body with the
            // opponent volume.
            Physics.IgnoreLayerCollision(BodyLayer, OpponentVolumeLayer, false);

            // The match controller and its ball.
            GameObject matchObject = New("SquashMatch", null);
            SquashMatchController match = matchObject.AddComponent<SquashMatchController>();
            GameObject ball = New("SquashBall", matchObject.transform);
            ball.layer = BallLayer;
            // The ball starts at the court centre, 0.05 above the floor's top face at y = 0.
            ball.transform.position = new Vector3(GameConstants.CourtCenterX, 0.05f, GameConstants.CourtCenterZ);
            Rigidbody ballBody = ball.AddComponent<Rigidbody>();
            ball.AddComponent<SphereCollider>().radius = GameConstants.BallColliderRadius;
            ball.AddComponent<Animation>();
            ball.AddComponent<BallPhysicsSolver>();

            GameObject cam = Camera("Main Camera");
            // The third-person camera follows the ball's Rigidbody.
            cam.AddComponent<ThirdPersonCamera>().Ball = ballBody;

            Court(ball);
            New("PlayerReturnVolume", null).AddComponent<SquashPlayerCanTryToReturnDetector>();
            GameObject bouncePoint = New("BouncePointIndicator", null);
            bouncePoint.AddComponent<BouncePointPredictor>();

            // HUD and the two pads.
            GameObject hud = Panel("HUD", null);
            match.HUD = hud.GetComponent<Canvas>();
            // The HUD starts hidden; the match controller receives its Canvas to show.
            match.HUD.enabled = false;
            match.HumanNameLabel = Label("HumanName", hud, "").transform;
            match.HumanPlayerImage = Icon("HumanImage", hud, true).GetComponent<Image>();
            match.HumanScoreIndicator = Label("HumanScore", hud, "0").transform;
            match.BotScoreIndicator = Label("BotScore", hud, "0").transform;
            match.BotNameLabel = Label("BotName", hud, "").transform;
            match.BotImage = Icon("BotImage", hud, true).GetComponent<Image>();
            match.BotAggressionMeter = Meter("BotAggressionMeter", hud);
            // The aggression meter starts empty.
            match.BotAggressionMeter.fillAmount = 0f;
            match.ServeIndicator_Left = ServeIndicator("ServeIndicator_Left", hud);
            match.ServeIndicator_Right = ServeIndicator("ServeIndicator_Right", hud);
            HUDFPS fps = Label("FPS", hud, "").gameObject.AddComponent<HUDFPS>();
            fps.updateInterval = 0.5f;
            match.BackButton = Button("Pause", hud, match.PauseGame).gameObject;
            // The pause button starts inactive; the match controller receives the object.
            match.BackButton.SetActive(false);

            GameObject swipePad = Panel("SwipePad", null);
            match.swipePad = swipePad.GetComponent<Canvas>();
            match.swipePad.enabled = false;
            Image swipeMeter;
            // Each pad gets its own power button and meter; both pads start with disabled
            // canvases.
            CustomButton swipePower = PowerButton(swipePad, out swipeMeter);
            GameObject gamePad = Panel("GamePad", null);
            match.gamePad = gamePad.GetComponent<Canvas>();
            match.gamePad.enabled = false;
            Image gameMeter;
            CustomButton gamePower = PowerButton(gamePad, out gameMeter);
            Image frame = Icon("JoystickFrame", gamePad, true).GetComponent<Image>();
            GameObject stick = Icon("Joystick", gamePad, true);
            Joystick joystick = stick.AddComponent<Joystick>();
            joystick.FrameImage = frame;
            // Placed at the same anchor fractions from which Commands computes the stick centre,
            // so a deflection of 0,0 lands on the joystick.
            stick.transform.position = new Vector3(Screen.width * GameConstants.CenterXJoystickAnchor, Screen.height * GameConstants.CenterYJoystickAnchor, 0f);

            // Pause menu, win/lose panel with the three star placeholders.
            GameObject pause = Panel("PauseMenu", null);
            match.pauseMenu = pause.GetComponent<Canvas>();
            match.pauseMenu.enabled = false;
            Label("Text", pause, "PAUSED");
            Button("Resume", pause, match.ResumeGame);
            Button("Restart", pause, match.RestartGame);
            Button("MainMenu", pause, match.ExitToMainMenu);

            GameObject winLose = Panel("WinLosePanel", null);
            match.WinLosePanel = winLose.GetComponent<Canvas>();
            match.WinLosePanel.enabled = false;
            match.StarAwardPlaceholderAnimators = new Animator[3];
            match.StarAwardParticleSystems = new ParticleSystem[3];
            for (int i = 0; i < 3; i++)
            {
                // The names Star1 to Star3 are what Clips' StartClip switches on to call
                // Star1Done, Star2Done or Star3Done. It also activates the inactive child named
                // Star.
                GameObject star = New("Star" + (i + 1), winLose.transform);
                match.StarAwardPlaceholderAnimators[i] = star.AddComponent<Animator>();
                star.AddComponent<StarAwardAnimationObserver>();
                Icon("Star", star, false);
                match.StarAwardParticleSystems[i] = New("StarParticles" + (i + 1), winLose.transform).AddComponent<ParticleSystem>();
            }
            match.FinalScore = Label("FinalScore", winLose, "0");
            match.Bonus = Label("Bonus", winLose, "0");
            Button("Restart", winLose, match.RestartGame);
            Button("MainMenu", winLose, match.ExitToMainMenu);
            Button("Next", winLose, match.Next);
            match.RewardUI = New("RewardUI", winLose.transform, false);
            Button("ShowRewardedAd", match.RewardUI, match.ShowRewardedAd);

            // Indicators flashed by their Start clip.
            match.matchPointIndicator = Indicator("MatchPointIndicator", "MATCH POINT");
            match.matchPointIndicator.gameObject.AddComponent<AudioSource>();
            match.BallHitOutAreaIndicator = Indicator("BallHitOutAreaIndicator", "OUT");
            match.BallSecondBounceIndicator = Indicator("BallSecondBounceIndicator", "SECOND BOUNCE");
            match.ServeFaultIndicator = Indicator("ServeFaultIndicator", "SERVE FAULT");
            match.VolleyPlayIndicator = Indicator("VolleyPlayIndicator", "VOLLEY");

            match.ButtonSelectAudio = Audio("ButtonSelectAudio", null);
            match.StarAwardAudio = Audio("StarAwardAudio", null);
            match.AudioSourceRef = Audio("AnnouncerAudio", null);
            // One clip per score, from 0 to MaxMatchPoints inclusive, so a score can index the
            // array directly.
            match.ScoreClips = new AudioClip[GameConstants.MaxMatchPoints + 1];
            for (int i = 0; i < match.ScoreClips.Length; i++) match.ScoreClips[i] = Clip("Score" + i);
            match.PlayerNameClips = new AudioClip[CharacterNames.Length];
            // Indexed in the same order as CharacterNames.
            for (int i = 0; i < CharacterNames.Length; i++) match.PlayerNameClips[i] = Clip("Name" + CharacterNames[i]);
            match.WinClip = Clip("Win");
            match.ServeClip = Clip("Serve");

            // The players: PlayersParams puts each character under its controller in Awake.
            GameObject humanObject = New("HumanPlayer", null);
            HumanPlayerController human = humanObject.AddComponent<HumanPlayerController>();
            GameObject botObject = New("Bot", null);
            BotController bot = botObject.AddComponent<BotController>();
            // PlayersParams receives both controllers and, in its Awake, places the chosen
            // characters under them.
            PlayersParams playersParams = New("PlayersParams", null).AddComponent<PlayersParams>();
            playersParams.HumanPlayer = human;
            playersParams.Bot = bot;

            Player(human, ball, bouncePoint, hud, "Human");
            human.joystick = joystick;
            human.SwipePadPowerButton = swipePower;
            human.SwipePadPowerMeter = swipeMeter;
            human.GamePadPowerButton = gamePower;
            human.GamePadPowerMeter = gameMeter;
            // The human's hit-range limit is set to 3; the bot keeps its own default.
            human.maxHitRangeLimit = 3f;
            Reach(humanObject).AddComponent<PlayerCanHitDetector>();
            // The body volume is 0.6 wide, and the opponent volume below is 1.2 wide; both are on
            // layers set above.
            GameObject humanBody = Volume("BodyVolume", humanObject, BodyLayer, 0.6f);
            humanBody.AddComponent<HumanPlayerBoundingVolumeBallCollisionDetector>().Ball = ball;
            match.HumanPlayerCollisionVolume = humanBody.GetComponent<MeshCollider>();
            GameObject humanOpponentVolume = Volume("OpponentVolume", humanObject, OpponentVolumeLayer, 1.2f);
            humanOpponentVolume.AddComponent<HumanPlayerBoundingVolumeOpponentCollisionDetector>();
            match.HumanPlayerCollisionVolumeForOpponentCOD = humanOpponentVolume.GetComponent<MeshCollider>();
            match.HumanPlayerIndicator = New("HumanPlayerIndicator", humanObject.transform);
            // The human's marker sits 2.2 above the character once AttachToCharacter has moved it
            // onto the character.
            match.HumanPlayerIndicator.transform.localPosition = new Vector3(0f, 2.2f, 0f);
            match.HumanPlayerIndicator.AddComponent<AttachToCharacter>();

            Player(bot, ball, bouncePoint, hud, "Bot");
            Reach(botObject).AddComponent<BotCanHitDetector>();
            GameObject botBody = Volume("BodyVolume", botObject, BodyLayer, 0.6f);
            botBody.AddComponent<BotBoundingVolumeBallCollisionDetector>().Ball = ball;
            match.BotCollisionVolume = botBody.GetComponent<MeshCollider>();
        }

        /// <summary>
        /// The court: the floor plane (taps, floor bounces; top at y = 0) and the four walls (bounces, the predictor's
        /// look-ahead; inner faces z = 0, z = -CourtLength, x = 0, x = CourtWidth), each with its solver for the ball.
        /// </summary>
        public static void Court(GameObject ball)
        {
            GameObject floor = New("Floor", null);
            floor.layer = FloorLayer;
            // A 1-unit-thick box centred at y = -0.5, so its top face is at y = 0, centred along
            // the court's length and 1000 wide so nothing falls past it.
            floor.transform.position = new Vector3(GameConstants.CourtCenterX, -0.5f, -GameConstants.CourtLength / 2f);
            floor.AddComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);
            floor.AddComponent<AudioSource>();
            floor.AddComponent<BouncyFloorPhysicsSolver>().Ball = ball;
            GameObject walls = New("Walls", null);
            walls.AddComponent<AudioSource>();
            walls.AddComponent<BouncyWallPhysicsSolver>().Ball = ball;
            // Each wall is 1 thick and centred 0.5 outside the court. For example, the front wall
            // centred at z = 0.5 has its inner face at z = 0, and the second side wall at
            // CourtWidth + 0.5 has its inner face at x = CourtWidth.
            Wall("FrontWall", walls, new Vector3(GameConstants.CourtCenterX, 0f, 0.5f), new Vector3(1000f, 1000f, 1f));
            Wall("BackWall", walls, new Vector3(GameConstants.CourtCenterX, 0f, -GameConstants.CourtLength - 0.5f), new Vector3(1000f, 1000f, 1f));
            Wall("SideWall1", walls, new Vector3(-0.5f, 0f, -GameConstants.CourtLength / 2f), new Vector3(1f, 1000f, 1000f));
            Wall("SideWall2", walls, new Vector3(GameConstants.CourtWidth + 0.5f, 0f, -GameConstants.CourtLength / 2f), new Vector3(1f, 1000f, 1000f));
        }

        static void Wall(string name, GameObject walls, Vector3 center, Vector3 size)
        {
            GameObject wall = New(name, walls.transform);
            // All four walls share the wall layer, under one Walls object that carries the bounce
            // solver and sound.
            wall.layer = WallLayer;
            wall.transform.position = center;
            wall.AddComponent<BoxCollider>().size = size;
        }

        static GameObject ServeIndicator(string name, GameObject hud)
        {
            GameObject indicator = New(name, hud.transform);
            // A serve indicator is a Text together with an active Image, both under one object.
            Label("Text", indicator, "");
            Icon("Image", indicator, true);
            return indicator;
        }

        static CustomButton PowerButton(GameObject pad, out Image meter)
        {
            GameObject panel = New("PowerPanel", pad.transform);
            meter = Meter("PowerMeter", panel);
            // The meter starts at the game's default power fill, and the power button is given the
            // meter to update.
            meter.fillAmount = GameConstants.PowerMeterDefault;
            GameObject button = Icon("PowerButton", panel, true);
            CustomButton power = button.AddComponent<CustomButton>();
            power.MeterImage = meter;
            return power;
        }

        static Canvas Indicator(string name, string text)
        {
            GameObject indicator = Panel(name, null);
            // Starts hidden: only a Start clip turns the canvas on, and only for a limited time.
            indicator.GetComponent<Canvas>().enabled = false;
            indicator.AddComponent<Animator>();
            Label("Text", indicator, text);
            return indicator.GetComponent<Canvas>();
        }

        static void Player(PlayerController player, GameObject ball, GameObject bouncePoint, GameObject hud, string side)
        {
            player.Ball = ball;
            player.BouncePointIndicator = bouncePoint;
            player.AudioSourceRef = player.gameObject.AddComponent<AudioSource>();
            player.BallImpactSound = Clip("BallImpact");
            // The footstep source is a child of the controller; Clips' ChaseTheBallDirect loop
            // calls the character's footstep event every FootstepInterval seconds.
            player.Forward_Run_Foot_Hit_Ground_Audio = Audio("FootstepAudio", player.transform);
            player.OverallEnergyMeter = Meter(side + "OverallEnergyMeter", hud);
            player.InstantEnergyMeter = Meter(side + "InstantEnergyMeter", hud);
            player.materials = new Material[] { new Material { name = "Stationary" }, new Material { name = "Running" }, new Material { name = "CanHit" } };
            player.PlayerHitRange = New("HitRangeDisc", player.transform);
            // The hit-range disc has a Renderer for those materials, and it moves onto the
            // character at Start.
            player.PlayerHitRange.AddComponent<Renderer>();
            player.PlayerHitRange.AddComponent<AttachToCharacter>();
            player.ShotEffectEmitter = New("ShotEffect", player.transform);
            player.ShotEffectEmitter.AddComponent<ParticleSystem>();
        }

        // The reach sphere: a trigger around the character that only the ball enters.
        static GameObject Reach(GameObject controller)
        {
            GameObject reach = New("ReachSphere", controller.transform);
            reach.layer = ReachLayer;
            // Centred 0.9 up with a radius of 1.3, so the sphere reaches from 0.4 below the
            // character's origin to 2.2 above it.
            reach.transform.localPosition = new Vector3(0f, 0.9f, 0f);
            SphereCollider sphere = reach.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 1.3f;
            reach.AddComponent<AttachToCharacter>();
            return reach;
        }

        static GameObject Volume(string name, GameObject controller, int layer, float width)
        {
            GameObject volume = New(name, controller.transform);
            volume.layer = layer;
            MeshCollider collider = volume.AddComponent<MeshCollider>();
            // The box is centred 0.9 up and is 1.8 tall, so it spans from the origin to 1.8 above
            // it, with a width-by-width footprint.
            collider.SetBox(new Vector3(0f, 0.9f, 0f), new Vector3(width, 1.8f, width));
            collider.isTrigger = true;
            // The volume starts as a disabled trigger; the match controller receives its
            // MeshCollider.
            collider.enabled = false;
            volume.AddComponent<AttachToCharacter>();
            return volume;
        }

        // ------------------------------------------------------------------ building blocks

        static GameObject New(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            // SetParent with false keeps the new object's local position, so offsets set
            // afterwards are relative to the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            // Activated or deactivated only after parenting, so an inactive object created under
            // an active parent stays inactive.
            go.SetActive(active);
            return go;
        }

        static GameObject Camera(string name)
        {
            GameObject cam = New(name, null);
            // The tag is what lets Camera.main, which Show uses, find this camera.
            cam.tag = "MainCamera";
            cam.AddComponent<UnityEngine.Camera>();
            return cam;
        }

        static GameObject Panel(string name, GameObject parent, bool active = true)
        {
            GameObject panel = New(name, parent == null ? null : parent.transform, active);
            // The Canvas is what Commands treats as a panel, and what the controllers disable to
            // hide it.
            panel.AddComponent<Canvas>();
            return panel;
        }

        static Text Label(string name, GameObject parent, string text)
        {
            Text label = New(name, parent.transform).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Button Button(string name, GameObject parent, UnityAction onClick, string text = null)
        {
            GameObject go = New(name, parent.transform);
            Button button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            // The caption Text goes on the button's own object, so Show prints it inside the
            // button's brackets.
            if (text != null) go.AddComponent<Text>().text = text;
            return button;
        }

        static Image Meter(string name, GameObject parent)
        {
            // A meter is a bare Image; Show prints its fillAmount because its name ends in
            // "Meter".
            return New(name, parent.transform).AddComponent<Image>();
        }

        static GameObject Icon(string name, GameObject parent, bool active)
        {
            GameObject icon = New(name, parent.transform, active);
            icon.AddComponent<Image>();
            return icon;
        }

        static AudioSource Audio(string name, Transform parent)
        {
            AudioSource source = New(name, parent).AddComponent<AudioSource>();
            // Each source gets a blank clip named after the object itself.
            source.clip = Clip(name);
            return source;
        }

        static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>
    /// Stands in for the rig: the reach sphere, body volumes, hit-range disc and indicator of a player sit on its
    /// character, which PlayersParams only brings under the controller in Awake. Moves the object there at Start.
    /// </summary>
    public class AttachToCharacter : MonoBehaviour
    {
        void Start()
        {
            // The parent is the controller the piece was created under; by Start, the chosen
            // character is one of its children.
            Transform controller = transform.parent;
            for (int i = 0; i < controller.childCount; i++)
            {
                Transform child = controller.GetChild(i);
                // The first child with a Rigidbody is taken as the character, since the character
                // prefabs are the ones that carry one.
                if (child.GetComponent<Rigidbody>() != null)
                {
                    // False keeps the local offset, so the reach sphere stays 0.9 above the
                    // character's origin; when no such child exists, the piece stays where it is.
                    transform.SetParent(child, false);
                    return;
                }
            }
        }
    }
}
