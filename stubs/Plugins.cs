// Stand-ins for the smaller plug-ins: I2 Localization (a term table; the game ships no language
// source), PoolManager (spawns a new object), GUIAnimSystem (plain: it only records whether the UI
// moved in or out) and the picker's scroll view (Picker.PickerScrollRect).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static readonly Dictionary<string, string> Terms = new Dictionary<string, string>();

		public static string Get(string Term) { return Terms.TryGetValue(Term, out var text) ? text : Term; }
	}
}

namespace Picker
{
	/// <summary>
	/// A horizontal scroll view over the children of content. On its first frame it scrolls item
	/// initialPositionItemIndex to its centre; whenever content moves it raises onValueChanged.
	/// </summary>
	public class PickerScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public int initialPositionItemIndex;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
		private Vector3? last;

		private void Update()
		{
			if (last == null)
				content.position += new Vector3(transform.position.x - content.GetChild(initialPositionItemIndex).position.x, 0, 0);
			if (last is Vector3 was && was.x == content.localPosition.x)
				return;
			last = content.localPosition;
			float first = content.GetChild(0).localPosition.x, end = content.GetChild(content.children.Count - 1).localPosition.x;
			float centre = transform.position.x - content.position.x;
			onValueChanged.Invoke(new Vector2(end == first ? 0 : (centre - first) / (end - first), 0));
		}
	}
}

public class SpawnPool
{
	public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
	{
		var instance = new GameObject(prefabName);
		instance.transform.position = pos;
		return instance.transform;
	}
}

public static class PoolManager
{
	public class SpawnPoolsDict
	{
		public SpawnPool this[string key] { get { return new SpawnPool(); } }
	}

	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class GUIAnimSystem
{
	public static GUIAnimSystem Instance { get; } = new GUIAnimSystem();

	public bool m_AutoAnimation = true;
	public float m_GUISpeed = 1;
	public void MoveInAll() { }
	public void MoveOutAll() { }
}
