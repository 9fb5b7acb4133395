// The base of every test: a new run of the player with its own save folder and SDK settings,
// the host's scene builders, and the log lines kept for checking.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly List<string> Logs = new List<string>();
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        readonly Action<TJ.IAP.Param> storeAnswer = TJ.IAP.Api.Answer;

        protected EngineTest()
        {
            Directory.CreateDirectory(Folder);
            Application.persistentDataPath = Path.Combine(Folder, "data");
            Application.offline = false;
            Config("{ \"shield\": false, \"channel\": \"test\" }");
            StandInEngine.Reset();
            StandInEngine.LogHandler = (type, text) => Logs.Add(type + ": " + text);
            Host.Scenes.Registry.RegisterAll();
        }

        public void Dispose()
        {
            StandInEngine.Reset();
            TJ.IAP.Api.Answer = storeAnswer;
            Environment.SetEnvironmentVariable("TJ_CONFIG", null);
            Directory.Delete(Folder, true);
        }

        /// <summary>Writes the SDK settings file this run reads.</summary>
        protected void Config(string json)
        {
            string path = Path.Combine(Folder, "sdkconfig.json");
            File.WriteAllText(path, json);
            Environment.SetEnvironmentVariable("TJ_CONFIG", path);
        }

        /// <summary>The settings file that the host ships (host/sdkconfig.json, beside the program).</summary>
        protected static void DefaultConfig() { Environment.SetEnvironmentVariable("TJ_CONFIG", null); }

        /// <summary>The settings with a collectionMenu online parameter.</summary>
        protected void Menu(string collectionMenu, bool shield = false)
        {
            string value = Newtonsoft.Json.JsonConvert.ToString(collectionMenu);
            Config("{ \"shield\": " + (shield ? "true" : "false") + ", \"onlineParams\": [ { \"key\": \"collectionMenu\", \"value\": " + value + " } ] }");
        }

        /// <summary>A new run of the player on the same save folder.</summary>
        protected void Restart()
        {
            StandInEngine.Reset();
            StandInEngine.LogHandler = (type, text) => Logs.Add(type + ": " + text);
        }

        /// <summary>Loads a scene as the player does and runs a frame.</summary>
        protected void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            StandInEngine.Step();
        }

        protected static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }
        protected static GameObject Find(string path) { return Host.Player.Find(path); }
        protected static bool Shown(string path)
        {
            try { Host.Player.Find(path); return true; } catch (ArgumentException) { return false; }
        }
        protected bool Logged(string text) { return Logs.Any(l => l.Contains(text)); }
    }
}
