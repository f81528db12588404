/*
 * Runs the Intro scene with a signed-in user and checks the choice it offers when progress is
 * saved in the cloud. OK copies that progress into GameManager.AA, Cancel keeps the fresh
 * defaults, and either way the World picker follows. Without saved progress, on a later play or
 * offline, the intro moves on without asking.
 */
using Firebase.Auth;
using Prime31;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
	/// <summary>Runs the intro until both sign-ins are done and stores progress for that user.</summary>
	private static Intro IntroWithCloudProgress()
	{
		Play("Intro", 1);
		// The JSON round trip gives the saved copy its own Stages, Islands and LevelProps, so the
		// edits below don't change the live data.
		var saved = JsonUtility.FromJson<GameAATemp>(JsonUtility.ToJson(new GameAATemp {
			Stages = GameManager.AA.Stages, Islands = GameManager.AA.Islands, LevelProps = GameManager.AA.LevelProps }));
		saved.AvailableHints = 7;
		saved.TotalStars = 150;
		saved.TotalMedals = 12;
		saved.TotalLevels = 9;
		saved.Stages[0].Completed = true;
		saved.AdFree = true;
		// The progress is stored under both the Firebase user id and the Play Games player id. The
		// 4.2 s run lets the intro find it and open the panel.
		FirebaseManager.Save(FirebaseAuth.DefaultInstance.CurrentUser.UserId, PlayGameServices.getLocalPlayerInfo().playerId, JsonUtility.ToJson(saved));
		EngineHost.Run(4.2f);
		return Find<Intro>();
	}

	[Fact]
	public void OkRestoresTheCloudProgressAndMovesOn()
	{
		var intro = IntroWithCloudProgress();
		Assert.True(intro.gameProgressPanel.activeSelf);
		Assert.False(intro.loading.activeSelf);

		intro.okProgress.onClick.Invoke();
		EngineHost.Run(0.6f);

		Assert.Equal(7, GameManager.AA.AvailableHints);
		Assert.Equal(150, GameManager.AA.TotalStars);
		Assert.Equal(12, GameManager.AA.TotalMedals);
		Assert.Equal(9, GameManager.AA.TotalLevels);
		Assert.True(GameManager.AA.Stages[0].Completed);
		Assert.True(GameManager.AA.AdFree);
		Assert.NotNull(Find<AnimatedPicker>());
	}

	[Fact]
	public void CancelKeepsTheFreshDataAndMovesOn()
	{
		IntroWithCloudProgress().cancelProgress.onClick.Invoke();
		EngineHost.Run(0.6f);

		// 3 is the default hint count, not the 7 saved in the cloud.
		Assert.Equal(3, GameManager.AA.AvailableHints);
		Assert.False(GameManager.AA.Stages[0].Completed);
		Assert.NotNull(Find<AnimatedPicker>());
	}

	[Fact]
	public void WithoutCloudProgressOrOnALaterPlayTheIntroGoesStraightOn()
	{
		Play("Intro", 5.2f);
		Assert.NotNull(Find<AnimatedPicker>());
		Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
		// Island 0 is skipped; islands 1 to 4 need 120, 260, 430 and 660 stars.
		Assert.Equal(new[] { 120, 260, 430, 660 }, GameManager.AA.Islands.GetRange(1, 4).ConvertAll(i => i.RequiredStars));

		// Restarts over the same saved data, where FirstPlay is already 1. The intro may already
		// have moved on, and the panel must not show.
		Start();
		var intro = IntroWithCloudProgress();
		Assert.False(intro != null && intro.gameProgressPanel.activeSelf);
		Assert.NotNull(Find<AnimatedPicker>());

		Start();
		// Offline, no sign-in happens and the intro still reaches the picker.
		Application.internetReachability = NetworkReachability.NotReachable;
		Play("Intro", 5.2f);
		Assert.False(PlayGameServices.isSignedIn());
		Assert.NotNull(Find<AnimatedPicker>());
	}
}
