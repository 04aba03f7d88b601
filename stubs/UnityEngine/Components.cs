// Stand-in for the Unity engine, not Unity's code: colliders, animator, sound, events, UI and scenes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    // A box around its transform, turned with it.
    public class Collider : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Every collider but BoxCollider is a fixed 1 by 2 by 1 box here, while Unity uses each
        /// collider's own shape, such as a capsule for a CharacterController.
        /// </summary>
        internal virtual Vector3 Size => new Vector3(1, 2, 1);

        Vector3 HalfExtents()
        {
            var r = transform.rotation;
            // The box ignores transform.localScale and any collider center, which Unity both
            // applies to a collider's bounds.
            var h = Size * 0.5f;
            Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));
            return Abs(r * new Vector3(h.x, 0, 0)) + Abs(r * new Vector3(0, h.y, 0)) + Abs(r * new Vector3(0, 0, h.z));
        }

        internal bool Overlaps(Collider other)
        {
            var d = transform.position - other.transform.position;
            var e = HalfExtents() + other.HalfExtents();
            return MathF.Abs(d.x) < e.x && MathF.Abs(d.y) < e.y && MathF.Abs(d.z) < e.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves by the full motion, passing through other colliders, and returns nothing, while
        /// Unity's Move stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) => transform.position = transform.position + motion;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Keeps its parameters; a trigger of a registered state enters it, other triggers are only recorded.
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, (float length, StateMachineBehaviour behaviour)> states = new Dictionary<string, (float, StateMachineBehaviour)>();
        string next, current;
        AnimatorStateInfo info;

        public void AddState(string name, float length, StateMachineBehaviour behaviour) => states[name] = (length, behaviour);

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        public void SetTrigger(string name)
        {
            if (!enabled) return;
            parameters[name] = true;
            Engine.Print($"{gameObject.name} animator: {name}");
            if (states.ContainsKey(name)) next = name;
        }

        void Call(Action<StateMachineBehaviour> message)
        {
            try { message(states[current].behaviour); }
            catch (Exception e) { Engine.Error($"{gameObject.name} state {current}", e); }
        }

        internal void Tick()
        {
            if (!enabled || destroyed || !gameObject.activeInHierarchy) return;
            if (next != null)
            {
                if (current != null) Call(b => b.OnStateExit(this, info, 0));
                (current, next) = (next, null);
                info.normalizedTime = 0;
                Call(b => b.OnStateEnter(this, info, 0));
            }
            if (current == null) return;
            info.normalizedTime += Time.deltaTime * speed / states[current].length;
            Call(b => b.OnStateUpdate(this, info, 0));
            if (info.normalizedTime < 1) return;
            Call(b => b.OnStateExit(this, info, 0));
            current = null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Only prints the clip name and plays no audio.
        /// </summary>
        public void Play() => Engine.Print($"sound {clip?.name}{(loop ? " (loop)" : "")}");
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEventBase<TAction> : UnityEventBase where TAction : Delegate
    {
        protected readonly List<TAction> calls = new List<TAction>();
        public void AddListener(TAction call) => calls.Add(call);
        public void RemoveListener(TAction call) => calls.Remove(call);
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        /// <summary>
        /// Gives the plain Transform, while Unity's rectTransform is a RectTransform.
        /// </summary>
        public Transform rectTransform => transform;
    }

    public class Text : Behaviour
    {
        string value;
        public string text
        {
            get => value;
            set
            {
                this.value = value;
                Engine.Print($"{gameObject.name} text: \"{value}\"");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    // Loads at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName);
    }
}
