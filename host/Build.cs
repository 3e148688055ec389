/*
 * Small helpers the scene builders use to make objects, UI and prefabs, the way a loaded scene
 * would hold them. Art is a blank placeholder sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    static class Build
    {
        public static GameObject Obj(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            Place(go, parent, active);
            return go;
        }

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            Place(go, parent, active);
            return go;
        }

        static void Place(GameObject go, Transform parent, bool active)
        {
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
        }

        public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static GameObject At(this GameObject go, float x, float y, float z = 0)
        {
            go.transform.position = new Vector3(x, y, z);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "", bool active = true)
        {
            Text t = Ui(name, parent, active).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            Image i = Ui(name, parent, active).AddComponent<Image>();
            i.sprite = Sprite(name);
            return i;
        }

        /// <summary>A button whose onClick calls target.method(args), as the scene stores it.</summary>
        public static Button Button(string name, Transform parent, Object target, string method, params object[] args)
        {
            GameObject go = Image(name, parent).gameObject;
            Button b = go.AddComponent<Button>();
            if (target != null) b.onClick.AddPersistentListener(target, method, args);
            return b;
        }

        public static Button Also(this Button b, Object target, string method, params object[] args)
        {
            b.onClick.AddPersistentListener(target, method, args);
            return b;
        }

        /// <summary>A lock laid over a button: while it shows, the button takes no tap.</summary>
        public static GameObject Lock(string name, Transform parent, Button button, bool active = true)
        {
            GameObject go = Ui(name, parent, active);
            go.AddComponent<Cover>()._button = button;
            return go;
        }

        /// <summary>A popup that closes itself: the Close trigger hides it after the closing animation.</summary>
        public static Animator Popup(string name, Transform parent, string closeTrigger = "Close", float closeTime = 0.3f)
        {
            GameObject go = Ui(name, parent, false);
            Animator a = go.AddComponent<Animator>();
            a.On(closeTrigger, closeTime, go, "SetActive", false);
            return a;
        }

        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        /// <summary>A sound: PlayOneShot plays on its AudioSource while its parent (the sound switch) is active.</summary>
        public static PlayOneShot Sound(string name, Transform fx)
        {
            GameObject go = Obj(name, fx);
            go.AddComponent<AudioSource>();
            PlayOneShot p = go.AddComponent<PlayOneShot>();
            p._sound = new AudioClip { name = name };
            return p;
        }

        public static T[] Many<T>(int count, Func<int, T> make)
        {
            var items = new T[count];
            for (int i = 0; i < count; i++) items[i] = make(i);
            return items;
        }

        /// <summary>Takes the object out of the scene: a prefab that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.SetActive(false);
            return Engine.MakePrefab(go);
        }
    }

    /// <summary>Marks a lock and the button it lies over (see Game.Tap).</summary>
    public class Cover : MonoBehaviour
    {
        public Button _button;
    }
}
