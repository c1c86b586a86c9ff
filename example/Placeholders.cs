// The generic pass that stands in for the editor's serialized references: after the scene table has set
// its own values, every still empty reference of a game component gets a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
	public static class Placeholders
	{
		// The game's own components live in this assembly; only their fields are filled.
		public static readonly Assembly GameAssembly = typeof(GameManager).Assembly;

		// Types the scene table places itself: a reference to one is the scene's object or stays empty.
		public static readonly HashSet<Type> SceneOwned = new HashSet<Type>();

		// What the placeholders of one field must carry (the code takes these components from them),
		// and for an array field the length the code indexes.
		public sealed class Shape
		{
			public Type Owner; public string Field; public int Length; public Type[] Components = Type.EmptyTypes; public Type[] ChildComponents = Type.EmptyTypes;
		}
		public static readonly List<Shape> Shapes = new List<Shape>();

		static Shape ShapeOf(Type owner, string field)
		{
			if (owner == null) return null;
			foreach (Shape s in Shapes) if (s.Field == field && s.Owner.IsAssignableFrom(owner)) return s;
			return null;
		}

		// Fills the components of the given objects (and their children); placeholders go under holder.
		public static void FillScene(IEnumerable<GameObject> roots, Transform holder)
		{
			new Pass(holder, null).Run(roots);
		}

		// Fills a prefab; its placeholders become its own children, so each clone gets its own.
		public static void FillPrefab(GameObject prefab)
		{
			new Pass(prefab.transform, prefab).Run(new[] { prefab });
		}

		public static bool IsGameType(Type t) => t.Assembly == GameAssembly;

		sealed class Pass
		{
			readonly Transform holder;
			readonly GameObject prefab;
			readonly List<Component> known = new List<Component>();
			readonly Queue<Component> work = new Queue<Component>();

			public Pass(Transform holder, GameObject prefab) { this.holder = holder; this.prefab = prefab; }

			public void Run(IEnumerable<GameObject> roots)
			{
				foreach (GameObject root in roots) Collect(root.transform);
				foreach (Component c in known.ToArray()) work.Enqueue(c);
				while (work.Count > 0)
				{
					Component c = work.Dequeue();
					if (c is MonoBehaviour && IsGameType(c.GetType())) FillObject(c, c.gameObject.name);
				}
			}

			void Collect(Transform t)
			{
				foreach (Component c in t.gameObject.GetComponents<Component>()) known.Add(c);
				for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i));
			}

			void FillObject(object target, string ownerName)
			{
				for (Type type = target.GetType(); type != null && IsGameType(type); type = type.BaseType)
				{
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!Serialized(f)) continue;
						object value = f.GetValue(target);
						object filled = Fill(f.FieldType, value, ownerName + "." + f.Name, ShapeOf(target.GetType(), f.Name));
						if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
					}
				}
			}

			static bool Serialized(FieldInfo f)
			{
				if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
				if (f.IsDefined(typeof(HideInInspector), false)) return false;
				return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
			}

			object Fill(Type t, object value, string name, Shape shape)
			{
				if (t == typeof(string)) return value ?? "";
				if (t == typeof(AnimationCurve))
				{
					var curve = value as AnimationCurve;
					return curve == null || curve.keys.Length == 0 ? AnimationCurve.Linear(0f, 0f, 1f, 1f) : curve;
				}
				if (t.IsArray)
				{
					Type e = t.GetElementType();
					if (!typeof(Object).IsAssignableFrom(e)) return value ?? Array.CreateInstance(e, 0);
					var array = (Array)value ?? Array.CreateInstance(e, 0);
					if (shape != null && array.Length < shape.Length)
					{
						Array longer = Array.CreateInstance(e, shape.Length);
						Array.Copy(array, longer, array.Length);
						array = longer;
					}
					for (int i = 0; i < array.Length; i++)
					{
						var item = array.GetValue(i) as Object;
						if (item == null) array.SetValue(Make(e, name + "[" + i + "]", shape), i);
					}
					return array;
				}
				if (typeof(Object).IsAssignableFrom(t))
				{
					var o = value as Object;
					return o != null ? value : Make(t, name, shape);
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return value ?? Activator.CreateInstance(t);
				if (t.IsClass && value == null && (t.Namespace == "UnityEngine.Events" || (IsGameType(t) && t.IsDefined(typeof(SerializableAttribute), false))) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					value = Activator.CreateInstance(t);
					if (IsGameType(t)) FillObject(value, name);
				}
				return value;
			}

			// A placeholder for one reference of type t (null where Unity would have none).
			Object Make(Type t, string name, Shape shape)
			{
				if (t == typeof(GameObject)) return NewObject(name, false, shape);
				if (t == typeof(Transform)) return NewObject(name, false, shape).transform;
				if (t == typeof(RectTransform)) return NewObject(name, true, shape).transform;
				if (typeof(Component).IsAssignableFrom(t))
				{
					if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
					if (IsGameType(t) || t == typeof(Camera))
					{
						foreach (Component c in known) if (c != null && t.IsInstanceOfType(c)) return c;
						if (prefab == null && t == typeof(Camera) && Camera.main != null) return Camera.main;
						if (SceneOwned.Contains(t)) return null;
					}
					GameObject go = NewObject(name, IsUiType(t), shape);
					if (typeof(UnityEngine.UI.Selectable).IsAssignableFrom(t)) Kit.Add(go, typeof(UnityEngine.UI.Image));
					Component added = Kit.Add(go, t);
					known.Add(added);
					if (IsGameType(t)) work.Enqueue(added);
					return added;
				}
				if (t == typeof(Object) || t.IsAbstract) return null;
				return Art.Blank(t, name);
			}

			GameObject NewObject(string name, bool rect, Shape shape)
			{
				GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
				// each under a blank parent of its own, so code that hides a reference's parent hides nothing else
				var parent = new GameObject(name + ".parent", typeof(RectTransform));
				parent.transform.SetParent(holder, false);
				go.transform.SetParent(parent.transform, false);
				if (shape == null) return go;
				foreach (Type c in shape.Components) Carry(go, c);
				if (shape.ChildComponents.Length > 0)
				{
					var child = new GameObject(name + ".child", typeof(RectTransform));
					child.transform.SetParent(go.transform, false);
					foreach (Type c in shape.ChildComponents) Carry(child, c);
				}
				return go;
			}

			void Carry(GameObject go, Type c)
			{
				if (go.GetComponent(c) != null) return;
				if (typeof(UnityEngine.UI.Selectable).IsAssignableFrom(c)) Kit.Add(go, typeof(UnityEngine.UI.Image));
				Component added = Kit.Add(go, c);
				known.Add(added);
				if (IsGameType(c)) work.Enqueue(added);
			}

			static bool IsUiType(Type t) => t.Namespace == "UnityEngine.UI" || t == typeof(Canvas) || t == typeof(CanvasGroup);
		}
	}

	// Blank art: sprites, clips, materials and the like, with a name and nothing else.
	public static class Art
	{
		public static Object Blank(Type t, string name)
		{
			if (t.IsAbstract) return null;
			Object o;
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return null; }
			o.name = name;
			return o;
		}

		public static T Blank<T>(string name) where T : Object => (T)Blank(typeof(T), name);
	}
}
