// Stand-in for the iTween plug-in: MoveTo eases the object's y to the given value over the given time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutBack, easeInBack }
	public enum LoopType { none }
	float from, to, time, elapsed;
	EaseType easeType;

	public static Hashtable Hash (params object[] args)
	{
		var table = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
			table [args [i]] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween> () ?? target.AddComponent<iTween> ();
		tween.enabled = true;
		tween.from = target.transform.position.y;
		tween.to = (float)args ["y"];
		tween.time = (float)args ["time"];
		// This stub reads easeType only as the enum, unlike iTween, which also accepts its name as
		// a string.
		tween.easeType = (EaseType)args ["easeType"];
		tween.elapsed = 0;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float p = Math.Min (elapsed / time, 1), s = 1.70158f;
		float eased = easeType == EaseType.easeInBack ? p * p * ((s + 1) * p - s) : (p - 1) * (p - 1) * ((s + 1) * (p - 1) + s) + 1;
		Vector3 position = transform.position;
		position.y = from + (to - from) * eased;
		transform.position = position;
		enabled = p < 1;
	}
}
