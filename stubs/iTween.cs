// Stand-in for iTween, the third-party tween library: ScaleTo scales the object over time, then
// calls back. Only what src/ calls.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public delegate void iTweenCallbackType(object param);

	public enum EaseType { easeOutExpo, linear, easeInQuad, easeOutQuad, spring }

	Vector3 _from, _to;
	float _time, _elapsed;
	EaseType _easeType;
	iTweenCallbackType _onComplete;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>"scale" is required; "time" (float or double) defaults to 1 s, "easetype" to easeOutExpo.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween._from = target.transform.localScale;
		tween._to = (Vector3)args["scale"];
		tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween._easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween._onComplete = args["oncomplete"] as iTweenCallbackType;
	}

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.components.OfType<iTween>().ToArray())
			DestroyImmediate(tween);
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		float t = _time > 0 ? Math.Min(1f, _elapsed / _time) : 1f;
		transform.localScale = _from + (_to - _from) * Ease(t);
		if (t < 1f)
			return;
		DestroyImmediate(this);
		if (_onComplete != null)
			_onComplete(null);
	}

	float Ease(float t)
	{
		switch (_easeType)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return t * (2 - t);
			case EaseType.spring:
				// Overshoots, then settles on the target.
				return (float)(1 - Math.Cos(t * Math.PI * 4.5) * Math.Exp(-6 * t));
			default:
				return t >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
		}
	}
}
