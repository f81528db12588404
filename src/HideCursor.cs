/*
 * Keeps itself across scene loads and swaps the mouse cursor: holding K applies cursorTexture at
 * hotSpot, holding L restores the system default.
 */
using UnityEngine;

public class HideCursor : MonoBehaviour
{
	public Texture2D cursorTexture;
	public CursorMode cursorMode = CursorMode.Auto;
	public Vector2 hotSpot = Vector2.zero;

	void Start ()
	{
		DontDestroyOnLoad (this);
	}

	void Update ()
	{
		if (Input.GetKey (KeyCode.K))
		{
			Cursor.SetCursor (cursorTexture, hotSpot, cursorMode);
		}

		if (Input.GetKey (KeyCode.L))
		{
			Cursor.SetCursor (null, hotSpot, cursorMode);
		}
	}
}
