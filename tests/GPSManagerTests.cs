/*
 * Drives the World scene through the PlayGameServices and GPGManager hooks and checks what
 * GPSManager does with them: it signs in at start, posts leaderboard scores and achievements,
 * keeps the ShowGPS flag and reads player stats. Each test sets GameManager.AA before Play so the
 * scene's start sees those values. It then runs frames with EngineHost.Run so queued answers are
 * handled before it asserts.
 */
using System.Collections.Generic;
using Firebase.Auth;
using Firebase.Database;
using Prime31;
using UnityEngine;
using Xunit;

public class GPSManagerTests : GameTest
{
	[Fact]
	public void StartSignsInAndSendsScoresAndAchievementsByThreshold()
	{
		// With 160 stars and 5 medals, the thresholds give STARS_50 and STARS_150 but not
		// STARS_450, and give both MEDALS_1 and MEDALS_5.
		GameManager.AA.TotalStars = 160;
		GameManager.AA.TotalMedals = 5;
		GameManager.AA.TotalLevels = 3;
		Play("World");

		Assert.True(PlayGameServices.isSignedIn());
		Assert.Equal(3, PlayGameServices.scores["YOUR_LEADERBOARD_ID_LEVELS"]);
		Assert.Equal(160, PlayGameServices.scores["YOUR_LEADERBOARD_ID_STARS"]);
		Assert.Equal(5, PlayGameServices.scores["YOUR_LEADERBOARD_ID_MEDALS"]);
		foreach (var id in new[] { "WELCOME", "FIRST_LEVEL", "STARS_50", "STARS_150", "MEDALS_1", "MEDALS_5" })
			Assert.Contains("YOUR_ACHIEVEMENT_ID_" + id, PlayGameServices.achievements);
		Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_STARS_450", PlayGameServices.achievements);
		// SpendProbability is expected to read "0" while no stats answer has arrived.
		Assert.Equal("0", GameManager.AA.SpendProbability);
	}

	[Fact]
	public void ButtonsSignInFirstThenOpenTheViewAskedFor()
	{
		// With ShowGPS off, the start does not sign in, so the buttons have to do it.
		GameManager.AA.ShowGPS = false;
		Play("World");
		var gps = Find<GPSManager>();
		Assert.False(PlayGameServices.isSignedIn());

		gps.leaderboard.onClick.Invoke();
		// A frame is run so the sign-in answer reaches the button's pending request. The
		// leaderboard, and not achievements, is then shown, and ShowGPS turns on.
		EngineHost.Run(0.1f);
		Assert.Equal(1, PlayGameServices.leaderboardsShown);
		Assert.Equal(0, PlayGameServices.achievementsShown);
		Assert.True(GameManager.AA.ShowGPS);

		gps.achievement.onClick.Invoke();
		// Once signed in, the achievements view opens at once, without running a frame.
		Assert.Equal(1, PlayGameServices.achievementsShown);
	}

	[Fact]
	public void ServiceAnswersTurnShowGPSOffOnlyWhenCancelledOrSignedOutAndReadTheStats()
	{
		Play("World");
		GPGManager.authenticationFailed("Canceled");
		EngineHost.Run(0.1f);
		Assert.False(GameManager.AA.ShowGPS);
		DataManager.Load();
		// Reloading saved data shows that the cancel choice was stored and not only held in
		// memory.
		Assert.False(GameManager.AA.ShowGPS);

		GameManager.AA.ShowGPS = true;
		GPGManager.authenticationFailed("Network error");
		EngineHost.Run(0.1f);
		Assert.True(GameManager.AA.ShowGPS);
		GPGManager.userSignedOut();
		EngineHost.Run(0.1f);
		Assert.False(GameManager.AA.ShowGPS);

		GPGManager.loadPlayerStatsSucceeded(new Dictionary<string, object> { { "spendPropbability", 0.25f } });
		// The float 0.25 is kept as the string "0.25". The second answer lacks the key, which is
		// expected to log a KeyNotFoundException while the earlier value and the GPSManager
		// remain.
		GPGManager.loadPlayerStatsSucceeded(new Dictionary<string, object>());
		EngineHost.Run(0.1f);
		Assert.Equal("0.25", GameManager.AA.SpendProbability);
		Assert.Contains(EngineHost.Log, line => line.Contains("KeyNotFoundException"));
		Assert.NotNull(Find<GPSManager>());
	}

	[Fact]
	public void BackupIsHeldBackWhileTheGameIsNotGenuine()
	{
		// The prefs record 10 completed levels while LevelProps holds 12 entries. Both services
		// are signed in before World loads, and World must then write nothing under users and
		// leave the count at 10.
		PlayerPrefs.SetInt("LevelsCompleted", 10);
		for (int i = 0; i < 12; i++)
			GameManager.AA.LevelProps["L" + i] = 3;
		FirebaseAuth.DefaultInstance.SignInWithEmailAndPasswordAsync("player@mail.example", "secret");
		PlayGameServices.authenticate();
		EngineHost.Step(0.1f);
		Play("World");

		Assert.Null(FirebaseDatabase.DefaultInstance.GetReference("users").GetValueAsync().Result.GetRawJsonValue());
		Assert.Equal(10, PlayerPrefs.GetInt("LevelsCompleted"));
	}
}
