/*
 * Test helper: one run of the game on a fresh data folder, driven with the start's own commands.
 * A run fails its test if the game logged an error or exception.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Play : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        public string Output = "";

        /// <summary>Boots the scene (a new process); with a save, Play opens on a returning player.</summary>
        public Play Boot(string scene = "Intro", Settings settings = null, int seed = 1)
        {
            settings = settings ?? new Settings();
            settings.Scene = scene;
            settings.DataFolder = Data;
            Output += Game.Boot(settings) + "\n";
            UnityEngine.Random.InitState(seed);
            return this;
        }

        /// <summary>A returning player's save: past the intro, the story and the first-play guide.</summary>
        public Play Saved(params (string tag, object value)[] tags)
        {
            Application.persistentDataPath = Data;
            ES2.Reset();
            Save("UUID", "11111111-2222-3333-4444-555555555555");
            Save("NickName", "Player");
            Save("GDRP", true);
            Save("ScPro", 3);
            Save("PFir", true);
            Save("LangNum", 0);
            foreach (var t in tags) Save(t.tag, t.value);
            File.WriteAllText(Path.Combine(Data, "Permissions.txt"), "READ_EXTERNAL_STORAGE\n");
            return this;
        }

        public Play Save(string tag, object value)
        {
            Application.persistentDataPath = Data;
            switch (value)
            {
                case int i: ES2.Save(i, "Save.txt?tag=" + tag); break;
                case float f: ES2.Save(f, "Save.txt?tag=" + tag); break;
                case double d: ES2.Save(d, "Save.txt?tag=" + tag); break;
                case bool b: ES2.Save(b, "Save.txt?tag=" + tag); break;
                default: ES2.Save(value.ToString(), "Save.txt?tag=" + tag); break;
            }
            return this;
        }

        /// <summary>A returning player's start: Intro (sign-in) into Play.</summary>
        public Play FromIntro()
        {
            Boot();
            Do("wait 3.5", "tap PlayBtn", "wait 5.5");
            Assert.Equal("Play", Engine.SceneName);
            return this;
        }

        /// <summary>Changes the game server stand-in's data file (made from its seed first).</summary>
        public Play Server(Action<System.Text.Json.Nodes.JsonObject> change)
        {
            string file = Path.Combine(Data, "ServerData.json");
            Directory.CreateDirectory(Data);
            if (!File.Exists(file)) File.Copy(Path.Combine(AppContext.BaseDirectory, "stubs", "EvdeLia", "ServerData.json"), file);
            var json = (System.Text.Json.Nodes.JsonObject)System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file));
            change(json);
            File.WriteAllText(file, json.ToJsonString());
            return this;
        }

        public Play Unsave(string tag)
        {
            Application.persistentDataPath = Data;
            ES2.Delete("Save.txt?tag=" + tag);
            return this;
        }

        /// <summary>Items of one type on the field, tier by tier (a "LC"/"FLv" save).</summary>
        public Play Items(int type, params int[] tiers)
        {
            Save("LC" + type, tiers.Length).Save("CurPN" + type, tiers.Length);
            for (int i = 0; i < tiers.Length; i++) Save(type + "FLv" + i, tiers[i]);
            return Save("MMTLv" + type, System.Linq.Enumerable.Max(tiers));
        }

        /// <summary>Live items in a tab folder (all of them, or those named).</summary>
        public int Count(string tab, string name = null)
        {
            int n = 0;
            foreach (Transform t in System.Linq.Enumerable.First(Engine.AllObjects(), g => g.name == tab).transform)
            {
                if (t.gameObject.activeSelf && (name == null ? t.CompareTag("Equip") : t.name == name)) n++;
            }
            return n;
        }

        public string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

        public string Do(params string[] commands)
        {
            string said = "";
            foreach (string c in commands) said += Game.Do(c);
            Output += said;
            return said;
        }

        public T Get<T>() where T : Component { return Game.Get<T>(); }

        public GameObject Find(string name) { return Game.Find(name); }

        public T Load<T>(string tag)
        {
            return ES2.Load<T>("Save.txt?tag=" + tag);
        }

        public bool Has(string tag) { return ES2.Exists("Save.txt?tag=" + tag); }

        public void Dispose()
        {
            if (!Game.Ended) Game.Do("quit");
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors) + "\n" + Output);
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
