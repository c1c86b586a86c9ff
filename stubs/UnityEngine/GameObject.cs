// Stand-in for UnityEngine (Unity's engine API): GameObject and Component (components, activation, lookup, messages).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;   // null: a prefab, outside every scene
        bool active = true;

        /// <summary>
        /// Any string is accepted here, undefined tags included, unlike Unity, which throws when a
        /// tag missing from the project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public Scene scene => new Scene(sceneData);

        public GameObject(string name) : this(name, false, Engine.activeScene) { }
        // typeof(RectTransform) among the types makes the transform a RectTransform.
        public GameObject(string name, params Type[] components) : this(name, components, Engine.activeScene) { }
        internal GameObject(string name, Type[] components, SceneData scene) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, scene)
        {
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, SceneData scene)
        {
            this.name = name;
            sceneData = scene;
            transform = rect ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => sceneData != null && !destroyed;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged(this, was);
        }

        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, true); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, false); return l.ToArray(); }

        void Collect<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t && !c.destroyed) { list.Add(t); if (firstOnly) return; }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(list, includeInactive, firstOnly);
                if (firstOnly && list.Count > 0) return;
            }
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b) Engine.Call(b, methodName, null);
        }

        public static GameObject Find(string name) => Engine.Find(name);
        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws when
        /// asked for a tag missing from the tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject g in Engine.Live()) if (g.tag == tag && g.activeInHierarchy) return g; return null; }
    }

    public class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) { owner = go; }
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.tag == t;
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName) => owner.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; Engine.EnabledChanged(this); }
        }
    }
}
