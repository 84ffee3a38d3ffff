using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using Example;
using SquashAICommon;
using SquashGenerics;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Squash.Tests
{
    /// <summary>
    /// Shared by the test classes that run the game: Clean() gives a test the state of a first start (engine, event
    /// router, an empty PlayerPrefs file of this test process, removed when it ends, no ad ready, every game singleton
    /// fresh, the example's scenes registered, a seeded random); NewRun() does the same but keeps the saved file, as a
    /// second run of the program; Load() opens the match scene; State() reads a state machine's current state; Find()
    /// looks up a component of the loaded scene.
    /// </summary>
    public static class TestScene
    {
        static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "squash-tests-" + Environment.ProcessId + ".txt");

        static TestScene() { AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(PrefsFile); }

        static readonly Type[] Singletons =
        {
            typeof(GameData), typeof(ControlSettings), typeof(SquashMatchParams), typeof(MatchScoreController), typeof(PlayersParams),
            typeof(GameStartupController), typeof(GameDifficultySettings), typeof(NormalRewardVideoAdController), typeof(SequentialPredictionController)
        };

        public static void Clean(int seed = 1)
        {
            File.Delete(PrefsFile);
            NewRun(seed);
        }

        /// <summary>The program started anew on the same saved file: as Clean, but PlayerPrefs is read back from the file.</summary>
        public static void NewRun(int seed = 1)
        {
            Engine.Reset();
            EventRouter.Instance.Reset();
            PlayerPrefs.FilePath = PrefsFile;
            Advertisement.SetTestAd(false, ShowResult.Failed);
            foreach (Type singleton in Singletons) Fresh(singleton);
            Scenes.Register();
            UnityEngine.Random.InitState(seed);
        }

        /// <summary>The example's match scene, with the bot or the human to serve first; returns the commands that play it.</summary>
        public static Commands Load(bool botServes)
        {
            SquashMatchParams.Instance.setBotToServeAtMatchStart(botServes);
            Engine.LoadScene(Scenes.GameScene);
            return new Commands();
        }

        /// <summary>Drops a singleton's instance: the next Instance is made anew.</summary>
        public static void Fresh(Type singleton)
        {
            singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>The state a controller's machine (a private field: MatchFSM, HumanFSM, BotFSM) is in.</summary>
        public static Enum State(object controller, string machine)
        {
            object fsm = controller.GetType().GetField(machine, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
            FieldInfo current = fsm.GetType().BaseType.GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((IState)current.GetValue(fsm)).getID();
        }

        public static T Find<T>() where T : Component
        {
            return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
        }
    }
}
