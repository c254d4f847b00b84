/*
 * Base for every test class. The static constructor sets the prefs file location and snapshots
 * each writable static field of the game assembly, plus Singleton<GameController>. Each test's
 * constructor captures console output into Output and calls Clean, which resets the engine and
 * writes the snapshot back. Dispose resets again and restores the real console. Parallel runs are
 * disabled because these statics, the console and the prefs file are shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Every test starts from a clean engine: no objects, time at 0, empty prefs, and the game's static fields back
    // to their first values.
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// Field and first value pairs, captured once per process before any test changes them.
        /// </summary>
        static readonly List<(FieldInfo field, object value)> statics = new List<(FieldInfo, object)>();

        static GameTest()
        {
            // Sets the prefs file path through the environment before any test runs.
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
            // Open generic types are skipped because their fields cannot be read without type
            // arguments, and the closed Singleton<GameController> is added explicitly. Const and
            // readonly fields are left out, and DeclaredOnly keeps each field from being listed
            // twice.
            IEnumerable<Type> types = typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .Concat(new[] { typeof(Singleton<GameController>) });
            foreach (Type t in types)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        statics.Add((f, f.GetValue(null)));
        }

        /// <summary>
        /// Kept so Dispose can put the real console back.
        /// </summary>
        readonly TextWriter console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();

        protected GameTest()
        {
            Console.SetOut(Output);
            Clean();
        }

        protected static void Clean()
        {
            // The engine is reset before the statics are restored.
            Engine.Reset();
            foreach ((FieldInfo field, object value) in statics)
                field.SetValue(null, value);
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            Console.SetOut(console);
        }

        // The player opens the game, as the host starts it.
        protected static void StartGame()
        {
            Host.Program.Start();
        }

        // A host command; a command the host reports as failed fails the test.
        protected void Run(string command)
        {
            // Only the text written by this command is checked, found by its starting offset. Any
            // "error:" in it fails the test.
            int before = Output.GetStringBuilder().Length;
            Host.Commands.Run(command);
            string said = Output.ToString().Substring(before);
            Assert.DoesNotContain("error:", said);
        }

        protected static GameObject Find(string name)
        {
            // First throws InvalidOperationException when no object has that name, so a missing
            // object fails the test right here.
            return Engine.SceneObjects.First(go => go.name == name);
        }

        protected static string Label(string name)
        {
            return Find(name).GetComponent<Text>().text;
        }

        protected static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                Engine.Step();
        }

        protected static T Add<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        // The player picks a mission and level in the menu, and the game scene opens; the tutorial step is dismissed.
        protected void Play(int mission, int level, bool dismissTutorial = true)
        {
            // Opens the menu and picks the mission. It then sets SelectedLevel directly on the
            // singleton before Continue, waits for the scene load, and optionally closes the first
            // tutorial step.
            StartGame();
            Run("tap MissionSelectionPanel.SetActive true");
            Run("wait 0.02");
            Run("tap MissionSelectionUIController.MissionClicked " + mission);
            Singleton<GameController>.Instance.SelectedLevel = level;
            Run("tap MissionSelectionUIController.ContinuePressed");
            Run("wait 0.2");
            Assert.Equal("GamePlayScene", Engine.ActiveSceneName);
            Run("wait 0.1");
            if (dismissTutorial)
                Run("tap UIManager.continueTutorial");
        }

        protected static PlayerInputCtrl PlayerInput
        {
            // Looked up on every read, so it gives null when absent, for example in vehicle mode.
            get { return UnityEngine.Object.FindObjectOfType<PlayerInputCtrl>(); }
        }

        protected static PlayerCtrl Fighter
        {
            get { return UnityEngine.Object.FindObjectOfType<PlayerCtrl>(); }
        }
    }
}
