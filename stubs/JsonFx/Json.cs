/*
 * Stand-in for JsonFx's JsonWriter and JsonReader, handing on to System.Text.Json.
 */
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonWriter
    {
        public static string Serialize(object value) { return JsonSerializer.Serialize(value); }
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string json) { return JsonSerializer.Deserialize<T>(json); }
    }
}
