/*
 * Plays the Level scene and checks three things: the hero (PlayerController) walking toward his
 * partner (NinaController), the camera framing for each level, and hint pickups. Movement starts
 * only once TheyCanMove is set, so each test loads the scene first and then sets it. Audio index 0
 * plays one-shot effects, and index 1 plays only while the hero walks.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	private static AudioSource[] Audio { get { return Find<AudioManager>().GetComponents<AudioSource>(); } }

	[Fact]
	public void HeroWalksToHisPartnerAndTheyWin()
	{
		Play("Level");
		GameManager.AA.TheyCanMove = true;
		EngineHost.Run(0.2f);
		var nino = Find<PlayerController>();
		var nina = Find<NinaController>();
		Assert.Equal(PlayerStateToAnimation.Run, nino.PlayerStateToAnimation);
		// A running hero sets the animator's Speed to 1.1.
		Assert.Equal(1.1f, nino.GetComponent<Animator>().GetFloat("Speed"));
		Assert.True(Audio[1].isPlaying);

		EngineHost.Run(4);
		Assert.True(GameManager.AA.TheyMet);
		var heart = GameObject.Find("FX_Heart").transform.position;
		// The heart effect is expected one unit above the midpoint between the two, within 0.1.
		var middle = Vector3.Lerp(nino.transform.position, nina.transform.position, 0.5f);
		Assert.True(Vector3.Distance(middle + Vector3.up, heart) < 0.1f);
		Assert.Contains("Win", nino.GetComponent<Animator>().triggers);
		Assert.Contains("Win", nina.GetComponent<Animator>().triggers);
		// The one-shots come in order: first the hint taken on the way, then the win sounds.
		Assert.Equal(new[] { "TakeHint", "NinaWin", "Magic", "NinoWin" }, Audio[0].oneShots.ConvertAll(c => c.name));
		Assert.False(Audio[1].isPlaying);

		// Seven more seconds pass before the win screen flag is set.
		EngineHost.Run(7);
		Assert.True(GameManager.AA.ShowWin);
	}

	[Fact]
	public void CameraFramesTheBoardByItsTileCount()
	{
		Play("Level", 4.2f);
		var camera = Find<CameraManager>();
		Assert.True(Vector3.Distance(new Vector3(7.6f, 12.5f, -6.8f), camera.transform.localPosition) < 0.01f);
		Assert.True(Vector3.Distance(new Vector3(48, -45, 0), camera.transform.localEulerAngles) < 0.01f);
		Assert.Equal(16, camera.GetComponent<Camera>().fieldOfView);
		Assert.True(camera.board3x3.activeSelf && camera.board4x4.activeSelf);

		// One frame of 1/60 s is enough to reach the position, so the framing is set on load
		// rather than animated.
		Play("Level", 1f / 60);
		Assert.True(Vector3.Distance(new Vector3(7.6f, 12.5f, -6.8f), Find<CameraManager>().transform.localPosition) < 0.01f);

		// Level 1 moves the camera to (7.8, 12.5, -7) with field of view 18 and hides the 3x3
		// board. Level 2 goes to (8.7, 12.5, -7.8) at 18.5 and hides the 4x4 one.
		GameManager.AA.CurrentLevelID = 1;
		Play("Level", 1f / 60);
		camera = Find<CameraManager>();
		Assert.True(Vector3.Distance(new Vector3(7.8f, 12.5f, -7f), camera.transform.localPosition) < 0.01f);
		Assert.Equal(18, camera.GetComponent<Camera>().fieldOfView);
		Assert.True(!camera.board3x3.activeSelf && camera.board4x4.activeSelf);

		GameManager.AA.CurrentLevelID = 2;
		Play("Level", 1f / 60);
		camera = Find<CameraManager>();
		Assert.True(Vector3.Distance(new Vector3(8.7f, 12.5f, -7.8f), camera.transform.localPosition) < 0.01f);
		Assert.Equal(18.5f, camera.GetComponent<Camera>().fieldOfView);
		Assert.False(camera.board4x4.activeSelf);
	}

	[Fact]
	public void WithoutAMeetingTheWalkEndsInAWinAtThePathsEnd()
	{
		Play("Level");
		// Moving the partner to (5, 0, 5) takes her off the path, so the hero stops at its end,
		// (2, 0, 2), in the Win state without a meeting.
		Find<NinaController>().transform.position = new Vector3(5, 0, 5);
		GameManager.AA.TheyCanMove = true;
		EngineHost.Run(4.2f);

		var nino = Find<PlayerController>();
		Assert.True(Vector3.Distance(new Vector3(2, 0, 2), nino.transform.position) < 0.01f);
		Assert.Equal(PlayerStateToAnimation.Win, nino.PlayerStateToAnimation);
		Assert.False(GameManager.AA.TheyMet);
		Assert.False(Audio[1].isPlaying);
	}

	[Fact]
	public void HeroOrPartnerTakesAHint()
	{
		Play("Level");
		GameManager.AA.TheyCanMove = true;
		EngineHost.Run(1.2f);
		// After 1.2 s the hero has taken the scene's hint: the default 3 plus one, and the Hint
		// object is gone.
		Assert.Equal(4, GameManager.AA.AvailableHints);
		Assert.Null(GameObject.Find("Hint"));
		Assert.Contains("TakeHint", Audio[0].oneShots.ConvertAll(c => c.name));

		// A new Hint placed on the partner is taken by her, raising the count to 5.
		EngineHost.Build(() => new GameObject("Hint", typeof(HintManager)).transform.position = Find<NinaController>().transform.position);
		EngineHost.Run(0.1f);
		Assert.Equal(5, GameManager.AA.AvailableHints);
	}
}
