/*
 * Stand-in for Unity's Animator. There are no clips: the scene registers, per animator, which
 * trigger, bool or state (or the default state on enabling, "") calls which method after how long.
 * Entering a state drops the events still pending from the one before; time runs at speed while
 * the animator is enabled and active. A disabled or inactive animator ignores triggers and starts
 * again from its default state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>One animation event: after Time seconds of the state, Target.Method(Args).</summary>
        internal sealed class Event
        {
            public string State;
            public float Time;
            public Object Target;
            public string Method;
            public object[] Args;
        }

        sealed class Events : ICloneState
        {
            public readonly List<Event> List = new List<Event>();
            public readonly Dictionary<string, string> States = new Dictionary<string, string>();

            public object CloneWith(Dictionary<Object, Object> map)
            {
                var copy = new Events();
                foreach (Event e in List)
                {
                    copy.List.Add(new Event { State = e.State, Time = e.Time, Target = (Object)Object.Remap(e.Target, map), Method = e.Method, Args = e.Args });
                }
                foreach (var s in States) copy.States[s.Key] = s.Value;
                return copy;
            }
        }

        Events _events = new Events();
        [NonSerialized] string _state = "";
        [NonSerialized] float _clock;
        [NonSerialized] int _entered;
        [NonSerialized] readonly List<Event> _pending = new List<Event>();
        [NonSerialized] readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;

        /// <summary>Registers an animation event: entering state (a trigger's name, a bool set true, a
        /// played state, or "" for the default state) calls target.method(args) after time seconds.</summary>
        public Animator On(string state, float time, Object target, string method, params object[] args)
        {
            _events.List.Add(new Event { State = state, Time = time, Target = target, Method = method, Args = args });
            return this;
        }

        /// <summary>Names the state a trigger leads to, when it differs from the trigger.</summary>
        public Animator Leads(string trigger, string state)
        {
            _events.States[trigger] = state;
            return this;
        }

        public void SetTrigger(string name)
        {
            if (!_live) return;
            Play(_events.States.TryGetValue(name, out string s) ? s : name);
        }

        public void SetBool(string name, bool value)
        {
            if (!_live) return;
            _bools[name] = value;
            if (value) Play(name);
        }

        public bool GetBool(string name) { return _bools.TryGetValue(name, out bool v) && v; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            if (!_live) return;
            _state = stateName;
            _clock = 0;
            _entered++;
            _pending.Clear();
            foreach (Event e in _events.List)
            {
                if (e.State == stateName) _pending.Add(e);
            }
            _pending.Sort((a, b) => a.Time.CompareTo(b.Time));
            if (_pending.Count > 0) Engine._animators.Add(this);
        }

        public void Rebind()
        {
            _bools.Clear();
            if (_live) Play("");
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state); }

        internal void Enter()
        {
            _live = true;
            Play("");
        }

        internal void Leave()
        {
            _pending.Clear();
            _bools.Clear();
            _state = "";
            _entered++;
            Engine._animators.Remove(this);
        }

        internal void Tick(float deltaTime)
        {
            if (!_live || _destroyed) { Engine._animators.Remove(this); return; }
            _clock += deltaTime * speed;
            int entered = _entered;
            foreach (Event e in new List<Event>(_pending))
            {
                if (_entered != entered || !_live) break;
                if (e.Time > _clock + 1e-4f || !_pending.Remove(e)) continue;
                if (ReferenceEquals(e.Target, null) || e.Target._destroyed) continue;
                MethodInfo m = Engine.FindMethod(e.Target.GetType(), e.Method, e.Args.Length);
                Engine.Run(() => m.Invoke(e.Target, e.Args.Length == 0 ? null : e.Args));
            }
            if (_pending.Count == 0) Engine._animators.Remove(this);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;
        internal AnimatorStateInfo(string name) { _name = name; }
        public bool IsName(string name) { return _name == name; }
    }
}
