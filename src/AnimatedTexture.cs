/*
 * Scrolls the renderer's main texture offset each frame, either steadily at offSetSpeed per second
 * or back and forth along a sine of elapsed time.
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
	public enum EaseType
	{
		Lineal,
		Sin
	}

	public EaseType easeType;

	private Vector2 offSet;
	public Vector2 offSetSpeed = new Vector2(1,1);

	// Update is called once per frame
	void Update ()
	{
		switch (easeType)
		{
			case EaseType.Lineal:
				offSet = offSet - Time.deltaTime * offSetSpeed;
			break;
			case EaseType.Sin:
				offSet = offSet - Mathf.Sin(Time.time) * offSetSpeed * 0.01f;
			break;
		}
	
		// Reading material gives this renderer its own material copy, so other objects sharing the
		// material do not scroll.
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offSet);
	}
}
