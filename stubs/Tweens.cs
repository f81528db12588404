// Small working replacements for the tween libraries DOTween (DG.Tweening) and iTween: linear
// tweens, each a component on the object it moves, ticked by the engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum PathType { Linear }
	public enum PathMode { Full3D }
	public delegate void TweenCallback();

	/// <summary>Moves its object along a path, from where it stands, over the duration.</summary>
	public class Tweener : MonoBehaviour
	{
		internal Vector3[] waypoints;
		internal float duration;
		private bool lookAt;
		private TweenCallback onComplete;
		private List<Vector3> path;
		private float elapsed;

		/// <summary>
		/// lookAhead and both directions are ignored: Update only turns the object about y toward
		/// its last step, whereas DOTween aims it a lookAhead fraction ahead on the path.
		/// </summary>
		public Tweener SetLookAt(float lookAhead, Vector3? forwardDirection, Vector3? up = null)
		{
			lookAt = true;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		private void Update()
		{
			if (path == null)
				path = new[] { transform.position }.Concat(waypoints).ToList();
			elapsed += Time.deltaTime;
			var from = transform.position;
			transform.position = iTween.Along(path, elapsed / duration);
			var way = transform.position - from;
			if (lookAt && way.magnitude > 0)
				transform.localEulerAngles = new Vector3(0, (float)(Math.Atan2(way.x, way.z) * 180 / Math.PI), 0);
			if (elapsed >= duration)
			{
				DOTween.tweens.Remove(this);
				Destroy(this);
				onComplete?.Invoke();
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		/// <summary>Stops every tween where it stands, without its OnComplete.</summary>
		public static int KillAll()
		{
			int count = tweens.Count;
			tweens.ForEach(t => UnityEngine.Object.Destroy(t));
			tweens.ForEach(t => t.enabled = false);
			tweens.Clear();
			return count;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// resolution, pathMode and gizmoColor are ignored and the path is always straight segments
		/// here, whereas DOTween honours them.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
		{
			var tween = target.gameObject.AddComponent<Tweener>();
			tween.waypoints = path;
			tween.duration = duration;
			DOTween.tweens.Add(tween);
			return tween;
		}
	}
}

/// <summary>One tween on its GameObject: position, rotation, a value or a colour, linear in time.</summary>
public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop }

	private string kind;
	private Hashtable args;
	private float elapsed, time;
	private bool paused;
	private List<Vector3> path;
	private Vector3 fromAngles, toAngles;
	private Color fromColor, toColor;

	private static void Add(GameObject target, string kind, Hashtable args)
	{
		foreach (var running in target.GetComponents<iTween>().Where(t => t.kind == kind))
		{
			running.enabled = false;
			Destroy(running);
		}
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Add(target, "rotate", args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Add(target, "rotateadd", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Add(target, "value", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Add(target, "color", args); }

	public static void ColorTo(GameObject target, Color color, float time)
	{
		ColorTo(target, new Hashtable { { "color", color }, { "time", time } });
	}

	public static void Pause(GameObject target) { Array.ForEach(target.GetComponents<iTween>(), t => t.paused = true); }
	public static void Resume(GameObject target) { Array.ForEach(target.GetComponents<iTween>(), t => t.paused = false); }

	/// <summary>The point a fraction t of the way along a path, by length.</summary>
	internal static Vector3 Along(List<Vector3> path, float t)
	{
		float length = 0;
		for (int i = 1; i < path.Count; i++)
			length += Vector3.Distance(path[i - 1], path[i]);
		float left = Mathf.Clamp01(t) * length;
		for (int i = 1; i < path.Count; i++)
		{
			float part = Vector3.Distance(path[i - 1], path[i]);
			if (left <= part && part > 0)
				return Vector3.Lerp(path[i - 1], path[i], left / part);
			left -= part;
		}
		return path[path.Count - 1];
	}

	private float Arg(string key, float current)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;
	}

	private void Begin()
	{
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		var position = local ? transform.localPosition : transform.position;
		path = new List<Vector3> { position };
		if (args["path"] is Vector3[] points)
			path.AddRange(points);
		else
			path.Add(args["position"] is Vector3 to ? to : new Vector3(Arg("x", position.x), Arg("y", position.y), Arg("z", position.z)));
		fromAngles = transform.localEulerAngles;
		toAngles = args["rotation"] is Vector3 rotation ? rotation
			: new Vector3(Arg("x", fromAngles.x), Arg("y", fromAngles.y), Arg("z", fromAngles.z));
		if (kind == "rotateadd")
			toAngles = fromAngles + new Vector3(Arg("x", 0), Arg("y", 0), Arg("z", 0));
		var material = GetComponent<Renderer>()?.material;
		if (material != null)
		{
			fromColor = material.color;
			toColor = args["color"] is Color color ? color : new Color(fromColor.r, fromColor.g, fromColor.b, Arg("a", fromColor.a));
		}
	}

	private void Update()
	{
		if (paused)
			return;
		if (path == null)
			Begin();
		elapsed += Time.deltaTime;
		// Progress is always linear and keys such as easetype and delay are ignored, unlike
		// iTween, which eases by default and waits out any delay.
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		Apply(t);
		if (t < 1)
			return;
		if (args["looptype"] is LoopType loop && loop == LoopType.loop)
		{
			elapsed = 0;
			Apply(0);
			return;
		}
		enabled = false;
		Destroy(this);
		// The message always goes to this object, unlike iTween, which sends it to
		// oncompletetarget when one is given.
		if (args["oncomplete"] is string message)
			gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
	}

	private void Apply(float t)
	{
		switch (kind)
		{
			case "move":
				if (args.ContainsKey("islocal") && (bool)args["islocal"])
					transform.localPosition = Along(path, t);
				else
					transform.position = Along(path, t);
				break;
			case "rotate":
			case "rotateadd":
				transform.localEulerAngles = Vector3.Lerp(fromAngles, toAngles, t);
				break;
			case "value":
				gameObject.SendMessage((string)args["onupdate"], Mathf.Lerp(Arg("from", 0), Arg("to", 0), t), SendMessageOptions.DontRequireReceiver);
				break;
			case "color":
				GetComponent<Renderer>().material.color = new Color(Mathf.Lerp(fromColor.r, toColor.r, t), Mathf.Lerp(fromColor.g, toColor.g, t),
					Mathf.Lerp(fromColor.b, toColor.b, t), Mathf.Lerp(fromColor.a, toColor.a, t));
				break;
		}
	}
}
