/*
 * Stand-in for Unity's rendering, audio, physics and asset types as far as the scripts use them:
 * SpriteRenderer, Sprite, Texture2D, Material, AudioSource and AudioClip (they only record),
 * Camera.main (ScreenToWorldPoint keeps x and y), CircleCollider2D with Physics2D.OverlapCircleAll,
 * TextAsset with Resources.Load (files copied beside the program under Resources/), and JsonUtility
 * on public fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class Texture2D : Object
    {
        public int width { get; set; }
        public int height { get; set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }

        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { playCount++; }
    }

    public class Camera : Behaviour
    {
        static Camera _main;

        public static Camera main
        {
            get
            {
                // This stub makes a camera on first use, whereas Unity's Camera.main gives null
                // when no enabled camera is tagged MainCamera.
                if (_main == null) _main = new GameObject("Main Camera").AddComponent<Camera>();
                return _main;
            }
        }

        /// <summary>
        /// Screen pixels come back unchanged as world units with z set to 0, while Unity projects
        /// them through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, 0); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public static class Physics2D
    {
        /// <summary>The live, enabled circle colliders touching the circle, nearest first.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var hits = new List<(float d, Collider2D c)>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components)
                {
                    // Only enabled circle colliders count and object scale is ignored, while Unity
                    // tests every 2D collider shape.
                    if (!(c is CircleCollider2D col) || !col.enabled) continue;
                    float d = Vector2.Distance(point, (Vector2)go.transform.position + col.offset);
                    if (d <= radius + col.radius) hits.Add((d, col));
                }
            }
            hits.Sort((a, b) => a.d.CompareTo(b.d));
            return hits.ConvertAll(h => h.c).ToArray();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            // GetFileName drops folders, so the first Resources file with that base name is taken,
            // while Unity resolves the full relative path.
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                return new TextAsset(File.ReadAllText(file)) { name = path } as T;
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), _options); }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, _options); }
    }
}
