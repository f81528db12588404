/*
 * Maps a character's state to Animator parameters. Start chooses NinaController or
 * PlayerController by type, and each frame Update polls that controller. The Animator is changed
 * only when the polled state differs from actualState.
 */
using UnityEngine;

public class PlayerAnimatorController : MonoBehaviour {
	public PlayerType type;

	public Animator animator;

	public PlayerStateToAnimation actualState;

	private PlayerController playerController;
	private NinaController ninaController;

	void Start() {
		if (type == PlayerType.Nina) {
			ninaController = GetComponent<NinaController>();
		} else {
			playerController = GetComponent<PlayerController>();
		}
	}
	
	void Update() {
		if (type == PlayerType.Nina) {
			NinoAnimation(ninaController.PlayerStateToAnimation);
		} else {
			NinoAnimation(playerController.PlayerStateToAnimation);
		}
	}

	private void NinoAnimation(PlayerStateToAnimation state)
	{
		// Triggers such as Idle2 and Win fire once per state change, not on every frame.
		if(actualState == state)  {
			return;
		}

		switch (state)
		{
			case PlayerStateToAnimation.Idle:
				// Each case first restores speed 1 and Speed 0, so Run's Speed of 1.1 is cleared
				// by any other state; the Die bool is never cleared here.
				ResetState();
				break;
   			case PlayerStateToAnimation.Idle2:
				ResetState();
				animator.SetTrigger("Idle2");
				break;
			case PlayerStateToAnimation.Run:
				ResetState();
				animator.SetFloat("Speed",1.1f);
				break;
			case PlayerStateToAnimation.Die:
				ResetState();
				animator.SetBool("Die",true);
				break;
			case PlayerStateToAnimation.Win:
				ResetState();
				animator.SetTrigger("Win");
				break;
			// Unhandled states still become actualState below.
			default:
				break;
		}
		actualState = state;
	}

	private void ResetState() {
		animator.speed = 1;
		animator.SetFloat("Speed",0f);
	}
}
