/*
 * Produces the partner character's animation state, which PlayerAnimatorController reads every
 * frame: Win once Finish has run, otherwise Idle with an occasional Idle2. PlayerController calls
 * Finish by name through SendMessage when the two characters meet.
 */
using System.Collections;
using UnityEngine;

public class NinaController : MonoBehaviour {
	[HideInInspector] public PlayerStateToAnimation playerStateToAnimation;

	public PlayerStateToAnimation PlayerStateToAnimation {
		get { return playerStateToAnimation; }
		set { playerStateToAnimation = value; }
	}

	private bool isFinish = false;

	private float lastIdle2 = 5f;

	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {
		lastIdle2 -= Time.deltaTime;
		if (isFinish) {
			PlayerStateToAnimation = PlayerStateToAnimation.Win;
		} else {
			// After the first 5 seconds, one 25% roll happens every 3 seconds; a set Idle2 lasts
			// only until the next Update sets Idle again.
			if (lastIdle2 < 0) {
				if (Random.value >= 0.75f) {
					PlayerStateToAnimation = PlayerStateToAnimation.Idle2;
				}
				lastIdle2 = 3f;
			} else {
				PlayerStateToAnimation = PlayerStateToAnimation.Idle;
			}
		}
	}

    private void CheckViewAngle() {
        Hashtable hashtable = new Hashtable();
        hashtable["time"] = 1f;
        hashtable["y"] = 130;
        // Turns the character to a y angle of 130 over one second through iTween's hashtable
        // arguments.
        iTween.RotateTo(gameObject, hashtable);
    }

	private void Finish() {
        // The turn starts half a second after the win state is set.
        Invoke("CheckViewAngle", 0.5f);
        isFinish = true;
		AudioManager.Play2D("NinaWin");
	}
}
