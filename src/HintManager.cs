/*
 * A spinning hint pickup: when either character comes within 0.51 units, it plays a sound, grants
 * one hint and destroys itself.
 */
using UnityEngine;

public class HintManager : MonoBehaviour
{
	void Start ()
	{

	}

	void Update ()
	{
		if ((Vector3.Distance (transform.position, TileManager.nino.position) <= 0.51f) || 
			(Vector3.Distance (transform.position, TileManager.nina.position) <= 0.51f))
		{
			AudioManager.Play2D ("TakeHint");
			GameManager.AA.AvailableHints++;
			Destroy (gameObject);
		}

		transform.Rotate (0, Time.deltaTime * 100f, 0);
	}
}
