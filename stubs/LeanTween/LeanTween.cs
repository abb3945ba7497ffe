// Stand-in for the LeanTween plug-in: tweens a GameObject's transform (move, scale, rotate) over frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub has only three ease types; LeanTween's own enum has many more.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeInOutExpo }

public class LTDescr {
	internal GameObject go;
	internal Vector3 from, to;
	internal float time, passed;
	internal Action<Transform, Vector3> apply;
	internal bool dead;
	Action onComplete;
	LeanTweenType ease;
	int loop; // 0 once, 1 clamp, 2 ping-pong
	public bool useEstimatedTime;

	public LTDescr setOnComplete (Action action) { onComplete = action; return this; }
	public LTDescr setLoopPingPong () { loop = 2; return this; }
	public LTDescr setLoopClamp () { loop = 1; return this; }
	public LTDescr setEase (LeanTweenType type) { ease = type; return this; }

	internal void tick () {
		passed += useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = passed / time;
		if (loop == 1) t %= 1f;
		else if (loop == 2) { t %= 2f; if (t > 1f) t = 2f - t; }
		else t = Mathf.Clamp01(t);
		apply(go.transform, from + (to - from) * eased(t));
		if (loop == 0 && t >= 1f) {
			dead = true;
			if (onComplete != null) onComplete();
		}
	}

	float eased (float t) {
		switch (ease) {
		case LeanTweenType.easeInQuad: return t * t;
		case LeanTweenType.easeInOutExpo:
			if (t <= 0f || t >= 1f) return t;
			return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * t)) / 2f;
		default: return t;
		}
	}
}

public class LeanTweenRunner : MonoBehaviour {
	void Update () {
		LeanTween.update();
	}
}

public static class LeanTween {
	static List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	static LTDescr add (GameObject go, Vector3 from, Vector3 to, float time, Action<Transform, Vector3> apply) {
		if (runner == null) {
			tweens.Clear();
			GameObject r = new GameObject("~LeanTween");
			runner = r.AddComponent<LeanTweenRunner>();
		}
		LTDescr d = new LTDescr { go = go, from = from, to = to, time = time, apply = apply };
		tweens.Add(d);
		return d;
	}

	internal static void update () {
		foreach (LTDescr d in tweens.ToArray()) {
			if (d.dead) continue;
			if (d.go == null) d.dead = true;
			else d.tick();
		}
		tweens.RemoveAll(d => d.dead);
	}

	public static void cancel (GameObject go) {
		foreach (LTDescr d in tweens) if (d.go == go) d.dead = true;
	}

	public static LTDescr move (GameObject go, Vector3 to, float time) {
		return add(go, go.transform.position, to, time, (t, v) => t.position = v);
	}

	public static LTDescr moveX (GameObject go, float to, float time) {
		Vector3 p = go.transform.position;
		return add(go, p, new Vector3(to, p.y, p.z), time, (t, v) => t.position = new Vector3(v.x, t.position.y, t.position.z));
	}

	public static LTDescr moveLocal (GameObject go, Vector3 to, float time) {
		return add(go, go.transform.localPosition, to, time, (t, v) => t.localPosition = v);
	}

	public static LTDescr moveLocalX (GameObject go, float to, float time) {
		Vector3 p = go.transform.localPosition;
		return add(go, p, new Vector3(to, p.y, p.z), time, (t, v) => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z));
	}

	public static LTDescr moveLocalY (GameObject go, float to, float time) {
		Vector3 p = go.transform.localPosition;
		return add(go, p, new Vector3(p.x, to, p.z), time, (t, v) => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z));
	}

	public static LTDescr scale (GameObject go, Vector3 to, float time) {
		return add(go, go.transform.localScale, to, time, (t, v) => t.localScale = v);
	}

	public static LTDescr scaleX (GameObject go, float to, float time) {
		Vector3 s = go.transform.localScale;
		return add(go, s, new Vector3(to, s.y, s.z), time, (t, v) => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z));
	}

	public static LTDescr scaleY (GameObject go, float to, float time) {
		Vector3 s = go.transform.localScale;
		return add(go, s, new Vector3(s.x, to, s.z), time, (t, v) => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z));
	}

	public static LTDescr rotateZ (GameObject go, float to, float time) {
		Vector3 e = go.transform.eulerAngles;
		// Turns the short way round.
		return add(go, e, new Vector3(e.x, e.y, e.z + Mathf.DeltaAngle(e.z, to)), time, (t, v) => t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, v.z));
	}
}
