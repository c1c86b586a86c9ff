// Small helpers the scene table builds with: objects with components, kept per scene so that the
// placeholder pass and the click command can find them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	public sealed class Kit
	{
		readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<GameObject> allRoots = new List<GameObject>();
		static readonly List<GameObject> prefabs = new List<GameObject>();

		// A scene object (root when parent is null).
		public GameObject Obj(string name, GameObject parent, params Type[] components) => Make(name, parent, false, components);
		public GameObject Obj(string name, params Type[] components) => Make(name, null, false, components);
		// A UI object (with a RectTransform).
		public GameObject Ui(string name, GameObject parent, params Type[] components) => Make(name, parent, true, components);
		public GameObject Ui(string name, params Type[] components) => Make(name, null, true, components);

		GameObject Make(string name, GameObject parent, bool rect, Type[] components)
		{
			GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			else roots.Add(go);
			foreach (Type t in components) Add(go, t);
			return go;
		}

		public static Component Add(GameObject go, Type t)
		{
			Component c = go.GetComponent(t) ?? go.AddComponent(t);
			// as the editor does: a button's target graphic is the image on its object
			var selectable = go.GetComponent<Selectable>();
			if (selectable != null && selectable.image == null) selectable.image = go.GetComponent<Image>();
			return c;
		}

		// Ends the scene: every empty reference gets its placeholder. Placeholders of the first scene
		// are kept across loads, as the persistent objects that hold them are.
		public void Done(bool keepPlaceholders = false)
		{
			var holder = new GameObject("(placeholders)");
			Placeholders.FillScene(roots, holder.transform);
			if (keepPlaceholders) Object.DontDestroyOnLoad(holder);
			roots.Add(holder);
			allRoots.AddRange(roots);
		}

		// ---- prefabs ----

		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject p = UnityHost.CreatePrefab(name);
			foreach (Type t in components) Add(p, t);
			prefabs.Add(p);
			return p;
		}

		// A UI prefab: its root has a RectTransform.
		public static GameObject UiPrefab(string name)
		{
			GameObject p = UnityHost.CreatePrefab(name, typeof(RectTransform));
			prefabs.Add(p);
			return p;
		}

		public static GameObject Child(GameObject parent, string name, bool rect, params Type[] components)
		{
			GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			foreach (Type t in components) Add(go, t);
			return go;
		}

		// Forgets the objects of a previous game (its prefabs belong to no scene, so no reset removes them).
		public static void Forget()
		{
			foreach (GameObject p in prefabs) if (p != null) Object.DestroyImmediate(p);
			prefabs.Clear();
			allRoots.Clear();
		}

		// A component of the type on any object the table built, active or not.
		public static Component FindInactive(Type type)
		{
			foreach (GameObject root in allRoots)
			{
				if (root == null) continue;
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
	}
}
