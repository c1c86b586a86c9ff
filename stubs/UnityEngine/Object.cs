// Stand-in for UnityEngine (Unity's engine API): Object (null-on-destroy equality, Instantiate, Destroy, Find) and the serialization attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool destroyed, destroyPending;

        public virtual string name { get => objName; set => objName = value; }
        internal Object Copy() => (Object)MemberwiseClone();
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        public static T FindObjectOfType<T>() where T : Object { foreach (Object o in Engine.FindObjects(typeof(T))) return (T)o; return null; }
        public static T[] FindObjectsOfType<T>() where T : Object { var l = new System.Collections.Generic.List<T>(); foreach (Object o in Engine.FindObjects(typeof(T))) l.Add((T)o); return l.ToArray(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// Both constructors discard their types, so adding a component here never adds the components
    /// it requires, unlike Unity, which adds any missing required component to the GameObject
    /// automatically.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }
}

namespace UnityEngine
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
#pragma warning disable SYSLIB0050 // IsSerializable / IsNotSerialized: Unity's own serialization rules

    // Object.Instantiate: clones a GameObject tree into the active scene with Unity's serialized fields.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 pos, Quaternion rot, bool worldStays = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, 0, true);
            if (parent != null) copy.transform.SetParent(parent, worldStays);
            if (setPose) { copy.transform.position = pos; copy.transform.rotation = rot; }
            Activate(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static Object CloneAsset(Object original)
        {
            // This is a shallow member copy, so arrays, lists and class instances held in fields
            // stay shared with the original, unlike Unity, which gives the clone of an asset its
            // own copy of its serialized data.
            Object copy = original.Copy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, src.transform is RectTransform, Engine.activeScene);
            g.tag = src.tag; g.layer = src.layer;
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g; map[src.transform] = g.transform;
            Transform t = g.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform sr && t is RectTransform r) { r.sizeDelta = sr.sizeDelta; }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(g);
                if (c is Behaviour sb) ((Behaviour)nc).isEnabled = sb.isEnabled;
                g.components.Add(nc);
                if (nc is MonoBehaviour b) { Engine.behaviours.Add(b); }
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject gc = CloneTree(child.gameObject, map);
                gc.transform.SetParent(t, false);
            }
            return g;
        }

        // Awake/OnEnable of the clone's behaviours, as if just added.
        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && g.InScene && g.activeInHierarchy) Engine.ComponentWake(b);
            foreach (Transform child in g.transform.children.ToArray()) Activate(child.gameObject);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth, bool component)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = component && t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !Serialized(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        // Which field types Unity serializes: plain values, engine objects, 1-D arrays and List<T> of them, [Serializable] own classes.
        static bool Serialized(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return t.IsSerializable || !t.IsValueType || t.IsPrimitive || t.IsEnum;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null reference to a serializable class of the game stays null in the clone, unlike
            // Unity's serializer, which does not keep null for such fields and fills them with a
            // new instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (depth > 7) return null;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            Type type = v.GetType();
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1, false);
            return copy;
        }
    }
}
