// Stand-in for the outside tweening script: a small working replacement with only the calls the project makes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves or turns its object in world space to a target over "time" seconds, eased by "easeType"
/// ("easeOutQuad", anything else runs linear). "position" or "rotation" (euler angles) names the
/// whole target, "y" only its y; rotations take the shorter way round on each axis.
/// </summary>
public class iTween : MonoBehaviour
{
	static readonly List<iTween> running = new List<iTween>();

	bool rotates;
	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;
	bool easeOutQuad;
	bool stopped;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Launch(target, args, false, "position", target.transform.position);
	}

	public static void RotateTo (GameObject target, Hashtable args)
	{
		Launch(target, args, true, "rotation", target.transform.eulerAngles);
	}

	/// <summary>
	/// Ends every tween of the object where it is.
	/// </summary>
	public static void Stop (GameObject target)
	{
		for (int i = running.Count - 1; i >= 0; i--)
		{
			if (!running[i])
				running.RemoveAt(i);
			else if (running[i].gameObject == target)
				running[i].Finish();
		}
	}

	static void Launch (GameObject target, Hashtable args, bool rotates, string key, Vector3 current)
	{
		Vector3 to = args.ContainsKey(key) ? (Vector3)args[key] : current;
		if (args.ContainsKey("y"))
			to.y = Convert.ToSingle(args["y"]);
		if (rotates)
			to = current + new Vector3(Mathf.DeltaAngle(current.x, to.x), Mathf.DeltaAngle(current.y, to.y), Mathf.DeltaAngle(current.z, to.z));

		iTween tween = target.AddComponent<iTween>();
		tween.rotates = rotates;
		tween.from = current;
		tween.to = to;
		// One second when no time is given, as the original script does.
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.easeOutQuad = args["easeType"] as string == "easeOutQuad";
		running.Add(tween);
	}

	void Update ()
	{
		if (stopped)
			return;

		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		if (easeOutQuad)
			t = Ease.OutQuad(0f, 1f, t);

		Vector3 value = Vector3.LerpUnclamped(from, to, t);
		if (rotates)
			transform.eulerAngles = value;
		else
			transform.position = value;

		if (elapsed >= duration)
			Finish();
	}

	void Finish ()
	{
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}
}
