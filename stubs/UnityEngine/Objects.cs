// Stands in for the Unity engine, which can't be had here: its objects, components and the frames
// that the engine runs. Only the members that the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private bool destroyed;
        public string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = ReferenceEquals(a, null) || a.destroyed, bGone = ReferenceEquals(b, null) || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // Positions are kept in world space, so the parent adds no offset.
            var copy = new GameObject(original.name + "(Clone)");
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                copy.AddComponent(component.GetType());
            }
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.components.ForEach(c => c.destroyed = true);
                Engine.scene.Remove(gameObject);
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            // A RectTransform takes the place of the plain Transform, as on a UI object.
            if (component is Transform) { transform = (Transform)component; }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public void SetActive(bool value) { activeSelf = value; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public void Translate(Vector3 translation) { position = position + translation; }
    }

    public class RectTransform : Transform
    {
        public Vector3 localPosition { get { return position; } set { position = value; } }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    /// <summary>
    /// The host's part of the engine: the scene's live objects and the frames run over them.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        public static void Clear() { scene.Clear(); }

        /// <summary>
        /// An object kept out of the scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            var behaviours = scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            behaviours.ForEach(b => Call(b, "Update"));
            behaviours.ForEach(b => Call(b, "LateUpdate"));
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            if (behaviour == null || !behaviour.gameObject.activeSelf) { return; }
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(behaviour, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }
}
