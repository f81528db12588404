/*
 * Shows the average frame rate on this object's Text, refreshed every half second.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
	Text _text;
	float updateInterval = 0.5f;	
	float accum = 0f;
	int frames = 0;
	float timeleft;

	void Start ()
	{
		_text = gameObject.GetComponent<Text>();
		timeleft = updateInterval;
	}
	
	void Update ()
	{		
		timeleft -= Time.deltaTime;
		// Each frame adds its instant rate scaled by timeScale: 30 frames of 1/60 s give 1800 / 30
		// = 60.00.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if ( timeleft <= 0.0 ){			
			_text.text = "FPS - " + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
		
	}
}
