/*
 * Frames the board by the level's tile count, then plays a close-up once the game reports the
 * meeting. Start picks one of three sizes, toggles the two board objects to match, and either
 * snaps the camera to that pose or schedules an iTween intro that sets CameraAnimation, so later
 * Starts snap instead. After TheyMet, Update raises ShowWin if the camera is already near
 * TileManager.nino, or otherwise starts one path tween toward it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraManager : MonoBehaviour
{
	/// <summary>
	/// Target local poses per board size; Start copies the chosen one into camOrgPos, the baseline
	/// CameraAnim measures drift from.
	/// </summary>
	private readonly Vector3 position3x3 = new Vector3(7.6f,12.5f,-6.8f);
	private readonly Vector3 position4x4 = new Vector3(7.8f,12.5f,-7f);
	private readonly Vector3 position5x5 = new Vector3(8.7f,12.5f,-7.8f);
	private readonly Vector3 finalRot = new Vector3(48, -45, 0);
	private readonly float finalFOV4x4 = 18f;
	private readonly float finalFOV3x3 = 16f;
	private readonly float finalFOV5x5 = 18.5f;

	private float animDelay = 2f;
	/// <summary>
	/// Guards CameraAnim so Update starts the close-up tween once rather than every frame.
	/// </summary>
	private bool flag;

	private Vector3 camOrgPos;
	public GameObject board3x3;
	public GameObject board4x4;

	public float lookDistance = 10;
	public float minDistance = 7;
	public float moveTime = 5;
	public float lookSpeed = 1;
	float delay = 1f;
	Vector3 positionTo;
	float fovTo;
	Vector3 velocity = Vector3.zero;

	// Use this for initialization
	void Start()
	{
		// Tile count picks the size: 9 to 15 tiles is 3x3, 16 to 24 is 4x4, and anything else,
		// including fewer than 9, falls to 5x5.
		if (GameManager.AA.Levels[GameManager.AA.CurrentLevelID].Tiles.Count >= 3 * 3 && GameManager.AA.Levels[GameManager.AA.CurrentLevelID].Tiles.Count < 4 * 4)
		{
			camOrgPos = position3x3;
			board3x3.SetActive(true);
			board4x4.SetActive(true);
			if (GameManager.AA.CameraAnimation)
			{
				transform.localPosition = position3x3;
				transform.localEulerAngles = finalRot;
				GetComponent<Camera>().fieldOfView = finalFOV3x3;
			}
			else
			{
				positionTo = position3x3;
				fovTo = finalFOV3x3;
				// Invoke looks the method up by name, so renaming CameraIntroAnim stops the intro
				// without an error.
				Invoke("CameraIntroAnim", animDelay);
			}
		}
		else if (GameManager.AA.Levels[GameManager.AA.CurrentLevelID].Tiles.Count >= 4*4 && GameManager.AA.Levels[GameManager.AA.CurrentLevelID].Tiles.Count < 5*5)
		{
			camOrgPos = position4x4;
			board3x3.SetActive(false);
			board4x4.SetActive(true);
			if (GameManager.AA.CameraAnimation)
			{
				transform.localPosition = position4x4;
				transform.localEulerAngles = finalRot;
				GetComponent<Camera>().fieldOfView = finalFOV4x4;
			}
			else
			{
				positionTo = position4x4;
				fovTo = finalFOV4x4;
				Invoke("CameraIntroAnim", animDelay);
			}
		}
		else
		{
			camOrgPos = position5x5;
			board3x3.SetActive(false);
			board4x4.SetActive(false);
			if (GameManager.AA.CameraAnimation)
			{
				transform.localPosition = position5x5;
				transform.localEulerAngles = finalRot;
				GetComponent<Camera>().fieldOfView = finalFOV5x5;
			}
			else
			{
				positionTo = position5x5;
				fovTo = finalFOV5x5;
				Invoke("CameraIntroAnim", animDelay);
			}


		}

	}

	// Update is called once per frame
	void Update()
	{

		if (Input.GetKeyDown(KeyCode.A))
		{
			GetComponent<Animator>().SetTrigger("valod");
		}
		if (GameManager.AA.TheyMet)
		{
			if (delay > 0)
			{
				delay -= Time.deltaTime;
				return;
			}
			// Once the delay is spent this runs every frame, so as the close-up brings the camera
			// nearer it can raise ShowWin here before the tween's oncomplete does.
			float distance = Vector3.Distance(TileManager.nino.position, transform.position);
			if (distance <= minDistance)
			{
				GameManager.AA.ShowWin = true;
				return;
			}
			if (!flag)
			{
				CameraAnim();
				flag = true;
			}
		}
	}

	private void OnUpdate(float fov)
	{
		GetComponent<Camera>().fieldOfView = fov;
	}

	private void CameraIntroAnim()
	{
		GameManager.AA.CameraAnimation = true;
		Hashtable moveArgs = new Hashtable();
		moveArgs["position"] = positionTo;
		moveArgs["movetopath"] = false;
		moveArgs["easetype"] = "linear";
		moveArgs["islocal"] = true;
		moveArgs["time"] = 2f;
		iTween.MoveTo(gameObject, moveArgs);
		Hashtable rotateArgs = new Hashtable();
		rotateArgs["rotation"] = finalRot;
		rotateArgs["easetype"] = "linear";
		rotateArgs["time"] = 2f;
		iTween.RotateTo(gameObject, rotateArgs);
		Hashtable tweenArgs = new Hashtable();
		tweenArgs["from"] = 11;
		tweenArgs["to"] = fovTo;
		tweenArgs["time"] = 1.5f;
		// iTween calls OnUpdate by name each frame with the current value, running from 11 to
		// fovTo.
		tweenArgs["onupdate"] = "OnUpdate";
		iTween.ValueTo(gameObject, tweenArgs);
	}

	IEnumerator CameraPan()
	{
		yield return new WaitForSeconds(3);
		Debug.Log(position4x4);
	}

	private void CameraAnim()
	{
		AudioManager.Play2D("CloseUp");
		// The first waypoint is shifted by however far the camera has drifted from its size's
		// pose.
		var offset = transform.localPosition - camOrgPos;
		// The endpoint follows nino: x becomes 7.5 - (3.5 - x) = x + 4 and z becomes -4.2 + z, so
		// nino at (1, 0, 2) gives (5, 4.2, -2.2).
		float xoffset = 3.5F - TileManager.nino.position.x;
		float zoffset = 0.2F - TileManager.nino.position.z;
		var moveArgs = new Hashtable();
		moveArgs["path"] = new[] { new Vector3(10.5F, 12, -7) + offset, new Vector3(7.5F-xoffset, 4.2F,-4-zoffset)};
		moveArgs["time"] = moveTime;
		moveArgs["oncomplete"] = "SetShowWin";
		iTween.MoveTo(gameObject, moveArgs);
		var rotateArgs = new Hashtable();
		rotateArgs["x"] = 35;
		rotateArgs["time"] = moveTime;
		iTween.RotateTo(gameObject, rotateArgs);
	}

	void SetShowWin()
	{
		GameManager.AA.ShowWin = true;
	}
}
