/*
 * Stand-in for the game server's storage, shared by the EvdeLia, ObraNix and Tapjoy stand-ins: one
 * JSON file (ServerData.json) in the data folder, created on first use from the seed file
 * stubs/EvdeLia/ServerData.json beside the program. Keys are snake_case; absent keys keep the
 * defaults below.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace EvdeLia
{
    internal class ServerData
    {
        public class Thread { public string Title; public string Url; }
        public class Coupon { public string ItemCode; public int ItemCount; }
        public class Mail { public string Uid; public string ItemCode; public int ItemCount; public long Expire; public string Message; }
        public class Subscription { public string ProductUid; public long Expire; }
        public class Entry { public string User; public string Nickname; public double Score; public string PlayerData; }

        static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        // Server side: addresses, news threads (by language), coupons, and per-user records.
        public string ForumUrl = "";
        public string HelpUrl = "";
        public Dictionary<string, List<Thread>> News = new Dictionary<string, List<Thread>>();
        public Dictionary<string, Coupon> Coupons = new Dictionary<string, Coupon>();
        public Dictionary<string, List<string>> UsedCoupons = new Dictionary<string, List<string>>();
        public Dictionary<string, List<Mail>> Postboxes = new Dictionary<string, List<Mail>>();
        public Dictionary<string, List<Subscription>> Subscriptions = new Dictionary<string, List<Subscription>>();
        public Dictionary<string, List<Entry>> Rankings = new Dictionary<string, List<Entry>>();
        public Dictionary<string, string> Storage = new Dictionary<string, string>();

        // ObraNix service: latest game version, ad rates, banners, cross promotion, fan pages.
        public int LatestVersion;
        public Dictionary<string, int> AdPercent = new Dictionary<string, int>();
        public List<Dictionary<string, string>> Banners = new List<Dictionary<string, string>>();
        public Dictionary<string, string> CrossPromotion;
        public string FacebookUrl = "";
        public string TwitterUrl = "";

        // Tapjoy: currency earned in the offerwall and not yet spent.
        public int TapjoyBalance;

        public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "ServerData.json"); } }

        public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        public static ServerData Load()
        {
            if (!File.Exists(FilePath))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.Copy(Path.Combine(AppContext.BaseDirectory, "stubs", "EvdeLia", "ServerData.json"), FilePath);
            }
            return JsonSerializer.Deserialize<ServerData>(File.ReadAllText(FilePath), _options);
        }

        public void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(this, _options)); }

        /// <summary>A user's list in one of the per-user tables, made when missing.</summary>
        public static List<T> Of<T>(Dictionary<string, List<T>> table, string key)
        {
            if (!table.TryGetValue(key, out List<T> list)) table[key] = list = new List<T>();
            return list;
        }
    }
}
