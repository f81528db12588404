/*
 * Spins the object endlessly about z, one turn per second, only while it is enabled; Awake builds
 * the tween already paused.
 */
using UnityEngine;
using System.Collections;

public class LoadingIcon : MonoBehaviour {

	void Awake()
	{
        Hashtable args = new Hashtable();
		args["z"] = 360f;
		args["time"] = 1.0f;
		args["looptype"] = iTween.LoopType.loop;
        iTween.RotateAdd(gameObject, args);
        iTween.Pause(gameObject);
	}

	void OnEnable()
	{
		iTween.Resume(gameObject);
	}

	void OnDisable()
	{
		iTween.Pause(gameObject);
	}
}
