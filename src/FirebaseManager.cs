using Firebase.Database;

/// <summary>
/// Backs progress up to the cloud at users/userId/playerId, where Intro looks for it.
/// </summary>
public static class FirebaseManager
{
	public static void Save(string userId, string playerId, string json)
	{
		FirebaseDatabase.DefaultInstance.GetReference("users").Child(userId).Child(playerId).SetRawJsonValueAsync(json);
	}
}
