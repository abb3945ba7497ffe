// Stand-in for the iTween plug-in: MoveTo/RotateTo add a component that moves or turns its object, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInBack }

	bool rotate;
	Vector3 target, from;
	float time, passed;
	EaseType ease;

	public static Hashtable Hash (params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		launch(target, args, false, (Vector3)args["position"]);
	}

	public static void RotateTo (GameObject target, Hashtable args) {
		object r = args["rotation"];
		launch(target, args, true, r is Quaternion ? ((Quaternion)r).eulerAngles : (Vector3)r);
	}

	static void launch (GameObject go, Hashtable args, bool rotate, Vector3 target) {
		iTween tw = go.AddComponent<iTween>();
		tw.rotate = rotate;
		tw.target = target;
		// A missing time becomes 0 here, and a missing easetype leaves linear motion. iTween
		// itself defaults to one second and easeOutExpo.
		tw.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("easetype")) tw.ease = (EaseType)args["easetype"];
	}

	void Start () {
		from = rotate ? transform.eulerAngles : transform.position;
		if (rotate) target = new Vector3(from.x + Mathf.DeltaAngle(from.x, target.x), from.y + Mathf.DeltaAngle(from.y, target.y), from.z + Mathf.DeltaAngle(from.z, target.z));
	}

	void Update () {
		passed += Time.deltaTime;
		float t = Mathf.Clamp01(passed / time);
		float e = ease == EaseType.easeInBack ? t * t * (2.70158f * t - 1.70158f) : t;
		Vector3 v = from + (target - from) * e;
		if (rotate) transform.eulerAngles = v;
		else transform.position = v;
		if (t >= 1f) Destroy(this);
	}
}
