// Stands in for LeanTween (Dented Pixel's tweening library): starts, cancels and pauses tweens run by a hidden per-frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject runner;

	class Runner : MonoBehaviour
	{
		void Update() { Tick(); }
	}

	static LTDescr Add(LTDescr d)
	{
		if (runner == null)
		{
			tweens.Clear();
			runner = new GameObject("~LeanTween");
			runner.AddComponent<Runner>();
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		// LeanTween itself keeps a fixed pool of tween slots and logs an error once all are taken;
		// this list grows without limit.
		tweens.Add(d);
		return d;
	}

	// Callbacks may start or cancel tweens, so the runner walks a copy.
	static void Tick()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.done) continue;
			if (d.hasTarget && d.go == null) { d.done = true; continue; }
			if (d.paused) continue;
			try
			{
				if (!d.Step()) continue;
				d.done = true;
				if (d.onComplete != null) d.onComplete();
			}
			catch (Exception e)
			{
				d.done = true;
				Debug.Log("Exception: " + e);
			}
		}
		tweens.RemoveAll(d => d.done);
	}

	static LTDescr To(LTDescr.Kind kind, GameObject go, Vector3 to, float time, bool local = false)
	{
		LTDescr d = new LTDescr(kind, go, time);
		d.to = to;
		d.local = local;
		return Add(d);
	}

	static LTDescr ToF(LTDescr.Kind kind, GameObject go, float from, float to, float time)
	{
		LTDescr d = new LTDescr(kind, go, time);
		d.fromF = from;
		d.toF = to;
		return Add(d);
	}

	static LTDescr Path(GameObject go, Vector3[] path, float time, bool local)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.Move, go, time);
		d.path = path;
		d.local = local;
		return Add(d);
	}

	public static LTDescr move(GameObject go, Vector3 to, float time) { return To(LTDescr.Kind.Move, go, to, time); }
	public static LTDescr move(GameObject go, Vector3[] path, float time) { return Path(go, path, time, false); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return To(LTDescr.Kind.Move, go, to, time, true); }
	public static LTDescr moveLocal(GameObject go, Vector3[] path, float time) { return Path(go, path, time, true); }
	public static LTDescr moveLocalX(GameObject go, float to, float time) { return ToF(LTDescr.Kind.MoveX, go, 0f, to, time); }
	public static LTDescr moveLocalZ(GameObject go, float to, float time) { return ToF(LTDescr.Kind.MoveZ, go, 0f, to, time); }
	public static LTDescr moveY(GameObject go, float to, float time) { return ToF(LTDescr.Kind.MoveY, go, 0f, to, time); }
	public static LTDescr rotate(GameObject go, Vector3 to, float time) { return To(LTDescr.Kind.Rotate, go, to, time); }
	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { return To(LTDescr.Kind.RotateLocal, go, to, time); }
	public static LTDescr scale(GameObject go, Vector3 to, float time) { return To(LTDescr.Kind.Scale, go, to, time); }
	public static LTDescr scale(RectTransform rt, Vector3 to, float time) { return To(LTDescr.Kind.Scale, rt.gameObject, to, time); }
	public static LTDescr alpha(GameObject go, float to, float time) { return ToF(LTDescr.Kind.Alpha, go, 0f, to, time); }
	public static LTDescr alpha(RectTransform rt, float to, float time) { return ToF(LTDescr.Kind.Alpha, rt.gameObject, 0f, to, time); }
	public static LTDescr textAlpha(RectTransform rt, float to, float time) { return ToF(LTDescr.Kind.TextAlpha, rt.gameObject, 0f, to, time); }

	public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.RotateAround, go, time);
		d.axis = axis;
		d.degrees = degrees;
		return Add(d);
	}

	public static LTDescr value(GameObject go, float from, float to, float time) { return ToF(LTDescr.Kind.ValueF, go, from, to, time); }

	public static LTDescr value(GameObject go, Vector3 from, Vector3 to, float time)
	{
		LTDescr d = To(LTDescr.Kind.ValueV, go, to, time);
		d.from = from;
		return d;
	}

	public static LTDescr value(GameObject go, Color from, Color to, float time)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.ValueC, go, time);
		d.fromC = from;
		d.toC = to;
		return Add(d);
	}

	public static LTDescr delayedCall(float time, Action onComplete) { return delayedCall(null, time, onComplete); }

	public static LTDescr delayedCall(GameObject go, float time, Action onComplete)
	{
		LTDescr d = new LTDescr(LTDescr.Kind.Call, go, time);
		d.onComplete = onComplete;
		return Add(d);
	}

	// Stop the tweens without completing them (the bools are not acted on: cancel's callers pass false).
	public static void cancel(GameObject go) { cancel(go, false); }

	/// <summary>
	/// With callOnComplete true, LeanTween itself runs each cancelled tween's onComplete; here it
	/// is never run.
	/// </summary>
	public static void cancel(GameObject go, bool callOnComplete)
	{
		if (ReferenceEquals(go, null)) return;
		foreach (LTDescr d in tweens)
			if (ReferenceEquals(d.go, go)) d.done = true;
		tweens.RemoveAll(d => d.done);
	}

	/// <summary>
	/// LeanTween's cancelAll(true) runs each tween's onComplete before dropping it; this stub never
	/// does.
	/// </summary>
	public static void cancelAll(bool callComplete)
	{
		foreach (LTDescr d in tweens) d.done = true;
		tweens.Clear();
	}

	public static void pauseAll() { foreach (LTDescr d in tweens) d.paused = true; }
	public static void resumeAll() { foreach (LTDescr d in tweens) d.paused = false; }

	public static void resume(GameObject go)
	{
		foreach (LTDescr d in tweens)
			if (ReferenceEquals(d.go, go)) d.paused = false;
	}

	// The alpha of what shows the object: its CanvasGroup, else its UI Graphic, else its SpriteRenderer.
	internal static float GetAlpha(GameObject go)
	{
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null) return group.alpha;
		Graphic graphic = go.GetComponent<Graphic>();
		if (graphic != null) return graphic.color.a;
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		return sprite != null ? sprite.color.a : 1f;
	}

	internal static void SetAlpha(GameObject go, float a)
	{
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null) { group.alpha = a; return; }
		Graphic graphic = go.GetComponent<Graphic>();
		if (graphic != null) { Color c = graphic.color; c.a = a; graphic.color = c; return; }
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null) { Color c = sprite.color; c.a = a; sprite.color = c; }
	}
}
