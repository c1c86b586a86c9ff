// Stands in for LeanTween's LTDescr: one running tween, its chainable settings and its per-frame step.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	internal enum Kind { Call, Move, MoveX, MoveY, MoveZ, Rotate, RotateLocal, RotateAround, Scale, Alpha, TextAlpha, ValueF, ValueV, ValueC }

	internal Kind kind;
	internal GameObject go;          // null for delayedCall(time, action)
	internal bool hasTarget, local, done, paused, started;
	internal float time, delay, passed;
	internal Vector3 from, to, toNear, axis;  // toNear: the rotation target taken the short way round
	internal float fromF, toF, degrees;
	internal Color fromC, toC;
	internal Vector3[] path;
	internal Quaternion startRot;
	LeanTweenType ease = LeanTweenType.linear;
	AnimationCurve curve;
	bool orientToPath, useEstimatedTime;
	internal Action onComplete;
	Action<float> onUpdateF;
	Action<Vector3> onUpdateV;
	Action<Color> onUpdateC;

	internal LTDescr(Kind kind, GameObject go, float time)
	{
		this.kind = kind;
		this.go = go;
		hasTarget = !ReferenceEquals(go, null);
		this.time = time;
	}

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; curve = null; return this; }
	public LTDescr setEase(AnimationCurve curve) { this.curve = curve; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateF = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateV = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Color> onUpdate) { onUpdateC = onUpdate; return this; }
	public LTDescr setOrientToPath(bool orient) { orientToPath = orient; return this; }
	public LTDescr setUseEstimatedTime(bool use) { useEstimatedTime = use; return this; }

	// Advances by one frame; true when the tween has reached its end.
	internal bool Step()
	{
		float dt = useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f) return false;
			dt = -delay;
			delay = 0f;
		}
		if (!started) { started = true; Begin(); }
		passed += dt;
		bool end = passed >= time;
		float r = end ? 1f : passed / time;
		float k = curve != null ? curve.Evaluate(r) : end ? 1f : Ease(ease, r);
		Apply(k);
		return end;
	}

	// Takes the start value when the delay is over, as the object stands then.
	void Begin()
	{
		if (!hasTarget) return;
		Transform t = go.transform;
		switch (kind)
		{
			case Kind.Move: from = local ? t.localPosition : t.position; break;
			case Kind.MoveX: fromF = t.localPosition.x; break;
			case Kind.MoveY: fromF = t.position.y; break;
			case Kind.MoveZ: fromF = t.localPosition.z; break;
			case Kind.Rotate:
			case Kind.RotateLocal:
				from = (kind == Kind.Rotate ? t.rotation : t.localRotation).eulerAngles;
				toNear = new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
				break;
			case Kind.RotateAround: startRot = t.rotation; break;
			case Kind.Scale: from = t.localScale; break;
			case Kind.Alpha: fromF = LeanTween.GetAlpha(go); break;
			case Kind.TextAlpha: { Text text = go.GetComponent<Text>(); fromF = text != null ? text.color.a : 1f; break; }
		}
	}

	void Apply(float k)
	{
		Transform t = hasTarget ? go.transform : null;
		switch (kind)
		{
			case Kind.Move:
				Vector3 p = path != null ? PathPoint(k) : L(from, to, k);
				if (local) t.localPosition = p; else t.position = p;
				if (orientToPath && path != null)
				{
					Vector3 d = PathPoint(k + 0.001f) - p;
					if (d.x * d.x + d.y * d.y + d.z * d.z > 1e-12f)
					{
						float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180f / MathF.PI;
						float yaw = MathF.Atan2(d.x, d.z) * 180f / MathF.PI;
						if (local) t.localRotation = Quaternion.Euler(pitch, yaw, 0f); else t.rotation = Quaternion.Euler(pitch, yaw, 0f);
					}
				}
				break;
			case Kind.MoveX: { Vector3 v = t.localPosition; v.x = L(fromF, toF, k); t.localPosition = v; break; }
			case Kind.MoveY: { Vector3 v = t.position; v.y = L(fromF, toF, k); t.position = v; break; }
			case Kind.MoveZ: { Vector3 v = t.localPosition; v.z = L(fromF, toF, k); t.localPosition = v; break; }
			case Kind.Rotate: t.rotation = Quaternion.Euler(k == 1f ? to : L(from, toNear, k)); break;
			case Kind.RotateLocal: t.localRotation = Quaternion.Euler(k == 1f ? to : L(from, toNear, k)); break;
			case Kind.RotateAround: t.rotation = startRot; t.RotateAround(t.position, axis, degrees * k); break;
			case Kind.Scale: t.localScale = L(from, to, k); break;
			case Kind.Alpha: LeanTween.SetAlpha(go, L(fromF, toF, k)); break;
			case Kind.TextAlpha:
				Text text = go.GetComponent<Text>();
				if (text != null) { Color c = text.color; c.a = L(fromF, toF, k); text.color = c; }
				break;
			case Kind.ValueF: if (onUpdateF != null) onUpdateF(L(fromF, toF, k)); break;
			case Kind.ValueV: if (onUpdateV != null) onUpdateV(L(from, to, k)); break;
			case Kind.ValueC:
				if (onUpdateC != null)
					onUpdateC(k == 1f ? toC : new Color(L(fromC.r, toC.r, k), L(fromC.g, toC.g, k), L(fromC.b, toC.b, k), L(fromC.a, toC.a, k)));
				break;
		}
	}

	// A path of 4n points is a chain of n cubic Béziers (p0, control1, control2, p1), each taking an equal share of the time.
	Vector3 PathPoint(float k)
	{
		// This stub gives each curve an equal share of the tween's time, so uneven curves move at
		// uneven speeds; LeanTween's LTBezierPath shares the time by each curve's length.
		int n = path.Length / 4;
		if (k == 1f || n == 0) return n == 0 ? L(path[0], path[path.Length - 1], k) : path[4 * n - 1];
		float s = k * n;
		int i = Math.Clamp((int)MathF.Floor(s), 0, n - 1);
		float u = s - i, v = 1f - u;
		return path[4 * i] * (v * v * v) + path[4 * i + 1] * (3f * v * v * u) + path[4 * i + 2] * (3f * v * u * u) + path[4 * i + 3] * (u * u * u);
	}

	static float L(float a, float b, float k) { return k == 1f ? b : a + (b - a) * k; }
	static Vector3 L(Vector3 a, Vector3 b, float k) { return k == 1f ? b : a + (b - a) * k; }

	static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static float Ease(LeanTweenType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case LeanTweenType.easeInQuad: return In(t, 2);
			case LeanTweenType.easeOutQuad: return Out(t, 2);
			case LeanTweenType.easeInOutQuad: return InOut(t, 2);
			case LeanTweenType.easeInCubic: return In(t, 3);
			case LeanTweenType.easeOutCubic: return Out(t, 3);
			case LeanTweenType.easeInOutCubic: return InOut(t, 3);
			case LeanTweenType.easeInQuart: return In(t, 4);
			case LeanTweenType.easeOutQuart: return Out(t, 4);
			case LeanTweenType.easeInOutQuart: return InOut(t, 4);
			case LeanTweenType.easeInQuint: return In(t, 5);
			case LeanTweenType.easeOutQuint: return Out(t, 5);
			case LeanTweenType.easeInOutQuint: return InOut(t, 5);
			case LeanTweenType.easeInSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
			case LeanTweenType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
			case LeanTweenType.easeInOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
			case LeanTweenType.easeInExpo: return t == 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case LeanTweenType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
			case LeanTweenType.easeInOutExpo: return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : 1f - MathF.Pow(2f, -20f * t + 10f) / 2f;
			case LeanTweenType.easeInCirc: return 1f - MathF.Sqrt(1f - t * t);
			case LeanTweenType.easeOutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			case LeanTweenType.easeInOutCirc: return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f))) / 2f;
			case LeanTweenType.easeInBounce: return 1f - Bounce(1f - t);
			case LeanTweenType.easeOutBounce: return Bounce(t);
			case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
			case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
			case LeanTweenType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
			case LeanTweenType.easeInOutBack:
			{
				const float s2 = s * 1.525f;
				float u = 2f * t;
				if (u < 1f) return u * u * ((s2 + 1f) * u - s2) / 2f;
				u -= 2f;
				return (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f;
			}
			// Any other ease, such as LeanTween's elastic, spring and punch eases, runs linear in
			// this stub.
			default: return t;
		}
	}

	static float In(float t, int n) { return MathF.Pow(t, n); }
	static float Out(float t, int n) { return 1f - MathF.Pow(1f - t, n); }
	static float InOut(float t, int n) { return t < 0.5f ? MathF.Pow(2f, n - 1) * MathF.Pow(t, n) : 1f - MathF.Pow(2f - 2f * t, n) / 2f; }

	static float Bounce(float t)
	{
		const float a = 7.5625f, d = 2.75f;
		if (t < 1f / d) return a * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return a * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return a * t * t + 0.9375f; }
		t -= 2.625f / d;
		return a * t * t + 0.984375f;
	}
}
