/*
 * Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): Text,
 * Image, Button with its onClick event, Slider, InputField (shown in its textComponent) and
 * CanvasScaler hold their values; nothing is drawn. An event's persistent calls (target and
 * method, as a scene stores them) follow the clone when a prefab is instantiated.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent : ICloneState
    {
        readonly List<(Object target, string method, object[] args)> _persistent = new List<(Object, string, object[])>();
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        /// <summary>A call the scene stores: target.method(args).</summary>
        public void AddPersistentListener(Object target, string method, params object[] args)
        {
            _persistent.Add((target, method, args));
        }

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (var p in new List<(Object target, string method, object[] args)>(_persistent))
            {
                if (ReferenceEquals(p.target, null) || p.target._destroyed) continue;
                MethodInfo m = Engine.FindMethod(p.target.GetType(), p.method, p.args.Length);
                Engine.Run(() => m.Invoke(p.target, p.args.Length == 0 ? null : p.args));
            }
            foreach (UnityAction call in new List<UnityAction>(_listeners)) Engine.Run(() => call());
        }

        object ICloneState.CloneWith(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var p in _persistent) copy._persistent.Add(((Object)Object.Remap(p.target, map), p.method, p.args));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Any value is stored as given. Unity's Slider clamps it to its minValue to maxValue range
        /// (0 to 1 by default) and raises onValueChanged.
        /// </summary>
        public float value { get; set; }
    }

    public class InputField : Selectable
    {
        string _text = "";

        /// <summary>The Text that shows what was typed.</summary>
        public Text textComponent { get; set; }

        public string text
        {
            get { return _text; }
            set
            {
                _text = value;
                if (textComponent != null) textComponent.text = value;
            }
        }
    }

    public class CanvasScaler : Behaviour
    {
        /// <summary>
        /// Starts at 1 here. Unity's CanvasScaler starts at 0, which matches width.
        /// </summary>
        public float matchWidthOrHeight { get; set; } = 1f;
    }
}
