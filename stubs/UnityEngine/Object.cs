// Stand-in for the Unity engine, not Unity's code: objects, GameObjects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        static bool Alive(Object o) => o is not null && !o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.ToDestroy.Add((GameObject)obj);

        // Builds a copy of a Resources prefab into the scene at the given place.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only GameObjects from Resources.Load carry a builder, so any other original fails
            // here, while Unity clones any object.
            var go = Engine.Build((original as GameObject).prefab);
            go.transform.position = position;
            go.transform.rotation = rotation;
            Engine.Print($"{go.name} spawned at {position}");
            return go as T;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Func<GameObject> prefab;
        bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        // A Resources prefab: kept out of the scene, Instantiate builds its copies.
        internal GameObject(string name, Func<GameObject> prefab)
        {
            this.name = name;
            this.prefab = prefab;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Print($"{name} {(value ? "shown" : "hidden")}");
            // Only scripts not yet awake get Awake, and no OnEnable or OnDisable is sent, unlike
            // Unity.
            foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy).ToArray())
                foreach (var s in go.components.OfType<MonoBehaviour>().ToArray()) s.Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                Engine.Deserialize(script);
                if (activeInHierarchy) script.Wake();
            }
            return component;
        }

        internal bool IsIn(GameObject root) => this == root || transform.parent is not null && transform.parent.gameObject.IsIn(root);

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Toggling sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        internal void Send(string message, params object[] args) => Engine.Send(this, message, args);

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Send("Awake");
        }

        // Runs at once up to the first yield; the frames resume it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.Coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
            Engine.Coroutines.Remove(routine);
        }
    }

    // Child transforms move and turn with their parent.
    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public void SetParent(Transform p) => parent = p;

        public Vector3 position
        {
            // Parent scale is not applied, while Unity includes the parents' localScale.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Euler(-parent.eulerAngles) * (value - parent.position);
        }

        public Vector3 eulerAngles
        {
            // Summing Euler angles matches Unity's quaternion product of parent and local rotation
            // only for turns about one axis.
            get => parent is null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = Quaternion.Euler(value - (parent is null ? Vector3.zero : parent.eulerAngles)).eulerAngles;
        }

        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set
            {
                if (value.magnitude == 0)
                {
                    Engine.Print("Look rotation viewing vector is zero");
                    eulerAngles = Vector3.zero;
                    return;
                }
                var n = value * (1 / value.magnitude);
                eulerAngles = new Vector3(-MathF.Asin(n.y) * 180 / MathF.PI, MathF.Atan2(n.x, n.z) * 180 / MathF.PI, 0);
            }
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 0) forward = direction;
        }
    }
}
