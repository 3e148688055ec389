/*
 * Stand-in for Easy Save 2: a working store. A path is "File.txt" (the whole file) or
 * "File.txt?tag=Tag" (one value in it). Each file under Application.persistentDataPath is a JSON
 * object tag -> {"type", "value"}, so values keep their type; every Save writes through. Raw files
 * keep bytes as they are. Parsed files are cached by full path until Reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
    static readonly Dictionary<string, Dictionary<string, object>> _cache = new Dictionary<string, Dictionary<string, object>>();
    static readonly JsonSerializerOptions _options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

    public static void Reset() { _cache.Clear(); }

    public static void Save<T>(T value, string path)
    {
        string full = Split(path, out string tag);
        Dictionary<string, object> tags = Read(full);
        if (tag == null) tags.Clear();  // an untagged value is the whole file
        tags[tag ?? ""] = value;
        Write(full, tags);
    }

    public static T Load<T>(string path)
    {
        string full = Split(path, out string tag);
        return As<T>(Read(full)[tag ?? ""]);
    }

    public static bool Exists(string path)
    {
        string full = Split(path, out string tag);
        return tag == null ? File.Exists(full) : Read(full).ContainsKey(tag);
    }

    public static void Delete(string path)
    {
        string full = Split(path, out string tag);
        if (tag == null)
        {
            File.Delete(full);
            _cache.Remove(full);
        }
        else if (Read(full).Remove(tag)) Write(full, _cache[full]);
    }

    /// <summary>A snapshot of the file's tags (empty if there is no file).</summary>
    public static ES2Data LoadAll(string path) { return new ES2Data(new Dictionary<string, object>(Read(Split(path, out _)))); }

    public static void SaveRaw(byte[] bytes, string path)
    {
        string full = Split(path, out _);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllBytes(full, bytes);
        _cache.Remove(full);
    }

    public static byte[] LoadRaw(string path) { return File.ReadAllBytes(Split(path, out _)); }

    internal static T As<T>(object value)
    {
        return value is T t ? t : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    static string Split(string path, out string tag)
    {
        int q = path.IndexOf("?tag=", StringComparison.Ordinal);
        tag = q < 0 ? null : path.Substring(q + 5);
        return Path.GetFullPath(Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q)));
    }

    static Dictionary<string, object> Read(string full)
    {
        if (!File.Exists(full)) _cache[full] = new Dictionary<string, object>();
        else if (!_cache.ContainsKey(full))
        {
            var tags = new Dictionary<string, object>();
            foreach (JsonProperty p in JsonSerializer.Deserialize<JsonElement>(File.ReadAllText(full)).EnumerateObject())
            {
                Type type = Type.GetType(p.Value.GetProperty("type").GetString());
                tags[p.Name] = p.Value.GetProperty("value").Deserialize(type, _options);
            }
            _cache[full] = tags;
        }
        return _cache[full];
    }

    static void Write(string full, Dictionary<string, object> tags)
    {
        var file = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> kv in tags)
        {
            file[kv.Key] = new { type = (kv.Value ?? "").GetType().FullName, value = kv.Value };
        }
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllText(full, JsonSerializer.Serialize(file, _options));
    }
}

/// <summary>The tags of one file as LoadAll read them.</summary>
public class ES2Data
{
    readonly Dictionary<string, object> _tags;

    internal ES2Data(Dictionary<string, object> tags) { _tags = tags; }

    public bool TagExists(string tag) { return _tags.ContainsKey(tag); }

    public T Load<T>(string tag) { return ES2.As<T>(_tags[tag]); }
}
