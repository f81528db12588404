// Plain stand-ins for the Prime31 plug-ins (Play Game Services, Facebook, their utilities): a
// sign-in service and a social network can't be had here. Sign-in takes the machine's user at once;
// every answer comes as an event on a later frame of the engine's loop, as the plug-ins' do.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
	public class GPGPlayer
	{
		public string playerId;
	}

	public static class PlayGameServices
	{
		private static bool signedIn;
		private static readonly Dictionary<string, object> playerStats = new Dictionary<string, object> { { "spendPropbability", 0f } };
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static readonly List<string> achievements = new List<string>();
		public static int leaderboardsShown, achievementsShown;

		internal static void SignOut()
		{
			signedIn = false;
			scores.Clear();
			achievements.Clear();
			leaderboardsShown = achievementsShown = 0;
		}

		public static bool isSignedIn() { return signedIn; }

		public static void authenticate()
		{
			EngineHost.Later(() => {
				signedIn = true;
				GPGManager.authenticationSucceeded(getLocalPlayerInfo().playerId);
				GPGManager.reloadDataForKeySucceeded("Achievements");
				GPGManager.reloadDataForKeySucceeded("Leaderboards");
			});
		}

		public static GPGPlayer getLocalPlayerInfo()
		{
			return new GPGPlayer { playerId = signedIn ? "g-" + Environment.UserName : null };
		}

		public static void loadPlayerStats(bool forceReload) { GPGManager.loadPlayerStatsSucceeded(playerStats); }
		public static void submitScore(string leaderboardId, long score, string tag) { scores[leaderboardId] = score; }
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { achievements.Add(achievementId); }
		public static void showLeaderboards() { leaderboardsShown++; }
		public static void showAchievements() { achievementsShown++; }
	}

	/// <summary>The service's events; each method plays one answer of the service, on the next frame.</summary>
	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action userSignedOutEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<Dictionary<string, object>> loadPlayerStatsSucceededEvent;

		public static void authenticationSucceeded(string playerId) { EngineHost.Later(() => authenticationSucceededEvent?.Invoke(playerId)); }
		public static void authenticationFailed(string error) { EngineHost.Later(() => authenticationFailedEvent?.Invoke(error)); }
		public static void userSignedOut() { EngineHost.Later(() => userSignedOutEvent?.Invoke()); }
		public static void reloadDataForKeySucceeded(string key) { EngineHost.Later(() => reloadDataForKeySucceededEvent?.Invoke(key)); }
		public static void loadPlayerStatsSucceeded(Dictionary<string, object> stats) { EngineHost.Later(() => loadPlayerStatsSucceededEvent?.Invoke(stats)); }
	}

	public static class FacebookAndroid
	{
		public static Dictionary<string, object> shareParameters;

		public static void showFacebookShareDialog(Dictionary<string, object> parameters) { shareParameters = parameters; }
	}

	/// <summary>The dialog's answer: a post id once shared, empty when the player backed out.</summary>
	public static class FacebookManager
	{
		public static event Action<string> shareDialogSucceededEvent;

		public static void shareDialogSucceeded(string postId) { EngineHost.Later(() => shareDialogSucceededEvent?.Invoke(postId)); }
	}

	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log(JsonConvert.SerializeObject(obj)); }
	}

	public static class DateTimeExtensions
	{
		public static long toEpochTime(this DateTime self)
		{
			return (long)(self.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
		}
	}

	public class MonoBehaviourGUI : MonoBehaviour { }
}
