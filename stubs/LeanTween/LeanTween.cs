// Stand-in for LeanTween (outside tweening code): a small tween engine driven by the stand-in
// engine's frame loop in scaled game time — scale, move, rotate, value, alpha, easing, loops,
// onComplete, cancel and isTweening, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The easings the scripts name; notUsed eases as linear.</summary>
public enum LeanTweenType { notUsed, linear, easeInCubic, easeOutCubic, easeInOutCubic, easeInOutCirc, easeOutBounce }

/// <summary>One tween, as the calls that start it hand it back.</summary>
public class LTDescr
{
	public int id { get; internal set; }
	internal GameObject target;
	internal Action<float> apply; // sets the tweened value for an eased ratio from 0 (start) to 1 (end)
	internal float time, passed;
	internal int legs = 1; // legs left to play; -1 loops until cancelled
	internal bool done;
	bool m_PingPong, m_Backwards;
	LeanTweenType m_Ease = LeanTweenType.linear;
	Action m_OnComplete;
	Action<object> m_OnCompleteParam;

	public LTDescr setEase(LeanTweenType ease) { m_Ease = ease; return this; }
	public LTDescr setOnComplete(Action onComplete) { m_OnComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete) { m_OnCompleteParam = onComplete; return this; }
	/// <summary>There and back, loops times; 0 or less (or none given) loops until cancelled.</summary>
	public LTDescr setLoopPingPong(int loops = -1) { m_PingPong = true; legs = loops > 0 ? loops * 2 : -1; return this; }
	public LTDescr setLoopOnce() { m_PingPong = false; legs = 1; return this; }
	/// <summary>Plays from the start, repeat times; less than 0 repeats until cancelled.</summary>
	public LTDescr setRepeat(int repeat) { m_PingPong = false; legs = repeat < 0 ? -1 : Math.Max(1, repeat); return this; }

	internal void Step(float dt)
	{
		passed += dt;
		while (passed >= time)
		{
			if ((legs > 0 && --legs == 0) || time <= 0f)
			{
				LeanTween.Remove(this);
				apply(m_Backwards ? 0f : 1f);
				if (m_OnComplete != null) m_OnComplete();
				if (m_OnCompleteParam != null) m_OnCompleteParam(null);
				return;
			}
			passed -= time;
			if (m_PingPong) m_Backwards = !m_Backwards;
		}
		float r = passed / time;
		apply(Ease(m_Backwards ? 1f - r : r));
	}

	float Ease(float t)
	{
		switch (m_Ease)
		{
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
			case LeanTweenType.easeInOutCirc:
				return t < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f : ((float)Math.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}

/// <summary>
/// Starts tweens on GameObjects. Each frame, after the scripts' Update, every running tween moves on
/// by Time.deltaTime; a tween whose GameObject is destroyed stops without completing.
/// </summary>
public static class LeanTween
{
	static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
	static readonly Action s_Hook = Update;
	static int s_Max = 400;
	static int s_LastId;

	/// <summary>Sets how many tweens may run at once.</summary>
	public static void init(int maxSimultaneousTweens) { s_Max = maxSimultaneousTweens; }

	static LTDescr Add(GameObject go, float time, Action<float> apply)
	{
		// The hook is gone after a Host.Reset: the tweens left belong to the old game.
		if (!Runtime.FrameHooks.Contains(s_Hook)) { s_Tweens.Clear(); Runtime.FrameHooks.Add(s_Hook); }
		LTDescr tween = new LTDescr { id = ++s_LastId, target = go, time = time, apply = apply };
		if (s_Tweens.Count < s_Max) s_Tweens.Add(tween);
		else Debug.LogError("LeanTween - You have run out of available spaces for tweening (" + s_Max + "). Raise it with LeanTween.init.");
		return tween;
	}

	internal static void Remove(LTDescr tween) { tween.done = true; s_Tweens.Remove(tween); }

	static void Update()
	{
		foreach (LTDescr tween in s_Tweens.ToList())
		{
			if (tween.done) continue;
			if (tween.target == null) { Remove(tween); continue; }
			try { tween.Step(Time.deltaTime); }
			catch (Exception e) { Remove(tween); Debug.LogException(e); }
		}
	}

	public static void cancel(GameObject go)
	{
		foreach (LTDescr tween in s_Tweens.Where(t => ReferenceEquals(t.target, go)).ToList()) Remove(tween);
	}
	public static void cancel(int id)
	{
		foreach (LTDescr tween in s_Tweens.Where(t => t.id == id).ToList()) Remove(tween);
	}
	public static bool isTweening(GameObject go) { return s_Tweens.Any(t => ReferenceEquals(t.target, go)); }
	public static bool isTweening(int id) { return s_Tweens.Any(t => t.id == id); }

	// ---- transform tweens: axis -1 tweens the whole vector, 0/1/2 only x/y/z ----
	static LTDescr Vector(GameObject go, Vector3 to, float time, int axis, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
	{
		Transform tr = go.transform;
		Vector3 from = get(tr);
		return Add(go, time, r =>
		{
			Vector3 v = axis < 0 ? Vector3.LerpUnclamped(from, to, r) : get(tr);
			if (axis >= 0) v[axis] = from[axis] + (to[axis] - from[axis]) * r;
			set(tr, v);
		});
	}
	static readonly Func<Transform, Vector3> s_Scale = t => t.localScale;
	static readonly Action<Transform, Vector3> s_SetScale = (t, v) => t.localScale = v;
	static readonly Func<Transform, Vector3> s_Position = t => t.position;
	static readonly Action<Transform, Vector3> s_SetPosition = (t, v) => t.position = v;
	static readonly Func<Transform, Vector3> s_LocalPosition = t => t.localPosition;
	static readonly Action<Transform, Vector3> s_SetLocalPosition = (t, v) => t.localPosition = v;

	public static LTDescr scale(GameObject go, Vector3 to, float time) { return Vector(go, to, time, -1, s_Scale, s_SetScale); }
	public static LTDescr scaleX(GameObject go, float to, float time) { return Vector(go, new Vector3(to, to, to), time, 0, s_Scale, s_SetScale); }
	public static LTDescr scaleY(GameObject go, float to, float time) { return Vector(go, new Vector3(to, to, to), time, 1, s_Scale, s_SetScale); }
	public static LTDescr scaleZ(GameObject go, float to, float time) { return Vector(go, new Vector3(to, to, to), time, 2, s_Scale, s_SetScale); }
	public static LTDescr move(GameObject go, Vector3 to, float time) { return Vector(go, to, time, -1, s_Position, s_SetPosition); }
	public static LTDescr moveY(GameObject go, float to, float time) { return Vector(go, new Vector3(to, to, to), time, 1, s_Position, s_SetPosition); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return Vector(go, to, time, -1, s_LocalPosition, s_SetLocalPosition); }
	public static LTDescr moveLocalX(GameObject go, float to, float time) { return Vector(go, new Vector3(to, to, to), time, 0, s_LocalPosition, s_SetLocalPosition); }
	public static LTDescr moveLocalY(GameObject go, float to, float time) { return Vector(go, new Vector3(to, to, to), time, 1, s_LocalPosition, s_SetLocalPosition); }
	public static LTDescr moveLocalZ(GameObject go, float to, float time) { return Vector(go, new Vector3(to, to, to), time, 2, s_LocalPosition, s_SetLocalPosition); }

	/// <summary>Turns the local Euler angles to the given ones, each the short way round.</summary>
	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
	{
		Transform tr = go.transform;
		Vector3 from = tr.localEulerAngles;
		Vector3 end = from;
		for (int i = 0; i < 3; i++) end[i] += ((to[i] - from[i]) % 360f + 540f) % 360f - 180f;
		return Add(go, time, r => tr.localEulerAngles = Vector3.LerpUnclamped(from, end, r));
	}
	public static LTDescr rotateY(GameObject go, float to, float time)
	{
		Vector3 e = go.transform.localEulerAngles;
		return rotateLocal(go, new Vector3(e.x, to, e.z), time);
	}
	/// <summary>Turns by add degrees about a local axis.</summary>
	public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float add, float time)
	{
		Transform tr = go.transform;
		Quaternion from = tr.localRotation;
		return Add(go, time, r => tr.localRotation = from * Quaternion.AngleAxis(add * r, axis));
	}

	// ---- value tweens: the callback gets the value each frame ----
	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(go, time, r => callOnUpdate(from + (to - from) * r));
	}
	/// <summary>The callback gets the value and the eased ratio.</summary>
	public static LTDescr value(GameObject go, Action<float, float> callOnUpdate, float from, float to, float time)
	{
		return Add(go, time, r => callOnUpdate(from + (to - from) * r, r));
	}
	public static LTDescr value(GameObject go, Action<Color> callOnUpdate, Color from, Color to, float time)
	{
		return Add(go, time, r => callOnUpdate(Color.Lerp(from, to, r)));
	}

	/// <summary>Fades the alpha of the UI graphic on the RectTransform's object.</summary>
	public static LTDescr alpha(RectTransform rt, float to, float time)
	{
		UnityEngine.UI.Graphic graphic = rt.GetComponent<UnityEngine.UI.Graphic>();
		float from = graphic != null ? graphic.color.a : 1f;
		return Add(rt.gameObject, time, r =>
		{
			if (graphic == null) return;
			Color c = graphic.color;
			c.a = from + (to - from) * r;
			graphic.color = c;
		});
	}
}
