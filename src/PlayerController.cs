/*
 * Moves the player along TileManager's path once GameManager.AA.TheyCanMove is true, and reports
 * its animation state to PlayerAnimatorController. While moving it checks the distance to the
 * object tagged "Nina". Within 0.5 units it sets TheyMet, calls Finish on that object through
 * SendMessage, kills all tweens and plays the meeting effects. If the path tween completes first,
 * its OnComplete calls this class's Finish instead, and TheyMet stays unset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
	[HideInInspector] public PlayerStateToAnimation playerStateToAnimation;

	private bool isMoving = false;
	private bool isFinish = false;

	private PlayerAnimatorController controller;

	private GameObject couple;

	public PlayerStateToAnimation PlayerStateToAnimation {
		get { return playerStateToAnimation; }
		set { playerStateToAnimation = value; }
	}

	private Vector3 look;

	private float lastIdle2 = 5f;
	
	private void Start()
	{
		controller = GetComponent<PlayerAnimatorController>();

		couple = GameObject.FindWithTag("Nina");
	}

	private void Update()
	{
		lastIdle2 -= Time.deltaTime;
		if (GameManager.AA.TheyCanMove && !isMoving && !isFinish) {
			// Copies the path, then tweens along it linearly over 4 seconds, facing the direction
			// of travel.
			List<Vector3> list = new List<Vector3>(GameObject.FindWithTag("TileManager").GetComponent<TileManager>().Path);

			this.transform.DOPath(list.ToArray(), 4, PathType.Linear, PathMode.Full3D, 10, Color.blue).SetLookAt(0.01f, Vector3.forward, null).OnComplete(() => Finish());
			// Setting isMoving stops the tween from being restarted on later frames, and isFinish
			// keeps it stopped after the end.
			isMoving = true;
			AudioManager.PlayLoop2D("Walk");
			}
		if (isMoving) {
			// The meeting check runs every frame while moving, and the state is Run for as long as
			// it does.
			CheckDistance();
			PlayerStateToAnimation = PlayerStateToAnimation.Run;
		} else if (isFinish) {
			PlayerStateToAnimation = PlayerStateToAnimation.Win;
		} else {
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

	private void CheckDistance()
	{
		if (Vector3.Distance(this.transform.position, couple.transform.position) <= 0.5f) {
			GameManager.AA.TheyMet = true;
			couple.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
			// Kills every active tween, not just this path; killed tweens don't run OnComplete, so
			// Finish is not also called.
			DOTween.KillAll();
			isMoving = false;
			isFinish = true;
            Invoke("CheckViewAngle", 0.5f);

            // The heart effect spawns halfway between the two characters, one unit up.
            PoolManager.Pools["FX"].Spawn("FX_Heart", Vector3.Lerp(this.transform.position, couple.transform.position, 0.5f) + (Vector3.up * 1f), Quaternion.identity);
            AudioManager.Play2D("Magic");
            AudioManager.StopLoop2D();
            AudioManager.Play2D("NinoWin");
		}
	}

    private void CheckViewAngle() {
        Hashtable hashtable = new Hashtable();
        hashtable["time"] = 1f;
        hashtable["y"] = 130;
        iTween.RotateTo(gameObject, hashtable);
	}

	/// <summary>
	/// Reached only when the path tween ends without the two characters meeting.
	/// </summary>
	private void Finish() {
        Invoke("CheckViewAngle", 0.5f);
        isMoving = false;
        isFinish = true;
        AudioManager.StopLoop2D();
        AudioManager.Play2D("NinoWin");
    }
}
