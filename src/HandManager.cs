/*
 * Loops a hint hand that demonstrates a move. MoveHandDir records the current position as each
 * loop's start, maps the direction to a unit vector, and restarts MoveAnim so only one loop runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandManager : MonoBehaviour
{
	private Vector3 _position;

	[System.Serializable]
	public class lvl
	{
		public string level;
		public Vector3 from;
		public Vector3 to;
	}

	// Use this for initialization
	void Start()
	{
	}

	public void MoveHandDir(MoveDir dir)
	{
		_position = transform.position;
		Vector3 dirr = new Vector3();
		// Any other direction leaves dirr zero, so the hand dips and fades in place.
		if (dir == MoveDir.Up)
			dirr = Vector3.forward;
		else if (dir == MoveDir.Down)
			dirr = Vector3.back;
		else if (dir == MoveDir.Left)
			dirr = Vector3.left;
		else if (dir == MoveDir.Right)
			dirr = Vector3.right;
		StopAllCoroutines();
		StartCoroutine(MoveAnim(dirr));
	}

	IEnumerator MoveAnim(Vector3 _dir)
	{
		while (true) {
			transform.position = _position;
			// Each cycle resets to full opacity, dips for 1 second, then slides one unit while
			// fading to alpha 0.2 over 2 seconds.
			iTween.ColorTo(gameObject, new Color(1, 1, 1, 1), 0);
			Hashtable dipAnim = new Hashtable();
			dipAnim["y"] = -0.075f;
			dipAnim["time"] = 1f;
			iTween.MoveTo(gameObject, dipAnim);
			yield return new WaitForSeconds(1);
			Hashtable moveAnim = new Hashtable();
			moveAnim["position"] = transform.position + _dir;
			moveAnim["time"] = 2f;
			iTween.MoveTo(gameObject, moveAnim);
			Hashtable colorAnim = new Hashtable();
			colorAnim["a"] = 0.2f;
			colorAnim["time"] = 2f;
			iTween.ColorTo(gameObject, colorAnim);
			yield return new WaitForSeconds(2);
		}
	}
}
