// The start: plays Unity's part for the game. It builds the first scene from the scene table, runs frames at a
// fixed step, turns input commands into keys, touches, mouse and button clicks, and records what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// Drives the game from outside: it steps frames, feeds input and collects every scene load,
	/// text and log line the game produces.
	/// </summary>
	public sealed class Game
	{
		/// <summary>
		/// One frame lasts a thirtieth of a second, and Wait turns seconds into frames with it: 1
		/// second is 30 frames.
		/// </summary>
		public const float Step = 1f / 30f;

		// Everything printed, in order: "scene: Name", "Name: text", "log: ...".
		public List<string> Output { get { Flush(); return output; } }
		/// <summary>
		/// Read through Output, which flushes first, so a run of texts still in progress is not
		/// left out.
		/// </summary>
		readonly List<string> output = new List<string>();
		public readonly List<string> ScenesLoaded = new List<string>();
		public readonly List<string> Logs = new List<string>();
		// The last text the game set on each object, by object name.
		public readonly Dictionary<string, string> Texts = new Dictionary<string, string>();
		// Called with each output line as it happens.
		public Action<string> OnLine;

		public int Width { get; private set; }
		public int Height { get; private set; }
		public string DataDir { get; private set; }


		Game() { }

		// Starts the game as Unity would: a fresh engine, the data folder, the seed, the first scene.
		public static Game Start(string dataDir = null, int seed = 1, int width = 1080, int height = 1920, Action<string> onLine = null)
		{
			var game = new Game { Width = width, Height = height, OnLine = onLine };
			// With no folder given, every game shares the same folder under the temp path, so
			// player data carries over from one game to the next.
			game.DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-playerdata");
			Directory.CreateDirectory(game.DataDir);

			// The resets come first, so the screen, data path, seed and hooks set below are the
			// ones this game runs with.
			Kit.Forget();
			UnityHost.Reset();
			ResetStatics();
			UnityHost.SetScreen(width, height);
			UnityHost.SetDataPath(game.DataDir);
			UnityHost.SetSeed(seed);
			// The hooks are set before the first scene loads, so its "scene:" line and its first
			// texts are caught.
			UnityHost.Log = game.OnLog;
			UnityHost.SceneLoaded = game.OnScene;
			UnityHost.TextSet = game.OnText;
			Scenes.Register();
			UnityHost.LoadFirstScene(Scenes.First);
			return game;
		}

		// The game keeps its singletons, flags and level state in statics; a new game starts with them as a new
		// process would: each static field of the game is put back to the value it had before the first game ran.
		static List<(FieldInfo field, object value)> firstStatics;

		static void ResetStatics()
		{
			// The snapshot is taken only once, on the first Start, before any scene has run the
			// game's code.
			if (firstStatics == null)
			{
				firstStatics = new List<(FieldInfo, object)>();
				foreach (Type t in Placeholders.GameAssembly.GetTypes())
				{
					// Static fields of an open generic type cannot be read without type arguments,
					// so they are left out.
					if (t.IsGenericTypeDefinition) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) firstStatics.Add((f, f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null)));
				}
			}
			foreach (var (field, value) in firstStatics)
				field.SetValue(null, value is Array a ? a.Clone() : value);
		}

		// Texts set one after another on objects of the same name (the 80 level labels, a counting score) make one line.
		string runName, runFirst, runLast;
		int runCount;
		/// <summary>
		/// Keys of exceptions already printed, for the life of this game.
		/// </summary>
		readonly HashSet<string> exceptionsShown = new HashSet<string>();

		void Emit(string line)
		{
			// An event ends any pending run first, so lines stay in the order things happened.
			Flush();
			Print(line);
		}

		void Print(string line)
		{
			output.Add(line);
			OnLine?.Invoke(line);
		}

		// Ends a run of texts on one name.
		public void Flush()
		{
			if (runName == null) return;
			// Example: "1", "2", "3" set on Score print as "Score: 1 … 3 (3 texts)".
			Print(runCount == 1 ? runName + ": " + OneLine(runFirst) : runName + ": " + OneLine(runFirst) + " … " + OneLine(runLast) + " (" + runCount + " texts)");
			runName = null;
		}

		/// <summary>
		/// Line breaks are written as \n so each text stays on one output line. Null prints as
		/// empty.
		/// </summary>
		static string OneLine(string text) => text == null ? "" : text.Replace("\r", "").Replace("\n", "\\n");

		void OnLog(string message)
		{
			Logs.Add(message);
			if (message.StartsWith("Exception: "))
			{
				// the same exception thrown again (an Update every frame) prints once
				string[] lines = message.Split('\n');
				// The key is the message plus the first stack line, so the same message thrown
				// from another place prints again.
				string key = lines[0] + (lines.Length > 1 ? lines[1] : "");
				if (!exceptionsShown.Add(key)) return;
				// A long trace keeps its first three lines and marks the cut.
				message = lines.Length > 3 ? string.Join("\n", lines, 0, 3).TrimEnd() + "\n   ..." : message;
			}
			Emit("log: " + message);
		}

		void OnScene(string name)
		{
			ScenesLoaded.Add(name);
			Emit("scene: " + name);
		}

		void OnText(string objectName, string text)
		{
			// A text set again to the value it already has is ignored: it neither counts nor
			// breaks a run.
			if (Texts.TryGetValue(objectName, out string last) && last == text) return;
			Texts[objectName] = text;
			// A run goes on only while texts follow one another on the same name. Any other name
			// ends it.
			if (runName == objectName) { runLast = text; runCount++; return; }
			Flush();
			runName = objectName; runFirst = runLast = text; runCount = 1;
		}

		// ---- time ----

		public void Frame() => UnityHost.Step(Step);

		public void Wait(float seconds)
		{
			// Rounded to whole frames and never fewer than one: Wait(1) is 30 frames, and Wait(0)
			// is still 1.
			int frames = Math.Max(1, (int)Math.Round(seconds / Step));
			for (int i = 0; i < frames; i++) Frame();
		}

		// ---- input ----

		public void Key(KeyCode key)
		{
			// The key is down for one frame and up for the next, so pressing and releasing fall in
			// different frames.
			UnityHost.SetKey(key, true);
			Frame();
			UnityHost.SetKey(key, false);
			Frame();
		}

		public void Hold(KeyCode key, float seconds)
		{
			UnityHost.SetKey(key, true);
			Wait(seconds);
			UnityHost.SetKey(key, false);
			Frame();
		}

		public void Tap(float x, float y)
		{
			// Each phase gets a frame of its own. A last frame with no touches follows, so
			// touchCount reads 0 after the tap.
			Touch(TouchPhase.Began, x, y, Vector2.zero);
			Touch(TouchPhase.Stationary, x, y, Vector2.zero);
			Touch(TouchPhase.Ended, x, y, Vector2.zero);
			UnityHost.SetTouches(new Touch[0]);
			Frame();
		}

		public void Swipe(float x1, float y1, float x2, float y2, int moves = 8)
		{
			Touch(TouchPhase.Began, x1, y1, Vector2.zero);
			float px = x1, py = y1;
			for (int i = 1; i <= moves; i++)
			{
				// Even steps: from x 0 to 80 with 8 moves the finger passes 10, 20 … 80, and each
				// delta is the step since the last point.
				float x = x1 + (x2 - x1) * i / moves, y = y1 + (y2 - y1) * i / moves;
				Touch(TouchPhase.Moved, x, y, new Vector2(x - px, y - py));
				px = x; py = y;
			}
			Touch(TouchPhase.Ended, x2, y2, Vector2.zero);
			UnityHost.SetTouches(new Touch[0]);
			Frame();
		}

		void Touch(TouchPhase phase, float x, float y, Vector2 delta)
		{
			var t = new Touch { fingerId = 0, position = new Vector2(x, y), deltaPosition = delta, phase = phase, tapCount = 1 };
			UnityHost.SetTouches(new[] { t });
			// as on a device, the pointer follows the finger
			UnityHost.SetMouse(new Vector3(x, y, 0f), false);
			Frame();
		}

		public void Drag(float x1, float y1, float x2, float y2, int moves = 8)
		{
			// The mouse version of a swipe: button down at the start, held through the moves,
			// released at the end. That is moves + 2 frames.
			UnityHost.SetMouse(new Vector3(x1, y1, 0f), true);
			Frame();
			for (int i = 1; i <= moves; i++)
			{
				UnityHost.SetMouse(new Vector3(x1 + (x2 - x1) * i / moves, y1 + (y2 - y1) * i / moves, 0f), true);
				Frame();
			}
			UnityHost.SetMouse(new Vector3(x2, y2, 0f), false);
			Frame();
		}

		// Presses an object where it shows on screen: the mouse goes down and up at its screen point, through the
		// camera of its scene (a level button on the map, Mr Zipsack in a level).
		public void Press(string name)
		{
			// GameObject.Find sees only active objects, so a hidden object counts as absent.
			GameObject go = GameObject.Find(name) ?? throw new ArgumentException("no object shown named " + name);
			Camera cam = null;
			foreach (Camera c in Object.FindObjectsOfType<Camera>())
				if (c.enabled && c.gameObject.scene == go.scene) { cam = c; break; }
			if (cam == null) throw new InvalidOperationException("no camera shows " + name);
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			// z at or below zero means behind the camera. Anything outside 0..Width or 0..Height
			// is off screen.
			if (p.z <= 0f || p.x < 0f || p.y < 0f || p.x > Width || p.y > Height) throw new InvalidOperationException(name + " is not on screen");
			UnityHost.SetMouse(new Vector3(p.x, p.y, 0f), true);
			Frame();
			UnityHost.SetMouse(new Vector3(p.x, p.y, 0f), false);
			Frame();
		}

		// What a UI button's onClick does: calls Type.method on the scene's object of that type.
		public object Click(string typeAndMethod, params string[] args)
		{
			// The last dot splits off the method, so a type name with dots stays whole.
			int dot = typeAndMethod.LastIndexOf('.');
			if (dot <= 0) throw new ArgumentException("click wants Type.method: " + typeAndMethod);
			string typeName = typeAndMethod.Substring(0, dot), methodName = typeAndMethod.Substring(dot + 1);
			// Name/Type.method: the button on the named object (the HUD's four boosters share a type)
			string objectName = null;
			// Example: "CSButtonBooster/Booster.addBooster" picks the Booster on that object.
			int slash = typeName.IndexOf('/');
			if (slash >= 0) { objectName = typeName.Substring(0, slash); typeName = typeName.Substring(slash + 1); }
			Type type = Placeholders.GameAssembly.GetType(typeName) ?? throw new ArgumentException("no game type " + typeName);
			MethodInfo method = null;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				if (m.Name == methodName && m.GetParameters().Length == args.Length) { method = m; break; }
			if (method == null) throw new ArgumentException("no public " + typeName + "." + methodName + " with " + args.Length + " argument(s)");
			object target = null;
			if (!method.IsStatic)
			{
				target = objectName == null ? Find(type) : GameObject.Find(objectName)?.GetComponent(type);
				if (target == null) throw new InvalidOperationException("no " + typeName + " in the scene");
			}
			ParameterInfo[] ps = method.GetParameters();
			var values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
			object result;
			try { result = method.Invoke(target, values); }
			catch (TargetInvocationException e) { UnityHost.Log?.Invoke("Exception: " + e.InnerException); return null; }
			Frame();
			return result;
		}

		static object Convert(string s, Type t)
		{
			if (t == typeof(string)) return s;
			// Only "1" and "true" (any case) are true. Everything else is false.
			if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (t.IsEnum) return Enum.Parse(t, s, true);
			// Invariant culture, so "0.5" parses the same on any machine.
			return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		// The scene's object of a type: an active one first (a button can only be pressed when shown), preferring
		// the active scene's (GameScene lies over MenuScene), else an inactive one the table built.
		public static Object Find(Type type)
		{
			Object first = null;
			foreach (Object o in Object.FindObjectsOfType<Object>())
			{
				if (!(o is Component c) || !type.IsInstanceOfType(o)) continue;
				// An object in the active scene wins at once. Otherwise the first found elsewhere,
				// and last an inactive one.
				if (c.gameObject.scene == SceneManager.GetActiveScene()) return o;
				if (first == null) first = o;
			}
			return first ?? Scenes.FindInactive(type);
		}

		public static T Find<T>() where T : Object => (T)Find(typeof(T));

		// ---- commands ----

		// One input line: wait S | key K | hold K S | pad NAME | tap X Y | swipe X1 Y1 X2 Y2 | drag X1 Y1 X2 Y2 | press NAME | click [Name/]Type.method [args]
		public void Run(string line)
		{
			string[] p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with "#" do nothing.
			if (p.Length == 0 || p[0].StartsWith("#")) return;
			switch (p[0])
			{
				case "wait": Wait(ParseNumber(p, 1)); break;
				case "key": Key(ParseKey(p, 1)); break;
				case "hold": Hold(ParseKey(p, 1), ParseNumber(p, 2)); break;
				case "pad":
					if (p.Length < 2) throw new ArgumentException("pad wants a name");
					// A name may hold spaces: the rest of the line, joined by single spaces.
					UnityHost.ConnectPad(string.Join(" ", p[1..]));
					break;
				case "tap": Tap(ParseNumber(p, 1), ParseNumber(p, 2)); break;
				case "swipe": Swipe(ParseNumber(p, 1), ParseNumber(p, 2), ParseNumber(p, 3), ParseNumber(p, 4)); break;
				case "drag": Drag(ParseNumber(p, 1), ParseNumber(p, 2), ParseNumber(p, 3), ParseNumber(p, 4)); break;
				case "press":
					if (p.Length < 2) throw new ArgumentException("press wants an object name");
					Press(string.Join(" ", p[1..]));
					break;
				case "click":
					if (p.Length < 2) throw new ArgumentException("click wants Type.method");
					Click(p[1], p[2..]);
					break;
				default: throw new ArgumentException("unknown command: " + p[0]);
			}
			// The run of texts is closed after every command, so a command's texts print before
			// the next command.
			Flush();
		}

		static float ParseNumber(string[] p, int i)
		{
			if (i >= p.Length) throw new ArgumentException("missing number in: " + string.Join(" ", p));
			return float.Parse(p[i], CultureInfo.InvariantCulture);
		}

		static KeyCode ParseKey(string[] p, int i)
		{
			if (i >= p.Length) throw new ArgumentException("missing key");
			string k = p[i];
			// "a" becomes "A" and "5" becomes "Alpha5". Other names match KeyCode ignoring case,
			// as in "space".
			if (k.Length == 1 && char.IsLetter(k[0])) k = k.ToUpperInvariant();
			if (k.Length == 1 && char.IsDigit(k[0])) k = "Alpha" + k;
			return (KeyCode)Enum.Parse(typeof(KeyCode), k, true);
		}
	}
}
